using System;
using System.Windows;
using FarseerGames.FarseerPhysics;

namespace Asteriod_Lander
{
    /// <summary>
    /// The pad to land on: a body tagged "PAD" that stays where each stage puts it.
    /// </summary>
    public class LandingPad : Scrap
    {
        public LandingPad(PhysicsSimulator physicsSimulatorUsed, double scaleX_, double scaleY_)
            : base(physicsSimulatorUsed, "LandingPad.png", scaleX_, scaleY_)
        {
            // Runs after Scrap's own handler has built the body.
            image.ImageOpened += new EventHandler<RoutedEventArgs>(image_ImageOpened);
        }

        private void image_ImageOpened(object sender, RoutedEventArgs e)
        {
            polygonBody.IsStatic = true;
            polygonBody.Tag = "PAD";
            // The game shows and hides the picture itself, so the control stays visible.
            Visibility = Visibility.Visible;
        }
    }
}
