// Stand-in for the host's geometry helpers (Cyvovo.Core).
namespace Cyvovo.Core.Math
{
    public static class Geometry
    {
        public const double Tolerance = 1e-9;

        /// <summary>
        /// True when both coordinates differ by at most Tolerance.
        /// </summary>
        public static bool AreEqual(Point2D a, Point2D b)
        {
            return System.Math.Abs(a.X - b.X) <= Tolerance && System.Math.Abs(a.Y - b.Y) <= Tolerance;
        }
    }
}
