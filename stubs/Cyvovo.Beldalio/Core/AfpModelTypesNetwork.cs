// Stand-in for the model engine's road network (Cyvovo.Beldalio.Core): net elements as ref links
// and nodes joined by ports, ref-link parts along a ref link, as the AFP rules (001) use them.
// Held in memory; positions along a ref link are relative (0 at its start, 1 at its end).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriNetElementItem
    {
        /// <summary>The model that holds the net element (null for one not in a model).</summary>
        public QuadriModel Model { get; internal set; }

        public QuadriProjectBase Project
        {
            get { return Model == null ? null : Model.Project; }
        }

        public virtual QuadriNetElementItemType NetElementType
        {
            get { return QuadriNetElementItemType.Unknown; }
        }

        public bool IsReadOnly
        {
            get { return QuadriFlags.IsSet(Flags, QuadriFlags.ReadOnly); }
        }

        /// <summary>Outside the area the model works on.</summary>
        public bool IsOutside { get; set; }

        /// <summary>Only partly held by the model (no full geometry).</summary>
        public bool IsIncomplete { get; set; }

        public int TopologyLevel { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        public QuadriPortSet Ports { get; } = new QuadriPortSet();

        internal QuadriNetElementItem OwnedBy(QuadriModel model)
        {
            Model = model;
            return this;
        }

        /// <summary>The features of the model that lie on this net element.</summary>
        public QuadriFeatureSet GetAllFeatures()
        {
            var features = Model == null
                ? new List<QuadriFeatureItem>()
                : Model.FeatureList.Where(f => f.LiesOn().Contains(NetElementId)).ToList();
            return NewFeatureSet(features);
        }

        private unsafe QuadriFeatureSet NewFeatureSet(List<QuadriFeatureItem> features)
        {
            return new QuadriFeatureSet(Model, Project, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(features));
        }
    }

    public partial class QuadriRefLink : QuadriNetElementItem
    {
        public override QuadriNetElementItemType NetElementType
        {
            get { return QuadriNetElementItemType.RefLink; }
        }

        /// <summary>The ref link's line, from its start to its end.</summary>
        public List<Cyvovo.Core.Math.Point3D> Points { get; } = new List<Cyvovo.Core.Math.Point3D>();

        public QuadriRefLinkPartSet RefLinkParts { get; } = new QuadriRefLinkPartSet();

        public double Length
        {
            get
            {
                double length = 0;
                for (int i = 1; i < Points.Count; i++)
                    length += Distance(Points[i - 1], Points[i]);
                return length;
            }
        }

        public QuadriRefLinkPartSet GetRefLinkParts()
        {
            return RefLinkParts;
        }

        /// <summary>The relative position (0..1) of the point of the line nearest to the point.</summary>
        public double ComputeRelativePosition(Cyvovo.Core.Math.Point3D point)
        {
            double total = Length;
            if (Points.Count < 2 || total <= 0)
                return 0;
            double best = double.MaxValue, bestAt = 0, walked = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                var a = Points[i - 1];
                var b = Points[i];
                double dx = b.X - a.X, dy = b.Y - a.Y, len2 = dx * dx + dy * dy;
                double t = len2 <= 0 ? 0 : System.Math.Max(0, System.Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / len2));
                double px = a.X + t * dx - point.X, py = a.Y + t * dy - point.Y;
                double d = px * px + py * py;
                double segment = Distance(a, b);
                if (d < best)
                {
                    best = d;
                    bestAt = walked + t * segment;
                }
                walked += segment;
            }
            return bestAt / total;
        }

        /// <summary>The coordinates of the line at a relative position (0..1).</summary>
        public void CalculateCoordinatesForRelativePosition(double position, ref double x, ref double y, ref double z)
        {
            if (Points.Count == 0)
                return;
            double target = System.Math.Max(0, System.Math.Min(1, position)) * Length, walked = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                double segment = Distance(Points[i - 1], Points[i]);
                if (walked + segment >= target && segment > 0)
                {
                    double t = (target - walked) / segment;
                    x = Points[i - 1].X + t * (Points[i].X - Points[i - 1].X);
                    y = Points[i - 1].Y + t * (Points[i].Y - Points[i - 1].Y);
                    z = Points[i - 1].Z + t * (Points[i].Z - Points[i - 1].Z);
                    return;
                }
                walked += segment;
            }
            var last = Points[Points.Count - 1];
            x = last.X;
            y = last.Y;
            z = last.Z;
        }

        private static double Distance(Cyvovo.Core.Math.Point3D a, Cyvovo.Core.Math.Point3D b)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, dz = b.Z - a.Z;
            return System.Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }
    }

    public class QuadriNetNode : QuadriNetElementItem
    {
        public override QuadriNetElementItemType NetElementType
        {
            get { return QuadriNetElementItemType.Node; }
        }
    }

    /// <summary>
    /// A port of a net element: a relative position on it, and the port of another element it is
    /// connected to.
    /// </summary>
    public class QuadriPort
    {
        public QuadriNetElementItem NetElement { get; set; }

        public int PortNumber { get; set; }

        public double Location { get; set; }

        public QuadriPort ConnectedPort { get; set; }
    }

    public class QuadriPortSet
    {
        private readonly List<QuadriPort> m_Items = new List<QuadriPort>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriPort GetItem(int index)
        {
            return m_Items[index];
        }

        public void Add(QuadriPort port)
        {
            m_Items.Add(port);
        }
    }

    /// <summary>A part of a ref link between two of its ports.</summary>
    public partial class QuadriRefLinkPart
    {
        public QuadriRefLink RefLink { get; set; }

        public QuadriRefLinkPartType RefLinkPartType { get; set; }

        public QuadriPort StartPort { get; set; }

        public QuadriPort EndPort { get; set; }

        public DateTime? StartDate { get; set; }

        public List<string> Lanes { get; } = new List<string>();

        public QuadriAttributeSet Attributes { get; } = new QuadriAttributeSet();
    }

    public class QuadriRefLinkPartSet
    {
        private readonly List<QuadriRefLinkPart> m_Items = new List<QuadriRefLinkPart>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriRefLinkPart GetItem(int index)
        {
            return m_Items[index];
        }

        public void Add(QuadriRefLinkPart part)
        {
            m_Items.Add(part);
        }
    }
}
