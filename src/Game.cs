using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Asteriod_Lander
{
    public static class Game
    {
        /// <summary>
        /// Game phases, from the intro to the game over screen.
        /// </summary>
        public enum States
        {
            Intro,
            Title,
            Playing,
            Paused,
            GameOver,
        }

        /// <summary>
        /// Values are used only as the codes listed here; 4 is set by GameOver.
        /// </summary>
        public static States gameState = States.Intro; // 0: Start Screen, 1: MainMenu, 2: Mainmenu is gone, 3: Mainmenu with settings, 4: Mainmenu with game over

        public static int currentStage = 0;

        public static bool bCountDownDone = false;
        private static int defaultCountDown = 5;
        /// <summary>
        /// Initialised from defaultCountDown, which comes before it in the file, so CountDown
        /// starts at 5.
        /// </summary>
        public static int CountDown = defaultCountDown;

        public static int playerScore = 0;

        public static bool bBonusCalculationsDone = true;
        private static int defaultBonusCountDown = 5;
        public static int bonusCountDown = defaultBonusCountDown;

        public static bool bLevelCompleted = false;

        /** 
         * Sets the gameState to the game over screen
         **/ 
        public static void GameOver()
        {
            gameState = States.GameOver;
        }

        /** 
         * Resets everything back to the first stage
         **/
        public static void RestartGame()
        {
            // Restarting skips the menus and goes straight to play at stage 0; playerScore is left
            // unchanged.
            gameState = States.Playing; 
            currentStage = 0;
            CountDown = defaultCountDown;
            bCountDownDone = false;
        }

        /**
         * NextStage, advances to the next stage and resets the countdowns
         **/
        public static void NextStage()
        {
            bonusCountDown = defaultBonusCountDown;
            bBonusCalculationsDone = false;
            currentStage++;
            CountDown = defaultCountDown;
            bCountDownDone = false;
        }
    }
}
