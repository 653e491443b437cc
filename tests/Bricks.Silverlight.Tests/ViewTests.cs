/*
 * Drives BricksView with its own buttons and keys, and reads the results from the view's panels,
 * buttons, media elements and board cells. The board is read through the ctlBrick cells rather
 * than through the view model, so these facts also check the bindings between the two.
 * Presenter.next is set before the start click, so the first piece is known.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Bricks.Silverlight.Controls;
using Bricks.Silverlight.Core.Shapes;
using Bricks.Silverlight.ViewModels;
using Xunit;

namespace Bricks.Silverlight.Tests
{
    /// <summary>
    /// BricksView as the plug-in shows it: started, clicked and keyed.
    /// </summary>
    public class ViewTests
    {
        [Fact]
        public void StartShowsTheIntroAndPlaysTheTuneOnceAfterThreeSeconds()
        {
            App app = Ui.App();
            app.Host.Start();
            // Host.Start sets the application's RootVisual to a BricksView whose DataContext is a
            // BricksViewModel.
            BricksView view = Assert.IsType<BricksView>(app.RootVisual);

            Assert.IsType<BricksViewModel>(view.DataContext);
            Assert.Equal(Visibility.Visible, view.pnlIntro.Visibility);
            Assert.Equal(Visibility.Collapsed, view.pnlGameOver.Visibility);
            Assert.True(view.btnStart.IsEnabled);
            Assert.False(view.btnPause.IsEnabled);
            Assert.False(view.btnStop.IsEnabled);
            // The intro tune is still closed at 2900 ms and playing at 3000 ms.
            Ui.Advance(2900);
            Assert.Equal(MediaElementState.Closed, view.medIntro.CurrentState);
            Ui.Advance(100);
            Assert.Equal(MediaElementState.Playing, view.medIntro.CurrentState);
            view.medIntro.Stop();
            // After it is stopped, another three seconds pass without the tune restarting, so it
            // plays only once.
            Ui.Advance(3000);
            Assert.Equal(MediaElementState.Stopped, view.medIntro.CurrentState);
        }

        [Fact]
        public void ButtonsAndKeysPlayTheGameOnTheBoard()
        {
            Ui.App();
            BricksView view = new BricksView();
            SilverlightHost.Show(view);
            BricksViewModel viewModel = (BricksViewModel)view.DataContext;
            viewModel.Presenter.next = new BrickShape(3);
            // The intro is playing before Start, so the Start click can be seen stopping it.
            view.medIntro.Play();

            view.btnStart.RaiseClick();
            Assert.Equal(MediaElementState.Stopped, view.medIntro.CurrentState);
            Assert.Equal(Visibility.Collapsed, view.pnlIntro.Visibility);
            Assert.False(view.btnStart.IsEnabled);
            Ui.Advance(500);
            Assert.Equal("....##....", Row(view, 0));
            // Cell 4 is row 0, column 4, and the square's cells are drawn yellow.
            Assert.Equal(Colors.Yellow, Cells(view)[4].PathFillColor);

            // A key-up for Left moves the piece one column and plays the click sound.
            view.RaiseKeyUp(Key.Left);
            Assert.Equal("...##.....", Row(view, 0));
            Assert.Equal(MediaElementState.Playing, view.medClick.CurrentState);

            view.btnPause.RaiseClick();
            Assert.Equal(Visibility.Visible, view.pnlGamePaused.Visibility);
            Assert.Equal("Continue", view.btnPause.Content);
            view.btnPause.RaiseClick();
            Assert.Equal(Visibility.Collapsed, view.pnlGamePaused.Visibility);
            Assert.Equal("Pause", view.btnPause.Content);

            view.btnStop.RaiseClick();
            Assert.Equal(Visibility.Visible, view.pnlIntro.Visibility);
            Assert.True(view.btnStart.IsEnabled);
            Assert.Equal("..........", Row(view, 0));

            viewModel.Score = 30;
            Assert.Equal("30", view.txtScore.Text);
        }

        private static ctlBrick[] Cells(BricksView view)
        {
            // lstBoard's first visual child is taken as the panel that holds one ctlBrick per
            // board cell, in board order.
            Panel panel = (Panel)VisualTreeHelper.GetChild(view.lstBoard, 0);
            return panel.Children.Cast<ctlBrick>().ToArray();
        }

        private static string Row(BricksView view, int y)
        {
            // This reads a row the same way as Ui.Row, but from each cell's PathFillColor.
            return new string(Cells(view).Skip(y * 10).Take(10).Select(b => b.PathFillColor == Colors.Transparent ? '.' : '#').ToArray());
        }
    }
}
