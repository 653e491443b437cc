/*
 * Holds one brick's cell position and colour. Each setter stores its value and then raises
 * PropertyChanged with that property's name, so views bound to the brick refresh. Setters raise
 * the event even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Windows.Media;

namespace Bricks.Silverlight.Core
{
    /// <summary>
    /// A brick whose setters raise PropertyChanged, so a view bound to it follows its colour.
    /// </summary>
    public class Brick : IBrick
    {
        private int x;
        private int y;
        private Color color;

        /// <summary>
        /// The fields are set directly, so no PropertyChanged is raised for the starting values.
        /// </summary>
        public Brick(int x, int y, Color color)
        {
            this.x = x;
            this.y = y;
            this.color = color;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int X
        {
            get { return x; }
            set
            {
                x = value;
                OnPropertyChanged("X");
            }
        }

        public int Y
        {
            get { return y; }
            set
            {
                y = value;
                OnPropertyChanged("Y");
            }
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                OnPropertyChanged("Color");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // With no handlers attached the event is null, so raising is skipped.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
