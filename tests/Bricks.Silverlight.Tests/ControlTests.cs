/*
 * Checks each control and helper on its own: the brick and trembling-grid drawing, the random
 * curve data, the page error report, the visibility converter, the button command attachment,
 * DelegateCommand's change event, the pause and stop commands, the collection's item relay and
 * WebContext. Facts that need time move the dispatcher's clock through Ui.Advance, so timers fire
 * only inside those calls. Facts that need an application get one from Ui.App.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Bricks.Silverlight.Commands;
using Bricks.Silverlight.Controls;
using Bricks.Silverlight.Core;
using Bricks.Silverlight.ViewModels;
using SilverlightCommands;
using Xunit;

namespace Bricks.Silverlight.Tests
{
    /// <summary>
    /// The controls and helpers, each as the program uses it.
    /// </summary>
    public class ControlTests
    {
        [Fact]
        public void ColouredBrickRedrawsItsOutlineEachTickAndTransparentDrawsNothing()
        {
            ctlBrick red = new ctlBrick() { PathFillColor = Colors.Red };
            // No PathFillColor is set here, so this brick is the transparent case that must draw
            // nothing.
            ctlBrick empty = new ctlBrick();
            Grid root = new Grid();
            root.Children.Add(red);
            root.Children.Add(empty);
            SilverlightHost.Show(root);
            // The outline is drawn on a dispatcher tick, so the clock is moved after the controls
            // are shown.
            Ui.Advance(100);

            System.Windows.Shapes.Path outline = Assert.IsType<System.Windows.Shapes.Path>(Assert.Single(red.Children));
            Assert.Equal(Colors.Red, ((SolidColorBrush)outline.Fill).Color);
            // A PolyBezierSegment takes three points per cubic curve, so 12 points make a closed
            // outline of four curves.
            Assert.Equal(12, ((PolyBezierSegment)((PathGeometry)outline.Data).Figures[0].Segments[0]).Points.Count);
            Assert.Empty(empty.Children);
            Ui.Advance(100);
            // The next tick replaces the Path with a new one instead of reusing it.
            Assert.NotSame(outline, Assert.Single(red.Children));
        }

        [Fact]
        public void TremblingGridDrawsItsBorderWhenShown()
        {
            ctlTremblingGrid grid = new ctlTremblingGrid();
            // The border is added only when the grid is shown, not when it is constructed.
            Assert.Empty(grid.Children);
            SilverlightHost.Show(grid);

            ctlTremblingRectangle border = Assert.IsType<ctlTremblingRectangle>(Assert.Single(grid.Children));
            Assert.Equal(40, border.Width);
            Assert.Equal(20, border.Height);
            Assert.NotNull(border.Data);
        }

        [Fact]
        public void RandomPointsMakeFourJoinedCurves()
        {
            Ui.App();
            BricksView view = new BricksView();
            view.GenerateRandomPoints();
            BricksViewModel viewModel = (BricksViewModel)view.DataContext;

            // Each string must read "M start C control control end"; the two groups capture the
            // start point and the end point of the curve.
            string[][] curves = new string[] { viewModel.P1Data, viewModel.P2Data, viewModel.P3Data, viewModel.P4Data }
                .Select(d => Regex.Match(d, @"^M (-?\d+,-?\d+) C -?\d+,-?\d+ -?\d+,-?\d+ (-?\d+,-?\d+)$").Groups.Cast<Group>().Skip(1).Select(g => g.Value).ToArray())
                .ToArray();
            // On a failed match every group's Value is "", so a non-empty end point shows that
            // each curve matched the pattern.
            Assert.All(curves, c => Assert.NotEqual("", c[1]));
            // Together these four joins close a loop: P1 runs from A to B, P4 from B to D, P2 from
            // C to D and P3 from A to C.
            Assert.Equal(curves[0][0], curves[2][0]);
            Assert.Equal(curves[2][1], curves[1][0]);
            Assert.Equal(curves[1][1], curves[3][1]);
            Assert.Equal(curves[3][0], curves[0][1]);
        }

        [Fact]
        public void UnhandledErrorIsReportedToThePageEscaped()
        {
            Ui.App();
            StringWriter page = new StringWriter();
            // Console.Error is swapped for a StringWriter and restored in finally, so a failing
            // assertion cannot leave later facts writing to it.
            TextWriter error = Console.Error;
            Console.SetError(page);
            try
            {
                Deployment.Current.Dispatcher.BeginInvoke(delegate { throw new InvalidOperationException("say \"no\" \\ now\r\nthen"); });
                // Advancing by 0 runs the queued delegate without moving the clock.
                Ui.Advance(0);
            }
            finally
            {
                Console.SetError(error);
            }
            // The message must arrive inside a quoted Error string: say "no" \ now, then CR LF,
            // then "then" becomes say 'no' \\ now\nthen. Double quotes become single quotes, the
            // backslash is doubled, and the line break becomes the two characters \n.
            Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application say 'no' \\\\ now\\nthen", page.ToString());
        }

        [Fact]
        public void BooleanToVisibility()
        {
            BooleanToVisibilityConverter converter = new BooleanToVisibilityConverter();
            Assert.Equal(Visibility.Visible, converter.Convert(true, typeof(Visibility), null, null));
            // A string is read as a boolean, so "False" collapses the element.
            Assert.Equal(Visibility.Collapsed, converter.Convert("False", typeof(Visibility), null, null));
            // Null falls through to Visible.
            Assert.Equal(Visibility.Visible, converter.Convert(null, typeof(Visibility), null, null));
        }

        [Fact]
        public void ButtonServiceRunsTheCommandWithItsParameterOnClick()
        {
            object received = null;
            Button button = new Button();
            ButtonService.SetCommandParameter(button, "left");
            // The parameter attached before the command is the one handed to Execute on the click.
            ButtonService.SetCommand(button, new DelegateCommand(p => received = p, p => true));
            button.RaiseClick();
            Assert.Equal("left", received);

            int runs = 0;
            // Replacing the command must detach the old one: after this click, received stays null
            // and only the new command runs.
            ButtonService.SetCommand(button, new DelegateCommand(p => runs++, p => true));
            received = null;
            button.RaiseClick();
            Assert.Null(received);
            Assert.Equal(1, runs);
            // Setting null removes the command, so this click runs nothing and the count stays at
            // 1.
            ButtonService.SetCommand(button, null);
            button.RaiseClick();
            Assert.Equal(1, runs);
        }

        [Fact]
        public void DelegateCommandRaisesCanExecuteChangedOnlyOnAChange()
        {
            bool can = true;
            int changes = 0;
            DelegateCommand command = new DelegateCommand(p => { }, p => can);
            command.CanExecuteChanged += delegate { changes++; };
            // CanExecute raises CanExecuteChanged only when its result differs from the last one.
            // The results true, true, false give two changes, so the first result counts as a
            // change and the repeated true does not.
            command.CanExecute(null);
            command.CanExecute(null);
            can = false;
            Assert.False(command.CanExecute(null));
            Assert.Equal(2, changes);
        }

        [Fact]
        public void PauseAndStopCommandsDriveTheViewModel()
        {
            BricksViewModel viewModel = GameTests.Started(3);
            new PauseCommand(viewModel).Execute(null);
            Assert.True(viewModel.IsGamePausedVisible);
            new StopCommand(viewModel).Execute(null);
            Assert.True(viewModel.IsIntroVisible);
            Assert.False(viewModel.IsGamePausedVisible);
        }

        [Fact]
        public void CollectionRelaysItemChangesUntilTheItemIsRemoved()
        {
            ObservableNotifiableCollection<IBrick> bricks = new ObservableNotifiableCollection<IBrick>();
            Brick brick = new Brick(0, 0, Colors.Transparent);
            bricks.Add(brick);
            ItemPropertyChangedEventArgs relayed = null;
            // ItemPropertyChanged is assigned, not subscribed with +=.
            bricks.ItemPropertyChanged = (sender, e) => relayed = e;
            brick.Color = Colors.Red;
            Assert.Same(brick, relayed.Item);
            Assert.Equal("Color", relayed.PropertyName);

            relayed = null;
            // Removing the item stops the relay for it.
            bricks.Remove(brick);
            brick.Color = Colors.Blue;
            Assert.Null(relayed);

            bricks.Add(brick);
            // Clear must unhook every item just as Remove does.
            bricks.Clear();
            brick.Color = Colors.Red;
            Assert.Null(relayed);
        }

        [Fact]
        public void WebContextBecomesCurrent()
        {
            WebContext context = new WebContext();
            Assert.Same(context, WebContext.Current);
        }
    }
}
