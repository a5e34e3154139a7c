// Stand-in for the Silverlight 2 runtime: the System.Windows types that the game calls. It draws
// nothing; the live tree only raises Loaded and is printed as text by PluginHost.
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace System.Windows
{
    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class DependencyProperty
    {
        internal DependencyProperty()
        {
        }
    }

    public class DependencyObject
    {
        private Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        /// <summary>
        /// Any object is stored under any property, unlike Silverlight, which throws when the value
        /// does not fit the property's type.
        /// </summary>
        public void SetValue(DependencyProperty property, object value)
        {
            values[property] = value;
        }

        /// <summary>
        /// An unset property gives null here, unlike Silverlight, which gives the default value
        /// from the property's metadata.
        /// </summary>
        public object GetValue(DependencyProperty property)
        {
            object value;
            return values.TryGetValue(property, out value) ? value : null;
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class UIElement : DependencyObject
    {
        internal bool IsLive;

        public Visibility Visibility { get; set; }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseEventHandler MouseMove;

        internal virtual IEnumerable<UIElement> LiveChildren()
        {
            return new UIElement[0];
        }

        /// <summary>
        /// Handlers run only on the element this is called on, which PluginHost makes the root
        /// visual. Silverlight raises a key on the focused element and bubbles it up to the root,
        /// and this stub has no focus.
        /// </summary>
        internal void OnKey(bool down, KeyEventArgs e)
        {
            KeyEventHandler handler = down ? KeyDown : KeyUp;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Both events go to this one element on each call, with no hit test and no bubbling.
        /// Silverlight raises MouseMove only when the pointer moves, and raises a button press on
        /// the element under the pointer.
        /// </summary>
        internal void OnMouse(MouseButtonEventArgs e)
        {
            if (MouseMove != null)
            {
                MouseMove(this, e);
            }
            if (MouseLeftButtonDown != null)
            {
                MouseLeftButtonDown(this, e);
            }
        }

        // An element that joins a live parent joins the live tree with its children and each
        // raises Loaded; one that leaves it leaves with them.
        internal static void Join(DependencyObject parent, UIElement child)
        {
            if (child == null)
            {
                return;
            }
            FrameworkElement element = child as FrameworkElement;
            if (element != null)
            {
                element.Parent = parent;
            }
            UIElement live = parent as UIElement;
            if (live != null && live.IsLive)
            {
                child.SetLive(true);
            }
        }

        internal static void Leave(UIElement child)
        {
            if (child != null)
            {
                child.SetLive(false);
            }
        }

        internal void SetLive(bool live)
        {
            bool loaded = live && !IsLive;
            IsLive = live;
            if (loaded && this is FrameworkElement)
            {
                ((FrameworkElement)this).OnLoaded();
            }
            foreach (UIElement child in LiveChildren())
            {
                child.SetLive(live);
            }
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> NameScope;
        private ResourceDictionary resources = new ResourceDictionary();

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public string Name { get; set; }
        public DependencyObject Parent { get; internal set; }

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public event RoutedEventHandler Loaded;

        internal void OnLoaded()
        {
            if (Loaded != null)
            {
                Loaded(this, new RoutedEventArgs());
            }
        }

        public object FindName(string name)
        {
            for (FrameworkElement element = this; element != null; element = element.Parent as FrameworkElement)
            {
                object found;
                if (element.NameScope != null && element.NameScope.TryGetValue(name, out found))
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        internal ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; private set; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        private UIElement rootVisual;
        private ResourceDictionary resources = new ResourceDictionary();

        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
        }

        public static Application Current { get; private set; }

        public SilverlightHost Host { get; private set; }

        public ResourceDictionary Resources
        {
            get { return resources; }
        }

        public UIElement RootVisual
        {
            get { return rootVisual; }
            // Every set replaces the root and makes the new one live, while the old root stays
            // live; Silverlight lets RootVisual be set only once.
            set
            {
                rootVisual = value;
                rootVisual.SetLive(true);
            }
        }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        internal void OnStartup()
        {
            if (Startup != null)
            {
                Startup(this, new StartupEventArgs());
            }
        }

        internal void OnExit()
        {
            if (Exit != null)
            {
                Exit(this, EventArgs.Empty);
            }
        }

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            if (UnhandledException != null)
            {
                UnhandledException(this, e);
            }
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }
    }

    public class Deployment
    {
        private static Deployment current = new Deployment();
        private Dispatcher dispatcher = new Dispatcher();

        public static Deployment Current
        {
            get { return current; }
        }

        public Dispatcher Dispatcher
        {
            get { return dispatcher; }
        }
    }

    public static class MessageBox
    {
        /// <summary>
        /// Prints the text and returns at once, unlike Silverlight's MessageBox, which shows a
        /// dialog, waits until it is closed and returns which button closed it.
        /// </summary>
        public static void Show(string messageText)
        {
            Console.WriteLine("MessageBox: " + messageText);
        }
    }
}

namespace System.Windows.Interop
{
    public class Settings
    {
        /// <summary>
        /// Starts at 0 and is never read here, because frames run only when PluginHost is told to.
        /// In Silverlight the default is 60, and it caps how many frames are drawn each second.
        /// </summary>
        public int MaxFrameRate { get; set; }
    }

    public class SilverlightHost
    {
        private Settings settings = new Settings();

        public Settings Settings
        {
            get { return settings; }
        }

        public Uri Source { get; internal set; }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        private List<Action> queue = new List<Action>();

        /// <summary>
        /// Only queues the action, which runs when PluginHost takes the queue at the start of a
        /// frame. Silverlight's BeginInvoke returns a DispatcherOperation; this returns nothing.
        /// </summary>
        public void BeginInvoke(Action a)
        {
            lock (queue)
            {
                queue.Add(a);
            }
        }

        // Takes what was queued so far; what those actions queue runs in a later frame.
        internal Action[] TakeQueued()
        {
            lock (queue)
            {
                Action[] queued = queue.ToArray();
                queue.Clear();
                return queued;
            }
        }
    }
}

namespace System.Windows.Media
{
    public static class CompositionTarget
    {
        public static event EventHandler Rendering;

        internal static void OnRendering()
        {
            if (Rendering != null)
            {
                Rendering(null, EventArgs.Empty);
            }
        }

        internal static void Reset()
        {
            Rendering = null;
        }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard : DependencyObject
    {
        // Nothing is animated: the stand-in draws nothing.
        public void Begin()
        {
        }
    }
}

namespace System.Windows.Ink
{
    public class Stroke
    {
    }
}

namespace System.Windows.Documents
{
    public class Run
    {
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
    }
}
