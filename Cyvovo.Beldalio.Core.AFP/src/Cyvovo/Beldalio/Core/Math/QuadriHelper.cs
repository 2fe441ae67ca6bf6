using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core.Math
{
    /// <summary>
    /// The line extent of a feature on one ref link: the stretch from Start to End (relative
    /// positions) and the side of the link the feature lies on.
    /// </summary>
    public class QuadriFeatureExtent
    {
        public int RefLinkId { get; set; }

        public double Start { get; set; }

        public double End { get; set; }

        public QuadriSidePosition SidePos { get; set; }
    }

    /// <summary>
    /// Network helpers of the AFP rules: features in the order they lie along the network, and
    /// features whose extents reach outside the ref link sections of a query.
    /// </summary>
    public static class QuadriHelper
    {
        /// <summary>
        /// The line-extent features of the set in network order: by ref link (in the order the
        /// links are first met in the set), then by where the extent starts along the link. Each
        /// feature comes once, with its first line extent.
        /// </summary>
        public static List<KeyValuePair<int, QuadriFeatureExtent>> OrderingFeatureByNetwork(QuadriFeatureSet features)
        {
            var result = new List<KeyValuePair<int, QuadriFeatureExtent>>();
            if (features == null)
                return result;

            var linkOrder = new Dictionary<int, int>();
            for (int i = 0; i < features.Count; i++)
            {
                QuadriFeatureItem feature = features.GetItem(i);
                QuadriLineExtentAttribute line = FirstLineExtent(feature);
                if (line == null)
                    continue;
                int linkId = line.RefLink == null ? 0 : line.RefLink.NetElementId;
                if (!linkOrder.ContainsKey(linkId))
                    linkOrder[linkId] = linkOrder.Count;
                result.Add(new KeyValuePair<int, QuadriFeatureExtent>(feature.FeatureId, new QuadriFeatureExtent
                {
                    RefLinkId = linkId,
                    Start = System.Math.Min(line.Start, line.End),
                    End = System.Math.Max(line.Start, line.End),
                    SidePos = line.SidePosition
                }));
            }

            return result
                .OrderBy(kv => linkOrder[kv.Value.RefLinkId])
                .ThenBy(kv => kv.Value.Start)
                .ThenBy(kv => kv.Value.End)
                .ToList();
        }

        /// <summary>
        /// The features with a line or point extent on a ref link of the shapes that reaches
        /// outside the link's sections there, each with the id of that ref link.
        /// </summary>
        public static Dictionary<int, int> CheckOutsideExtent(QuadriLocationShapeCollection shapes, QuadriFeatureSet features)
        {
            var outsides = new Dictionary<int, int>();
            if (shapes == null || features == null)
                return outsides;

            var sections = shapes.OfType<QuadriLocationRefLinkSection>()
                .GroupBy(s => s.NetElementId)
                .ToDictionary(g => g.Key, g => g.ToList());

            for (int i = 0; i < features.Count; i++)
            {
                QuadriFeatureItem feature = features.GetItem(i);
                foreach (var attribute in feature.LocationalAttributes.GetThisAndSubLocationalAttributes())
                {
                    int linkId;
                    double from, to;
                    var line = attribute as QuadriLineExtentAttribute;
                    var point = attribute as QuadriPointExtentAttribute;
                    if (line != null && line.RefLink != null)
                    {
                        linkId = line.RefLink.NetElementId;
                        from = System.Math.Min(line.Start, line.End);
                        to = System.Math.Max(line.Start, line.End);
                    }
                    else if (point != null && point.RefLink != null)
                    {
                        linkId = point.RefLink.NetElementId;
                        from = to = point.Location;
                    }
                    else
                        continue;

                    List<QuadriLocationRefLinkSection> linkSections;
                    if (!sections.TryGetValue(linkId, out linkSections))
                        continue;

                    bool inside = linkSections.Any(s =>
                        System.Math.Min(s.StartPosition, s.EndPosition) <= from + 1e-9 &&
                        System.Math.Max(s.StartPosition, s.EndPosition) >= to - 1e-9);
                    if (!inside)
                    {
                        outsides[feature.FeatureId] = linkId;
                        break;
                    }
                }
            }
            return outsides;
        }

        private static QuadriLineExtentAttribute FirstLineExtent(QuadriFeatureItem feature)
        {
            return feature.LocationalAttributes.GetThisAndSubLocationalAttributes().OfType<QuadriLineExtentAttribute>().FirstOrDefault();
        }
    }
}
