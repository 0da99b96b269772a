using System;
using System.Windows;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;

namespace Asteriod_Lander
{
    /// <summary>
    /// The player's craft: a moving body tagged "LANDER", whose geom the game hooks for collisions.
    /// </summary>
    public class Lander : Scrap
    {
        public Geom geom;
        public bool bCollisionHooked = false;

        public Lander(PhysicsSimulator physicsSimulatorUsed, double scaleX_, double scaleY_)
            : base(physicsSimulatorUsed, "Lander.png", scaleX_, scaleY_)
        {
            // Runs after Scrap's own handler has built the body.
            image.ImageOpened += new EventHandler<RoutedEventArgs>(image_ImageOpened);
        }

        private void image_ImageOpened(object sender, RoutedEventArgs e)
        {
            geom = polygonGeom;
            polygonBody.Tag = "LANDER";
            // The game shows and hides the picture itself, so the control stays visible.
            Visibility = Visibility.Visible;
        }
    }
}
