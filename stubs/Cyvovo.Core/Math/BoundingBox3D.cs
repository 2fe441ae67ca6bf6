// Stand-in for the host's 3D bounding box (Cyvovo.Core).
namespace Cyvovo.Core.Math
{
    public class BoundingBox3D
    {
        public Point3D Min { get; private set; }

        public Point3D Max { get; private set; }

        /// <summary>
        /// Grows the box to hold the point; the first point gives an empty box at that point.
        /// </summary>
        public void Add(Point3D p)
        {
            if (Min == null)
            {
                Min = new Point3D(p.X, p.Y, p.Z);
                Max = new Point3D(p.X, p.Y, p.Z);
                return;
            }
            Min = new Point3D(System.Math.Min(Min.X, p.X), System.Math.Min(Min.Y, p.Y), System.Math.Min(Min.Z, p.Z));
            Max = new Point3D(System.Math.Max(Max.X, p.X), System.Math.Max(Max.Y, p.Y), System.Math.Max(Max.Z, p.Z));
        }
    }
}
