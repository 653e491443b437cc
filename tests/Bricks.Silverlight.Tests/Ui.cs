using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Bricks.Silverlight.Core;
using Bricks.Silverlight.ViewModels;
using Xunit;

// The stand-in has one UI dispatcher per process, as the plug-in has one UI thread.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Bricks.Silverlight.Tests
{
    /// <summary>
    /// What the tests do as the plug-in does: move the dispatcher's clock, and read the board.
    /// </summary>
    internal static class Ui
    {
        public static void Advance(int milliseconds)
        {
            Deployment.Current.Dispatcher.Advance(TimeSpan.FromMilliseconds(milliseconds));
        }

        public static App App()
        {
            return (App)Application.Current ?? new App();
        }

        /// <summary>
        /// Row y of the view model's board, '#' for a coloured cell and '.' for an empty one.
        /// </summary>
        public static string Row(BricksViewModel viewModel, int y)
        {
            return new string(viewModel.Bricks.Skip(y * 10).Take(10).Select(b => b.Color == Colors.Transparent ? '.' : '#').ToArray());
        }

        public static void Fill(BricksViewModel viewModel, int y, params int[] columns)
        {
            foreach (int x in columns)
            {
                viewModel.Presenter.board[x, y] = new Brick(x, y, Colors.Red);
            }
        }
    }
}
