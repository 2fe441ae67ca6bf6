// Stand-in for the model engine (Cyvovo.Beldalio.Core): the plan outline of spatial attributes -
// the boundary points of one, and the polygons of a feature's area geometry.
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public static class SpatialHelper
    {
        /// <summary>The attribute's points in plan, in order.</summary>
        public static List<Point2D> GetBoundaryPoints(QuadriBaseSpatialAttribute attribute)
        {
            return attribute == null ? new List<Point2D>() : attribute.Points.Select(p => new Point2D(p.X, p.Y)).ToList();
        }

        /// <summary>
        /// The polygons of the feature's spatial attributes that enclose an area (three points or
        /// more); null when it has none.
        /// </summary>
        public static List<Polygon2D> GetBoundaries(QuadriFeatureItem feature)
        {
            var polygons = new List<Polygon2D>();
            for (int i = 0; feature != null && i < feature.SpatialAttributes.Count; i++)
            {
                var points = GetBoundaryPoints(feature.SpatialAttributes.GetAttributeAt(i));
                if (points.Count < 3)
                    continue;
                var polygon = new Polygon2D();
                polygon.AddRange(points);
                polygons.Add(polygon);
            }
            return polygons.Count == 0 ? null : polygons;
        }
    }
}
