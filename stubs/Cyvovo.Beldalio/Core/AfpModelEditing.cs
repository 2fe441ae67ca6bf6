// Stand-in for the model engine (Cyvovo.Beldalio.Core): editing a model as the AFP rules (001) do
// it - attribute values read and written through their sets, new features made in a feature set,
// empty sets of a project, instance queries of net elements, the version dates and read-only
// flag of features, and named undo steps around a run. Held in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriBaseAttribute
    {
        /// <summary>The value in the attribute's own type (int, string, sub-attributes).</summary>
        public object GetValue()
        {
            switch (this)
            {
                case QuadriIntAttribute i:
                    return i.GetValue();
                case QuadriStringAttribute s:
                    return s.GetValue();
                case QuadriStructAttribute st:
                    return st.GetValue();
                case QuadriEnumAttribute e:
                    return e.GetValue();
                default:
                    return TypedText();
            }
        }

        /// <summary>The text as a number for an integer or double attribute type (the text when it is none).</summary>
        private object TypedText()
        {
            QuadriAttributeValueType valueType = AttributeType == null ? QuadriAttributeValueType.String : AttributeType.ValueType;
            if (valueType == QuadriAttributeValueType.Integer && int.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                return i;
            if (valueType == QuadriAttributeValueType.Double && double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                return d;
            return Text;
        }

        public void SetValue(object value)
        {
            switch (this)
            {
                case QuadriIntAttribute i:
                    i.SetValue(value);
                    break;
                case QuadriStringAttribute s:
                    s.SetValue(value);
                    break;
                case QuadriEnumAttribute e:
                    e.SetValue(value);
                    break;
                default:
                    Text = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
            }
        }
    }

    public partial class QuadriAttributeSet
    {
        /// <summary>The feature whose attributes these are (its type gives new attributes theirs); null for others.</summary>
        internal QuadriFeatureItem OwnerFeature { get; set; }

        public int Count
        {
            get { return m_Attributes.Count; }
        }

        public QuadriBaseAttribute GetAttributeAt(int index)
        {
            return m_Attributes.Values.ElementAt(index);
        }

        public bool TryGetAttribute(int attributeTypeId, out QuadriBaseAttribute attribute)
        {
            return m_Attributes.TryGetValue(attributeTypeId, out attribute);
        }

        /// <summary>A new, empty attribute of the type, in place of any attribute of that type.</summary>
        public QuadriBaseAttribute CreateNewAttribute(int attributeTypeId)
        {
            QuadriAttributeType type = OwnerFeature == null || OwnerFeature.FeatureType == null ? null : OwnerFeature.FeatureType.AttributeTypes.Find(attributeTypeId);
            QuadriBaseAttribute attribute;
            if (type is QuadriEnumAttribute)
            {
                var enumAttribute = (QuadriEnumAttribute)QuadriBaseAttribute.ForType(type, attributeTypeId, null);
                QuadriEnumValue defaultValue = enumAttribute.LegalValues.FirstOrDefault(v => v.IsDefault);
                if (defaultValue != null)
                    enumAttribute.ValueId = defaultValue.Id;
                attribute = enumAttribute;
            }
            else if (type == null || type.ValueType == QuadriAttributeValueType.String)
            {
                attribute = new QuadriStringAttribute { AttributeTypeId = attributeTypeId, AttributeType = type };
            }
            else
            {
                attribute = QuadriBaseAttribute.ForType(type, attributeTypeId, null);
            }
            Add(attribute);
            return attribute;
        }

        /// <summary>The attribute of the type, made empty when the set has none.</summary>
        public QuadriBaseAttribute EnsureAttribute(int attributeTypeId)
        {
            QuadriBaseAttribute attribute;
            return TryGetAttribute(attributeTypeId, out attribute) ? attribute : CreateNewAttribute(attributeTypeId);
        }
    }

    public partial class QuadriFeatureItem
    {
        /// <summary>The day the feature is valid from (its start date).</summary>
        public DateTime? VersionStartDate
        {
            get { return StartDate; }
            set { StartDate = value; }
        }

        /// <summary>The day the feature stops being valid; null while it is current.</summary>
        public DateTime? VersionEndDate
        {
            get { return EndDate; }
            set { EndDate = value; }
        }

        public bool ReadOnly
        {
            get { return QuadriFlags.IsSet(Flags, QuadriFlags.ReadOnly); }
        }

        public string FeatureTypeName
        {
            get { return FeatureType == null ? null : FeatureType.Name; }
        }

        public string Name
        {
            get { return ToString(); }
        }
    }

    public unsafe partial class QuadriFeatureSet
    {
        public QuadriFeatureItem GetItemFromIndex(int index)
        {
            return GetItem(index);
        }

        public bool ContainsItem(QuadriFeatureItem feature)
        {
            return feature != null && Items<QuadriFeatureItem>().Any(f => f.FeatureId == feature.FeatureId);
        }

        public bool ContainsItem(Cyvovo.Core.Model.IObjectBase item)
        {
            return ContainsItem(item as QuadriFeatureItem);
        }

        /// <summary>Adds the object to the set (once) when it is a feature.</summary>
        public void AddItem(Cyvovo.Core.Model.IObjectBase item)
        {
            AddItem(item as QuadriFeatureItem);
        }

        /// <summary>Adds the feature to the set (once).</summary>
        public void AddItem(QuadriFeatureItem feature)
        {
            if (feature != null && !ContainsItem(feature))
                Items<QuadriFeatureItem>().Add(feature);
        }

        /// <summary>
        /// A new feature of the type, added to the model and to this set; with fillWithDefaultValue
        /// every attribute type of the feature type gets an (empty) attribute.
        /// </summary>
        public QuadriFeatureItem CreateNewFeature(int featureTypeId, bool fillWithDefaultValue = false)
        {
            if (Model == null)
                throw new QuadriModelException("The feature set belongs to no model.");
            var type = Model.FeatureTypeList.Find(t => t.FeatureTypeId == featureTypeId);
            if (type == null)
                throw new QuadriModelException("No feature type " + featureTypeId + ".");
            var feature = new QuadriFeatureItem
            {
                FeatureId = Model.FeatureList.Select(f => f.FeatureId).Concat(Model.DeletedFeatureList.Select(f => f.FeatureId)).DefaultIfEmpty(0).Max() + 1,
                FeatureTypeId = featureTypeId,
                FeatureType = type,
                FeatureState = QuadriItemServerState.Inserted,
                OwningModel = Model
            };
            if (fillWithDefaultValue)
            {
                foreach (var attributeType in type.AttributeTypes)
                    feature.Attributes.CreateNewAttribute(attributeType.Id);
            }
            Model.FeatureList.Add(feature);
            Model.MarkModified();
            Items<QuadriFeatureItem>().Add(feature);
            Model.RaiseObjectsAdded(feature);
            return feature;
        }

        /// <summary>The ids of the set's features by feature type id.</summary>
        public Dictionary<int, List<int>> GetFeatureIdsByTypeList()
        {
            return Items<QuadriFeatureItem>().GroupBy(f => f.FeatureTypeId).ToDictionary(g => g.Key, g => g.Select(f => f.FeatureId).ToList());
        }

        /// <summary>The model's net elements the set's features lie on.</summary>
        public QuadriNetElementSet GetAllConnectedNetElements()
        {
            var ids = new HashSet<int>(Items<QuadriFeatureItem>().SelectMany(f => f.LiesOn()));
            var elements = Model == null ? new List<QuadriNetElementItem>() : Model.NetElementList.FindAll(n => ids.Contains(n.NetElementId));
            return new QuadriNetElementSet(Model, Project, QuadriBaseSet.NewPool(), nvdb.GenericSet.New(elements));
        }
    }

    public unsafe partial class QuadriNetElementSet
    {
        public QuadriNetElementItem GetItemFromID(int netElementId)
        {
            return Items<QuadriNetElementItem>().Find(n => n.NetElementId == netElementId);
        }

        public void AddItem(QuadriNetElementItem netElement)
        {
            if (netElement != null && GetItemFromID(netElement.NetElementId) == null)
                Items<QuadriNetElementItem>().Add(netElement);
        }
    }

    public abstract unsafe partial class QuadriProjectBase
    {
        public QuadriFeatureSet GetEmptyFeatureSet()
        {
            return new QuadriFeatureSet(m_Model, this, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(new List<QuadriFeatureItem>()));
        }

        public QuadriNetElementSet GetEmptyNetElementSet()
        {
            return new QuadriNetElementSet(m_Model, this, QuadriBaseSet.NewPool(), nvdb.GenericSet.New(new List<QuadriNetElementItem>()));
        }
    }

    public partial class QuadriNetElementQuery
    {
        public int ModelId { get; private set; }

        /// <summary>A query of exactly these net elements of the model.</summary>
        public static QuadriNetElementQuery CreateInstanceQuery(int modelId, IEnumerable<int> netElementIds)
        {
            var query = new QuadriNetElementQuery { ModelId = modelId };
            if (netElementIds != null)
                query.NetElementIds.AddRange(netElementIds.Distinct());
            return query;
        }
    }

    public partial class QuadriModel
    {
        private readonly Stack<string> m_RecordNames = new Stack<string>();
        private readonly Stack<KeyValuePair<string, System.Xml.Linq.XElement>> m_UndoSteps = new Stack<KeyValuePair<string, System.Xml.Linq.XElement>>();
        private System.Xml.Linq.XElement m_RecordSnapshot;
        private bool m_UndoActive = true;

        public bool IsUndoActive()
        {
            return m_UndoActive;
        }

        public void ActivateUndo(bool active)
        {
            m_UndoActive = active;
        }

        /// <summary>
        /// Starts a named undo step: the model as it is now is kept so Undo can bring it back.
        /// Steps may nest; the outermost one names the step (a nested one that changed features is
        /// an undo step of its own too).
        /// </summary>
        public void UndoBeginRecordChanges(string name)
        {
            if (m_RecordNames.Count == 0)
            {
                m_RecordSnapshot = QuadriModelWriter.ToXml(this).Root;
                m_UndoStepsAtRecord = m_UndoSteps.Count;
            }
            m_InnerSnapshots.Push(QuadriModelWriter.ToXml(this).Root);
            m_RecordNames.Push(name ?? string.Empty);
        }

        private readonly Stack<System.Xml.Linq.XElement> m_InnerSnapshots = new Stack<System.Xml.Linq.XElement>();
        private int m_UndoStepsAtRecord;

        /// <summary>
        /// A step nested in another (a rule's run inside a tool's session) is its own undo step, and
        /// the features it changed are told to the model's listeners as updated.
        /// </summary>
        private void EndInnerStep(string name, System.Xml.Linq.XElement snapshot)
        {
            QuadriFeatureItem[] changed = ChangedSince(snapshot);
            if (changed.Length == 0)
                return;
            if (m_UndoActive)
                m_UndoSteps.Push(new KeyValuePair<string, System.Xml.Linq.XElement>(name, snapshot));
            RaiseObjectsUpdated(changed);
        }

        /// <summary>The features that were in the snapshot and differ from it now.</summary>
        private QuadriFeatureItem[] ChangedSince(System.Xml.Linq.XElement snapshot)
        {
            var before = snapshot.Elements("Feature").ToDictionary(e => (int)e.Attribute("id"), e => e.ToString());
            var changed = QuadriModelWriter.ToXml(this).Root.Elements("Feature")
                .Where(e => before.TryGetValue((int)e.Attribute("id"), out string old) && old != e.ToString())
                .Select(e => FeatureList.Find(f => f.FeatureId == (int)e.Attribute("id"))).Where(f => f != null).ToArray();
            return changed;
        }

        public void UndoEndRecordChanges()
        {
            EndRecordChanges(false);
        }

        public void BeginRecordChanges()
        {
            UndoBeginRecordChanges(string.Empty);
        }

        /// <summary>
        /// Ends the step; with rollback the model goes back to how it was when the step began,
        /// otherwise (with undo active) the step can be undone later.
        /// </summary>
        public void EndRecordChanges(bool rollback)
        {
            if (m_RecordNames.Count == 0)
                return;
            string name = m_RecordNames.Pop();
            var inner = m_InnerSnapshots.Pop();
            if (m_RecordNames.Count > 0)
            {
                EndInnerStep(name, inner);
                return;
            }
            var snapshot = m_RecordSnapshot;
            m_RecordSnapshot = null;
            while (rollback && m_UndoSteps.Count > m_UndoStepsAtRecord)
                m_UndoSteps.Pop();
            if (rollback)
                Restore(snapshot);
            else if (m_UndoActive)
                m_UndoSteps.Push(new KeyValuePair<string, System.Xml.Linq.XElement>(name, snapshot));
            QuadriFeatureItem[] updated = rollback || snapshot == null ? new QuadriFeatureItem[0] : ChangedSince(snapshot);
            if (updated.Length > 0)
                RaiseObjectsUpdated(updated);
        }

        public bool UndoHasRecordedChanges()
        {
            return m_UndoSteps.Count > 0;
        }

        /// <summary>The name of the step Undo would undo; empty when there is none.</summary>
        public string UndoGetOperationName()
        {
            return m_UndoSteps.Count == 0 ? string.Empty : m_UndoSteps.Peek().Key;
        }

        /// <summary>Brings the model back to how it was before the last recorded step.</summary>
        public void Undo()
        {
            if (m_UndoSteps.Count > 0)
                Restore(m_UndoSteps.Pop().Value);
        }

        private void Restore(System.Xml.Linq.XElement snapshot)
        {
            if (snapshot == null)
                return;
            QuadriModelReader.Load(this, snapshot);
            MarkModified();
        }
    }
}
