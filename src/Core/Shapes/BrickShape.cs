using System;
using System.Windows.Media;

namespace Bricks.Silverlight.Core.Shapes
{
    /// <summary>
    /// One of the seven pieces I, J, L, O, S, T and Z, each in its own colour and fitting 4 by 2 as
    /// it enters, or such a piece turned.
    /// </summary>
    public class BrickShape : IShape
    {
        private static readonly string[][] patterns =
        {
            new string[] { "####" },
            new string[] { "#..", "###" },
            new string[] { "..#", "###" },
            new string[] { "##", "##" },
            new string[] { ".##", "##." },
            new string[] { ".#.", "###" },
            new string[] { "##.", ".##" }
        };

        internal static readonly Color[] ShapeColors =
        {
            Colors.Cyan, Colors.Blue, Colors.Orange, Colors.Yellow, Colors.Green, Colors.Purple, Colors.Red
        };

        private IBrick[,] shapeArray;

        /// <summary>
        /// Piece number kind (0 to 6: I, J, L, O, S, T, Z) as it enters.
        /// </summary>
        public BrickShape(int kind)
        {
            string[] rows = patterns[kind];
            shapeArray = new IBrick[rows[0].Length, rows.Length];
            for (int y = 0; y < rows.Length; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                {
                    if (rows[y][x] == '#')
                    {
                        shapeArray[x, y] = new Brick(x, y, ShapeColors[kind]);
                    }
                }
            }
        }

        private BrickShape(IBrick[,] shapeArray)
        {
            this.shapeArray = shapeArray;
        }

        public int Width
        {
            get { return shapeArray.GetLength(0); }
        }

        public int Height
        {
            get { return shapeArray.GetLength(1); }
        }

        public IBrick[,] ShapeArray
        {
            get { return shapeArray; }
        }

        /// <summary>
        /// This piece turned a quarter clockwise, as the board shows it (y grows downwards).
        /// </summary>
        public BrickShape Rotate90()
        {
            IBrick[,] turned = new IBrick[Height, Width];
            for (int x = 0; x < Width; x++)
            {
                for (int y = 0; y < Height; y++)
                {
                    turned[Height - 1 - y, x] = shapeArray[x, y];
                }
            }
            return new BrickShape(turned);
        }
    }
}
