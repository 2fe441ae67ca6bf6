// Stand-in for the model engine (Cyvovo.Beldalio.Core): typed attribute values (string, int,
// struct, attribute list), spatial and shape attributes, curves of design alignments, the query
// and object set bases, the engine's exceptions and a model's backup, as the AFP rules (001) use
// them. Held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public class QuadriStringAttribute : QuadriBaseAttribute
    {
        public string Value
        {
            get { return Text; }
            set { Text = value; }
        }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            Value = value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class QuadriIntAttribute : QuadriBaseAttribute
    {
        /// <summary>The value; null when the text is empty or not a whole number.</summary>
        public int? Value
        {
            get { return int.TryParse(Text, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int v) ? v : (int?)null; }
            set { Text = value.HasValue ? value.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : null; }
        }

        public object GetValue()
        {
            return Value;
        }

        public void SetValue(object value)
        {
            if (value == null)
            {
                Value = null;
                return;
            }
            try
            {
                Value = Convert.ToInt32(value, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                throw new QuadriModelException("'" + value + "' is not a whole number.", e);
            }
        }
    }

    /// <summary>An attribute made of named sub-attributes.</summary>
    public class QuadriStructAttribute : QuadriBaseAttribute
    {
        public QuadriAttributeSet SubAttributes { get; } = new QuadriAttributeSet();

        public object GetValue()
        {
            return SubAttributes;
        }
    }

    /// <summary>The value of a list attribute: its rows, each a struct attribute.</summary>
    public class QuadriAttributeList
    {
        private readonly List<QuadriBaseAttribute> m_Items = new List<QuadriBaseAttribute>();

        public QuadriAttributeList(int attributeTypeId)
        {
            AttributeTypeId = attributeTypeId;
        }

        public int AttributeTypeId { get; private set; }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriBaseAttribute GetAttributeAt(int index)
        {
            return m_Items[index];
        }

        /// <summary>A new, empty row at the end of the list.</summary>
        public QuadriBaseAttribute CreateNewAttribute()
        {
            var row = new QuadriStructAttribute { AttributeTypeId = AttributeTypeId };
            m_Items.Add(row);
            return row;
        }
    }

    /// <summary>A spatial attribute: the outline of an object, as a closed ring of points.</summary>
    public class QuadriBaseSpatialAttribute
    {
        public int SpatialAttributeTypeId { get; set; }

        public List<Cyvovo.Core.Math.Point3D> Points { get; } = new List<Cyvovo.Core.Math.Point3D>();
    }

    public class QuadriSpatialAttributeSet
    {
        private readonly List<QuadriBaseSpatialAttribute> m_Items = new List<QuadriBaseSpatialAttribute>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriBaseSpatialAttribute GetAttributeAt(int index)
        {
            return m_Items[index];
        }

        public void Add(QuadriBaseSpatialAttribute attribute)
        {
            m_Items.Add(attribute);
        }
    }

    /// <summary>The shape attributes of a curve.</summary>
    public class QuadriShapeAttributeSet
    {
        /// <summary>The municipality number the curve lies in; null when not known.</summary>
        public int? Municipality { get; set; }
    }

    public enum QuadriCurveSegmentType
    {
        LINE = 0,
        ARC = 1,
        PARAM_CUBIC = 2,
    }

    /// <summary>
    /// A curve of an alignment: its points (a line, or the points of a sampled arc or cubic) and,
    /// for arcs, the arcs it is made of.
    /// </summary>
    public partial class QuadriCurve
    {
        public QuadriCurveSegmentType CurveType { get; set; }

        public List<Cyvovo.Core.Math.Point3D> Points { get; } = new List<Cyvovo.Core.Math.Point3D>();

        public QuadriShapeAttributeSet ShapeAttributes { get; } = new QuadriShapeAttributeSet();

        internal QuadriArcSet Arcs { get; } = new QuadriArcSet();

        /// <summary>The length in the plane along the points.</summary>
        public double Length
        {
            get
            {
                double length = 0;
                for (int i = 1; i < Points.Count; i++)
                {
                    double dx = Points[i].X - Points[i - 1].X, dy = Points[i].Y - Points[i - 1].Y;
                    length += System.Math.Sqrt(dx * dx + dy * dy);
                }
                return length;
            }
        }

        /// <summary>The arcs of an arc curve; null for other curves.</summary>
        public QuadriArcSet GetArcSet()
        {
            return CurveType == QuadriCurveSegmentType.ARC ? Arcs : null;
        }
    }

    /// <summary>A circular arc in the plane, from its start point around its centre.</summary>
    internal class QuadriArc
    {
        public double CenterX { get; set; }

        public double CenterY { get; set; }

        public double Radius { get; set; }

        public double StartAngle { get; set; }

        /// <summary>The swept angle in radians (positive counter-clockwise).</summary>
        public double SweepAngle { get; set; }

        public double Length
        {
            get { return System.Math.Abs(Radius * SweepAngle); }
        }
    }

    public partial class QuadriArcSet
    {
        private readonly List<QuadriArc> m_Items = new List<QuadriArc>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        internal void Add(QuadriArc arc)
        {
            m_Items.Add(arc);
        }

        internal QuadriArc this[int index]
        {
            get { return m_Items[index]; }
        }
    }

    /// <summary>
    /// The segments of a design (vertical) alignment: each a curve set over a range of measures
    /// along the alignment.
    /// </summary>
    public class QuadriDesignCurveSegmentSet
    {
        private readonly List<Tuple<QuadriCurveSet, double, double>> m_Items = new List<Tuple<QuadriCurveSet, double, double>>();

        public int Count
        {
            get { return m_Items.Count; }
        }

        public void Add(QuadriCurveSet curves, double startMeasure, double endMeasure)
        {
            m_Items.Add(Tuple.Create(curves, startMeasure, endMeasure));
        }

        public QuadriCurveSet GetCurveSetAt(int index)
        {
            return m_Items[index].Item1;
        }

        public double GetStartMeasureAt(int index)
        {
            return m_Items[index].Item2;
        }

        public double GetEndMeasureAt(int index)
        {
            return m_Items[index].Item3;
        }
    }

    /// <summary>A query of the model (the base of the feature and net element queries).</summary>
    public abstract class QuadriBaseQuery
    {
    }

    /// <summary>A selection of model objects.</summary>
    public class QuadriObjectSet
    {
        private readonly List<object> m_Items = new List<object>();

        public void Add(object item)
        {
            m_Items.Add(item);
        }

        public bool ContainsItem(object item)
        {
            return m_Items.Contains(item);
        }
    }

    public class QuadriModelException : Exception
    {
        public QuadriModelException(string message)
            : base(message)
        {
        }

        public QuadriModelException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>A fault the road network database side of the engine reports.</summary>
    public class QuadriModelNvdbException : QuadriModelException
    {
        public QuadriModelNvdbException(string message)
            : base(message)
        {
        }
    }

    /// <summary>The backup of a model file (see QuadriModel.MakeBackup).</summary>
    public class QuadriModelBackup
    {
        public QuadriModelBackup(string modelFileName)
        {
            ModelFileName = modelFileName;
        }

        public string ModelFileName { get; private set; }

        public string ZipFileName
        {
            get { return QuadriModel.BackupFileOf(ModelFileName); }
        }
    }
}
