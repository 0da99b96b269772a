using System;
using System.Windows;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Mathematics;

namespace Asteriod_Lander
{
    /// <summary>
    /// A rock of the stage: a body tagged "GROUND", placed at its stage position once loaded.
    /// </summary>
    public class Asteriod : Scrap
    {
        private Vector2 position;
        private bool isStatic;

        public Asteriod(PhysicsSimulator physicsSimulatorUsed, Vector2 position_, string imageName, double scaleX_, double scaleY_, bool isStatic_)
            : base(physicsSimulatorUsed, imageName, scaleX_, scaleY_)
        {
            position = position_;
            isStatic = isStatic_;
            // Runs after Scrap's own handler has built the body.
            image.ImageOpened += new EventHandler<RoutedEventArgs>(image_ImageOpened);
        }

        private void image_ImageOpened(object sender, RoutedEventArgs e)
        {
            polygonBody.Position = position;
            polygonBody.IsStatic = isStatic;
            polygonBody.Tag = "GROUND";
            Visibility = Visibility.Visible;
        }
    }
}
