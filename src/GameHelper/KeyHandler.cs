using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace GameHelper
{
    /// <summary>
    /// Follows KeyDown and KeyUp on the element it is given and tells which keys are held.
    /// </summary>
    public class KeyHandler
    {
        private List<Key> pressedKeys = new List<Key>();

        public KeyHandler(UIElement target)
        {
            target.KeyDown += new KeyEventHandler(target_KeyDown);
            target.KeyUp += new KeyEventHandler(target_KeyUp);
        }

        public bool IsKeyPressed(Key key)
        {
            return pressedKeys.Contains(key);
        }

        void target_KeyDown(object sender, KeyEventArgs e)
        {
            if (!pressedKeys.Contains(e.Key))
            {
                pressedKeys.Add(e.Key);
            }
        }

        void target_KeyUp(object sender, KeyEventArgs e)
        {
            pressedKeys.Remove(e.Key);
        }
    }
}
