// Stand-in for Silverlight's System.Windows.Input: the keys and event arguments the game uses.
using System;

namespace System.Windows.Input
{
    /// <summary>
    /// Silverlight's key codes for the keys the game reads.
    /// </summary>
    public enum Key
    {
        None = 0,
        Left = 14,
        Up = 15,
        Right = 16,
        Down = 17,
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class MouseButtonEventArgs : RoutedEventArgs
    {
        public bool Handled { get; set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
