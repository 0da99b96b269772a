using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FarseerGames.FarseerPhysics.Mathematics;

namespace Asteriod_Lander
{
    /// <summary>
    /// Points from the lander towards the landing pad while the pad is far away; its picture points
    /// up before it is turned.
    /// </summary>
    public class Arrow : ContentControl
    {
        public Image image;

        public Arrow()
        {
            image = new Image();
            image.Source = new BitmapImage(new Uri("Images/Arrow.png", UriKind.Relative));
            Content = image;
        }

        /** 
         * Places the arrow on the lander
         * @param Vector2 Position, Position of the lander
         * @param double Angle, in radians
         * @param float Distance, to the landing pad
         * @param float Zoom, of the game view, undone so the arrow keeps its size on screen
         **/
        public void Update(Vector2 Position, double Angle, float Distance, float Zoom)
        {
            Canvas.SetLeft(this, Position.X - image.ActualWidth / 2);
            Canvas.SetTop(this, Position.Y - image.ActualHeight / 2);

            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = 1 / Zoom;
            scaleTransform.ScaleY = 1 / Zoom;
            scaleTransform.CenterX = image.ActualWidth / 2;
            scaleTransform.CenterY = image.ActualHeight / 2;

            RotateTransform rotateTransform = new RotateTransform();
            rotateTransform.Angle = Angle * (180 / Math.PI);
            rotateTransform.CenterX = image.ActualWidth / 2;
            rotateTransform.CenterY = image.ActualHeight / 2;

            TransformGroup transformGroup = new TransformGroup();
            transformGroup.Children.Add(scaleTransform);
            transformGroup.Children.Add(rotateTransform);
            image.RenderTransform = transformGroup;
        }
    }
}
