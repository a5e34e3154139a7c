// Stand-in for the Silverlight 2 plug-in: the part the browser plug-in plays for an application. The
// start and the tests both use it. It raises Startup, runs frames (the dispatcher's queue, then
// CompositionTarget.Rendering), routes keys to the root visual and mouse presses to the page, hands
// an exception out of a handler to Application.UnhandledException, and prints the visible tree.
using System;
using System.Globalization;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Silverlight
{
    public class PluginHost
    {
        private Application app;

        public PluginHost(Application app, Uri source)
        {
            this.app = app;
            // A new plug-in starts with nothing left from one before it in the same process.
            CompositionTarget.Reset();
            Deployment.Current.Dispatcher.TakeQueued();
            Keyboard.Modifiers = ModifierKeys.None;
            // Relative file paths resolve inside the application's package: its output folder.
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            app.Host.Source = source;
            Guard(app.OnStartup);
        }

        /// <summary>
        /// The exception that no handler took; the plug-in has stopped when it is set.
        /// </summary>
        public Exception Stopped { get; private set; }

        public void Frames(int count)
        {
            for (int i = 0; i < count && Stopped == null; i++)
            {
                WebClient.WaitInFlight();
                foreach (Action queued in Deployment.Current.Dispatcher.TakeQueued())
                {
                    Guard(queued);
                }
                Guard(CompositionTarget.OnRendering);
            }
        }

        public void Key(Key key, bool down)
        {
            if (key == System.Windows.Input.Key.Shift)
            {
                Keyboard.Modifiers = down ? ModifierKeys.Shift : ModifierKeys.None;
            }
            Guard(() => app.RootVisual.OnKey(down, new KeyEventArgs(key)));
        }

        public void Mouse(double x, double y)
        {
            UIElement page = app.RootVisual;
            if (page is UserControl && ((UserControl)page).Content != null)
            {
                page = ((UserControl)page).Content;
            }
            Guard(() => page.OnMouse(new MouseButtonEventArgs(new Point(x, y))));
        }

        public bool Click(string name)
        {
            Button button = Find(name) as Button;
            if (button == null || !button.IsEnabled)
            {
                return false;
            }
            Guard(button.OnClick);
            return true;
        }

        public bool Type(string name, string text)
        {
            TextBox box = Find(name) as TextBox;
            if (box == null)
            {
                return false;
            }
            box.Text = text;
            return true;
        }

        public void Quit()
        {
            Guard(app.OnExit);
        }

        /// <summary>
        /// The first visible element of that name, or null.
        /// </summary>
        public FrameworkElement Find(string name)
        {
            return Find(app.RootVisual, name);
        }

        private static FrameworkElement Find(UIElement element, string name)
        {
            if (element.Visibility == Visibility.Collapsed)
            {
                return null;
            }
            FrameworkElement found = element as FrameworkElement;
            if (found != null && found.Name == name)
            {
                return found;
            }
            foreach (UIElement child in element.LiveChildren())
            {
                found = Find(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The visible tree, a line an element: type, name, text, Canvas position, a disabled
        /// button, and a DataGrid's rows by its items' public properties.
        /// </summary>
        public string Show()
        {
            StringBuilder text = new StringBuilder();
            Show(app.RootVisual, "", text);
            return text.ToString();
        }

        private static void Show(UIElement element, string indent, StringBuilder text)
        {
            if (element.Visibility == Visibility.Collapsed)
            {
                return;
            }
            FrameworkElement framework = (FrameworkElement)element;
            text.Append(indent).Append(element.GetType().Name);
            if (framework.Name != null)
            {
                text.Append(' ').Append(framework.Name);
            }
            if (element is TextBlock)
            {
                text.Append(" \"").Append(((TextBlock)element).Text).Append('"');
            }
            if (element is TextBox)
            {
                text.Append(" [").Append(((TextBox)element).Text).Append(']');
            }
            if (element is Button)
            {
                text.Append(" \"").Append(((Button)element).Content).Append('"').Append(((Button)element).IsEnabled ? "" : " disabled");
            }
            object left = element.GetValue(Canvas.LeftProperty);
            object top = element.GetValue(Canvas.TopProperty);
            if (left != null || top != null)
            {
                text.AppendFormat(CultureInfo.InvariantCulture, " at ({0:0.##}, {1:0.##})", left ?? 0.0, top ?? 0.0);
            }
            text.AppendLine();
            if (element is DataGrid && ((DataGrid)element).ItemsSource != null)
            {
                foreach (object item in ((DataGrid)element).ItemsSource)
                {
                    text.Append(indent).Append("  row:");
                    foreach (PropertyInfo property in item.GetType().GetProperties())
                    {
                        text.Append(' ').Append(property.Name).Append('=').Append(property.GetValue(item));
                    }
                    text.AppendLine();
                }
            }
            foreach (UIElement child in element.LiveChildren())
            {
                Show(child, indent + "  ", text);
            }
        }

        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex);
                app.OnUnhandledException(e);
                if (!e.Handled)
                {
                    Stopped = ex;
                }
            }
        }
    }
}
