/*
 * Attached properties that bind an ICommand to a Button from XAML. Setting Command installs a
 * Click handler that calls Execute with the CommandParameter string. The installed handler is kept
 * in a private attached property, so the next Command change can remove it. CommandParameter is
 * read only when Command is set, so it must be set first.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;


namespace SilverlightCommands
{
    public static class ButtonService
    {

        /// <summary>
        /// The parameter is held as a string and reaches Execute exactly as given.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
        DependencyProperty.RegisterAttached("CommandParameter",
                       typeof(string), typeof(ButtonService),
                        new PropertyMetadata(OnCommandParameterChanged));

        public static string GetCommandParameter(DependencyObject d)
        {
            return d.GetValue(CommandParameterProperty) as string;
        }

        public static void SetCommandParameter(DependencyObject d, string value)
        {
            d.SetValue(CommandParameterProperty, value);
        }

        /// <summary>
        /// Changing the parameter later does not reach an installed handler, which keeps the value
        /// it captured.
        /// </summary>
        private static void OnCommandParameterChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
        }

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command",
                           typeof(ICommand), typeof(ButtonService),
                            new PropertyMetadata(OnCommandChanged));

        /// <summary>
        /// This private per-button slot holds the installed handler so that it can be detached.
        /// </summary>
        private static readonly DependencyProperty ClickHandlerProperty =
            DependencyProperty.RegisterAttached("ClickHandler",
                           typeof(RoutedEventHandler), typeof(ButtonService), null);

        public static ICommand GetCommand(DependencyObject d)
        {
            return d.GetValue(CommandProperty) as ICommand;
        }

        public static void SetCommand(DependencyObject d, ICommand value)
        {
            d.SetValue(CommandProperty, value);
        }

        private static void OnCommandChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {

            // On non-Button targets the Command value is stored, but no click wiring happens.
            if (d is Button)
            {

                // The parameter is captured here, once, when the command is set.
                string commandParameter = d.GetValue(CommandParameterProperty) as string;
                Button button = d as Button;

                ICommand c = e.NewValue as ICommand;

                // The handler added for the previous command is removed, so a click runs only the
                // current one, and a null command leaves the button with none.
                RoutedEventHandler handler = button.GetValue(ClickHandlerProperty) as RoutedEventHandler;
                if (handler != null)
                {
                    button.Click -= handler;
                }
                handler = null;
                if (c != null)
                {
                    // Execute runs on every click without consulting CanExecute.
                    handler = (sender, arg) => c.Execute(commandParameter);
                    button.Click += handler;
                }
                button.SetValue(ClickHandlerProperty, handler);

            }
        }

    }

}
