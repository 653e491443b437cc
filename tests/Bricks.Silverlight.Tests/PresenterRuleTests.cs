/*
 * Checks the presenter's refusals and its row removal: moves with no falling piece, moves blocked
 * by bricks or the wall, rotation at the wall, and two full rows cleared on one landing.
 */
using Bricks.Silverlight.ViewModels;
using Xunit;

namespace Bricks.Silverlight.Tests
{
    /// <summary>
    /// The rules that the moves and the landing rest on.
    /// </summary>
    public class PresenterRuleTests
    {
        [Fact]
        public void BricksAndNoFallingPieceRefuseMoves()
        {
            Assert.False(new BricksViewModel().MoveLeft());

            BricksViewModel viewModel = GameTests.Started(3);
            // The square sits in columns 4–5, rows 0–1. The brick at (6,0) blocks right and the
            // brick at (4,2) blocks down, while left stays open.
            Ui.Fill(viewModel, 0, 6);
            Ui.Fill(viewModel, 2, 4);
            Assert.False(viewModel.MoveRight());
            Assert.False(viewModel.MoveDown());
            Assert.True(viewModel.MoveLeft());
        }

        [Fact]
        public void RotationIsRefusedAtTheWall()
        {
            BricksViewModel viewModel = GameTests.Started(0);
            Assert.True(viewModel.Rotate90());
            Assert.Equal("...#......", Ui.Row(viewModel, 3));
            while (viewModel.MoveRight())
            {
            }
            Assert.False(viewModel.Rotate90());
            Assert.False(viewModel.Rotate270());
            Assert.Equal(".........#", Ui.Row(viewModel, 3));
        }

        [Fact]
        public void SeveralRowsGoAtOnceAndTheRowsAboveDrop()
        {
            BricksViewModel viewModel = GameTests.Started(0);
            viewModel.Rotate270();
            while (viewModel.MoveLeft())
            {
            }
            Ui.Fill(viewModel, 19, 1, 2, 3, 4, 5, 6, 7, 8, 9);
            Ui.Fill(viewModel, 18, 1, 2, 3, 4, 5, 6, 7, 8, 9);
            Ui.Fill(viewModel, 17, 5);
            while (viewModel.MoveDown())
            {
            }
            Ui.Advance(500);

            Assert.Equal(20, viewModel.Score);
            Assert.Equal(2, viewModel.Lines);
            Assert.Equal("..........", Ui.Row(viewModel, 17));
            Assert.Equal("#.........", Ui.Row(viewModel, 18));
            Assert.Equal("#....#....", Ui.Row(viewModel, 19));
        }
    }
}
