// Stand-in for the model engine (Cyvovo.Beldalio.Core): where the locational, spatial and curve
// types of AfpLocationalAttributes.cs and AfpAttributes.cs hang on the model's features, feature
// types, ref-link parts, net element queries and curve sets, as the AFP rules (001) use them.
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriFeatureType
    {
        public List<QuadriLocationalAttributeType> LocationalAttributeTypes { get; } = new List<QuadriLocationalAttributeType>();

        internal QuadriLocationalAttributeType FindLocationalAttributeType(int id)
        {
            return LocationalAttributeTypes.Find(t => t.Id == id);
        }
    }

    public partial class QuadriFeatureItem
    {
        private QuadriLocationalAttributeSet m_LocationalAttributes;

        /// <summary>The feature's extents, of the locational attribute types of its feature type.</summary>
        public QuadriLocationalAttributeSet LocationalAttributes
        {
            get
            {
                return m_LocationalAttributes ?? (m_LocationalAttributes = new QuadriLocationalAttributeSet(
                    id => FeatureType == null ? null : FeatureType.FindLocationalAttributeType(id)));
            }
        }
    }

    public partial class QuadriRefLinkPart
    {
        private QuadriLocationalAttributeSet m_LocationalAttributes;

        /// <summary>The part's extents; their types are those of the part's own feature type.</summary>
        public QuadriLocationalAttributeSet LocationalAttributes
        {
            get
            {
                return m_LocationalAttributes ?? (m_LocationalAttributes = new QuadriLocationalAttributeSet(
                    id => FeatureType == null ? null : FeatureType.FindLocationalAttributeType(id)));
            }
        }

        public QuadriFeatureType FeatureType { get; set; }

        public QuadriSpatialAttributeSet SpatialAttributes { get; } = new QuadriSpatialAttributeSet();
    }

    public partial class QuadriNetElementQuery
    {
        /// <summary>The shapes (such as ref link sections) the query selects by.</summary>
        public QuadriLocationShapeCollection LocationShapes { get; } = new QuadriLocationShapeCollection();
    }

    public partial class QuadriCurveSet
    {
        private readonly List<QuadriCurve> m_Curves = new List<QuadriCurve>();

        public int Count
        {
            get { return m_Curves.Count; }
        }

        public QuadriCurve GetCurveAt(int index)
        {
            return m_Curves[index];
        }

        public void Add(QuadriCurve curve)
        {
            m_Curves.Add(curve);
        }
    }
}
