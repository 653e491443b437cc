/*
 * Makes a command that always reports itself as executable and, on Execute, ignores its parameter
 * and calls the view model's DoStop; CanExecuteChanged is declared but never raised here.
 */
using System;
using System.Windows.Input;
using Bricks.Silverlight.ViewModels;

namespace Bricks.Silverlight.Commands
{
    public class StopCommand : ICommand
    {
        private BricksViewModel viewModel;

        public StopCommand(BricksViewModel viewModel)
        {
            this.viewModel = viewModel;
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            viewModel.DoStop();
        }
    }
}
