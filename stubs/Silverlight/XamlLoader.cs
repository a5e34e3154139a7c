// Stand-in for the Silverlight 2 runtime's XAML reader behind Application.LoadComponent: builds the
// component's tree from its embedded XAML, with the names in the component's name scope and the event
// attributes joined to the component's methods.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class XamlLoader
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] DefaultNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media.Animation" };

        internal static void Load(object component, Uri resourceLocator)
        {
            string uri = resourceLocator.OriginalString;
            string path = uri.Substring(uri.IndexOf(";component/") + ";component/".Length);
            XElement root;
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(path))
            {
                root = XElement.Load(stream);
            }
            Dictionary<string, object> scope = new Dictionary<string, object>();
            if (component is FrameworkElement)
            {
                ((FrameworkElement)component).NameScope = scope;
            }
            Fill(component, root, component, scope);
        }

        private static object Create(XElement element, object component, Dictionary<string, object> scope)
        {
            string ns = element.Name.NamespaceName;
            string[] namespaces = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : DefaultNamespaces;
            foreach (string name in namespaces)
            {
                foreach (Assembly assembly in new[] { component.GetType().Assembly, typeof(XamlLoader).Assembly })
                {
                    Type type = assembly.GetType(name + "." + element.Name.LocalName);
                    if (type != null)
                    {
                        object created = Activator.CreateInstance(type);
                        Fill(created, element, component, scope);
                        return created;
                    }
                }
            }
            throw new InvalidOperationException("Unknown XAML element " + element.Name);
        }

        private static void Fill(object target, XElement element, object component, Dictionary<string, object> scope)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                if (attribute.IsNamespaceDeclaration)
                {
                    continue;
                }
                if (attribute.Name.Namespace == X)
                {
                    if (name == "Name")
                    {
                        scope[attribute.Value] = target;
                        if (target is FrameworkElement)
                        {
                            ((FrameworkElement)target).Name = attribute.Value;
                        }
                    }
                    continue;
                }
                if (name.StartsWith("Canvas."))
                {
                    // Any other Canvas. attribute, such as Canvas.ZIndex, is set as Canvas.Top in
                    // this stub, unlike Silverlight, whose XAML reader sets the attached property
                    // the attribute names.
                    DependencyProperty property = name == "Canvas.Left" ? Canvas.LeftProperty : Canvas.TopProperty;
                    ((DependencyObject)target).SetValue(property, double.Parse(attribute.Value, CultureInfo.InvariantCulture));
                    continue;
                }
                EventInfo ev = type.GetEvent(name);
                if (ev != null)
                {
                    ev.AddEventHandler(target, Delegate.CreateDelegate(ev.EventHandlerType, component, attribute.Value));
                    continue;
                }
                PropertyInfo info = type.GetProperty(name);
                Type propertyType = info.PropertyType;
                // Only enums, object and IConvertible conversions are handled here, so a value
                // such as a brush given as a color name throws in this stub, while Silverlight's
                // XAML reader turns such strings into the property's type.
                object value = propertyType.IsEnum ? Enum.Parse(propertyType, attribute.Value)
                    : propertyType == typeof(object) ? attribute.Value
                    : Convert.ChangeType(attribute.Value, propertyType, CultureInfo.InvariantCulture);
                info.SetValue(target, value);
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    // A property element such as UserControl.Resources: its children are keyed by
                    // x:Name or x:Key.
                    IDictionary dictionary = (IDictionary)type.GetProperty(name.Substring(name.IndexOf('.') + 1)).GetValue(target);
                    foreach (XElement resource in child.Elements())
                    {
                        dictionary.Add((string)resource.Attribute(X + "Name") ?? (string)resource.Attribute(X + "Key"), Create(resource, component, scope));
                    }
                }
                else if (target is Panel)
                {
                    ((Panel)target).Children.Add((UIElement)Create(child, component, scope));
                }
                else
                {
                    ((UserControl)target).Content = (UIElement)Create(child, component, scope);
                }
            }
        }
    }
}
