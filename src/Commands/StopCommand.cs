using System;
using System.Windows.Input;
using Bricks.Silverlight;
using Bricks.Silverlight.ViewModels;

namespace Bricks.Silverlight.Commands
{
    /// <summary>
    /// This command can always run and never raises CanExecuteChanged. Executing it calls DoStop on
    /// the given view model.
    /// </summary>
    public class StopCommand : ICommand
    {
        private Bricks.Silverlight.ViewModels.BricksViewModel viewModel;

        public StopCommand(Bricks.Silverlight.ViewModels.BricksViewModel viewModel)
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
