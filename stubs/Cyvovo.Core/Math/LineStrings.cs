// Stand-in for the host's geometry types (Cyvovo.Core): line strings (point lists) in 2D and 3D
// and a circular arc in 2D.
using System.Collections.Generic;

namespace Cyvovo.Core.Math
{
    public class LineString2D : List<Point2D>
    {
        public LineString2D()
        {
        }

        public LineString2D(IEnumerable<Point2D> points)
            : base(points)
        {
        }

        public double Length
        {
            get
            {
                double length = 0;
                for (int i = 1; i < Count; i++)
                    length += System.Math.Sqrt(System.Math.Pow(this[i].X - this[i - 1].X, 2) + System.Math.Pow(this[i].Y - this[i - 1].Y, 2));
                return length;
            }
        }
    }

    public class LineString3D : List<Point3D>
    {
        public LineString3D()
        {
        }

        public LineString3D(IEnumerable<Point3D> points)
            : base(points)
        {
        }
    }

    /// <summary>
    /// A circular arc from StartPoint to EndPoint about Center, counter-clockwise unless Clockwise.
    /// </summary>
    public class Arc2D
    {
        public Arc2D(Point2D center, double radius, Point2D startPoint, Point2D endPoint, bool clockwise)
        {
            Center = center;
            Radius = radius;
            StartPoint = startPoint;
            EndPoint = endPoint;
            Clockwise = clockwise;
        }

        public Point2D Center { get; private set; }

        public double Radius { get; private set; }

        public Point2D StartPoint { get; private set; }

        public Point2D EndPoint { get; private set; }

        public bool Clockwise { get; private set; }

        /// <summary>
        /// The swept angle in radians, 0 to 2π.
        /// </summary>
        public double SweepAngle
        {
            get
            {
                double a0 = System.Math.Atan2(StartPoint.Y - Center.Y, StartPoint.X - Center.X);
                double a1 = System.Math.Atan2(EndPoint.Y - Center.Y, EndPoint.X - Center.X);
                double sweep = Clockwise ? a0 - a1 : a1 - a0;
                while (sweep < 0)
                    sweep += 2 * System.Math.PI;
                return sweep;
            }
        }

        public double Length
        {
            get { return System.Math.Abs(Radius) * SweepAngle; }
        }
    }
}
