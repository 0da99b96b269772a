/*
 * Builds a physics-driven sprite from an image. Once the image finishes loading, its pixels are
 * traced into a Farseer polygon body and geometry in the supplied simulator. Until then the
 * control sits far off the canvas and bLoaded stays false, so Update does nothing. After loading,
 * each Update call copies the body's position and rotation onto the control and redraws the image
 * scaled and rotated about its center.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using FarseerGames.FarseerPhysics.Collisions;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Asteriod_Lander
{
    public class Scrap : ContentControl
    {
        public Body polygonBody;
        public Geom polygonGeom;
        public Image image;
        private PhysicsSimulator physicsSimulator;
        /// <summary>
        /// Set only at the end of ImageToPolygonBody; it keeps Update from reading polygonBody
        /// before the body exists.
        /// </summary>
        public bool bLoaded = false;
        private bool isStatic = false;
        private double scaleX = 1;
        private double scaleY = 1;

        public Scrap(PhysicsSimulator physicsSimulatorUsed, string imageName, double scaleX_, double scaleY_)
        {
            // scrap
            physicsSimulator = physicsSimulatorUsed;
            scaleX = scaleX_;
            scaleY = scaleY_;

            image = new Image();
            image.Source = new BitmapImage(new Uri("Images/" + imageName, UriKind.Relative));

            Content = image;

            // ImageToPolygonBody reads the image's actual size, so the body is built from this
            // event rather than in the constructor.
            image.ImageOpened += new EventHandler<RoutedEventArgs>(image_ImageOpened);

            Canvas.SetLeft(this, -8000);
        }
        public void ImageToPolygonBody()
        {
            ScaleTransform scaleTransform = new ScaleTransform();
            scaleTransform.ScaleX = scaleX;
            scaleTransform.ScaleY = scaleY;
            // The buffer holds one entry per pixel of the scaled image: a 100x50 image at scale
            // 0.5 gives a 50x25 bitmap and 1250 entries.
            uint[] data = new uint[(int)(image.ActualWidth * scaleTransform.ScaleX) * (int)(image.ActualHeight * scaleTransform.ScaleY)];
            WriteableBitmap bitmap = new WriteableBitmap((int)(image.ActualWidth * scaleTransform.ScaleX) , (int)(image.ActualHeight * scaleTransform.ScaleY));
            bitmap.Render(image, scaleTransform);
            bitmap.Invalidate();
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (uint)bitmap.Pixels[i];
            }
            // Passes the same truncated width and height used for the bitmap, so the flat pixel
            // array lines up with the bitmap's dimensions.
            Vertices v = Vertices.CreatePolygon(data, (int)(image.ActualWidth * scaleTransform.ScaleX), (int)(image.ActualHeight * scaleTransform.ScaleY));
            v.GetCentroid();

            // The body starts off-screen at (-5000, 5000), and the mass of 5 passed here is then
            // replaced by 1.
            polygonBody = BodyFactory.Instance.CreatePolygonBody(physicsSimulator, v, 5);
            polygonBody.Position = new Vector2(-5000, 5000);
            polygonBody.IsStatic = isStatic;
            polygonBody.Mass = 1f;
            polygonBody.Tag = "";

            polygonGeom = GeomFactory.Instance.CreatePolygonGeom(physicsSimulator, polygonBody, v, 0);
            polygonGeom.RestitutionCoefficient = 0.1f;

            Visibility = Visibility.Collapsed;
            bLoaded = true;
        }
        private void image_ImageOpened(object sender, RoutedEventArgs e)
        {
            ImageToPolygonBody();

        }
        public void Update()
        {
            if (bLoaded)
            {
                // Offsets by half the unscaled image size so the image center sits on the body: a
                // body at (300, 200) with a 100x50 image places the control at (250, 175).
                Canvas.SetLeft(this, polygonBody.Position.X - image.ActualWidth / 2);
                Canvas.SetTop(this, polygonBody.Position.Y - image.ActualHeight / 2);
                RotateTransform r = new RotateTransform();
                // Body rotation is in radians and RotateTransform takes degrees; for example, π/2
                // becomes 90 degrees.
                r.Angle = polygonBody.Rotation * (180 / Math.PI);
                r.CenterX = image.ActualWidth / 2;
                r.CenterY = image.ActualHeight / 2;
                image.RenderTransform = r;

                ScaleTransform scaleTransform = new ScaleTransform();
                scaleTransform.ScaleX = scaleX;
                scaleTransform.ScaleY = scaleY;
                scaleTransform.CenterX = image.ActualWidth / 2;
                scaleTransform.CenterY = image.ActualHeight / 2;

                // Scale is applied before rotation, both about the image center, and this group
                // replaces the rotation assigned just above.
                TransformGroup tg = new TransformGroup();
                tg.Children.Add(scaleTransform);
                tg.Children.Add(r);

                image.RenderTransform = tg;
            }
        }
    }
}
