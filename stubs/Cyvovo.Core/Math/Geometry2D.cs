// Stand-in for the host's 2D geometry (Cyvovo.Core): vectors, line segments, bounding boxes, a
// point-in-polygon test and the segment/box intersection test, in plan coordinates.
using System;

namespace Cyvovo.Core.Math
{
    public class Vec2D
    {
        public Vec2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Length
        {
            get { return System.Math.Sqrt(X * X + Y * Y); }
        }

        /// <summary>The vector of length 1 in the same direction; the zero vector stays zero.</summary>
        public Vec2D Normalize()
        {
            double length = Length;
            return length == 0 ? new Vec2D(0, 0) : new Vec2D(X / length, Y / length);
        }

        public static Vec2D operator *(Vec2D v, double factor)
        {
            return new Vec2D(v.X * factor, v.Y * factor);
        }

        public static Vec2D operator *(double factor, Vec2D v)
        {
            return v * factor;
        }
    }

    public partial class Point2D
    {
        public static Point2D operator +(Point2D p, Vec2D v)
        {
            return new Point2D(p.X + v.X, p.Y + v.Y);
        }
    }

    /// <summary>The segment from Start to End.</summary>
    public class Line2D
    {
        public Line2D(Point2D start, Point2D end)
        {
            Start = start;
            End = end;
        }

        public Point2D Start { get; private set; }

        public Point2D End { get; private set; }

        public double Length
        {
            get { return GetDirection().Length; }
        }

        /// <summary>From Start to End.</summary>
        public Vec2D GetDirection()
        {
            return new Vec2D(End.X - Start.X, End.Y - Start.Y);
        }
    }

    public class BoundingBox2D
    {
        public BoundingBox2D(double minX, double minY, double maxX, double maxY)
        {
            MinX = minX;
            MinY = minY;
            MaxX = maxX;
            MaxY = maxY;
        }

        public double MinX { get; private set; }

        public double MinY { get; private set; }

        public double MaxX { get; private set; }

        public double MaxY { get; private set; }

        public bool Contains(Point2D p)
        {
            return p.X >= MinX && p.X <= MaxX && p.Y >= MinY && p.Y <= MaxY;
        }
    }

    public partial class Polygon2D
    {
        /// <summary>The smallest box around the points; an empty polygon gives an empty box at 0.</summary>
        public BoundingBox2D GetBounds()
        {
            if (Count == 0)
                return new BoundingBox2D(0, 0, 0, 0);
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (var p in this)
            {
                minX = System.Math.Min(minX, p.X);
                minY = System.Math.Min(minY, p.Y);
                maxX = System.Math.Max(maxX, p.X);
                maxY = System.Math.Max(maxY, p.Y);
            }
            return new BoundingBox2D(minX, minY, maxX, maxY);
        }

        /// <summary>Even-odd test; the polygon is taken as closed.</summary>
        public bool IsPointInside(Point2D point)
        {
            bool inside = false;
            for (int i = 0, j = Count - 1; i < Count; j = i++)
            {
                var a = this[i];
                var b = this[j];
                if ((a.Y > point.Y) != (b.Y > point.Y) && point.X < (b.X - a.X) * (point.Y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }
    }

    public static class Intersection
    {
        /// <summary>True when the segment touches or crosses the box.</summary>
        public static bool LineSegmentBoundingBox(Line2D line, BoundingBox2D box)
        {
            // Liang-Barsky clipping of the segment against the box.
            double t0 = 0, t1 = 1;
            double dx = line.End.X - line.Start.X, dy = line.End.Y - line.Start.Y;
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { line.Start.X - box.MinX, box.MaxX - line.Start.X, line.Start.Y - box.MinY, box.MaxY - line.Start.Y };
            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0)
                {
                    if (q[i] < 0)
                        return false;
                    continue;
                }
                double t = q[i] / p[i];
                if (p[i] < 0)
                    t0 = System.Math.Max(t0, t);
                else
                    t1 = System.Math.Min(t1, t);
                if (t0 > t1)
                    return false;
            }
            return true;
        }
    }
}
