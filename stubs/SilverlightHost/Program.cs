// Stand-in for the Silverlight plug-in: it starts App, shows its root visual, moves the dispatcher's
// clock in real time, turns terminal keys into KeyUp events and button clicks, and prints what the view
// shows as plain text. No renderer, browser or sound device is rebuilt.
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Bricks.Silverlight;

namespace SilverlightHost
{
    /// <summary>
    /// Runs the app in a terminal: arrows are keys, digits click buttons, q or Escape ends it.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            App app = new App();
            app.Host.Start();
            FrameworkElement root = app.RootVisual;
            System.Windows.Threading.Dispatcher dispatcher = Deployment.Current.Dispatcher;
            DateTime last = DateTime.UtcNow;
            string shown = null;
            while (true)
            {
                while (Console.KeyAvailable)
                {
                    ConsoleKeyInfo info = Console.ReadKey(true);
                    if (info.KeyChar == 'q' || info.Key == ConsoleKey.Escape)
                    {
                        app.Host.Stop();
                        return;
                    }
                    List<Button> buttons = new List<Button>();
                    Render(root, new StringBuilder(), buttons);
                    int n = info.KeyChar - '0';
                    if (n >= 1 && n <= buttons.Count)
                    {
                        Button button = buttons[n - 1];
                        dispatcher.BeginInvoke(delegate { button.RaiseClick(); });
                    }
                    else
                    {
                        Key key = ToKey(info.Key);
                        // The key goes only to the root's KeyUp, with no KeyDown before it;
                        // Silverlight raises KeyDown and then KeyUp on the focused element and
                        // bubbles both up toward the root.
                        dispatcher.BeginInvoke(delegate { root.RaiseKeyUp(key); });
                    }
                }
                DateTime now = DateTime.UtcNow;
                dispatcher.Advance(now - last);
                last = now;
                StringBuilder text = new StringBuilder();
                Render(root, text, new List<Button>());
                if (text.ToString() != shown)
                {
                    shown = text.ToString();
                    Console.Clear();
                    Console.Write(shown);
                    Console.WriteLine("arrows: move and turn   1-9: buttons   q: quit");
                }
                Thread.Sleep(20);
            }
        }

        private static Key ToKey(ConsoleKey key)
        {
            switch (key)
            {
                case ConsoleKey.LeftArrow:
                    return Key.Left;
                case ConsoleKey.RightArrow:
                    return Key.Right;
                case ConsoleKey.UpArrow:
                    return Key.Up;
                case ConsoleKey.DownArrow:
                    return Key.Down;
            }
            return Key.Unknown;
        }

        /// <summary>
        /// Writes the visible texts, buttons, item panels and playing media of the tree.
        /// </summary>
        private static void Render(DependencyObject element, StringBuilder text, List<Button> buttons)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;
            if (frameworkElement == null || frameworkElement.Visibility == Visibility.Collapsed)
            {
                return;
            }
            if (element is TextBlock)
            {
                text.AppendLine(((TextBlock)element).Text);
            }
            else if (element is Button)
            {
                Button button = (Button)element;
                buttons.Add(button);
                text.AppendFormat("[{0} {1}]{2}\n", buttons.Count, button.Content, button.IsEnabled ? "" : " (disabled)");
            }
            else if (element is MediaElement && ((MediaElement)element).CurrentState == MediaElementState.Playing)
            {
                text.AppendFormat("(playing {0})\n", frameworkElement.Name);
            }
            else if (frameworkElement.Parent is ListBox)
            {
                RenderItems((Panel)element, text);
                return;
            }
            else if (element is StackPanel && ((StackPanel)element).Orientation == Orientation.Horizontal)
            {
                StringBuilder line = new StringBuilder();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
                {
                    Render(VisualTreeHelper.GetChild(element, i), line, buttons);
                }
                text.AppendLine(line.ToString().Replace("\n", " ").TrimEnd());
                return;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                Render(VisualTreeHelper.GetChild(element, i), text, buttons);
            }
        }

        /// <summary>
        /// An items panel as rows: '#' for an item that draws a filled shape, '.' for one that
        /// draws nothing; a row holds the panel's width over its items' width.
        /// </summary>
        private static void RenderItems(Panel panel, StringBuilder text)
        {
            int perRow = 1;
            if (panel.Children.Count > 0 && !double.IsNaN(panel.Width))
            {
                perRow = Math.Max(1, (int)(panel.Width / panel.Children[0].Width));
            }
            for (int i = 0; i < panel.Children.Count; i++)
            {
                text.Append(IsFilled(panel.Children[i]) ? '#' : '.');
                if ((i + 1) % perRow == 0 || i == panel.Children.Count - 1)
                {
                    text.AppendLine();
                }
            }
        }

        private static bool IsFilled(DependencyObject element)
        {
            if (element is Shape && ((Shape)element).Fill != null)
            {
                return true;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                if (IsFilled(VisualTreeHelper.GetChild(element, i)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
