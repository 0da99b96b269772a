// Stand-in for the web browser with the Silverlight plug-in: loads the game as the plug-in would,
// runs its frames and carries out typed commands, printing the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using System.Text;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace StandIn
{
    public class Browser
    {
        public Browser(Uri page)
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            FrameClock.Reset();
            // Silverlight only reads DocumentUri from the page that hosts the plug-in; here it is
            // set, so the game's site requests resolve against the given page's address.
            HtmlPage.Document.DocumentUri = page;
            // Each page gets the game loaded afresh, as a new plug-in would, so its static fields
            // start from their first values.
            AssemblyLoadContext plugin = new AssemblyLoadContext("Asteriod_Lander");
            Type appType = plugin.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Asteriod_Lander.dll")).GetType("Asteriod_Lander.App");
            Application app = (Application)Activator.CreateInstance(appType);
            // The size is fixed at 800 by 600, while in Silverlight Host.Content's ActualWidth and
            // ActualHeight cannot be set and follow the plug-in's size on the page.
            app.Host.Content.ActualWidth = 800;
            app.Host.Content.ActualHeight = 600;
            app.RaiseStartup();
        }

        private static UIElement Page
        {
            get { return Application.Current.RootVisual; }
        }

        /// <summary>
        /// Carries out one typed command and returns what it prints.
        /// </summary>
        public string Run(string line)
        {
            string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string argument = words.Length > 1 ? words[1] : "";
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null:
                        return "";
                    // Frames pass here only when this command asks for them, whereas a running
                    // plug-in draws frames without being asked.
                    case "frames":
                        for (int i = int.Parse(argument); i > 0; i--)
                            FrameClock.Advance();
                        return "";
                    // The key goes straight to the root visual, whatever has focus, whereas
                    // Silverlight routes it from the focused element upward.
                    case "down":
                        Page.RaiseKeyDown(Enum.Parse<Key>(argument, true));
                        return "";
                    case "up":
                        Page.RaiseKeyUp(Enum.Parse<Key>(argument, true));
                        return "";
                    case "click":
                        ((Button)Find(argument)).RaiseClick();
                        return "";
                    case "press":
                        Find(argument).RaiseMouseLeftButtonDown();
                        return "";
                    // The text is set all at once, with no key events, unlike typing into a
                    // Silverlight text box.
                    case "type":
                        ((TextBox)Find(argument)).Text = words.Length > 2 ? words[2] : "";
                        return "";
                    case "show":
                        StringBuilder screen = new StringBuilder();
                        Show(Page, screen, null, 0, 0);
                        return screen.ToString();
                }
                return "unknown command: " + line + "\n";
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is KeyNotFoundException)
            {
                return "cannot do \"" + line + "\": " + e.Message + "\n";
            }
        }

        /// <summary>
        /// The element of that name anywhere on the screen, inside every user control; a visible one
        /// comes first.
        /// </summary>
        private static FrameworkElement Find(string name)
        {
            List<(FrameworkElement Element, bool Visible)> found = new List<(FrameworkElement, bool)>();
            void Walk(UIElement element, bool visible)
            {
                visible &= element.Visibility == Visibility.Visible;
                if (element is FrameworkElement f && f.Name == name)
                    found.Add((f, visible));
                foreach (UIElement child in element.GetChildren())
                    Walk(child, visible);
            }
            Walk(Page, true);
            if (found.Count == 0)
                throw new KeyNotFoundException("no element is named " + name);
            return found.OrderBy(f => !f.Visible).First().Element;
        }

        /// <summary>
        /// Prints the visible texts, buttons, text boxes, pictures and playing sounds. A picture's
        /// place is its centre on the game canvas and on the screen, after the canvas's view.
        /// </summary>
        private static void Show(UIElement element, StringBuilder screen, Transform view, double left, double top)
        {
            if (element.Visibility != Visibility.Visible)
                return;
            left += (double)element.GetValue(Canvas.LeftProperty);
            top += (double)element.GetValue(Canvas.TopProperty);
            string name = (element as FrameworkElement)?.Name is string n ? " " + n : "";
            switch (element)
            {
                case TextBlock text when text.Text != "":
                    screen.Append("text" + name + ": " + text.Text.Replace("\n", "\n    ") + (text.FontWeight == FontWeights.Bold ? " (bold)" : "") + "\n");
                    break;
                case Button button:
                    screen.Append("button" + name + ": " + button.Content + "\n");
                    break;
                case TextBox box:
                    screen.Append("text box" + name + ": [" + box.Text + "]\n");
                    break;
                case Image image when image.Source is BitmapImage bitmap:
                    (double X, double Y) centre = Apply(image.RenderTransform, image.ActualWidth / 2, image.ActualHeight / 2);
                    (double X, double Y) place = (centre.X + left, centre.Y + top);
                    (double X, double Y) onScreen = Apply(view, place.X, place.Y);
                    double turn = (Turn(image.RenderTransform) % 360 + 360) % 360;
                    screen.Append(FormattableString.Invariant($"picture {bitmap.UriSource} at ({place.X:0}, {place.Y:0}), on screen ({onScreen.X:0}, {onScreen.Y:0})"));
                    screen.Append(Math.Round(turn) % 360 != 0 ? FormattableString.Invariant($", turned {turn:0}°\n") : "\n");
                    break;
                case MediaElement sound when sound.CurrentState == MediaElementState.Playing:
                    screen.Append(FormattableString.Invariant($"sound{name} playing, volume {sound.Volume:0.00}\n"));
                    break;
                case Canvas canvas:
                    (view, left, top) = (canvas.RenderTransform, 0, 0);
                    break;
            }
            foreach (UIElement child in element.GetChildren())
                Show(child, screen, view, left, top);
        }

        private static (double X, double Y) Apply(Transform transform, double x, double y)
        {
            switch (transform)
            {
                case TranslateTransform move:
                    return (x + move.X, y + move.Y);
                case ScaleTransform scale:
                    return (scale.CenterX + (x - scale.CenterX) * scale.ScaleX, scale.CenterY + (y - scale.CenterY) * scale.ScaleY);
                case RotateTransform rotate:
                    double angle = rotate.Angle * Math.PI / 180, dx = x - rotate.CenterX, dy = y - rotate.CenterY;
                    return (rotate.CenterX + dx * Math.Cos(angle) - dy * Math.Sin(angle), rotate.CenterY + dx * Math.Sin(angle) + dy * Math.Cos(angle));
                case TransformGroup group:
                    foreach (Transform child in group.Children)
                        (x, y) = Apply(child, x, y);
                    return (x, y);
            }
            return (x, y);
        }

        private static double Turn(Transform transform)
        {
            return transform is RotateTransform rotate ? rotate.Angle : transform is TransformGroup group ? group.Children.Sum(Turn) : 0;
        }
    }
}
