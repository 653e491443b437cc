/*
 * Forwards every Execute to the view model's DoPause and ignores the parameter. CanExecute is
 * always true, and this class never raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;
using Bricks.Silverlight.ViewModels;

namespace Bricks.Silverlight.Commands
{
    public class PauseCommand : ICommand
    {
        private BricksViewModel viewModel;

        public PauseCommand(BricksViewModel viewModel)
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
            viewModel.DoPause();
        }
    }
}
