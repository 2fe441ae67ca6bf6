// Stand-in for the model engine (Cyvovo.Beldalio.Core): the segmentation of a ref link by its
// ref-link parts and the extents of features on it, the network topology helper and the linear
// reference systems of a project, as the AFP rules (001) use them. Held in memory; positions
// along a ref link are relative (0 at its start, 1 at its end).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Cyvovo.Beldalio.Core.UI.SegmentEditor
{
    /// <summary>
    /// One piece of a segmented ref link, from RelFrom to RelTo: the ref-link part it lies on
    /// (null when none) and the features covering it, by feature type id.
    /// </summary>
    public class SegmentInfor
    {
        public double RelFrom;

        public double RelTo;

        public QuadriRefLinkPart RefLinkPart;

        public Dictionary<int, List<QuadriFeatureItem>> m_features = new Dictionary<int, List<QuadriFeatureItem>>();
    }

    /// <summary>
    /// Cuts a ref link where a ref-link part or a line extent of an added feature begins or ends,
    /// and tells for each piece its ref-link part and the features on it.
    /// </summary>
    public class SegmentationWithLinkAlgorithm
    {
        private const double Tolerance = 1e-9;
        private readonly QuadriRefLink m_Link;
        private readonly List<QuadriFeatureItem> m_Features = new List<QuadriFeatureItem>();

        public SegmentationWithLinkAlgorithm(QuadriRefLink link)
        {
            m_Link = link;
        }

        public void Add(QuadriFeatureItem feature)
        {
            if (feature != null && !m_Features.Contains(feature))
                m_Features.Add(feature);
        }

        public SegmentInfor[] GetResult()
        {
            if (m_Link == null)
                return new SegmentInfor[0];
            var parts = new List<QuadriRefLinkPart>();
            var partSet = m_Link.GetRefLinkParts();
            for (int i = 0; i < partSet.Count; i++)
                parts.Add(partSet.GetItem(i));

            var cuts = new List<double> { 0, 1 };
            foreach (var part in parts)
            {
                if (part.StartPort != null)
                    cuts.Add(part.StartPort.Location);
                if (part.EndPort != null)
                    cuts.Add(part.EndPort.Location);
            }
            var extents = m_Features.Select(f => Tuple.Create(f, LineExtentsOnLink(f))).ToList();
            foreach (var extent in extents.SelectMany(e => e.Item2))
            {
                cuts.Add(extent.Item1);
                cuts.Add(extent.Item2);
            }
            cuts = cuts.Select(c => System.Math.Max(0, System.Math.Min(1, c))).OrderBy(c => c).ToList();

            var result = new List<SegmentInfor>();
            for (int i = 1; i < cuts.Count; i++)
            {
                double from = cuts[i - 1], to = cuts[i];
                if (to - from <= Tolerance)
                    continue;
                double middle = (from + to) / 2;
                var segment = NewSegment();
                segment.RelFrom = from;
                segment.RelTo = to;
                segment.RefLinkPart = parts.FirstOrDefault(p => p.StartPort != null && p.EndPort != null
                    && System.Math.Min(p.StartPort.Location, p.EndPort.Location) <= middle
                    && middle <= System.Math.Max(p.StartPort.Location, p.EndPort.Location));
                foreach (var extent in extents)
                {
                    if (!extent.Item2.Any(e => e.Item1 <= middle && middle <= e.Item2))
                        continue;
                    var feature = extent.Item1;
                    if (!segment.m_features.TryGetValue(feature.FeatureTypeId, out List<QuadriFeatureItem> list))
                        segment.m_features[feature.FeatureTypeId] = list = new List<QuadriFeatureItem>();
                    list.Add(feature);
                }
                result.Add(segment);
            }
            return result.ToArray();
        }

        /// <summary>A new, empty piece for GetResult to fill.</summary>
        protected virtual SegmentInfor NewSegment()
        {
            return new SegmentInfor();
        }

        /// <summary>The stretches (low, high) of the feature's line extents on this link.</summary>
        private List<Tuple<double, double>> LineExtentsOnLink(QuadriFeatureItem feature)
        {
            return feature.LocationalAttributes.GetThisAndSubLocationalAttributes()
                .OfType<QuadriLineExtentAttribute>()
                .Where(l => l.RefLink != null && l.RefLink.NetElementId == m_Link.NetElementId)
                .Select(l => Tuple.Create(System.Math.Min(l.Start, l.End), System.Math.Max(l.Start, l.End)))
                .ToList();
        }
    }
}

namespace Cyvovo.Beldalio.Core.Modeler.TopologyNetwork
{
    /// <summary>Questions on the connections of the road network.</summary>
    public static class Helper
    {
        /// <summary>The ref links connected to the node (each once), in port order.</summary>
        public static List<QuadriRefLink> GetConnectedRefLinks(QuadriNetNode node)
        {
            var result = new List<QuadriRefLink>();
            if (node == null)
                return result;
            for (int i = 0; i < node.Ports.Count; i++)
            {
                var connected = node.Ports.GetItem(i).ConnectedPort;
                if (connected != null && connected.NetElement is QuadriRefLink refLink && !result.Contains(refLink))
                    result.Add(refLink);
            }
            return result;
        }

        /// <summary>The numbers of the ports of the ref link that are connected to the node.</summary>
        public static List<int> GetConnectedPortNumberOnRefLink(QuadriNetNode node, QuadriRefLink refLink)
        {
            var result = new List<int>();
            if (node == null || refLink == null)
                return result;
            for (int i = 0; i < refLink.Ports.Count; i++)
            {
                var port = refLink.Ports.GetItem(i);
                if (port.ConnectedPort != null && port.ConnectedPort.NetElement == node)
                    result.Add(port.PortNumber);
            }
            return result;
        }
    }
}

namespace Cyvovo.Beldalio.Core.LinearReferences
{
    /// <summary>
    /// A linear reference: the stretch Start..End of a ref link, measured FromOffset..ToOffset
    /// metres along its road.
    /// </summary>
    public class LinearReference
    {
        public int NetElementId { get; set; }

        public double Start { get; set; }

        public double End { get; set; }

        public double FromOffset { get; set; }

        public double ToOffset { get; set; }
    }

    /// <summary>A named system of linear references over the ref links of a project.</summary>
    public class LinearReferenceSystem
    {
        public LinearReferenceSystem(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public List<LinearReference> References { get; } = new List<LinearReference>();

        /// <summary>
        /// The references on the ref link; ordered by their position on the link when asked to.
        /// </summary>
        public List<LinearReference> FindLinearReferences(QuadriRefLink refLink, bool ordered)
        {
            var found = References.Where(r => refLink != null && r.NetElementId == refLink.NetElementId);
            return (ordered ? found.OrderBy(r => System.Math.Min(r.Start, r.End)) : found).ToList();
        }
    }

    /// <summary>The linear reference systems of each project, by name.</summary>
    public static class LinearReferenceSystemManager
    {
        private static readonly ConditionalWeakTable<QuadriProjectBase, Dictionary<string, LinearReferenceSystem>> s_Systems =
            new ConditionalWeakTable<QuadriProjectBase, Dictionary<string, LinearReferenceSystem>>();

        /// <summary>The systems the project has (for writing them to its model file).</summary>
        internal static List<LinearReferenceSystem> SystemsOf(QuadriProjectBase project)
        {
            Dictionary<string, LinearReferenceSystem> systems;
            if (project == null || !s_Systems.TryGetValue(project, out systems))
                return new List<LinearReferenceSystem>();
            lock (systems)
                return systems.Values.ToList();
        }

        /// <summary>The project's system of that name, made when it has none yet.</summary>
        public static LinearReferenceSystem MakeLinearReferenceSystem(QuadriProjectBase project, string name)
        {
            if (project == null)
                return null;
            var systems = s_Systems.GetOrCreateValue(project);
            lock (systems)
            {
                if (!systems.TryGetValue(name, out LinearReferenceSystem system))
                    systems[name] = system = new LinearReferenceSystem(name);
                return system;
            }
        }
    }
}
