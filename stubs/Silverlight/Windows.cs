// Stand-in for Silverlight's System.Windows: the element tree, its events and the application.
// Nothing is drawn; elements only keep the values that the game and its host read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace System.Windows
{
    public enum Visibility
    {
        Visible,
        Collapsed,
    }

    public readonly record struct FontWeight(int Weight);

    public static class FontWeights
    {
        public static readonly FontWeight Normal = new FontWeight(400);
        public static readonly FontWeight Bold = new FontWeight(700);
    }

    public class DependencyProperty
    {
        public object DefaultValue;
    }

    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty property)
        {
            return values.TryGetValue(property, out object value) ? value : property.DefaultValue;
        }

        public void SetValue(DependencyProperty property, object value)
        {
            values[property] = value;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class RoutedEvent
    {
    }

    public class UIElement : DependencyObject
    {
        public static readonly RoutedEvent MouseLeftButtonDownEvent = new RoutedEvent();

        private List<(Delegate Handler, bool HandledEventsToo)> mouseLeftButtonDown = new List<(Delegate, bool)>();

        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// The routed event is ignored, and every handler joins the left-button-down list.
        /// Silverlight keeps handlers per event.
        /// </summary>
        public void AddHandler(RoutedEvent routedEvent, Delegate handler, bool handledEventsToo)
        {
            mouseLeftButtonDown.Add((handler, handledEventsToo));
        }

        /// <summary>
        /// The elements directly below this one, for the host and for FindName.
        /// </summary>
        public virtual IEnumerable<UIElement> GetChildren()
        {
            return Enumerable.Empty<UIElement>();
        }

        public void RaiseKeyDown(Key key)
        {
            KeyDown?.Invoke(this, new KeyEventArgs { Key = key });
        }

        public void RaiseKeyUp(Key key)
        {
            KeyUp?.Invoke(this, new KeyEventArgs { Key = key });
        }

        public void RaiseLostFocus()
        {
            LostFocus?.Invoke(this, new RoutedEventArgs());
        }

        /// <summary>
        /// A text box marks the press as handled, so only handlers added with handledEventsToo run.
        /// </summary>
        public void RaiseMouseLeftButtonDown()
        {
            // Only this element's handlers run here, whereas in Silverlight the event bubbles up
            // to its ancestors.
            MouseButtonEventArgs e = new MouseButtonEventArgs { Handled = this is TextBox };
            foreach (var entry in mouseLeftButtonDown.ToList())
            {
                if (!e.Handled || entry.HandledEventsToo)
                    entry.Handler.DynamicInvoke(this, e);
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        public string Name { get; set; }
        public virtual double ActualWidth { get { return 0; } }
        public virtual double ActualHeight { get { return 0; } }

        /// <summary>
        /// XAML attributes that only affect drawing, kept as written.
        /// </summary>
        public Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>
        /// Searches this element's name scope: its tree, but not inside the user controls in it.
        /// </summary>
        public object FindName(string name)
        {
            foreach (FrameworkElement child in GetChildren().OfType<FrameworkElement>())
            {
                if (child.Name == name)
                    return child;
                object found = child is UserControl ? null : child.FindName(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class Application
    {
        public static Application Current { get; private set; }

        public UIElement RootVisual { get; set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public event StartupEventHandler Startup;

        public Application()
        {
            Current = this;
        }

        public void RaiseStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        /// <summary>
        /// Builds the XAML page embedded in the component's assembly under the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string uri = resourceLocator.OriginalString;
            string name = uri.Substring(uri.IndexOf("component/") + "component/".Length);
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(name))
            {
                Fill(component, XElement.Load(stream), component);
            }
        }

        private static void Fill(object target, XElement element, object page)
        {
            // Attached properties such as Canvas.Left are kept only as text in Values in this
            // stub. Silverlight applies them to the element.
            foreach (XAttribute attribute in element.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "Class"))
            {
                string name = attribute.Name.LocalName;
                EventInfo eventInfo = target.GetType().GetEvent(name);
                PropertyInfo property = target.GetType().GetProperty(name);
                if (eventInfo != null)
                {
                    MethodInfo method = page.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, page, method));
                }
                else if (property != null && property.CanWrite)
                    property.SetValue(target, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, attribute.Value) : Convert.ChangeType(attribute.Value, property.PropertyType, Globalization.CultureInfo.InvariantCulture));
                else
                    ((FrameworkElement)target).Values[name] = attribute.Value;
            }
            foreach (XElement childElement in element.Elements())
            {
                string ns = childElement.Name.NamespaceName;
                Type type = ns.StartsWith("clr-namespace:")
                    ? page.GetType().Assembly.GetType(ns.Substring("clr-namespace:".Length) + "." + childElement.Name.LocalName)
                    : typeof(Application).Assembly.GetType("System.Windows.Controls." + childElement.Name.LocalName);
                UIElement child = (UIElement)Activator.CreateInstance(type);
                Fill(child, childElement, page);
                if (target is Panel panel)
                    panel.Children.Add(child);
                else if (target is UserControl userControl)
                    userControl.Content = child;
                else
                    ((ContentControl)target).Content = child;
            }
        }
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Content Content { get; } = new Content();
    }

    /// <summary>
    /// The plug-in's area on the page; its size is set by the host.
    /// </summary>
    public class Content
    {
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlDocument Document { get; } = new HtmlDocument();
    }

    public class HtmlDocument
    {
        /// <summary>
        /// The page's address, set by the host.
        /// </summary>
        public Uri DocumentUri { get; set; }
    }
}
