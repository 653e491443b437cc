/*
 * A Path that draws a rectangle outline with slightly uneven sides. GenerateRandomPoints places
 * twelve points inset five units from the edges: the corners plus the quarter and three-quarter
 * marks of each side. It jitters each point and chains them into one PolyBezierSegment running
 * clockwise from the top-left corner, one cubic curve per side. The path has no geometry until
 * GenerateRandomPoints is called.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;


namespace Bricks.Silverlight.Controls
{
    public class ctlTremblingRectangle : Path
    {
        private Color color = Colors.Transparent;

        /// <summary>
        /// The first digit is the horizontal position (0 left, 1 quarter, 2 three-quarter, 3 right)
        /// and the second is the vertical one. GenerateRandomPoints overwrites these starting
        /// values before any are drawn.
        /// </summary>
        private Point p00 = new Point(0, 0);
        private Point p01 = new Point(0, 25);
        private Point p02 = new Point(0, 75);
        private Point p03 = new Point(0, 100);

        private Point p30 = new Point(0, 0);
        private Point p31 = new Point(0, 25);
        private Point p32 = new Point(0, 75);
        private Point p33 = new Point(0, 100);

        private Point p10 = new Point(25, 0);
        private Point p20 = new Point(75, 0);

        private Point p13 = new Point(25, 100);
        private Point p23 = new Point(75, 100);

        /// <summary>
        /// Random.Next(-1, 1) returns only -1 or 0, so each point moves up or left by at most one
        /// unit.
        /// </summary>
        private int amplitude = 1;

        public ctlTremblingRectangle(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public void GenerateRandomPoints()
        {

            // Width and Height are read as already set, for example 40 and 20 from the grid.
            double height = Height;
            double width = Width;

            Random objRandom = new Random();

            // Corners sit five units inside the edges. For 40 by 20, the top-right corner p30
            // lands at x 34 or 35 and y 4 or 5.
            p00 = new Point(5 + objRandom.Next(-amplitude, amplitude),
                5 + objRandom.Next(-amplitude, amplitude));
            
            // For height 20, the left-side control points sit near y 5 and y 15 before jitter.
            p01 = new Point(5 + objRandom.Next(-amplitude, amplitude),
                1 * height / 4 + objRandom.Next(-amplitude, amplitude));
            
            p02 = new Point(5 + objRandom.Next(-amplitude, amplitude),
                3 * height / 4 + objRandom.Next(-amplitude, amplitude));

            p03 = new Point(5 + objRandom.Next(-amplitude, amplitude),
                -5 + height + objRandom.Next(-amplitude, amplitude));


            p30 = new Point(-5 + width + objRandom.Next(-amplitude, amplitude),
                5 + objRandom.Next(-amplitude, amplitude));

            p31 = new Point(-5 + width + objRandom.Next(-amplitude, amplitude),
                1 * height / 4 + objRandom.Next(-amplitude, amplitude));

            p32 = new Point(-5 + width + objRandom.Next(-amplitude, amplitude),
                3 * height / 4 + objRandom.Next(-amplitude, amplitude));

            p33 = new Point(-5 + width + objRandom.Next(-amplitude, amplitude),
                -5 + height + objRandom.Next(-amplitude, amplitude));


            p10 = new Point(1 * width / 4 + objRandom.Next(-amplitude, amplitude),
                5 + objRandom.Next(-amplitude, amplitude));

            p20 = new Point(3 * width / 4 + objRandom.Next(-amplitude, amplitude),
                5 + objRandom.Next(-amplitude, amplitude));

            p13 = new Point(1 * width / 4 + objRandom.Next(-amplitude, amplitude),
                -5 + height + objRandom.Next(-amplitude, amplitude));

            p23 = new Point(3 * width / 4 + objRandom.Next(-amplitude, amplitude),
                -5 + height + objRandom.Next(-amplitude, amplitude));


            PathFigureCollection pathFigureCollection = new PathFigureCollection();

            PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();


            PointCollection pointCollection = new PointCollection();

            // Points go in threes, two controls then an end: p10 to p30 is the top edge and p31 to
            // p33 the right edge. p23 to p03 runs the bottom edge right to left, and p02 to p00
            // climbs the left edge back to the start.
            pointCollection.Add(p10);
            pointCollection.Add(p20);

            pointCollection.Add(p30);
            pointCollection.Add(p31);
            pointCollection.Add(p32);
            pointCollection.Add(p33);            

            pointCollection.Add(p23);
            pointCollection.Add(p13);

            pointCollection.Add(p03);
            pointCollection.Add(p02);
            pointCollection.Add(p01);
            pointCollection.Add(p00);


            // PolyBezierSegment reads points three per curve, so these twelve points make four
            // curves.
            pathSegmentCollection.Add(new PolyBezierSegment() {Points = pointCollection});

            // IsClosed is false, but the last end point equals StartPoint, so the outline still
            // meets itself.
            pathFigureCollection.Add(new PathFigure()
                                         {
                                             StartPoint = p00,
                                             Segments = pathSegmentCollection,
                                             IsClosed = false
                                         });


            // Data is replaced on each call, so regenerating redraws the whole shape with a
            // two-unit black stroke and no fill.
            Data = new PathGeometry {Figures = pathFigureCollection};
            Stroke = new SolidColorBrush(Colors.Black);
            StrokeThickness = 2;
            Margin = new Thickness(0, 0, 0, 0);
        }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
            }
        }


    }
}
