/*
 * Plays the game through BricksViewModel, its Presenter and its Timer, with the dispatcher's clock
 * moved by hand. Started fixes the first piece by writing Presenter.next, then starts the game and
 * advances one tick so that piece enters. The facts then move, pause or stop the piece, or seed
 * the board with Ui.Fill, and read rows back with Ui.Row. At level 1 the timer interval is 500 ms,
 * so each Ui.Advance(500) is one step of the fall.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Bricks.Silverlight.Core.Shapes;
using Bricks.Silverlight.ViewModels;
using Xunit;

namespace Bricks.Silverlight.Tests
{
    /// <summary>
    /// The game's jobs through BricksViewModel, its presenter and its timer.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// A started game whose first piece (0 I, 3 O) has entered on the timer's first tick.
        /// </summary>
        internal static BricksViewModel Started(int kind)
        {
            BricksViewModel viewModel = new BricksViewModel();
            // next is written before DoStart, so the piece that enters on the first tick is the
            // chosen kind.
            viewModel.Presenter.next = new BrickShape(kind);
            viewModel.DoStart();
            Ui.Advance(500);
            return viewModel;
        }

        [Fact]
        public void PieceFallsOneRowATickLandsAndTheNextEnters()
        {
            BricksViewModel viewModel = Started(3);
            Assert.False(viewModel.IsIntroVisible);
            // The square has entered with its lower row at row 1, in columns 4 and 5.
            Assert.Equal("....##....", Ui.Row(viewModel, 1));
            Ui.Advance(500);
            Assert.Equal("..........", Ui.Row(viewModel, 0));
            Assert.Equal("....##....", Ui.Row(viewModel, 2));

            // From rows 1–2, seventeen ticks bring the square to rows 18–19. The eighteenth tick
            // leaves it there, and row 0 is still empty.
            Ui.Advance(18 * 500);
            Assert.Equal("....##....", Ui.Row(viewModel, 19));
            Assert.Equal("..........", Ui.Row(viewModel, 0));
            Ui.Advance(500);
            // The new piece may occupy row 0, row 1 or both, depending on its shape, so the two
            // rows are joined and checked together.
            Assert.NotEqual("..........", Ui.Row(viewModel, 0) + Ui.Row(viewModel, 1));
            Assert.Equal("....##....", Ui.Row(viewModel, 19));
        }

        [Fact]
        public void MovesStopAtTheWall()
        {
            BricksViewModel viewModel = Started(3);
            // The square starts in columns 4–5, so four left moves reach the wall and a fifth is
            // refused.
            for (int i = 0; i < 4; i++)
            {
                Assert.True(viewModel.MoveLeft());
            }
            Assert.False(viewModel.MoveLeft());
            Assert.Equal("##........", Ui.Row(viewModel, 0));
            Assert.True(viewModel.MoveDown());
            // One MoveDown shifts the square one row, to rows 1–2.
            Assert.Equal("##........", Ui.Row(viewModel, 2));
        }

        [Fact]
        public void FullRowIsRemovedScoredAndRaisesTheLevel()
        {
            BricksViewModel viewModel = Started(0);
            Ui.Fill(viewModel, 19, 0, 1, 2, 7, 8, 9);
            viewModel.Presenter.lines = 29;
            while (viewModel.MoveDown())
            {
            }
            // The drop stops on row 19; this tick lands the piece and removes the full row.
            Ui.Advance(500);

            Assert.Equal("..........", Ui.Row(viewModel, 19));
            Assert.Equal(10, viewModel.Score);
            Assert.Equal(10, viewModel.HiScore);
            Assert.Equal(30, viewModel.Lines);
            // At 30 lines the level is 4 and the interval shortens from 500 to 333 ms.
            Assert.Equal(4, viewModel.Level);
            Assert.Equal(TimeSpan.FromMilliseconds(333), viewModel.Timer.Interval);

            viewModel.DoStop();
            // A restart puts the level and the timer interval back to 1 and 500 ms.
            viewModel.DoStart();
            Assert.Equal(1, viewModel.Level);
            Assert.Equal(TimeSpan.FromMilliseconds(500), viewModel.Timer.Interval);
        }

        [Fact]
        public void PreviewShowsTheNextPiece()
        {
            BricksViewModel viewModel = Started(3);
            // After the first piece has entered, next holds the following piece, which the preview
            // shows.
            IShape next = viewModel.Presenter.next;
            for (int i = 0; i < 8; i++)
            {
                // The preview is 4 cells wide and 2 high. Cell i maps to column i % 4 and row i /
                // 4; for example i = 5 is column 1, row 1. Cells outside the shape, or null in its
                // array, must be transparent.
                bool inShape = i % 4 < next.Width && i / 4 < next.Height && next.ShapeArray[i % 4, i / 4] != null;
                Color expected = inShape ? next.ShapeArray[i % 4, i / 4].Color : Colors.Transparent;
                Assert.Equal(expected, viewModel.NextShapeBricks[i].Color);
            }
        }

        [Fact]
        public void PauseStopsTheTimerAndContinueResumesIt()
        {
            BricksViewModel viewModel = Started(3);
            viewModel.DoPause();
            Assert.True(viewModel.IsGamePausedVisible);
            Assert.Equal("Continue", viewModel.PauseText);
            // Four ticks' worth of time passes while paused, yet the square stays at row 0.
            Ui.Advance(2000);
            Assert.Equal("....##....", Ui.Row(viewModel, 0));

            // A second DoPause resumes the game, and one tick moves the square off row 0.
            viewModel.DoPause();
            Assert.False(viewModel.IsGamePausedVisible);
            Assert.Equal("Pause", viewModel.PauseText);
            Ui.Advance(500);
            Assert.Equal("..........", Ui.Row(viewModel, 0));
        }

        [Fact]
        public void StopClearsTheBoardAndShowsTheIntro()
        {
            BricksViewModel viewModel = Started(3);
            viewModel.DoStop();
            Assert.False(viewModel.Timer.IsEnabled);
            Assert.True(viewModel.IsIntroVisible);
            Assert.True(viewModel.StartCanExecute);
            Assert.False(viewModel.PauseCanExecute);
            Assert.True(viewModel.Bricks.All(b => b.Color == Colors.Transparent));
        }

        [Fact]
        public void GameOverWhenTheNextPieceHasNoRoomKeepsTheHiScore()
        {
            BricksViewModel viewModel = new BricksViewModel();
            viewModel.Presenter.hiScore = 50;
            // Column 4 of rows 0 and 1 is filled so that the entering piece has no room.
            Ui.Fill(viewModel, 0, 4);
            Ui.Fill(viewModel, 1, 4);
            viewModel.DoStart();
            Ui.Advance(500);

            Assert.True(viewModel.IsGameOverVisible);
            Assert.False(viewModel.Timer.IsEnabled);
            Assert.True(viewModel.StartCanExecute);
            Assert.False(viewModel.StopCanExecute);
            // Once the game is over, the seeded cells are empty again, the score is 0 and the
            // earlier high score of 50 is kept.
            Assert.Null(viewModel.Presenter.board[4, 0]);
            Assert.Null(viewModel.Presenter.board[4, 1]);
            Assert.Equal(50, viewModel.HiScore);
            Assert.Equal(0, viewModel.Score);
        }
    }
}
