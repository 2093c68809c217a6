// Stand-in: the Silverlight application object and its XAML loader. LoadComponent builds the element tree of an
// embedded .xaml from the stand-in types, registers x:Name for FindName, hooks event attributes to the component's
// own methods by name, converts simple values, applies {Binding Path} from the DataContext, and skips what the
// stand-in types lack (fonts, brushes, styles, the phone theme's resources).
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using Microsoft.Phone;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public IList ApplicationLifetimeObjects { get; } = new List<object>();

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Ends the app at once, saving nothing.
        /// </summary>
        public void Terminate()
        {
            throw new AppClosed();
        }

        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string path = resourceLocator.OriginalString.TrimStart('/');
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == path.Split(';')[0]);
            var names = new Dictionary<string, object>();
            if (component is FrameworkElement element)
                element.Names = names;
            new XamlBuilder(component, names).Build(XamlBuilder.Read(assembly, path), component);
        }
    }

    internal class XamlBuilder
    {
        const string Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        internal const string Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] PresentationNamespaces = { "System.Windows", "System.Windows.Controls", "System.Windows.Media", "System.Windows.Media.Imaging" };

        readonly object component;
        readonly Dictionary<string, object> names;

        /// <summary>
        /// Events are hooked to the component's methods; names go to the given table (none inside a template).
        /// </summary>
        internal XamlBuilder(object component, Dictionary<string, object> names)
        {
            this.component = component;
            this.names = names;
        }

        /// <summary>
        /// The root element of the XAML that an assembly embeds under the file name the path ends with.
        /// </summary>
        internal static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path.Substring(path.LastIndexOf('/') + 1)))
                return XDocument.Load(stream).Root;
        }

        internal object Build(XElement element, object target)
        {
            Type type = target != null ? target.GetType() : Find(element.Name);
            // This stub skips an element whose type it can't find, along with everything under it,
            // where the Silverlight XAML parser throws a XamlParseException.
            if (type == null)
                return null;
            object obj = target ?? Activator.CreateInstance(type);
            string name = (string)element.Attribute(XName.Get("Name", Xaml));
            if (name != null)
            {
                if (names != null)
                    names[name] = obj;
                if (obj is FrameworkElement named)
                    named.Name = name;
            }
            if (obj is FrameworkTemplate template)
            {
                // A template keeps its XML and is built once per item.
                template.Xml = element.Elements().FirstOrDefault();
                template.Component = component;
                return obj;
            }
            foreach (XAttribute attribute in element.Attributes())
                if (!attribute.IsNamespaceDeclaration && attribute.Name.Namespace != Xaml)
                    SetAttribute(obj, attribute);
            foreach (XElement child in element.Elements())
            {
                if (child.Name.LocalName.Contains('.'))
                    SetPropertyElement(obj, child);
                else
                    AddContent(obj, Build(child, null));
            }
            return obj;
        }

        Type Find(XName name)
        {
            string ns = name.NamespaceName;
            string[] spaces = ns == Presentation ? PresentationNamespaces : new[] { ns.Replace("clr-namespace:", "").Split(';')[0] };
            foreach (string space in spaces)
            {
                Type type = typeof(XamlBuilder).Assembly.GetType(space + "." + name.LocalName) ?? component.GetType().Assembly.GetType(space + "." + name.LocalName);
                if (type != null)
                    return type;
            }
            return null;
        }

        void SetAttribute(object obj, XAttribute attribute)
        {
            string member = attribute.Name.LocalName;
            string value = attribute.Value;
            int dot = member.IndexOf('.');
            if (dot >= 0)
            {
                XNamespace ns = attribute.Name.Namespace == XNamespace.None ? Presentation : attribute.Name.Namespace;
                SetAttached(ns + member.Substring(0, dot), member.Substring(dot + 1), obj, value);
                return;
            }
            EventInfo info = obj.GetType().GetEvent(member);
            if (info != null)
            {
                MethodInfo handler = component.GetType().GetMethod(value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                // This stub skips an event attribute whose method isn't on the component, where
                // the Silverlight parser fails to load the XAML.
                if (handler == null)
                    return;
                info.AddEventHandler(obj, Delegate.CreateDelegate(info.EventHandlerType, component, handler));
                (obj as FrameworkElement)?.Handlers.Add(value);
                return;
            }
            PropertyInfo property = obj.GetType().GetProperty(member);
            if (property == null || !property.CanWrite)
                return;
            // Only the Path of a binding is kept, and Mode, Converter and the other settings are
            // dropped. Other markup extensions, such as StaticResource, are ignored, where
            // Silverlight resolves them.
            if (value.StartsWith("{Binding"))
                (obj as FrameworkElement)?.Bindings.Add(new KeyValuePair<PropertyInfo, string>(property, value.Substring(8).Trim(' ', '}').Replace("Path=", "").Split(',')[0]));
            else if (!value.StartsWith("{"))
                Set(property, obj, value);
        }

        void SetPropertyElement(object obj, XElement element)
        {
            string[] parts = element.Name.LocalName.Split('.');
            PropertyInfo property = obj.GetType().GetProperty(parts[1]);
            object current = property?.GetValue(obj);
            foreach (XElement child in element.Elements())
            {
                object value = Build(child, null);
                if (value == null)
                    continue;
                if (current is IDictionary dictionary)
                    dictionary[(string)child.Attribute(XName.Get("Key", Xaml)) ?? (string)child.Attribute(XName.Get("Name", Xaml))] = value;
                else if (current is IList list)
                    list.Add(value);
                else if (property != null)
                    Set(property, obj, value);
                else
                    SetAttached(element.Name.Namespace + parts[0], parts[1], obj, value);
            }
        }

        /// <summary>
        /// An attached value goes through the owner's static SetX method, where it has one.
        /// </summary>
        void SetAttached(XName owner, string member, object obj, object value)
        {
            MethodInfo setter = Find(owner)?.GetMethod("Set" + member, BindingFlags.Static | BindingFlags.Public);
            if (setter != null)
                setter.Invoke(null, new[] { obj, Convert(value, setter.GetParameters()[1].ParameterType) });
        }

        static void AddContent(object parent, object child)
        {
            if (child == null)
                return;
            if (child is FrameworkElement element && parent is FrameworkElement owner)
                element.Parent = owner;
            foreach (string name in new[] { "Children", "Items", "Content", "Child" })
            {
                PropertyInfo property = parent.GetType().GetProperty(name);
                if (property == null)
                    continue;
                if (property.CanWrite)
                    Set(property, parent, child);
                else
                    ((IList)property.GetValue(parent)).Add(child);
                return;
            }
        }

        /// <summary>
        /// Sets each {Binding Path} below the element from the DataContext there.
        /// </summary>
        internal static void Bind(FrameworkElement root)
        {
            // Each bound value is copied once, when Bind runs, and isn't updated when the source
            // changes later, unlike a Silverlight binding, which follows INotifyPropertyChanged.
            foreach (FrameworkElement element in root.Tree())
                foreach (KeyValuePair<PropertyInfo, string> binding in element.Bindings)
                {
                    object source = element.DataContext;
                    Set(binding.Key, element, source?.GetType().GetProperty(binding.Value)?.GetValue(source));
                }
        }

        /// <summary>
        /// Sets a property from a value of its type, a string or a Uri; a value that doesn't convert is skipped.
        /// </summary>
        static void Set(PropertyInfo property, object obj, object value)
        {
            // A value that doesn't convert leaves the property unchanged in this stub, where the
            // Silverlight parser reports an error.
            try
            {
                property.SetValue(obj, Convert(value, property.PropertyType));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException)
            {
            }
        }

        static object Convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            type = Nullable.GetUnderlyingType(type) ?? type;
            string text = value.ToString();
            if (type == typeof(string))
                return text;
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            if (type == typeof(Uri))
                return new Uri(text, UriKind.RelativeOrAbsolute);
            if (type == typeof(ImageSource))
                return new BitmapImage(value as Uri ?? new Uri(text, UriKind.RelativeOrAbsolute));
            if (type == typeof(Thickness))
            {
                double[] n = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                return n.Length == 1 ? new Thickness(n[0]) : new Thickness(n[0], n[1], n[2], n[3]);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
