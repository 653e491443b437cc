// Stand-in for Silverlight 4's controls and panels (System.Windows.Controls), and the Silverlight
// Toolkit's WrapPanel, written from this project's callers. Nothing is laid out or rendered: the
// controls keep their values and children, and a Button can be clicked by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Windows.Controls
{
    /// <summary>
    /// An element that holds children.
    /// </summary>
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

        internal override IList<FrameworkElement> LogicalChildren
        {
            get { return children; }
        }
    }

    /// <summary>
    /// A panel with columns; a child names its column with the attached Grid.Column.
    /// </summary>
    public class Grid : Panel
    {
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);

        private Collection<ColumnDefinition> columnDefinitions = new Collection<ColumnDefinition>();

        public Collection<ColumnDefinition> ColumnDefinitions
        {
            get { return columnDefinitions; }
        }
    }

    /// <summary>
    /// A grid column. Its width is kept as written ("*", "Auto"): there is no layout pass.
    /// </summary>
    public class ColumnDefinition
    {
        private string width;

        public string Width
        {
            get { return width; }
            set { width = value; }
        }
    }

    /// <summary>
    /// A panel whose children keep their own places.
    /// </summary>
    public class Canvas : Panel
    {
    }

    /// <summary>
    /// The direction in which a StackPanel stacks.
    /// </summary>
    public enum Orientation
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Stacks its children in one direction.
    /// </summary>
    public class StackPanel : Panel
    {
        private Orientation orientation;

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }
    }

    /// <summary>
    /// The Silverlight Toolkit's panel that fills its width with children, then wraps.
    /// </summary>
    public class WrapPanel : Panel
    {
    }

    /// <summary>
    /// A control whose look is one content element.
    /// </summary>
    public class UserControl : FrameworkElement
    {
        private FrameworkElement content;

        public FrameworkElement Content
        {
            get { return content; }
            set
            {
                Detach(content);
                content = value;
                Attach(content);
            }
        }

        internal override IList<FrameworkElement> LogicalChildren
        {
            get { return content == null ? new FrameworkElement[0] : new FrameworkElement[] { content }; }
        }
    }

    /// <summary>
    /// A button with a caption; RaiseClick is the host's way to click it.
    /// </summary>
    public class Button : FrameworkElement
    {
        private object content;
        private bool isEnabled = true;

        public event RoutedEventHandler Click;

        public object Content
        {
            get { return content; }
            set { content = value; }
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; }
        }

        /// <summary>
        /// Stand-in only: a click, as the plug-in delivers it; a disabled button ignores it.
        /// </summary>
        public void RaiseClick()
        {
            if (isEnabled && Click != null)
            {
                Click(this, new RoutedEventArgs());
            }
        }
    }

    /// <summary>
    /// Shows a line of text.
    /// </summary>
    public class TextBlock : FrameworkElement
    {
        private string text;

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }

    /// <summary>
    /// A text input; the view uses it only to hold focus.
    /// </summary>
    public class TextBox : FrameworkElement
    {
    }

    /// <summary>
    /// Whether a MediaElement has not played yet, is playing, or was stopped.
    /// </summary>
    public enum MediaElementState
    {
        Closed,
        Playing,
        Stopped
    }

    /// <summary>
    /// Plays a sound. There is no sound device: Play and Stop are kept as its state.
    /// </summary>
    public class MediaElement : FrameworkElement
    {
        private MediaElementState currentState;

        public MediaElementState CurrentState
        {
            get { return currentState; }
        }

        public void Play()
        {
            currentState = MediaElementState.Playing;
        }

        public void Stop()
        {
            currentState = MediaElementState.Stopped;
        }
    }

    /// <summary>
    /// Shows one element per item of ItemsSource, made from ItemTemplate with the item as its data
    /// context, in a panel made from ItemsPanel (a StackPanel when none is given). The templates
    /// are set before the items.
    /// </summary>
    public class ListBox : FrameworkElement
    {
        private IEnumerable itemsSource;
        private DataTemplate itemTemplate;
        private ItemsPanelTemplate itemsPanel;
        private Panel panel;

        public IEnumerable ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Generate();
            }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set { itemTemplate = value; }
        }

        public ItemsPanelTemplate ItemsPanel
        {
            get { return itemsPanel; }
            set { itemsPanel = value; }
        }

        internal override IList<FrameworkElement> LogicalChildren
        {
            get { return panel == null ? new FrameworkElement[0] : new FrameworkElement[] { panel }; }
        }

        private void Generate()
        {
            Detach(panel);
            panel = null;
            if (itemsSource == null)
            {
                return;
            }
            panel = itemsPanel == null ? new StackPanel() : (Panel)itemsPanel.LoadContent();
            foreach (object item in itemsSource)
            {
                FrameworkElement element = itemTemplate.LoadContent();
                element.DataContext = item;
                panel.Children.Add(element);
            }
            Attach(panel);
        }
    }

    /// <summary>
    /// XAML that makes a new element each time it is loaded.
    /// </summary>
    public abstract class FrameworkTemplate
    {
        private Func<FrameworkElement> content;

        internal Func<FrameworkElement> Content
        {
            set { content = value; }
        }

        public FrameworkElement LoadContent()
        {
            return content();
        }
    }

    /// <summary>
    /// The element made for each item of a ListBox.
    /// </summary>
    public class DataTemplate : FrameworkTemplate
    {
    }

    /// <summary>
    /// The panel that holds a ListBox's item elements.
    /// </summary>
    public class ItemsPanelTemplate : FrameworkTemplate
    {
    }
}
