// Stand-in for Silverlight's System.Windows.Controls: the controls the game's pages use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    public class UIElementCollection : List<UIElement>
    {
    }

    public class Panel : FrameworkElement
    {
        public UIElementCollection Children { get; } = new UIElementCollection();

        public override IEnumerable<UIElement> GetChildren()
        {
            return Children;
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty { DefaultValue = 0.0 };
        public static readonly DependencyProperty TopProperty = new DependencyProperty { DefaultValue = 0.0 };

        public static void SetLeft(UIElement element, double length)
        {
            element.SetValue(LeftProperty, length);
        }

        public static void SetTop(UIElement element, double length)
        {
            element.SetValue(TopProperty, length);
        }
    }

    public class Control : FrameworkElement
    {
    }

    public class ContentControl : Control
    {
        public object Content { get; set; }

        public override IEnumerable<UIElement> GetChildren()
        {
            return Content is UIElement element ? new[] { element } : Enumerable.Empty<UIElement>();
        }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }

        public override IEnumerable<UIElement> GetChildren()
        {
            return Content != null ? new[] { Content } : Enumerable.Empty<UIElement>();
        }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        public void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
    }

    /// <summary>
    /// Shows a picture; ImageOpened is raised on the frame after a new source is set.
    /// </summary>
    public class Image : FrameworkElement
    {
        private ImageSource source;

        public event EventHandler<RoutedEventArgs> ImageOpened;

        public ImageSource Source
        {
            get { return source; }
            set
            {
                if (value != source && value != null)
                    FrameClock.Post(() => ImageOpened?.Invoke(this, new RoutedEventArgs()));
                source = value;
            }
        }

        public override double ActualWidth { get { return (source as BitmapImage)?.PixelWidth ?? 0; } }
        public override double ActualHeight { get { return (source as BitmapImage)?.PixelHeight ?? 0; } }
    }

    /// <summary>
    /// Keeps the state of a sound; no sound is made, and one that plays goes on until stopped.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        public double Volume { get; set; } = 0.5;
        public TimeSpan Position { get; set; }
        public MediaElementState CurrentState { get; private set; } = MediaElementState.Stopped;

        /// <summary>
        /// A playing sound never ends in this stub. In Silverlight playback stops at the end of the
        /// media and raises MediaEnded.
        /// </summary>
        public void Play()
        {
            CurrentState = MediaElementState.Playing;
        }

        public void Stop()
        {
            CurrentState = MediaElementState.Stopped;
            Position = TimeSpan.Zero;
        }
    }
}
