using System.ComponentModel;
using System.Windows.Media;

namespace Bricks.Silverlight.Core
{
    /// <summary>
    /// One cell's brick: its position and colour.
    /// </summary>
    public interface IBrick : INotifyPropertyChanged
    {
        int X { get; set; }

        int Y { get; set; }

        Color Color { get; set; }
    }
}
