using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core.Math
{
    /// <summary>
    /// Makes line extents from polygons: where a ref link runs inside a polygon feature (in plan),
    /// that stretch becomes a feature of the result type with the attribute values the map copies
    /// from the polygon, or, when editing, a line extent of the polygon feature itself.
    /// </summary>
    public class CreateExtentByPolygonWrapper : IDisposable
    {
        private readonly Dictionary<int, int> m_mapAttributes;
        private readonly List<QuadriFeatureItem> m_selectedPolygons = new List<QuadriFeatureItem>();

        /// <param name="mapAttributes">Source (polygon) attribute type id to result attribute type id.</param>
        public CreateExtentByPolygonWrapper(Dictionary<int, int> mapAttributes)
        {
            m_mapAttributes = mapAttributes == null ? new Dictionary<int, int>() : new Dictionary<int, int>(mapAttributes);
        }

        /// <summary>Polygons to use in place of all the polygons of the polygon feature type.</summary>
        public void AddSelectedPolygons(QuadriFeatureSet polygons)
        {
            if (polygons == null)
                return;
            for (int i = 0; i < polygons.Count; i++)
                m_selectedPolygons.Add(polygons.GetItem(i));
        }

        /// <summary>
        /// The features made (or, with editPolygon, the polygon features given extents) for the
        /// ref links of the query; null when there is nothing to work on.
        /// </summary>
        public QuadriFeatureSet CreateFromNetElement(QuadriModel model, QuadriNetElementQuery query, int polygonFeatureTypeId, int resultFeatureTypeId, bool editPolygon)
        {
            if (model == null || query == null)
                return null;

            var netSet = model.Project.GetNetElements(query, true);
            var refLinks = new List<QuadriRefLink>();
            for (int i = 0; netSet != null && i < netSet.Count; i++)
            {
                var refLink = netSet.GetItem(i) as QuadriRefLink;
                if (refLink != null && refLink.Points.Count > 1)
                    refLinks.Add(refLink);
            }

            var polygons = m_selectedPolygons.Count > 0 ? m_selectedPolygons : PolygonsOfType(model, polygonFeatureTypeId);
            var result = QuadriSurfaces.NewFeatureSet(model);

            foreach (var polygon in polygons)
            {
                if (polygon.Points.Count < 3 || polygon.ReadOnly)
                    continue;
                bool edited = false;
                foreach (var refLink in refLinks)
                {
                    foreach (var run in RunsInside(refLink, polygon.Points))
                    {
                        if (editPolygon)
                        {
                            if (SetLineExtent(polygon, refLink, run.Item1, run.Item2))
                                edited = true;
                            continue;
                        }

                        var feature = result.CreateNewFeature(resultFeatureTypeId);
                        SetLineExtent(feature, refLink, run.Item1, run.Item2);
                        CopyAttributes(polygon, feature);
                    }
                }
                if (edited)
                    result.AddItem(polygon);
            }
            return result;
        }

        public void Dispose()
        {
            m_selectedPolygons.Clear();
        }

        /// <summary>
        /// A query of the ref links the selection names: its net elements, and the net elements
        /// its features (among its objects or taken by its feature query) lie on.
        /// </summary>
        public static QuadriNetElementQuery CreateNetElementQueryFromFeatureQuery(QuadriSelection selection, QuadriModel model)
        {
            var ids = new List<int>();
            if (selection != null)
            {
                ids.AddRange(selection.Items.OfType<QuadriNetElementItem>().Select(n => n.NetElementId));
                ids.AddRange(((QuadriFeatureSet)model.RunQueryInMemory(selection)).GetAllConnectedNetElements().GetNetElementIds());
            }
            return QuadriNetElementQuery.CreateInstanceQuery(model.ModelId, ids.Distinct().ToList());
        }

        /// <summary>A feature type with a geometry of its own (a spatial attribute type).</summary>
        public static bool IsPolygonFeatureType(QuadriFeatureType featureType)
        {
            return featureType != null && featureType.SpatialAttributeTypes.Count > 0;
        }

        /// <summary>A feature type with a line extent (locational attribute type).</summary>
        public static bool IsLineExtentFeatureType(QuadriFeatureType featureType)
        {
            return featureType != null && featureType.LocationalAttributeTypes.Any(t => t.ExtentType == QuadriExtentType.Line);
        }

        private static List<QuadriFeatureItem> PolygonsOfType(QuadriModel model, int featureTypeId)
        {
            var polygons = new List<QuadriFeatureItem>();
            if (featureTypeId == 0)
                return polygons;
            var query = new QuadriFeatureQuery(model.ModelId) { SelectAll = false };
            query.SelectedFeatureTypes.Add(featureTypeId);
            var features = model.Project.GetFeatures(query, true);
            for (int i = 0; features != null && i < features.Count; i++)
                polygons.Add(features.GetItem(i));
            return polygons;
        }

        /// <summary>
        /// The stretches (relative start, end) of the ref link inside the polygon: the link is cut
        /// where it crosses the polygon's edges, and the pieces whose middle lies inside are kept.
        /// </summary>
        private static List<Tuple<double, double>> RunsInside(QuadriRefLink refLink, List<Cyvovo.Core.Math.Point3D> polygon)
        {
            var cuts = new List<double> { 0, 1 };
            double length = refLink.Length, walked = 0;
            for (int i = 1; i < refLink.Points.Count && length > 0; i++)
            {
                var a = refLink.Points[i - 1];
                var b = refLink.Points[i];
                double segment = System.Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y) + (b.Z - a.Z) * (b.Z - a.Z));
                for (int k = 0, j = polygon.Count - 1; k < polygon.Count; j = k++)
                {
                    var c = polygon[j];
                    var d = polygon[k];
                    double denominator = (b.X - a.X) * (d.Y - c.Y) - (b.Y - a.Y) * (d.X - c.X);
                    if (denominator == 0)
                        continue;
                    double t = ((c.X - a.X) * (d.Y - c.Y) - (c.Y - a.Y) * (d.X - c.X)) / denominator;
                    double u = ((c.X - a.X) * (b.Y - a.Y) - (c.Y - a.Y) * (b.X - a.X)) / denominator;
                    if (t >= 0 && t <= 1 && u >= 0 && u <= 1)
                        cuts.Add((walked + t * segment) / length);
                }
                walked += segment;
            }
            cuts.Sort();
            var runs = new List<Tuple<double, double>>();
            for (int i = 1; i < cuts.Count; i++)
            {
                double x = 0, y = 0, z = 0;
                refLink.CalculateCoordinatesForRelativePosition((cuts[i - 1] + cuts[i]) / 2, ref x, ref y, ref z);
                if (cuts[i] <= cuts[i - 1] || !IsInside(polygon, x, y))
                    continue;
                if (runs.Count > 0 && runs[runs.Count - 1].Item2 == cuts[i - 1])
                    runs[runs.Count - 1] = Tuple.Create(runs[runs.Count - 1].Item1, cuts[i]);
                else
                    runs.Add(Tuple.Create(cuts[i - 1], cuts[i]));
            }
            return runs;
        }

        /// <summary>Even-odd test of a point against a polygon ring, in plan.</summary>
        private static bool IsInside(List<Cyvovo.Core.Math.Point3D> ring, double x, double y)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                var a = ring[i];
                var b = ring[j];
                if ((a.Y > y) != (b.Y > y) && x < (b.X - a.X) * (y - a.Y) / (b.Y - a.Y) + a.X)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>Gives the feature a line extent of its type's first line extent type.</summary>
        private static bool SetLineExtent(QuadriFeatureItem feature, QuadriRefLink refLink, double start, double end)
        {
            var type = feature.FeatureType == null ? null : feature.FeatureType.LocationalAttributeTypes.FirstOrDefault(t => t.ExtentType == QuadriExtentType.Line);
            if (type == null)
                return false;
            var extent = (QuadriLineExtentAttribute)feature.LocationalAttributes.CreateNewLocationalAttribute(type.Id);
            extent.RefLink = refLink;
            extent.Start = start;
            extent.End = end;
            if (!feature.NetElementIds.Contains(refLink.NetElementId))
                feature.NetElementIds.Add(refLink.NetElementId);
            return true;
        }

        private void CopyAttributes(QuadriFeatureItem source, QuadriFeatureItem target)
        {
            foreach (var map in m_mapAttributes)
            {
                QuadriBaseAttribute from;
                if (!source.Attributes.TryGetAttribute(map.Key, out from))
                    continue;
                QuadriBaseAttribute to;
                if (!target.Attributes.TryGetAttribute(map.Value, out to))
                    to = target.Attributes.CreateNewAttribute(map.Value);
                to.Text = from.Text;
            }
        }
    }
}
