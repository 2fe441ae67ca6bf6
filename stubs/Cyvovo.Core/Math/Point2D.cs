// Stand-in for the host's 2D point (Cyvovo.Core).
namespace Cyvovo.Core.Math
{
    public partial class Point2D
    {
        public double X { get; set; }

        public double Y { get; set; }

        public Point2D()
        {
        }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }
    }
}
