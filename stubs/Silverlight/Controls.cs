// Stand-in for the Silverlight 2 runtime: the controls, shapes and input types that the game's
// pages and code use. Nothing is drawn; MediaElement only reads its stream and prints that it plays.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Control()
        {
            IsEnabled = true;
        }

        public bool IsEnabled { get; set; }
    }

    public class UserControl : Control
    {
        private UIElement content;

        public UIElement Content
        {
            get { return content; }
            set
            {
                Leave(content);
                content = value;
                Join(this, content);
            }
        }

        internal override IEnumerable<UIElement> LiveChildren()
        {
            return content == null ? base.LiveChildren() : new UIElement[] { content };
        }
    }

    public class Button : Control
    {
        public object Content { get; set; }

        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            if (Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    public class TextBlock : FrameworkElement
    {
        public TextBlock()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    public class TextBox : Control
    {
        public TextBox()
        {
            Text = "";
        }

        public string Text { get; set; }
    }

    public class Image : FrameworkElement
    {
    }

    public class DataGrid : Control
    {
        public IEnumerable ItemsSource { get; set; }
    }

    public class MediaElement : FrameworkElement
    {
        private Stream source;

        /// <summary>
        /// Volume starts at 0 in this stub and changes nothing, unlike Silverlight's MediaElement,
        /// where it starts at 0.5 and sets how loud the media plays.
        /// </summary>
        public double Volume { get; set; }

        public event RoutedEventHandler MediaEnded;
        public event EventHandler<ExceptionRoutedEventArgs> MediaFailed;

        public void SetSource(Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }
            source = stream;
        }

        // Plays nothing: reads the stream from where it stands to its end and prints how much it
        // read. On the next frame the media ends, or fails if there was nothing left to read.
        public void Play()
        {
            long start = source.Position;
            source.CopyTo(Stream.Null);
            long read = source.Position - start;
            Console.WriteLine("MediaElement.Play: " + read + " bytes");
            Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                if (read == 0 && MediaFailed != null)
                {
                    MediaFailed(this, new ExceptionRoutedEventArgs());
                }
                else if (read > 0 && MediaEnded != null)
                {
                    MediaEnded(this, new RoutedEventArgs());
                }
            });
        }
    }

    public class UIElementCollection : Collection<UIElement>
    {
        private UIElement owner;

        internal UIElementCollection(UIElement owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// An element that already has a parent is taken in and given this owner, unlike
        /// Silverlight, which throws when an element is added to a second parent.
        /// </summary>
        protected override void InsertItem(int index, UIElement item)
        {
            base.InsertItem(index, item);
            UIElement.Join(owner, item);
        }

        protected override void RemoveItem(int index)
        {
            UIElement.Leave(this[index]);
            base.RemoveItem(index);
        }
    }

    public class Panel : FrameworkElement
    {
        private UIElementCollection children;

        public Panel()
        {
            children = new UIElementCollection(this);
        }

        public UIElementCollection Children
        {
            get { return children; }
        }

        internal override IEnumerable<UIElement> LiveChildren()
        {
            return children;
        }
    }

    public class Canvas : Panel
    {
        /// <summary>
        /// An unset Canvas position read through GetValue gives null in this stub, unlike
        /// Silverlight, where an unset Canvas.Left or Canvas.Top reads 0.0.
        /// </summary>
        public static readonly DependencyProperty LeftProperty = new DependencyProperty();
        public static readonly DependencyProperty TopProperty = new DependencyProperty();
    }

    public class Grid : Panel
    {
    }
}

namespace System.Windows.Shapes
{
    public class Ellipse : FrameworkElement
    {
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Only six keys are defined here, starting with Shift, unlike Silverlight's Key, which has
    /// many more and starts with None.
    /// </summary>
    public enum Key
    {
        Shift,
        Space,
        Left,
        Up,
        Right,
        Down
    }

    /// <summary>
    /// Only None and Shift exist here; Silverlight's ModifierKeys also has Alt and Control.
    /// </summary>
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Shift = 4
    }

    public static class Keyboard
    {
        public static ModifierKeys Modifiers { get; internal set; }
    }

    /// <summary>
    /// Unlike Silverlight's KeyEventArgs, this has no Handled flag and no PlatformKeyCode.
    /// </summary>
    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public struct StylusPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class StylusPointCollection : Collection<StylusPoint>
    {
    }

    public class StylusDevice
    {
        private Point position;

        internal StylusDevice(Point position)
        {
            this.position = position;
        }

        public StylusPointCollection GetStylusPoints(UIElement relativeTo)
        {
            StylusPointCollection points = new StylusPointCollection();
            points.Add(new StylusPoint() { X = position.X, Y = position.Y });
            return points;
        }
    }

    // The page fills the plug-in from its top left corner, so a position is the same relative to
    // any element of it.
    public class MouseEventArgs : RoutedEventArgs
    {
        private Point position;

        internal MouseEventArgs(Point position)
        {
            this.position = position;
            StylusDevice = new StylusDevice(position);
        }

        public StylusDevice StylusDevice { get; private set; }

        public Point GetPosition(UIElement relativeTo)
        {
            return position;
        }
    }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point position)
            : base(position)
        {
        }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
}
