namespace Bricks.Silverlight.Core.Shapes
{
    /// <summary>
    /// A piece: its bricks in a Width by Height array indexed [x, y], null where it has none.
    /// </summary>
    public interface IShape
    {
        int Width { get; }

        int Height { get; }

        IBrick[,] ShapeArray { get; }
    }
}
