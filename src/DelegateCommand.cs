/*
 * Turns an action delegate and a predicate delegate into an ICommand: Execute passes its parameter
 * to the action, and CanExecute evaluates the predicate and remembers its last answer, raising
 * CanExecuteChanged only when that answer changes.
 */
using System;
using System.Windows.Input;

namespace Bricks.Silverlight
{
    public class DelegateCommand : ICommand
    {
        private Func<object, bool> canExecute;
        private Action<object> executeAction;
        private bool canExecuteCache;

        public event EventHandler CanExecuteChanged;
        public DelegateCommand(Action<object> executeAction, Func<object, bool> canExecute)
        {
            this.executeAction = executeAction;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            bool canExecuteNow = canExecute(parameter);

            // The cache starts false, so the first call that returns true raises the event, and a
            // first call that returns false raises nothing.
            if (canExecuteCache != canExecuteNow)
            {
                canExecuteCache = canExecuteNow;
                if (CanExecuteChanged != null)
                {
                    CanExecuteChanged(this, new EventArgs());
                }
            }

            return canExecuteCache;
        }

        public void Execute(object parameter)
        {
            executeAction(parameter);
        }
    }
}
