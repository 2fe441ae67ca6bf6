// Stand-in for the model engine (Cyvovo.Beldalio.Core): feature types, attribute types,
// features with attribute values and geometry, net elements, their sets and the feature query.
using System.Collections.Generic;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public class QuadriAttributeType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Int, Double, Date or String; values of the first three must parse as such.
        /// </summary>
        public string ValueType { get; set; }
    }

    public class QuadriFeatureType
    {
        public int FeatureTypeId { get; set; }

        public string Name { get; set; }

        public List<QuadriAttributeType> AttributeTypes { get; } = new List<QuadriAttributeType>();
    }

    public enum FeatureTypeSelectionMode
    {
        FullType
    }

    public class QuadriFeatureTypeItem : QuadriFeatureType
    {
        public FeatureTypeSelectionMode SelectionMode { get; set; }
    }

    public class QuadriFeatureTypeSet
    {
        private readonly List<QuadriFeatureTypeItem> m_Items = new List<QuadriFeatureTypeItem>();

        public QuadriFeatureTypeSet()
        {
        }

        internal QuadriFeatureTypeSet(IEnumerable<QuadriFeatureTypeItem> items)
        {
            m_Items.AddRange(items);
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriFeatureTypeItem GetItem(int index)
        {
            return m_Items[index];
        }

        public QuadriFeatureTypeItem Add(int featureTypeId)
        {
            var item = new QuadriFeatureTypeItem { FeatureTypeId = featureTypeId };
            m_Items.Add(item);
            return item;
        }
    }

    public class QuadriBaseAttribute
    {
        public int AttributeTypeId { get; set; }

        /// <summary>
        /// The value as the model file holds it.
        /// </summary>
        public string Text { get; set; }
    }

    public class QuadriAttributeSet
    {
        private readonly Dictionary<int, QuadriBaseAttribute> m_Attributes = new Dictionary<int, QuadriBaseAttribute>();

        public bool ContainsAttribute(int attributeTypeId)
        {
            return m_Attributes.ContainsKey(attributeTypeId);
        }

        public QuadriBaseAttribute GetAttribute(int attributeTypeId)
        {
            m_Attributes.TryGetValue(attributeTypeId, out QuadriBaseAttribute attribute);
            return attribute;
        }

        internal void Add(QuadriBaseAttribute attribute)
        {
            m_Attributes[attribute.AttributeTypeId] = attribute;
        }

        internal IEnumerable<QuadriBaseAttribute> All
        {
            get { return m_Attributes.Values; }
        }
    }

    public class QuadriFeatureItem
    {
        public int FeatureId { get; set; }

        public int FeatureTypeId { get; set; }

        public QuadriFeatureType FeatureType { get; set; }

        public QuadriAttributeSet Attributes { get; } = new QuadriAttributeSet();

        public List<Point3D> Points { get; } = new List<Point3D>();

        /// <summary>
        /// Ids of the net elements this feature is placed on.
        /// </summary>
        public List<int> NetElementIds { get; } = new List<int>();
    }

    public class QuadriNetElementItem
    {
        public int NetElementId { get; set; }

        public bool IsDeleted { get; set; }
    }

    public unsafe class QuadriFeatureSet : QuadriBaseObjectSet
    {
        internal QuadriFeatureSet(QuadriModel quadriModel, QuadriProjectBase project, nvdb.ObjectPool* objectPool, nvdb.FeatureSet* featureSet)
            : base(quadriModel, project, objectPool, (nvdb.GenericSet*)featureSet)
        {
        }

        public int Count
        {
            get { return Items<QuadriFeatureItem>().Count; }
        }

        public QuadriFeatureItem GetItem(int index)
        {
            return Items<QuadriFeatureItem>()[index];
        }

        public QuadriFeatureItem GetItemFromID(int featureId)
        {
            return Items<QuadriFeatureItem>().Find(f => f.FeatureId == featureId);
        }
    }

    public unsafe class QuadriNetElementSet : QuadriBaseObjectSet
    {
        internal QuadriNetElementSet(QuadriModel quadriModel, QuadriProjectBase project, nvdb.ObjectPool* objectPool, nvdb.GenericSet* netElementSet)
            : base(quadriModel, project, objectPool, netElementSet)
        {
        }

        public int Count
        {
            get { return Items<QuadriNetElementItem>().Count; }
        }
    }

    public class QuadriFeatureQuery
    {
        public QuadriFeatureQuery(int modelId)
        {
            ModelId = modelId;
        }

        public int ModelId { get; private set; }

        public bool SelectAll { get; set; } = true;

        public bool SelectAllLocations { get; set; } = true;

        public QuadriFeatureTypeSet SelectedFeatureTypes { get; } = new QuadriFeatureTypeSet();

        internal bool Matches(QuadriFeatureItem feature)
        {
            if (SelectAll)
                return true;
            for (int i = 0; i < SelectedFeatureTypes.Count; i++)
            {
                if (SelectedFeatureTypes.GetItem(i).FeatureTypeId == feature.FeatureTypeId)
                    return true;
            }
            return false;
        }
    }
}
