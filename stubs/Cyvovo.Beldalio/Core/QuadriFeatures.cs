// Stand-in for the model engine (Cyvovo.Beldalio.Core): feature types, attribute types,
// features with attribute values and geometry, net elements with their local change state and
// flags, their sets (with validation) and the feature and net element queries.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriAttributeType
    {
        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The kind of value (Integer, Double, Date, String, Enum ...); values of the first three must
        /// parse as such.
        /// </summary>
        public QuadriAttributeValueType ValueType { get; set; } = QuadriAttributeValueType.String;
    }

    public partial class QuadriFeatureType
    {
        public int FeatureTypeId { get; set; }

        public string Name { get; set; }

        public QuadriAttributeTypeSet AttributeTypes { get; } = new QuadriAttributeTypeSet();

        public QuadriSpatialAttributeTypeSet SpatialAttributeTypes { get; } = new QuadriSpatialAttributeTypeSet();
    }

    public enum FeatureTypeSelectionMode
    {
        FullType,
        /// <summary>The type is taken into the query (with SelectAll off).</summary>
        Include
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

        public void Clear()
        {
            m_Items.Clear();
        }

        private IntPtr m_Native;

        /// <summary>
        /// The engine's native block of the set (see QuadriSurfaces.cs), freed with the set.
        /// </summary>
        public unsafe IntPtr FeatureTypeSetPtr
        {
            get { return m_Native != IntPtr.Zero ? m_Native : (m_Native = (IntPtr)nvdb.FeatureTypeSet.New(this)); }
        }

        unsafe ~QuadriFeatureTypeSet()
        {
            if (m_Native != IntPtr.Zero)
                nvdb.FeatureTypeSet.Delete((nvdb.FeatureTypeSet*)m_Native);
        }
    }

    /// <summary>
    /// The state of a feature or net element against what was last shared with the server.
    /// </summary>
    public enum QuadriItemServerState
    {
        Unchanged,
        Inserted,
        Updated,
        Deleted,
        /// <summary>Reserved on the server for this workset.</summary>
        Reserved,
        None = Unchanged,
        Created = Inserted
    }

    /// <summary>
    /// A feature's attribute value. It is described as its type is (the engine's values carry their
    /// type): an enumerated type and an enumerated value are both a QuadriEnumAttribute.
    /// </summary>
    public partial class QuadriBaseAttribute : QuadriAttributeType
    {
        public int AttributeTypeId { get; set; }

        /// <summary>
        /// A value for the type, as the model file gives it: an enumerated type gets a
        /// QuadriEnumAttribute, an integer type a QuadriIntAttribute, a string type a
        /// QuadriStringAttribute, others a plain attribute.
        /// </summary>
        internal static QuadriBaseAttribute ForType(QuadriAttributeType type, int attributeTypeId, string text)
        {
            QuadriBaseAttribute attribute = type is QuadriEnumAttribute ? new QuadriEnumAttribute()
                : type?.ValueType == QuadriAttributeValueType.Integer ? new QuadriIntAttribute()
                : type != null && type.ValueType == QuadriAttributeValueType.String ? new QuadriStringAttribute() : new QuadriBaseAttribute();
            attribute.AttributeTypeId = attributeTypeId;
            attribute.AttributeType = type;
            attribute.Text = text;
            return attribute;
        }

        /// <summary>The attribute's type in its feature type (null when the feature type lacks it).</summary>
        public QuadriAttributeType AttributeType { get; set; }

        /// <summary>
        /// The value as the model file holds it.
        /// </summary>
        public string Text { get; set; }
    }

    public partial class QuadriAttributeSet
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

    public partial class QuadriFeatureItem
    {
        public int FeatureId { get; set; }

        public int FeatureTypeId { get; set; }

        public QuadriFeatureType FeatureType { get; set; }

        private QuadriAttributeSet m_Attributes;

        public QuadriAttributeSet Attributes
        {
            get { return m_Attributes ?? (m_Attributes = new QuadriAttributeSet { OwnerFeature = this }); }
        }

        public List<Point3D> Points { get; } = new List<Point3D>();

        /// <summary>
        /// The feature's surface (see QuadriSurfaces.cs), its phase and the dates it is valid
        /// from and to; null when it has none.
        /// </summary>
        public QuadriSurfaceGeometry Surface { get; set; }

        public string Phase { get; set; }

        public DateTime? StartDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Ids of the net elements this feature is placed on.
        /// </summary>
        public List<int> NetElementIds { get; } = new List<int>();

        public QuadriItemServerState FeatureState { get; set; }

        /// <summary>
        /// Named flags of the feature in this workset ("ReadOnly" = "True", ...).
        /// </summary>
        public Dictionary<string, string> Flags { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// The element the feature was read from, and that element as the writer writes it: an
        /// unchanged feature is written back as it was read.
        /// </summary>
        internal System.Xml.Linq.XElement Source { get; set; }

        internal System.Xml.Linq.XElement SourceCanonical { get; set; }

        public override string ToString()
        {
            return (FeatureType?.Name ?? "Feature") + " " + FeatureId;
        }
    }

    public partial class QuadriNetElementItem
    {
        public int NetElementId { get; set; }

        public bool IsDeleted { get; set; }

        public QuadriItemServerState NetElementState { get; set; }

        /// <summary>
        /// Named flags of the net element in this workset ("ReadOnly" = "True", ...).
        /// </summary>
        public Dictionary<string, string> Flags { get; set; } = new Dictionary<string, string>();

        internal System.Xml.Linq.XElement Source { get; set; }

        internal System.Xml.Linq.XElement SourceCanonical { get; set; }

        public override string ToString()
        {
            return "Net element " + NetElementId;
        }
    }

    internal static class QuadriFlags
    {
        internal const string ReadOnly = "ReadOnly";
        internal const string UnderConstructionPersistable = "UnderConstructionPersistable";

        internal static bool IsSet(Dictionary<string, string> flags, string name)
        {
            return flags != null && flags.TryGetValue(name, out string value) && string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
        }
    }

    public unsafe partial class QuadriFeatureSet : QuadriBaseObjectSet
    {
        internal QuadriFeatureSet(QuadriModel quadriModel, QuadriProjectBase project, nvdb.ObjectPool* objectPool, nvdb.FeatureSet* featureSet)
            : base(quadriModel, project, objectPool, (nvdb.GenericSet*)featureSet)
        {
        }

        /// <summary>
        /// The engine's native block of the set (an nvdb.FeatureSet).
        /// </summary>
        public IntPtr FeatureSetPtr
        {
            get { return (IntPtr)WrappedSet; }
        }

        public new QuadriFeatureItem GetItem(int index)
        {
            return Items<QuadriFeatureItem>()[index];
        }

        public QuadriFeatureItem GetItemFromID(int featureId)
        {
            return Items<QuadriFeatureItem>().Find(f => f.FeatureId == featureId);
        }

        public List<int> GetFeaturesIdList()
        {
            return Items<QuadriFeatureItem>().Select(f => f.FeatureId).ToList();
        }

        /// <summary>
        /// Validates the features of the set; the results are in LastValidationResults. True when
        /// there is no error or fatal result.
        /// </summary>
        public bool ValidateFeatures(bool validateAllLayers, bool ignoreTopology, bool ignoreClientID, out bool foundFatal)
        {
            LastValidationResults = QuadriValidator.ValidateFeatures(Items<QuadriFeatureItem>());
            return QuadriValidator.Evaluate(LastValidationResults, out foundFatal);
        }
    }

    public unsafe partial class QuadriNetElementSet : QuadriBaseObjectSet
    {
        internal QuadriNetElementSet(QuadriModel quadriModel, QuadriProjectBase project, nvdb.ObjectPool* objectPool, nvdb.GenericSet* netElementSet)
            : base(quadriModel, project, objectPool, netElementSet)
        {
        }

        public new QuadriNetElementItem GetItem(int index)
        {
            return Items<QuadriNetElementItem>()[index];
        }

        public List<int> GetNetElementIds()
        {
            return Items<QuadriNetElementItem>().Select(n => n.NetElementId).ToList();
        }

        /// <summary>
        /// Validates the net elements of the set; the results are in LastValidationResults. True
        /// when there is no error or fatal result.
        /// </summary>
        public bool ValidateNetElements(bool validateAllLayers, bool ignoreTopology, bool ignoreClientID, out bool foundFatal)
        {
            LastValidationResults = QuadriValidator.ValidateNetElements(Model, Items<QuadriNetElementItem>());
            return QuadriValidator.Evaluate(LastValidationResults, out foundFatal);
        }
    }

    public partial class QuadriFeatureQuery : Cyvovo.Core.Model.IQuery
    {
        public QuadriFeatureQuery(int modelId)
        {
            ModelId = modelId;
        }

        public int ModelId { get; set; }

        public bool SelectAll { get; set; } = true;

        public bool SelectAllLocations { get; set; } = true;

        public QuadriFeatureTypeSet SelectedFeatureTypes { get; } = new QuadriFeatureTypeSet();

        private List<int> m_FeatureInstances;

        /// <summary>
        /// Limits the query to these features.
        /// </summary>
        public void SetFeatureInstances(IEnumerable<int> featureIds)
        {
            m_FeatureInstances = featureIds == null ? null : featureIds.ToList();
        }

        /// <summary>
        /// The features the query is limited to; null when it is not limited to instances.
        /// </summary>
        public FeatureInstanceList GetFeatureInstances()
        {
            return m_FeatureInstances == null ? null : new FeatureInstanceList(ModelId, m_FeatureInstances);
        }

        internal bool SelectsType(int featureTypeId)
        {
            for (int i = 0; i < SelectedFeatureTypes.Count; i++)
            {
                if (SelectedFeatureTypes.GetItem(i).FeatureTypeId == featureTypeId)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Without SelectAll a feature must be of a selected feature type; a query that selects no
        /// type but is limited to instances takes the instances of any type.
        /// </summary>
        internal bool Matches(QuadriFeatureItem feature)
        {
            bool typeOk = SelectAll || (SelectedFeatureTypes.Count == 0 ? m_FeatureInstances != null : SelectsType(feature.FeatureTypeId));
            return typeOk && (m_FeatureInstances == null || m_FeatureInstances.Contains(feature.FeatureId));
        }
    }

    /// <summary>
    /// Selects net elements by id (the net elements of the ref link sections it names).
    /// </summary>
    public partial class QuadriNetElementQuery
    {
        internal List<int> NetElementIds { get; } = new List<int>();

        public List<int> GetNetElementInstancesFromRefLinkSections()
        {
            return new List<int>(NetElementIds);
        }
    }
}
