/*
 * Checks three rules with xUnit: the key handler's pressed state as key and focus events arrive on
 * a hooked control, the static Game flow through NextStage, GameOver and RestartGame, and that the
 * private LoadXMLLevels parses the level file the same way under a German culture. The level test
 * creates a Play, then reaches the page through the application's root visual and calls the loader
 * by reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xunit;

namespace Asteriod_Lander.Tests
{
    /// <summary>
    /// The rules the jobs rest on: keys, the stage and countdown flow, and the level file.
    /// </summary>
    public class Rules
    {
        [Fact]
        public void KeysStayPressedUntilReleasedOrFocusIsLost()
        {
            KeyHandler keys = new KeyHandler();
            UserControl page = new UserControl();
            // Hooking the handler to the control is what lets the raised key events reach it; the
            // last steps check that unhooking stops this.
            keys.HookEvents(page);
            page.RaiseKeyDown(Key.Up);
            Assert.True(keys.IsKeyPressed(Key.Up));
            page.RaiseKeyUp(Key.Up);
            Assert.False(keys.IsKeyPressed(Key.Up));
            page.RaiseKeyDown(Key.Left);
            // Losing focus clears keys still held, so Left reads as released without any key-up.
            page.RaiseLostFocus();
            Assert.False(keys.IsKeyPressed(Key.Left));
            // This cast key value is raised like any other key, yet the handler does not report it
            // as pressed.
            page.RaiseKeyDown((Key)90);
            Assert.False(keys.IsKeyPressed((Key)90));
            keys.UnhookEvents(page);
            page.RaiseKeyDown(Key.Right);
            Assert.False(keys.IsKeyPressed(Key.Right));
        }

        [Fact]
        public void StagesAdvanceWithFreshCountdownsAndARestartGoesBackToTheFirst()
        {
            // Game keeps its state in static members, so the test restarts it first rather than
            // relying on what earlier tests left.
            Game.RestartGame();
            Assert.Equal(Game.States.Playing, Game.gameState);
            // Zeroing the countdown first shows that NextStage itself resets it: from stage 0 it
            // gives stage 1, both countdowns at 5 and both done flags cleared.
            Game.CountDown = 0;
            Game.NextStage();
            Assert.Equal((1, 5, 5, false, false), (Game.currentStage, Game.CountDown, Game.bonusCountDown, Game.bCountDownDone, Game.bBonusCalculationsDone));
            Game.GameOver();
            Assert.Equal(Game.States.GameOver, Game.gameState);
            Game.RestartGame();
            Assert.Equal((Game.States.Playing, 0, 5, false), (Game.gameState, Game.currentStage, Game.CountDown, Game.bCountDownDone));
        }

        [Fact]
        public void TheLevelFileReadsTheSameInAnyCulture()
        {
            using Play play = new Play();
            object page = Application.Current.RootVisual;
            // Stage is looked up by name in the page's assembly, so a List<Stage> is built by
            // reflection; the loader fills this list in place, which is why it is read back from
            // arguments afterwards.
            object[] arguments = { Activator.CreateInstance(typeof(List<>).MakeGenericType(page.GetType().Assembly.GetType("Asteriod_Lander.Stage"))) };
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so values such as 0.5 would read
            // differently if the loader parsed with the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            page.GetType().GetMethod("LoadXMLLevels", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, arguments);
            // The original culture is put back before the asserts.
            CultureInfo.CurrentCulture = culture;
            dynamic stages = arguments[0];
            Assert.Equal(3, stages.Count);
            Assert.Equal(("Touchdown", 0f, 785f), ((string)stages[0].Name, (float)stages[0].LandingPadPosition.X, (float)stages[0].LandingPadPosition.Y));
            Assert.Equal(3, stages[0].listAsteriodStageData.Count);
            Assert.Equal((0f, 1900f, 0.5f, "Asteriod2.png"), ((float)stages[2].listAsteriodStageData[0].asteriodPosition.X, (float)stages[2].listAsteriodStageData[0].asteriodPosition.Y, (float)stages[2].listAsteriodStageData[0].Scale, (string)stages[2].listAsteriodStageData[0].ImageName));
        }
    }
}
