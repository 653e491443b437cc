/*
 * Draws a small wobbly brick: a 20 by 20 grid holding a closed outline of four cubic Bezier curves
 * whose corner and control points are jittered by a pixel and redrawn every 100 ms, so the shape
 * trembles. One static DispatcherTimer, created by the first brick to load, drives the redraw of
 * every brick in a static list that bricks join on Loaded and leave on Unloaded. The fill comes
 * from the color field, set directly through Color or through the PathFillColor dependency
 * property. A transparent fill leaves the brick blank.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Collections.Generic;
using System.ServiceModel.DomainServices.Client;
using System;
using System.Windows.Threading;
using System.Windows;
using System.Windows.Browser;

namespace Bricks.Silverlight.Controls
{
    public class ctlBrick : Grid
    {
        /// <summary>
        /// Changes go to FrameworkElementValueChanged, which copies the new color into the color
        /// field; the outline only shows it on the next timer tick, when GenerateRandomPoints
        /// builds a new brush.
        /// </summary>
        private static DependencyProperty PathFillColorProperty = DependencyProperty.Register("PathFillColor",
            typeof(Color), typeof(ctlBrick), new PropertyMetadata(new PropertyChangedCallback(FrameworkElementValueChanged)));

        /// <summary>
        /// Uses the same change callback, which reacts only to PathFillColorProperty, so setting
        /// this value does not affect drawing in this class.
        /// </summary>
        private static DependencyProperty BrickTimerProperty = DependencyProperty.Register("BrickTimer",
            typeof(DispatcherTimer), typeof(ctlBrick), new PropertyMetadata(new PropertyChangedCallback(FrameworkElementValueChanged)));
        public Color PathFillColor
        {
            get { return (Color)GetValue(PathFillColorProperty); }
            set { SetValue(PathFillColorProperty, value); }
        }
        public DispatcherTimer BrickTimer
        {
            get { return (DispatcherTimer)GetValue(BrickTimerProperty); }
            set { SetValue(BrickTimerProperty, value); }
        }

        /// <summary>
        /// Shared by all bricks; its ticks redraw every brick registered in observers.
        /// </summary>
        static DispatcherTimer timer;

        Path path;
        /// <summary>
        /// Transparent by default, which makes GenerateRandomPoints draw nothing until a color is
        /// set.
        /// </summary>
        Color color = Colors.Transparent;

        /// <summary>
        /// Bricks registered on Loaded and removed on Unloaded; timer_Tick redraws each of them.
        /// </summary>
        static List<ctlBrick> observers = new List<ctlBrick>();

        /// <summary>
        /// After Loaded, p00 to p03 run down the left edge, p30 to p33 down the right edge, p10 and
        /// p20 along the top and p13 and p23 along the bottom; these initial values are overwritten
        /// on Loaded.
        /// </summary>
        Point p00 = new Point(0, 0);
        Point p01 = new Point(0, 25);
        Point p02 = new Point(0, 75);
        Point p03 = new Point(0, 100);

        Point p30 = new Point(0, 0);
        Point p31 = new Point(0, 25);
        Point p32 = new Point(0, 75);
        Point p33 = new Point(0, 100);

        Point p10 = new Point(25, 0);
        Point p20 = new Point(75, 0);
        Point p13 = new Point(25, 100);
        Point p23 = new Point(75, 100);

        List<Point> points = new List<Point>();
        List<Point> originalPoints = new List<Point>();

        /// <summary>
        /// random.Next(-amplitude, amplitude) excludes its upper bound, so with 1 each coordinate
        /// shifts by -1 or 0, never +1.
        /// </summary>
        private int amplitude = 1;

        public Color Color { get { return color; } set { color = value; } }
        public ctlBrick()
            : base()
        {
            // The point math reads this size; the outline is inset 2 px from each edge so the 2 px
            // stroke stays inside the brick.
            this.Width = 20;
            this.Height = 20;

            this.Loaded += new RoutedEventHandler(ctlBrick_Loaded);
            this.Unloaded += new RoutedEventHandler(ctlBrick_Unloaded);
        }

        private void ctlBrick_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first brick to load creates and starts the shared timer; later bricks just
            // register as observers.
            if (timer == null)
            {
                timer = new DispatcherTimer();
                timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
                timer.Tick += new EventHandler(timer_Tick);
                timer.Start();
            }
            var brickHeight = this.Height;
            var brickWidth = this.Width;

            var random = new Random();

            // With the 20 by 20 size, p01 lands at x = 2 + (-1 or 0) = 1 or 2 and y = 20/4 + (-1
            // or 0) = 4 or 5, while p03 gets y = -2 + 20 + (-1 or 0) = 17 or 18.
            p00 = new Point(2 + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
            p01 = new Point(2 + random.Next(-amplitude, amplitude), 1 * brickHeight / 4 + random.Next(-amplitude, amplitude));
            p02 = new Point(2 + random.Next(-amplitude, amplitude), 3 * brickHeight / 4 + random.Next(-amplitude, amplitude));
            p03 = new Point(2 + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));

            #region p4
            p30 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
            p31 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), 1 * brickHeight / 4 + random.Next(-amplitude, amplitude));
            p32 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), 3 * brickHeight / 4 + random.Next(-amplitude, amplitude));
            p33 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));
            #endregion

            #region b4
            p10 = new Point(1 * brickWidth / 4 + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
            p20 = new Point(3 * brickWidth / 4 + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
            p13 = new Point(1 * brickWidth / 4 + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));
            p23 = new Point(3 * brickWidth / 4 + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));
            #endregion

            PathFigureCollection figureCollection = new PathFigureCollection();
            PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
            PathFigure figure;
            PointCollection pointCollection = new PointCollection();
            // After StartPoint p00, these twelve points form four cubic curves of three points
            // each: p10 and p20 steer the top edge to p30, p31 and p32 the right edge to p33, p23
            // and p13 the bottom edge to p03, and p02 and p01 the left edge back to p00.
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

            PolyBezierSegment bezierSegment = new PolyBezierSegment();
            bezierSegment.Points = pointCollection;
            pathSegmentCollection.Add(bezierSegment);

            figure = new PathFigure() { StartPoint = p00, Segments = pathSegmentCollection, IsClosed = true };
            figureCollection.Add(figure);
            // This path is not added to Children here; the brick first appears when a timer tick
            // runs GenerateRandomPoints, which removes this path and adds a newly built one.
            path = new Path()
            {
                Data = new PathGeometry()
                {
                    Figures = figureCollection
                },
                Stroke = new SolidColorBrush(Colors.Black),
                StrokeThickness = 2,
                Fill = new SolidColorBrush(color)
            };

            // Registering makes the shared timer redraw this brick on every tick.
            observers.Add(this);
        }

        static void timer_Tick(object sender, EventArgs e)
        {
            foreach (var item in observers)
            {
                item.GenerateRandomPoints();
            }
        }

        private static void FrameworkElementValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ctlBrick brick = sender as ctlBrick;
            // Only the fill color is acted on; changes to BrickTimer pass through without effect.
            if (e.Property.Equals(ctlBrick.PathFillColorProperty))
            {
                brick.Color = (Color)e.NewValue;
            }
        }

        public void GenerateRandomPoints()
        {
            // Removing the old path first keeps at most one outline in Children; with a
            // transparent color nothing is added back, leaving the brick blank.
            this.Children.Remove(path);
            if (color != Colors.Transparent)
            {
                var brickHeight = this.Height;
                var brickWidth = this.Width;

                var random = new Random();

                // Same jitter and layout as on Loaded, so each tick the outline is rebuilt with
                // fresh offsets of -1 or 0 on every coordinate.
                p00 = new Point(2 + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
                p01 = new Point(2 + random.Next(-amplitude, amplitude), 1 * brickHeight / 4 + random.Next(-amplitude, amplitude));
                p02 = new Point(2 + random.Next(-amplitude, amplitude), 3 * brickHeight / 4 + random.Next(-amplitude, amplitude));
                p03 = new Point(2 + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));

                #region p4
                p30 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
                p31 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), 1 * brickHeight / 4 + random.Next(-amplitude, amplitude));
                p32 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), 3 * brickHeight / 4 + random.Next(-amplitude, amplitude));
                p33 = new Point(-2 + brickWidth + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));
                #endregion

                #region b4
                p10 = new Point(1 * brickWidth / 4 + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
                p20 = new Point(3 * brickWidth / 4 + random.Next(-amplitude, amplitude), 2 + random.Next(-amplitude, amplitude));
                p13 = new Point(1 * brickWidth / 4 + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));
                p23 = new Point(3 * brickWidth / 4 + random.Next(-amplitude, amplitude), -2 + brickHeight + random.Next(-amplitude, amplitude));
                #endregion

                PathFigureCollection figureCollection = new PathFigureCollection();
                PathSegmentCollection pathSegmentCollection = new PathSegmentCollection();
                PathFigure figure;
                PointCollection pointCollection = new PointCollection();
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

                PolyBezierSegment bezierSegment = new PolyBezierSegment();
                bezierSegment.Points = pointCollection;
                pathSegmentCollection.Add(bezierSegment);

                figure = new PathFigure() { StartPoint = p00, Segments = pathSegmentCollection, IsClosed = true };
                figureCollection.Add(figure);
                // A new Path and brush are built on each tick, which is how a changed color
                // reaches the screen.
                path = new Path()
                {
                    Data = new PathGeometry()
                    {
                        Figures = figureCollection
                    },
                    Stroke = new SolidColorBrush(Colors.Black),
                    StrokeThickness = 2,
                    Fill = new SolidColorBrush(color)
                };

                this.Children.Add(path);
            }


        }

        void ctlBrick_Unloaded(object sender, RoutedEventArgs e)
        {
            // After unloading, ticks no longer redraw this brick, and the last path it drew stays
            // in Children.
            observers.Remove(this);
        }
    }
}
