// Stand-in for Silverlight 4's XAML loading and data binding (System.Windows), written from this
// project's XAML: elements by type, attribute values converted to the property's type, attached
// properties, property elements, content, x:Name, event handlers of the component, {Binding Path} with an
// optional Converter={StaticResource Key}, and item templates.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Builds the tree that an embedded XAML file describes under its component.
    /// </summary>
    internal static class XamlLoader
    {
        private const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        private const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static readonly string[] presentationNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Shapes", "System.Windows.Media" };

        /// <summary>
        /// The URI has the form "/Assembly;component/File.xaml"; the file is the component
        /// assembly's resource of that name.
        /// </summary>
        public static void Load(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString;
            string name = path.Substring(path.IndexOf(";component/") + ";component/".Length);
            using (Stream stream = component.GetType().Assembly.GetManifestResourceStream(name))
            {
                Fill(component, XElement.Load(stream), component);
            }
        }

        private static object Create(XElement xml, object component)
        {
            object target = Activator.CreateInstance(FindType(xml.Name.NamespaceName, xml.Name.LocalName));
            FrameworkTemplate template = target as FrameworkTemplate;
            if (template != null)
            {
                XElement content = xml.Elements().First();
                template.Content = delegate { return (FrameworkElement)Create(content, component); };
                return target;
            }
            Fill(target, xml, component);
            return target;
        }

        private static void Fill(object target, XElement xml, object component)
        {
            foreach (XAttribute attribute in xml.Attributes())
            {
                if (attribute.IsNamespaceDeclaration)
                {
                    continue;
                }
                if (attribute.Name.NamespaceName == Xaml)
                {
                    if (attribute.Name.LocalName == "Name")
                    {
                        ((FrameworkElement)target).Name = attribute.Value;
                    }
                    continue;
                }
                SetAttribute(target, attribute, component);
            }
            foreach (XElement child in xml.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains("."))
                {
                    // A property element: items of a collection or dictionary, or the one value.
                    PropertyInfo property = target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1));
                    object value = property.GetValue(target, null);
                    foreach (XElement item in child.Elements())
                    {
                        if (value is IDictionary)
                        {
                            ((IDictionary)value).Add(item.Attribute(XName.Get("Key", Xaml)).Value, Create(item, component));
                        }
                        else if (value is IList)
                        {
                            ((IList)value).Add(Create(item, component));
                        }
                        else
                        {
                            property.SetValue(target, Create(item, component), null);
                        }
                    }
                }
                else if (target is Panel)
                {
                    ((Panel)target).Children.Add((FrameworkElement)Create(child, component));
                }
                else
                {
                    // Any other element's child is set on a property named Content, looked up by
                    // that name; Silverlight instead uses the property that the type's
                    // ContentPropertyAttribute names.
                    target.GetType().GetProperty("Content").SetValue(target, Create(child, component), null);
                }
            }
        }

        private static void SetAttribute(object target, XAttribute attribute, object component)
        {
            string name = attribute.Name.LocalName;
            if (name.Contains("."))
            {
                // An attached property, such as Grid.Column or ButtonService.Command.
                Type owner = FindType(attribute.Name.NamespaceName, name.Substring(0, name.IndexOf('.')));
                DependencyProperty property = (DependencyProperty)owner.GetField(name.Substring(name.IndexOf('.') + 1) + "Property").GetValue(null);
                SetValue(target, attribute.Value, property.PropertyType, delegate(object value) { ((DependencyObject)target).SetValue(property, value); });
                return;
            }
            EventInfo eventInfo = target.GetType().GetEvent(name);
            if (eventInfo != null)
            {
                MethodInfo handler = component.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, component, handler));
                return;
            }
            PropertyInfo propertyInfo = target.GetType().GetProperty(name);
            SetValue(target, attribute.Value, propertyInfo.PropertyType, delegate(object value) { propertyInfo.SetValue(target, value, null); });
        }

        private static void SetValue(object target, string text, Type type, Action<object> setter)
        {
            Match binding = Regex.Match(text, @"^\{Binding\s+(?:Path=)?([\w.]+)\s*(?:,\s*Converter=\{StaticResource\s+(\w+)\}\s*)?\}$");
            if (binding.Success)
            {
                string converterKey = binding.Groups[2].Success ? binding.Groups[2].Value : null;
                ((FrameworkElement)target).AddBinding(new BindingExpression((FrameworkElement)target, binding.Groups[1].Value, converterKey, type, setter));
            }
            else if (type.IsEnum)
            {
                setter(Enum.Parse(type, text));
            }
            else if (type == typeof(object))
            {
                setter(text);
            }
            else
            {
                // Attribute text is converted only through Convert.ChangeType; Silverlight applies
                // the property type's type converter, so it also accepts text such as a brush name
                // or a four-part margin.
                setter(Convert.ChangeType(text, type, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The default XAML namespace maps to the runtime's namespaces; "clr-namespace:N" to N in any
        /// loaded assembly.
        /// </summary>
        private static Type FindType(string xmlNamespace, string name)
        {
            if (xmlNamespace == "" || xmlNamespace == Presentation)
            {
                Assembly runtime = typeof(XamlLoader).Assembly;
                return presentationNamespaces.Select(n => runtime.GetType(n + "." + name)).First(t => t != null);
            }
            string clrNamespace = xmlNamespace.Substring("clr-namespace:".Length).Split(';')[0];
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(clrNamespace + "." + name)).First(t => t != null);
        }
    }

    /// <summary>
    /// A one-way binding from a property of the element's data context to a target property,
    /// following the source's PropertyChanged.
    /// </summary>
    internal class BindingExpression
    {
        private FrameworkElement target;
        private string path;
        private string converterKey;
        private Type targetType;
        private Action<object> setter;
        private object source;

        public BindingExpression(FrameworkElement target, string path, string converterKey, Type targetType, Action<object> setter)
        {
            this.target = target;
            this.path = path;
            this.converterKey = converterKey;
            this.targetType = targetType;
            this.setter = setter;
        }

        /// <summary>
        /// Takes the element's data context as the source when it has changed.
        /// </summary>
        public void Refresh()
        {
            object newSource = target.DataContext;
            if (newSource == source)
            {
                return;
            }
            if (source is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)source).PropertyChanged -= Source_PropertyChanged;
            }
            source = newSource;
            if (source is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)source).PropertyChanged += Source_PropertyChanged;
            }
            Update();
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only an exact name match updates the target; Silverlight also updates every binding
            // of the source when the event names null or an empty string.
            if (e.PropertyName == path)
            {
                Update();
            }
        }

        private void Update()
        {
            if (source == null)
            {
                return;
            }
            // The path is looked up as a single property name even when it holds dots; Silverlight
            // follows each step of a dotted path.
            object value = source.GetType().GetProperty(path).GetValue(source, null);
            if (converterKey != null)
            {
                // The converter key is looked up only in the application's resources;
                // Silverlight's StaticResource searches the element's own resources and its
                // ancestors' resources first.
                value = ((IValueConverter)Application.Current.Resources[converterKey]).Convert(value, targetType, null, CultureInfo.CurrentCulture);
            }
            else if (targetType == typeof(string) && value != null)
            {
                value = value.ToString();
            }
            setter(value);
        }
    }
}
