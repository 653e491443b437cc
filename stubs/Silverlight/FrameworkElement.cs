// Stand-in for Silverlight 4's FrameworkElement and the small types beside it (System.Windows), written
// from this project's callers. There is no layout or rendering: an element keeps its values, its place in
// the tree, its bindings, and raises Loaded and Unloaded as it enters or leaves a shown tree.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace System.Windows
{
    /// <summary>
    /// An element of the tree: size, margin, name, visibility, data context and events.
    /// </summary>
    public class FrameworkElement : DependencyObject
    {
        private double width = double.NaN;
        private double height = double.NaN;
        private Thickness margin;
        private string name;
        private Visibility visibility = Visibility.Visible;
        private object dataContext;
        private bool hasDataContext;
        private FrameworkElement parent;
        private bool isLoaded;
        private List<BindingExpression> bindings = new List<BindingExpression>();

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;
        public event KeyEventHandler KeyUp;

        public double Width
        {
            get { return width; }
            set { width = value; }
        }

        public double Height
        {
            get { return height; }
            set { height = value; }
        }

        public Thickness Margin
        {
            get { return margin; }
            set { margin = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Visibility Visibility
        {
            get { return visibility; }
            set { visibility = value; }
        }

        /// <summary>
        /// Inherited from the parent until set here; setting it updates the bindings below.
        /// </summary>
        public object DataContext
        {
            get { return hasDataContext || parent == null ? dataContext : parent.DataContext; }
            set
            {
                dataContext = value;
                hasDataContext = true;
                RefreshBindings();
            }
        }

        public FrameworkElement Parent
        {
            get { return parent; }
        }

        public object FindName(string name)
        {
            if (this.name == name)
            {
                return this;
            }
            foreach (FrameworkElement child in LogicalChildren)
            {
                object found = child.FindName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Stand-in only: the plug-in's way to deliver a key release to this element.
        /// </summary>
        public void RaiseKeyUp(Key key)
        {
            if (KeyUp != null)
            {
                KeyUp(this, new KeyEventArgs(key));
            }
        }

        internal virtual IList<FrameworkElement> LogicalChildren
        {
            get { return new FrameworkElement[0]; }
        }

        internal void AddBinding(BindingExpression binding)
        {
            bindings.Add(binding);
            binding.Refresh();
        }

        internal void RefreshBindings()
        {
            foreach (BindingExpression binding in bindings)
            {
                binding.Refresh();
            }
            foreach (FrameworkElement child in LogicalChildren)
            {
                child.RefreshBindings();
            }
        }

        internal void Attach(FrameworkElement child)
        {
            if (child != null)
            {
                child.parent = this;
                child.RefreshBindings();
                child.SetLoaded(isLoaded);
            }
        }

        internal void Detach(FrameworkElement child)
        {
            if (child != null)
            {
                child.parent = null;
                child.SetLoaded(false);
            }
        }

        /// <summary>
        /// Raises Loaded or Unloaded on this element, then on its children as they are after the
        /// handler ran; a child that a handler adds is loaded as it is added.
        /// </summary>
        internal void SetLoaded(bool loaded)
        {
            if (isLoaded == loaded)
            {
                return;
            }
            isLoaded = loaded;
            RoutedEventHandler handler = loaded ? Loaded : Unloaded;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs());
            }
            foreach (FrameworkElement child in new List<FrameworkElement>(LogicalChildren))
            {
                child.SetLoaded(loaded);
            }
        }
    }

    /// <summary>
    /// The children of a panel; adding one puts it in the tree, removing one takes it out.
    /// </summary>
    public class UIElementCollection : Collection<FrameworkElement>
    {
        private FrameworkElement owner;

        internal UIElementCollection(FrameworkElement owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, FrameworkElement item)
        {
            base.InsertItem(index, item);
            owner.Attach(item);
        }

        protected override void RemoveItem(int index)
        {
            FrameworkElement item = this[index];
            base.RemoveItem(index);
            owner.Detach(item);
        }
    }

    /// <summary>
    /// Resources by key, as XAML declares them.
    /// </summary>
    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    /// <summary>
    /// Whether an element is shown.
    /// </summary>
    public enum Visibility
    {
        Visible,
        Collapsed
    }

    /// <summary>
    /// Handles Loaded, Unloaded and Click.
    /// </summary>
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// Arguments of Loaded, Unloaded and Click.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// A margin: left, top, right and bottom.
    /// </summary>
    public struct Thickness
    {
        private double left;
        private double top;
        private double right;
        private double bottom;

        public Thickness(double left, double top, double right, double bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }

    /// <summary>
    /// A point in device-independent pixels.
    /// </summary>
    public struct Point
    {
        private double x;
        private double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
