// Stand-in for the model engine (Cyvovo.Beldalio.Core): what the AFP rules (001) ask of feature and
// attribute types when they list them (abstract, read-only, mandatory, enumerated with legal
// values, the feature type an attribute type refers to), the net elements a feature lies on and
// the end date of a ref-link part. Held in memory.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriAttributeType
    {
        public bool IsEnumAttribute
        {
            get { return this is QuadriEnumAttribute; }
        }

        /// <summary>The values an enumerated type allows; empty for other types.</summary>
        public ReadOnlyCollection<QuadriEnumValue> LegalValues
        {
            get
            {
                var enumType = this as QuadriEnumAttribute;
                return enumType == null ? new List<QuadriEnumValue>().AsReadOnly() : enumType.LegalValues;
            }
        }

        public bool IsReadOnly { get; set; }

        public bool IsMandatory { get; set; }

        /// <summary>The smallest value the type allows (number types); null for no limit.</summary>
        public double? MinValue { get; set; }

        /// <summary>The largest value the type allows (number types); null for no limit.</summary>
        public double? MaxValue { get; set; }

        public double? GetDoubleMinValue()
        {
            return MinValue;
        }

        public double? GetDoubleMaxValue()
        {
            return MaxValue;
        }

        /// <summary>The smallest whole number the type allows.</summary>
        public int? GetIntMinValue()
        {
            return MinValue.HasValue ? (int)System.Math.Ceiling(MinValue.Value) : (int?)null;
        }

        /// <summary>The largest whole number the type allows.</summary>
        public int? GetIntMaxValue()
        {
            return MaxValue.HasValue ? (int)System.Math.Floor(MaxValue.Value) : (int?)null;
        }

        public double? GetAbsoluteDoubleMinValue()
        {
            return GetDoubleMinValue();
        }

        public double? GetAbsoluteDoubleMaxValue()
        {
            return GetDoubleMaxValue();
        }

        public int? GetAbsoluteIntMinValue()
        {
            return GetIntMinValue();
        }

        public int? GetAbsoluteIntMaxValue()
        {
            return GetIntMaxValue();
        }

        /// <summary>The feature type an association attribute type refers to; null for others.</summary>
        public QuadriFeatureType AssociatedFeatureType { get; set; }
    }

    public partial class QuadriAttributeTypeSet
    {
        /// <summary>The set is held in memory and never freed under its users.</summary>
        public bool IsAlive
        {
            get { return true; }
        }
    }

    public partial class QuadriFeatureType
    {
        /// <summary>A type no feature may be made of, only derived from.</summary>
        public bool IsAbstract { get; set; }

        public bool IsReadOnly { get; set; }
    }

    public partial class QuadriFeatureItem
    {
        /// <summary>The model that holds the feature (null for one not in a model).</summary>
        internal QuadriModel OwningModel { get; set; }

        /// <summary>The feature's own geometry attributes.</summary>
        public QuadriSpatialAttributeSet SpatialAttributes { get; } = new QuadriSpatialAttributeSet();

        /// <summary>The ids of the net elements the feature is put on and those of its extents.</summary>
        internal IEnumerable<int> LiesOn()
        {
            return NetElementIds.Concat(QuadriNetworkFile.NetElementIdsOf(LocationalAttributes));
        }

        /// <summary>The model's net elements the feature lies on.</summary>
        public unsafe QuadriNetElementSet GetConnectedNetElements()
        {
            var model = OwningModel;
            var ids = new HashSet<int>(LiesOn());
            var elements = model == null ? new List<QuadriNetElementItem>() : model.NetElementList.FindAll(n => ids.Contains(n.NetElementId));
            return new QuadriNetElementSet(model, model == null ? null : model.Project, QuadriBaseSet.NewPool(), nvdb.GenericSet.New(elements));
        }
    }

    public partial class QuadriRefLinkPart
    {
        public DateTime? EndDate { get; set; }
    }

    public partial class QuadriDateTime
    {
        /// <summary>
        /// A date as the model stores it: the number yyyyMMdd (0 for none); the time of day
        /// (hhmmss) is not kept, as a model date is a calendar day.
        /// </summary>
        public QuadriDateTime(long date, long time)
        {
            if (date > 0)
                Value = new DateTime((int)(date / 10000), (int)(date / 100 % 100), (int)(date % 100));
        }

        /// <summary>The date as the number yyyyMMdd; 0 when none is set.</summary>
        public long Date
        {
            get { return Value.HasValue ? Value.Value.Year * 10000L + Value.Value.Month * 100 + Value.Value.Day : 0; }
        }
    }

    public abstract partial class QuadriProjectBase
    {
        /// <summary>The model's attribute types by id.</summary>
        public IReadOnlyDictionary<int, QuadriAttributeType> AttributeTypes
        {
            get { return m_Model.AttributeTypeList; }
        }
    }

    public partial class QuadriFeatureItem
    {
        public void RemoveAllLocationalAttributes()
        {
            LocationalAttributes.Items.Clear();
        }
    }

    public unsafe partial class QuadriFeatureSet
    {
        /// <summary>Deletes the feature from the model (it is kept as deleted until shared) and from this set.</summary>
        public void DeleteFeatureById(int featureId)
        {
            var feature = GetItemFromID(featureId);
            if (feature == null)
                return;
            Items<QuadriFeatureItem>().Remove(feature);
            if (Model != null && Model.FeatureList.Remove(feature))
            {
                if (feature.FeatureState != QuadriItemServerState.Inserted)
                    Model.DeletedFeatureList.Add(feature);
                Model.MarkModified();
                Model.RaiseObjectsRemoved(feature);
            }
        }
    }
}
