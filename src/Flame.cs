/*
 * Shows a rocket flame as one displayed image that each Update call moves, rotates and stretches
 * from the rocket's position, angle and thrust factor. Two hidden images only hold the two flame
 * frames, and successive enabled calls copy one frame or the other into the displayed image so the
 * flame flickers. When Enabled is false, Update changes nothing, and the last transform and frame
 * stay on screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using FarseerGames.FarseerPhysics.Mathematics;

namespace Asteriod_Lander
{
    public class Flame : System.Windows.Controls.ContentControl
    {
        public Image image;
        Image image1;
        Image image2;
        public bool Enabled;

        /// <summary>
        /// Picks the frame for the next enabled Update and flips on each such call, starting with
        /// the first frame.
        /// </summary>
        bool bImageOne = true;

        /**
         * Constructor, sets the first image and assigns the other two images aswell
         **/
        public Flame()
        {
            Enabled = true;

            image = new Image();
            image.Source = new BitmapImage(new Uri("Images/RocketFlame1.png", UriKind.Relative));

            this.Content = image;

            image1 = new Image();
            image1.Source = new BitmapImage(new Uri("Images/RocketFlame1.png", UriKind.Relative));

            image2 = new Image();
            image2.Source = new BitmapImage(new Uri("Images/RocketFlame2.png", UriKind.Relative));
        }

        /** 
         * Updates the flames position and rotation
         * @param Vector2 Position, Position of the rocket
         * @param float Rotation
         * @param float RocketMultiplier, How large the flame will be
         **/
        public void Update(Vector2 Position, float Rotation, float RocketMultiplier)
        {
            if (Enabled)
            {
                TranslateTransform posTransform = new TranslateTransform();
                // Subtracting half the width centres the flame on the rocket: with ActualWidth 20
                // and Position.X 100, the image starts at X 90.
                posTransform.X = Position.X- image.ActualWidth/2;
                posTransform.Y = Position.Y + image.ActualHeight/2;


                RotateTransform rotateTransform = new RotateTransform();
                // Rotation arrives in radians and RotateTransform wants degrees, so 1.5708 rad
                // becomes 90 degrees.
                rotateTransform.Angle = Rotation * (180 / Math.PI);
                rotateTransform.CenterX = image.ActualWidth / 2;
                // The negative value puts the pivot half a height above the image's top edge.
                rotateTransform.CenterY = -(image.ActualHeight/2);

                ScaleTransform scaleTransform = new ScaleTransform();
                scaleTransform.ScaleX = 1;
                scaleTransform.ScaleY = RocketMultiplier;


                TransformGroup transformGroup = new TransformGroup();
                // The children apply in the order they are added, so the flame is stretched along
                // its length, then rotated, then moved into place; a RocketMultiplier of 0 shrinks
                // it to zero height.
                transformGroup.Children.Add(scaleTransform);
                transformGroup.Children.Add(rotateTransform);
                transformGroup.Children.Add(posTransform);

                image.RenderTransform = transformGroup;

                if (bImageOne)
                {
                    image.Source = image1.Source;
                    bImageOne = false;
                }
                else
                {
                    image.Source = image2.Source;
                    bImageOne = true;
                }
            }
        }

    }
}
