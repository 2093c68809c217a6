// Stand-in: the element tree of Silverlight for Windows Phone, as far as the app and its XAML use it. Nothing is
// drawn: the phone prints the tree and raises its events.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }

    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public struct Thickness
    {
        public Thickness(double uniformLength) : this(uniformLength, uniformLength, uniformLength, uniformLength)
        {
        }

        public Thickness(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public class DependencyObject
    {
        public Dispatcher Dispatcher
        {
            get { return Dispatcher.Current; }
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }

        public event EventHandler<GestureEventArgs> Tap;
        public event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<KeyEventArgs> KeyUp;
        public event EventHandler<RoutedEventArgs> GotFocus;
        public event EventHandler<RoutedEventArgs> LostFocus;

        /// <summary>
        /// An empty body in this stub, unlike Silverlight, where this call runs a layout pass.
        /// </summary>
        public void UpdateLayout()
        {
        }

        internal bool HasTap
        {
            get { return Tap != null; }
        }

        internal void RaiseTap()
        {
            Tap?.Invoke(this, new GestureEventArgs());
        }

        internal void RaiseKey(Key key)
        {
            KeyDown?.Invoke(this, new KeyEventArgs(key));
            KeyUp?.Invoke(this, new KeyEventArgs(key));
        }

        internal void RaiseFocus(bool got)
        {
            (got ? GotFocus : LostFocus)?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class FrameworkElement : UIElement
    {
        object dataContext;
        internal Dictionary<string, object> Names;
        internal readonly List<string> Handlers = new List<string>();
        internal readonly List<KeyValuePair<PropertyInfo, string>> Bindings = new List<KeyValuePair<PropertyInfo, string>>();
        internal Microsoft.Phone.Controls.ContextMenu Menu;

        public string Name { get; set; }

        public FrameworkElement Parent { get; internal set; }

        /// <summary>
        /// Inherited from the parent unless set here.
        /// </summary>
        public object DataContext
        {
            get { return dataContext ?? Parent?.DataContext; }
            set { dataContext = value; }
        }

        public Thickness Margin { get; set; }
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public ResourceDictionary Resources { get; } = new ResourceDictionary();

        public event EventHandler<RoutedEventArgs> Loaded;
        public event EventHandler LayoutUpdated;

        /// <summary>
        /// Looks the name up in the XAML this element or one of its parents was loaded from.
        /// </summary>
        public object FindName(string name)
        {
            for (FrameworkElement e = this; e != null; e = e.Parent)
                if (e.Names != null && e.Names.TryGetValue(name, out object found))
                    return found;
            return null;
        }

        internal virtual IEnumerable<FrameworkElement> Kids
        {
            get { return Enumerable.Empty<FrameworkElement>(); }
        }

        /// <summary>
        /// This element and all below it, parents first.
        /// </summary>
        internal IEnumerable<FrameworkElement> Tree()
        {
            yield return this;
            foreach (FrameworkElement kid in Kids)
                foreach (FrameworkElement e in kid.Tree())
                    yield return e;
        }

        internal void RaiseLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs());
        }

        internal void RaiseLayoutUpdated()
        {
            LayoutUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class FrameworkTemplate
    {
        internal Xml.Linq.XElement Xml;
        internal object Component;

        /// <summary>
        /// One copy of the template for an item: the item is its DataContext and its events go to the page.
        /// </summary>
        internal FrameworkElement Create(object item)
        {
            var root = (FrameworkElement)new XamlBuilder(Component, null).Build(Xml, null);
            root.DataContext = item;
            XamlBuilder.Bind(root);
            return root;
        }
    }

    public class DataTemplate : FrameworkTemplate
    {
    }
}

namespace System.Windows.Input
{
    /// <summary>
    /// Only three keys are declared, so their numbers differ from Silverlight's Key enum, where
    /// Enter is 3 and A is 30.
    /// </summary>
    public enum Key { None, Enter, A }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; }
    }

    public class GestureEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// The phone taps the middle of an element.
        /// </summary>
        public Point GetPosition(UIElement relativeTo)
        {
            var e = relativeTo as FrameworkElement;
            // An element whose Width or Height is unset gives NaN here, since both start as NaN;
            // Silverlight returns the real touch point.
            return e == null ? new Point() : new Point(e.Width / 2, e.Height / 2);
        }
    }
}

namespace System.Windows.Controls
{
    using System.Collections;
    using System.Collections.Specialized;
    using System.Windows.Media;

    public class Control : FrameworkElement
    {
        internal static Control Focused;

        public bool IsEnabled { get; set; } = true;

        /// <summary>
        /// LostFocus goes to the element that had the focus, then GotFocus to this one.
        /// </summary>
        public bool Focus()
        {
            // Always returns true, even for a disabled or hidden control; Silverlight returns
            // false when the control cannot take the focus.
            if (Focused != this)
            {
                Control old = Focused;
                Focused = this;
                old?.RaiseFocus(false);
                RaiseFocus(true);
            }
            return true;
        }
    }

    public class ContentControl : Control
    {
        object content;

        public object Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value is FrameworkElement e)
                    e.Parent = this;
            }
        }

        internal override IEnumerable<FrameworkElement> Kids
        {
            get { return content is FrameworkElement e ? new[] { e } : base.Kids; }
        }
    }

    public class Button : ContentControl
    {
        public event EventHandler<RoutedEventArgs> Click;

        internal void RaiseClick()
        {
            Click?.Invoke(this, new RoutedEventArgs());
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public class TextBox : Control
    {
        string text = string.Empty;

        /// <summary>
        /// Setting the text puts the caret at its start.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text == value)
                    return;
                text = value ?? string.Empty;
                SelectionStart = 0;
                TextChanged?.Invoke(this, new TextChangedEventArgs());
            }
        }

        public int SelectionStart { get; set; }

        public bool IsReadOnly { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Only moves the caret to the start; Silverlight selects the whole text.
        /// </summary>
        public void SelectAll()
        {
            SelectionStart = 0;
        }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public class Panel : FrameworkElement
    {
        /// <summary>
        /// A plain list: adding a child does not set its Parent, unlike Silverlight, so FindName
        /// and the inherited DataContext do not reach past a panel's children.
        /// </summary>
        public IList<UIElement> Children { get; } = new List<UIElement>();

        public Brush Background { get; set; }

        internal override IEnumerable<FrameworkElement> Kids
        {
            get { return Children.OfType<FrameworkElement>(); }
        }
    }

    public class Grid : Panel
    {
    }

    public class StackPanel : Panel
    {
    }

    public class Canvas : Panel
    {
    }

    public class Border : FrameworkElement
    {
        FrameworkElement child;

        public FrameworkElement Child
        {
            get { return child; }
            set
            {
                child = value;
                // A null child throws NullReferenceException here; Silverlight accepts null to
                // empty the border.
                value.Parent = this;
            }
        }

        internal override IEnumerable<FrameworkElement> Kids
        {
            get { return child == null ? base.Kids : new[] { child }; }
        }
    }

    public class ControlTemplate : FrameworkTemplate
    {
    }

    /// <summary>
    /// Builds one copy of ItemTemplate per item of ItemsSource and follows its CollectionChanged.
    /// </summary>
    public class ItemsControl : Control
    {
        IList source;
        internal List<FrameworkElement> Visuals = new List<FrameworkElement>();

        public IList ItemsSource
        {
            get { return source; }
            set
            {
                if (source is INotifyCollectionChanged old)
                    old.CollectionChanged -= ItemsChanged;
                source = value;
                if (value is INotifyCollectionChanged now)
                    now.CollectionChanged += ItemsChanged;
                ItemsChanged(this, null);
            }
        }

        public DataTemplate ItemTemplate { get; set; }

        public string DisplayMemberPath { get; set; }

        internal override IEnumerable<FrameworkElement> Kids
        {
            get { return Visuals.Where(v => v != null); }
        }

        internal virtual void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Visuals = new List<FrameworkElement>();
            foreach (object item in source ?? new object[0])
            {
                // With no ItemTemplate, each item gets a null entry and DisplayMemberPath is never
                // read; Silverlight shows each item, or the named member of it, as text.
                FrameworkElement visual = ItemTemplate?.Create(item);
                if (visual != null)
                    visual.Parent = this;
                Visuals.Add(visual);
            }
        }
    }
}

namespace System.Windows.Media
{
    using Microsoft.Devices;

    public class ImageSource
    {
    }

    public class Transform
    {
    }

    public class CompositeTransform : Transform
    {
        public double Rotation { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class Brush
    {
        public Transform RelativeTransform { get; set; }
    }

    public class VideoBrush : Brush
    {
        /// <summary>
        /// Nothing is drawn: the camera's frames are read by the app itself.
        /// </summary>
        public void SetSource(PhotoCamera camera)
        {
        }
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            UriSource = uriSource;
        }

        public Uri UriSource { get; set; }
    }
}
