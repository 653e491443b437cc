using Bricks.Silverlight.Core.Shapes;

namespace Bricks.Silverlight.Core
{
    /// <summary>
    /// What the presenter shows through: the board, the score with the next piece, and game over.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// arrayString holds one character per cell in row-major order, '0' for an empty cell;
        /// brickArray is indexed [x, y].
        /// </summary>
        void DisplayBoard(string arrayString, IBrick[,] brickArray, int width, int height);

        void DisplayScore(int score, int hiScore, int lines, int level, IShape next);

        void GameOver();
    }
}
