// Stand-in for Silverlight 4's colours, brushes, geometry and shapes (System.Windows.Media,
// System.Windows.Shapes), written from this project's callers. Shapes keep what they would draw;
// nothing is rendered.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Windows.Media
{
    /// <summary>
    /// An ARGB colour; two colours are equal when all four channels are.
    /// </summary>
    public struct Color
    {
        private byte a;
        private byte r;
        private byte g;
        private byte b;

        internal static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            Color color = new Color();
            color.a = a;
            color.r = r;
            color.g = g;
            color.b = b;
            return color;
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Color left, Color right)
        {
            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            return obj is Color && ((Color)obj).a == a && ((Color)obj).r == r && ((Color)obj).g == g && ((Color)obj).b == b;
        }

        public override int GetHashCode()
        {
            return (a << 24) | (r << 16) | (g << 8) | b;
        }
    }

    /// <summary>
    /// The named colours that the project uses.
    /// </summary>
    public static class Colors
    {
        public static Color Transparent { get { return Color.FromArgb(0, 255, 255, 255); } }
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Red { get { return Color.FromArgb(255, 255, 0, 0); } }
        public static Color Green { get { return Color.FromArgb(255, 0, 128, 0); } }
        public static Color Blue { get { return Color.FromArgb(255, 0, 0, 255); } }
        public static Color Cyan { get { return Color.FromArgb(255, 0, 255, 255); } }
        public static Color Yellow { get { return Color.FromArgb(255, 255, 255, 0); } }
        public static Color Orange { get { return Color.FromArgb(255, 255, 165, 0); } }
        public static Color Purple { get { return Color.FromArgb(255, 128, 0, 128); } }
    }

    /// <summary>
    /// What a shape is painted with.
    /// </summary>
    public abstract class Brush
    {
    }

    /// <summary>
    /// Paints in one colour.
    /// </summary>
    public class SolidColorBrush : Brush
    {
        private Color color;

        public SolidColorBrush(Color color)
        {
            this.color = color;
        }

        public Color Color
        {
            get { return color; }
        }
    }

    /// <summary>
    /// What a Path draws.
    /// </summary>
    public abstract class Geometry
    {
    }

    /// <summary>
    /// A geometry made of figures.
    /// </summary>
    public class PathGeometry : Geometry
    {
        private PathFigureCollection figures;

        public PathFigureCollection Figures
        {
            get { return figures; }
            set { figures = value; }
        }
    }

    /// <summary>
    /// The figures of a PathGeometry.
    /// </summary>
    public class PathFigureCollection : Collection<PathFigure>
    {
    }

    /// <summary>
    /// A start point followed by segments, closed or open.
    /// </summary>
    public class PathFigure
    {
        private Point startPoint;
        private PathSegmentCollection segments;
        private bool isClosed;

        public Point StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }

        public PathSegmentCollection Segments
        {
            get { return segments; }
            set { segments = value; }
        }

        public bool IsClosed
        {
            get { return isClosed; }
            set { isClosed = value; }
        }
    }

    /// <summary>
    /// One part of a figure's outline.
    /// </summary>
    public abstract class PathSegment
    {
    }

    /// <summary>
    /// The segments of a PathFigure.
    /// </summary>
    public class PathSegmentCollection : Collection<PathSegment>
    {
    }

    /// <summary>
    /// Cubic curves: each three points are two control points and an end point.
    /// </summary>
    public class PolyBezierSegment : PathSegment
    {
        private PointCollection points;

        public PointCollection Points
        {
            get { return points; }
            set { points = value; }
        }
    }

    /// <summary>
    /// The points of a PolyBezierSegment.
    /// </summary>
    public class PointCollection : Collection<Point>
    {
    }

    /// <summary>
    /// Walks the tree of shown elements.
    /// </summary>
    public static class VisualTreeHelper
    {
        public static int GetChildrenCount(DependencyObject reference)
        {
            FrameworkElement element = reference as FrameworkElement;
            return element == null ? 0 : element.LogicalChildren.Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((FrameworkElement)reference).LogicalChildren[childIndex];
        }
    }
}

namespace System.Windows.Shapes
{
    using System.Windows.Media;

    /// <summary>
    /// An element that draws a geometry with a fill and a stroke.
    /// </summary>
    public abstract class Shape : FrameworkElement
    {
        private Brush fill;
        private Brush stroke;
        private double strokeThickness;

        public Brush Fill
        {
            get { return fill; }
            set { fill = value; }
        }

        public Brush Stroke
        {
            get { return stroke; }
            set { stroke = value; }
        }

        public double StrokeThickness
        {
            get { return strokeThickness; }
            set { strokeThickness = value; }
        }
    }

    /// <summary>
    /// A shape whose geometry is its Data.
    /// </summary>
    public class Path : Shape
    {
        private Geometry data;

        public Geometry Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
