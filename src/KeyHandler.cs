/*
 * Tracks which keys are held by recording the target control's KeyDown and KeyUp events in a flag
 * array indexed by the Key value, so game code can poll IsKeyPressed. Tracking starts when
 * HookEvents is called, and losing focus clears the flags so that no key stays down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Asteriod_Lander
{
    public class KeyHandler
    {
        private bool[] keyStates = new bool[300];

        public bool IsKeyPressed(Key k)
        {
            int i = (int)k;
            // Key values outside 0 to 82 report not pressed, even if a flag was set for them.
            if (i < 0 || i > 82)
                return false;
            return keyStates[i];
        }

        public void ClearKeyPresses()
        {
            for (int i = 0; i < 255; i++)
            {
                keyStates[i] = false;
            }
        }

        public void HookEvents(UserControl target)
        {
            ClearKeyPresses();
            target.KeyDown += OnKeyDown;
            target.KeyUp += OnKeyUp;
            target.LostFocus += LostFocus;
        }

        public void UnhookEvents(UserControl target)
        {
            target.KeyDown -= OnKeyDown;
            target.KeyUp -= OnKeyUp;
            target.LostFocus -= LostFocus;
        }

        private void OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            keyStates[(int)e.Key] = false;
        }

        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            keyStates[(int)e.Key] = true;
        }

        private void LostFocus(object sender, EventArgs e)
        {
            ClearKeyPresses();
        }
    }
}
