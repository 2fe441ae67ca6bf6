// Stand-in for the model engine (Cyvovo.Beldalio.Core): the geometry of curves, arcs and ref
// links in the plane, near-point search in a feature set, feature associations and lock sections,
// and the task details the AFP part (001) reads. Held in memory like the rest of the model.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriCurve
    {
        /// <summary>The curve's points in the plane.</summary>
        public LineString2D GetLineString2D()
        {
            return new LineString2D(Points.Select(p => new Point2D(p.X, p.Y)));
        }
    }

    public partial class QuadriArcSet
    {
        private const int PointsPerArc = 32;

        public Arc2D GetArcAt(int index)
        {
            QuadriArc arc = this[index];
            var center = new Point2D(arc.CenterX, arc.CenterY);
            double end = arc.StartAngle + arc.SweepAngle;
            return new Arc2D(center, arc.Radius, PointOn(arc, arc.StartAngle), PointOn(arc, end), arc.SweepAngle < 0);
        }

        /// <summary>The arc as a line through evenly spread points on it, from start to end.</summary>
        public LineString2D GetLineString2DForArcAt(int index)
        {
            QuadriArc arc = this[index];
            var line = new LineString2D();
            for (int i = 0; i <= PointsPerArc; i++)
                line.Add(PointOn(arc, arc.StartAngle + arc.SweepAngle * i / PointsPerArc));
            return line;
        }

        private static Point2D PointOn(QuadriArc arc, double angle)
        {
            return new Point2D(arc.CenterX + arc.Radius * System.Math.Cos(angle), arc.CenterY + arc.Radius * System.Math.Sin(angle));
        }
    }

    public partial class QuadriRefLink
    {
        /// <summary>The curves that make up the ref link's geometry, with their shape attributes.</summary>
        public QuadriCurveSet Curves { get; } = new QuadriCurveSet();

        /// <summary>A ref link stands for its curves where a curve set is wanted.</summary>
        public static implicit operator QuadriCurveSet(QuadriRefLink refLink)
        {
            return refLink?.Curves;
        }

        /// <summary>
        /// The relative position (0..1) of the point of the line nearest to the point in the
        /// plane; null when the point lies beyond either end, so that it projects onto no point of
        /// the line.
        /// </summary>
        public double? ComputeRelativePosition(Point2D point)
        {
            double total = PlaneLength();
            if (Points.Count < 2 || total <= 0)
                return null;
            double best = double.MaxValue, walked = 0;
            double? bestAt = null;
            for (int i = 1; i < Points.Count; i++)
            {
                Point3D a = Points[i - 1], b = Points[i];
                double dx = b.X - a.X, dy = b.Y - a.Y, len2 = dx * dx + dy * dy;
                double segment = System.Math.Sqrt(len2);
                double t = len2 <= 0 ? 0 : ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / len2;
                // A point beyond a joint between two pieces lies nearest the joint itself; only
                // the line's two ends bound where a point projects.
                if ((t < 0 && i == 1) || (t > 1 && i == Points.Count - 1))
                {
                    walked += segment;
                    continue;
                }
                t = System.Math.Max(0, System.Math.Min(1, t));
                double px = a.X + t * dx - point.X, py = a.Y + t * dy - point.Y;
                double d = px * px + py * py;
                if (d < best)
                {
                    best = d;
                    bestAt = (walked + t * segment) / total;
                }
                walked += segment;
            }
            return bestAt;
        }

        /// <summary>
        /// The line between two relative positions (0..1), from the first to the second, with its
        /// ends on the line at those positions.
        /// </summary>
        public LineString3D GetPresentation(double from, double to)
        {
            var line = new LineString3D();
            double total = PlaneLength();
            if (Points.Count < 2 || total <= 0)
                return line;
            double low = System.Math.Max(0, System.Math.Min(from, to)) * total;
            double high = System.Math.Min(1, System.Math.Max(from, to)) * total;
            double walked = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                Point3D a = Points[i - 1], b = Points[i];
                double segment = System.Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                double next = walked + segment;
                if (next >= low && walked <= high && segment > 0)
                {
                    if (line.Count == 0)
                        line.Add(Along(a, b, (low - walked) / segment));
                    if (next <= high)
                        line.Add(b);
                    else
                    {
                        line.Add(Along(a, b, (high - walked) / segment));
                        break;
                    }
                }
                walked = next;
            }
            if (from > to)
                line.Reverse();
            return line;
        }

        private double PlaneLength()
        {
            double length = 0;
            for (int i = 1; i < Points.Count; i++)
                length += System.Math.Sqrt((Points[i].X - Points[i - 1].X) * (Points[i].X - Points[i - 1].X) + (Points[i].Y - Points[i - 1].Y) * (Points[i].Y - Points[i - 1].Y));
            return length;
        }

        private static Point3D Along(Point3D a, Point3D b, double t)
        {
            t = System.Math.Max(0, System.Math.Min(1, t));
            return new Point3D(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y), a.Z + t * (b.Z - a.Z));
        }
    }

    public partial class QuadriProject
    {
        /// <summary>
        /// The model's features the selection takes (see QuadriModel.RunQueryInMemory). The task
        /// tree and the last flag are accepted as the callers give them: a selection's feature
        /// query already names its features, so neither changes the result.
        /// </summary>
        public QuadriFeatureSet GetFeaturesBySelection(QuadriSelection selection, QuadriTaskTree taskTree, bool includeSubTasks)
        {
            return (QuadriFeatureSet)m_Model.RunQueryInMemory(selection);
        }
    }

    public unsafe partial class QuadriFeatureSet
    {
        /// <summary>
        /// The set's features within the distance of the point in the plane: a feature whose
        /// points outline an area (three or more) is near when the point lies inside it, any
        /// feature when one of its lines or points is that close.
        /// </summary>
        public QuadriFeatureSet FindNearItems(Point2D point, double distance)
        {
            var near = Items<QuadriFeatureItem>().Where(f => IsNear(f.Points, point, distance)).ToList();
            return new QuadriFeatureSet(Model, Project, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(near));
        }

        private static bool IsNear(List<Point3D> points, Point2D point, double distance)
        {
            if (points.Count == 0)
                return false;
            if (points.Count >= 3 && Inside(points, point))
                return true;
            double limit = distance * distance;
            if (points.Count == 1)
                return Square(points[0].X - point.X) + Square(points[0].Y - point.Y) <= limit;
            for (int i = 1; i < points.Count; i++)
            {
                Point3D a = points[i - 1], b = points[i];
                double dx = b.X - a.X, dy = b.Y - a.Y, len2 = dx * dx + dy * dy;
                double t = len2 <= 0 ? 0 : System.Math.Max(0, System.Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / len2));
                if (Square(a.X + t * dx - point.X) + Square(a.Y + t * dy - point.Y) <= limit)
                    return true;
            }
            return false;
        }

        private static bool Inside(List<Point3D> ring, Point2D point)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i].Y > point.Y) != (ring[j].Y > point.Y)
                    && point.X < (ring[j].X - ring[i].X) * (point.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                    inside = !inside;
            }
            return inside;
        }

        private static double Square(double value)
        {
            return value * value;
        }
    }

    public partial class QuadriFeatureItem
    {
        /// <summary>
        /// True when the workset's lock covers the feature, so it may be changed: features outside
        /// the lock come flagged read-only.
        /// </summary>
        public bool IsInLockSection()
        {
            return !ReadOnly;
        }

        /// <summary>
        /// The features this feature's association attributes refer to (the attributes whose type
        /// names an associated feature type, holding the other feature's id). The model keeps one
        /// kind of association, so every affiliation gives the same features.
        /// </summary>
        public QuadriFeatureSet GetAssociationParents(QuadriAffiliationType affiliation)
        {
            QuadriModel model = OwningModel;
            if (model == null)
                return null;
            var ids = new HashSet<int>(AssociatedIds(this));
            return FeatureSetOf(model, model.FeatureList.Where(f => ids.Contains(f.FeatureId)).ToList());
        }

        /// <summary>The model's features whose association attributes refer to this feature.</summary>
        public QuadriFeatureSet GetAssociationChildren()
        {
            QuadriModel model = OwningModel;
            if (model == null)
                return null;
            return FeatureSetOf(model, model.FeatureList.Where(f => f != this && AssociatedIds(f).Contains(FeatureId)).ToList());
        }

        private static IEnumerable<int> AssociatedIds(QuadriFeatureItem feature)
        {
            foreach (QuadriBaseAttribute attribute in feature.Attributes.All)
            {
                if (attribute.AttributeType == null || attribute.AttributeType.AssociatedFeatureType == null)
                    continue;
                object value = attribute.GetValue();
                if (value != null && int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out int id))
                    yield return id;
            }
        }

        private static unsafe QuadriFeatureSet FeatureSetOf(QuadriModel model, List<QuadriFeatureItem> features)
        {
            return new QuadriFeatureSet(model, model.Project, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(features));
        }
    }

    public partial class QuadriBaseAttribute
    {
        /// <summary>The id of the attribute's type.</summary>
        public int GetId()
        {
            return AttributeTypeId;
        }
    }
}
