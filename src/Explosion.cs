/*
 * Plays a one-shot explosion animation as a control placed on a canvas. The constructor preloads
 * the frame images and hides the control's image. AddExplosion moves the control and starts
 * playback. The owner must then call Update repeatedly; every second call advances to the next
 * frame and the image grows slightly, until the sequence ends and the image hides itself again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Asteriod_Lander
{
    public class Explosion : ContentControl
    {
        public Image imageExplosion;
        public List<Image> explosions = new List<Image>();
        /// <summary>
        /// CurrentAnimation indexes explosions, MaxAnimation bounds both the preload loop and the
        /// end test, and FrameCounter counts calls between frame advances.
        /// </summary>
        int CurrentAnimation = 0, MaxAnimation = 19, FrameCounter = 0;
        public bool Enabled = false;

        public Explosion(int x, int y)
        {
            imageExplosion = new Image();
            imageExplosion.Source = new BitmapImage(new Uri("Images/Explosion/screen1.png", UriKind.Relative));
            Content = imageExplosion;

            // Starts at 1 and stops before MaxAnimation, so 18 frames, screen1 to screen18, fill
            // indices 0 to 17.
            for (int i = 1; i < MaxAnimation; i++)
            {
                Image tempImage = new Image();
                tempImage.Source = new BitmapImage(new Uri("Images/Explosion/screen" + i +".png", UriKind.Relative));
                explosions.Add(tempImage);
            }
            Canvas.SetLeft(this, x);
            Canvas.SetTop(this, y);

           this.imageExplosion.Visibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Moves and shows the image without resetting CurrentAnimation, so a call during playback
        /// continues from the current frame.
        /// </summary>
        public void AddExplosion(int x, int y)
        {
            Enabled = true;
            Canvas.SetLeft(this, x);
            Canvas.SetTop(this, y);
            this.imageExplosion.Visibility = Visibility.Visible;
        }
        public void Update()
        {
            if (Enabled)
            {
                ScaleTransform scaleTransform = new ScaleTransform();
                // Grows by 1% per frame: frame 0 draws at scale 2.0 and frame 17 at 2.17, centered
                // on the image.
                scaleTransform.ScaleX = 2 + CurrentAnimation * 0.01; 
                scaleTransform.ScaleY = 2 + CurrentAnimation * 0.01;
                scaleTransform.CenterX = imageExplosion.ActualWidth / 2;
                scaleTransform.CenterY = imageExplosion.ActualHeight / 2;

                imageExplosion.RenderTransform = scaleTransform;
                imageExplosion.Source = explosions[CurrentAnimation].Source;
                // Each frame stays for two calls: the first call only increments FrameCounter, and
                // the second advances the frame and resets the counter.
                if (FrameCounter > 0)
                {
                    CurrentAnimation++;

                    // Ends when the index reaches 18, one past the last loaded frame, so
                    // explosions is never indexed out of range.
                    if (CurrentAnimation >= MaxAnimation - 1)
                    {
                        CurrentAnimation = 0;
                        Enabled = false;
                        imageExplosion.Visibility = Visibility.Collapsed;
                    }
                    FrameCounter = 0;
                }
                else
                    FrameCounter++;
            }
        }
    }
}
