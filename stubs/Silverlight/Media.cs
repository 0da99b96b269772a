// Stand-in for Silverlight's System.Windows.Media and .Imaging: transforms keep their values, and
// bitmaps are read from the application's folder with StbImageSharp. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using StbImageSharp;

namespace System.Windows.Media
{
    public enum MediaElementState
    {
        Stopped,
        Playing,
        Paused,
    }

    public abstract class Transform
    {
    }

    public class ScaleTransform : Transform
    {
        public double ScaleX { get; set; } = 1;
        public double ScaleY { get; set; } = 1;
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class TransformGroup : Transform
    {
        public List<Transform> Children { get; } = new List<Transform>();
    }

    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// A PNG from the application's folder, as rows of RGBA bytes.
    /// </summary>
    public class BitmapImage : ImageSource
    {
        internal ImageResult Picture;

        public Uri UriSource { get; }
        public int PixelWidth { get { return Picture.Width; } }
        public int PixelHeight { get { return Picture.Height; } }

        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
            Picture = ImageResult.FromMemory(File.ReadAllBytes(uriSource.OriginalString), ColorComponents.RedGreenBlueAlpha);
        }
    }

    public class WriteableBitmap : ImageSource
    {
        private int width;

        /// <summary>
        /// ARGB values, row after row.
        /// </summary>
        public int[] Pixels { get; }

        public WriteableBitmap(int pixelWidth, int pixelHeight)
        {
            width = pixelWidth;
            Pixels = new int[pixelWidth * pixelHeight];
        }

        /// <summary>
        /// Fills the pixels from the element's picture, scaled by the transform's scale.
        /// </summary>
        public void Render(UIElement element, Transform transform)
        {
            ImageResult picture = (((Image)element).Source as BitmapImage).Picture;
            ScaleTransform scale = transform as ScaleTransform ?? new ScaleTransform();
            for (int i = 0; i < Pixels.Length; i++)
            {
                int x = Math.Min((int)(i % width / scale.ScaleX), picture.Width - 1);
                int y = Math.Min((int)(i / width / scale.ScaleY), picture.Height - 1);
                int p = (y * picture.Width + x) * 4;
                Pixels[i] = picture.Data[p + 3] << 24 | picture.Data[p] << 16 | picture.Data[p + 1] << 8 | picture.Data[p + 2];
            }
        }

        public void Invalidate()
        {
        }
    }
}
