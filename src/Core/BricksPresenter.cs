using System;
using System.Text;
using Bricks.Silverlight.Core.Shapes;

namespace Bricks.Silverlight.Core
{
    /// <summary>
    /// The game rules on a 10 by 20 board indexed [x, y]: a falling piece that drops one row a tick,
    /// moves and turns where it has room, and lands; full rows are removed and scored.
    /// </summary>
    public class BricksPresenter
    {
        #region Variables

        private IView view;
        private int width = 10;
        private int height = 20;
        private Random random = new Random();

        /// <summary>
        /// The landed bricks; the falling piece is not in it.
        /// </summary>
        internal IBrick[,] board;

        /// <summary>
        /// The falling piece and the board cell of its top left corner; null when none falls.
        /// </summary>
        private BrickShape current;
        private int currentX;
        private int currentY;
        internal BrickShape next;

        private int score;
        internal int hiScore;
        internal int lines;
        private int level;

        #endregion

        public BricksPresenter(IView view)
        {
            this.view = view;
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Empties the board and starts the score again; the hi-score is kept.
        /// </summary>
        public void InitializeBoard()
        {
            board = new IBrick[width, height];
            current = null;
            score = 0;
            lines = 0;
            level = 1;
            next = new BrickShape(random.Next(7));
            DisplayBoard();
            view.DisplayScore(score, hiScore, lines, level, next);
        }

        /// <summary>
        /// Drops the falling piece one row, lands it when it can't drop, or starts the next piece
        /// when none falls. A next piece with no room ends the game.
        /// </summary>
        public void Tick()
        {
            if (current == null)
            {
                BrickShape entering = next;
                int x = (width - entering.Width) / 2;
                if (!Fits(entering, x, 0))
                {
                    // GameOver starts the board again, so nothing is touched after it.
                    view.GameOver();
                    return;
                }
                current = entering;
                currentX = x;
                currentY = 0;
                next = new BrickShape(random.Next(7));
                DisplayBoard();
                view.DisplayScore(score, hiScore, lines, level, next);
            }
            else if (!MoveDown())
            {
                Land();
            }
        }

        #region Moves

        public bool MoveLeft()
        {
            return Move(current, currentX - 1, currentY);
        }

        public bool MoveRight()
        {
            return Move(current, currentX + 1, currentY);
        }

        public bool MoveDown()
        {
            return Move(current, currentX, currentY + 1);
        }

        public bool Rotate90()
        {
            return current != null && Move(current.Rotate90(), currentX, currentY);
        }

        public bool Rotate270()
        {
            return current != null && Move(current.Rotate90().Rotate90().Rotate90(), currentX, currentY);
        }

        /// <summary>
        /// Puts the falling piece, as shape, at (x, y) when it fits there.
        /// </summary>
        private bool Move(BrickShape shape, int x, int y)
        {
            if (current == null || !Fits(shape, x, y))
            {
                return false;
            }
            current = shape;
            currentX = x;
            currentY = y;
            DisplayBoard();
            return true;
        }

        private bool Fits(IShape shape, int x, int y)
        {
            for (int i = 0; i < shape.Width; i++)
            {
                for (int j = 0; j < shape.Height; j++)
                {
                    if (shape.ShapeArray[i, j] != null &&
                        (x + i < 0 || x + i >= width || y + j < 0 || y + j >= height || board[x + i, y + j] != null))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion

        #region Landing and rows

        /// <summary>
        /// Leaves the piece's bricks on the board, removes the full rows, and scores them.
        /// </summary>
        private void Land()
        {
            ForEachBrick(delegate(int x, int y, IBrick brick) { board[x, y] = brick; });
            current = null;
            int removed = 0;
            for (int y = height - 1; y >= 0; y--)
            {
                if (IsFull(y))
                {
                    RemoveRow(y);
                    removed++;
                    // The row above has moved down into y, so y is looked at again.
                    y++;
                }
            }
            if (removed > 0)
            {
                score += removed * 10 * level;
                hiScore = Math.Max(hiScore, score);
                lines += removed;
                level = 1 + lines / 10;
                view.DisplayScore(score, hiScore, lines, level, next);
            }
            DisplayBoard();
        }

        private bool IsFull(int y)
        {
            for (int x = 0; x < width; x++)
            {
                if (board[x, y] == null)
                {
                    return false;
                }
            }
            return true;
        }

        private void RemoveRow(int row)
        {
            for (int y = row; y > 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    board[x, y] = board[x, y - 1];
                }
            }
            for (int x = 0; x < width; x++)
            {
                board[x, 0] = null;
            }
        }

        #endregion

        #region Display

        private void ForEachBrick(Action<int, int, IBrick> action)
        {
            for (int i = 0; i < current.Width; i++)
            {
                for (int j = 0; j < current.Height; j++)
                {
                    if (current.ShapeArray[i, j] != null)
                    {
                        action(currentX + i, currentY + j, current.ShapeArray[i, j]);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the board with the falling piece on it; each cell's character is '0' when empty,
        /// else one per piece colour.
        /// </summary>
        private void DisplayBoard()
        {
            IBrick[,] shown = (IBrick[,])board.Clone();
            if (current != null)
            {
                ForEachBrick(delegate(int x, int y, IBrick brick) { shown[x, y] = brick; });
            }
            StringBuilder arrayString = new StringBuilder();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    arrayString.Append(shown[x, y] == null ? '0' : (char)('1' + Array.IndexOf(BrickShape.ShapeColors, shown[x, y].Color)));
                }
            }
            view.DisplayBoard(arrayString.ToString(), shown, width, height);
        }

        #endregion
    }
}
