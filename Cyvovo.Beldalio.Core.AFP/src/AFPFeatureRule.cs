/*
 * Serves as the abstract base for rules that create features of one feature type id, set through
 * the constructor, FeatureTypeId or Load. A rule holds sub rules and an optional default attribute
 * rule set. Save writes a child element named by the subclass's XmlTag, and SaveThis then fills it
 * with the type id, the name, the sub rules and the default set; Load reads that data back after
 * resetting the rule. The helpers form a pipeline for subclasses. CanCreateFeature finds a line
 * locational type and stores it in m_locType/m_locMemberType, CreateFeature and
 * SetDefaultValueToMandatoryAttribute fill attributes, ValidAttributeValue range-checks the rule
 * values, and ConnectToRefLink, ConnectToTurn and ConnectFeatureToLocational attach locations.
 * Segment helpers find where on a ref link no current feature of the type exists yet and merge
 * touching intervals.
 */
using Cyvovo.Core;
using Beldalio.Core.Configuration;
using Beldalio.Core.LinearReferenceSystem.Locational;
using Beldalio.Core.Modeler.TopologyNetwork.Extents;
using Beldalio.Core.Modeler.TopologyNetwork.QuadriRoadAPI;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.ComponentModel.DataAnnotations;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core.AFP
{
    public abstract class AFPFeatureRule
    {
        #region Fields

        /// <summary>
        /// Id of the feature type to create; it is 0 when unset or when Load cannot parse it.
        /// </summary>
        protected int m_fTypeId;

        /// <summary>
        /// m_locType is the feature's top-level locational type, chosen by CanCreateFeature. When
        /// that type is a list, m_locMemberType is its line member; otherwise it is null. The
        /// connect helpers read both, so they must be set before any connect call.
        /// </summary>
        protected QuadriLocationalAttributeType m_locType;
        protected QuadriLocationalAttributeType m_locMemberType;
        #endregion

        // constructors

        #region Constructors
        public AFPFeatureRule(int fTypeId = 0)
        {
            // 0 means no feature type has been assigned yet.
            m_fTypeId = fTypeId;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Element name that Save creates for this rule.
        /// </summary>
        protected abstract string XmlTag { get; }

        /// <summary>
        /// Default attribute rules
        /// </summary>
        protected List<AFPSubRule> m_subRules = new List<AFPSubRule>();
        public string Name { get; set; } = string.Empty;
        public bool IsReadOnly { get; set; } = true;
        public string Description { get; set; } = "";
        /// <summary>
        /// Public backing field for DefAttrSet. IsValid reads this field directly, so an override
        /// of the property does not change what IsValid checks.
        /// </summary>
        public AFPAttributeRuleSet m_defAttrSet = null;

        /// <summary>
        /// Default attribute rule set
        /// </summary>
        public virtual AFPAttributeRuleSet DefAttrSet
        {
            // Load assigns through this property, and SaveThis and Load read through it, so
            // overrides affect persistence.
            get
            {
                return m_defAttrSet;
            }
            set
            {
                m_defAttrSet = value;
            }
        }

        public bool IsPredefineTemplateRule { get; set; }

        /// <summary>
        /// Returns the live list, so changes made by callers alter this rule.
        /// </summary>
        public List<AFPSubRule> SubRules
        {
            get
            {
                return m_subRules;
            }
        }

        public int FeatureTypeId
        {
            get
            {
                return m_fTypeId;
            }
            set
            {
                m_fTypeId = value;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Returns Name, which is an empty string unless it has been set or loaded.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Abstract or read-only types are rejected first, and then a line extent is required. The
        /// three-argument overload does not check abstract or read-only.
        /// </summary>
        public static bool CanCreateFeature(QuadriFeatureTypeItem fType)
        {
            if (fType.IsAbstract || fType.IsReadOnly)
            {
                return false;
            }
            QuadriLocationalAttributeType locType;
            QuadriLocationalAttributeType locMemberType;
            return CanCreateFeature(fType, out locType, out locMemberType);
        }
        /// <summary>
        /// Scans the locational attribute types in order and stops at the first one whose extent is
        /// LINE, or at a LIST whose first sub-type is LINE. For example, [POINT, LIST of LINE]
        /// gives locType = the list type and locMemberType = its line member. Both outputs are null
        /// when the method returns false.
        /// </summary>
        public static bool CanCreateFeature(QuadriFeatureTypeItem fType, out QuadriLocationalAttributeType locType, out QuadriLocationalAttributeType locMemberType)
        {
            locType = null;
            locMemberType = null;
            var attrTypes = fType.LocationalAttributeTypes;
            for (int a = 0; a < attrTypes.Count; a++)
            {
                var attrType = attrTypes[a];
                QuadriLocationalAttributeType memberAttrType = null;
                var extentType = attrType.ExtentType;
                if (attrType.ExtentType == QuadriExtentType.LIST)
                {
                    // Only the first sub-type of a list is examined.
                    memberAttrType = attrType.SubLocationalAttributeTypes[0];
                    extentType = memberAttrType.ExtentType;
                }
                if (extentType == QuadriExtentType.LINE)
                {
                    locType = attrType;
                    locMemberType = memberAttrType;
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// A call with exactly three arguments binds to this overload rather than the
        /// optional-parameter one. The attribute rules are applied after creation, so their values
        /// replace whatever CreateNewFeature put in.
        /// </summary>
        public QuadriFeatureItem CreateFeature(QuadriFeatureSet featureSet, DateTime startDate, AFPAttributeRuleSet attrRuleSet)
        {
            var feature = featureSet.CreateNewFeature(m_fTypeId);
            feature.VersionStartDate = startDate;
            attrRuleSet.SetAttributes(feature);
            return feature;
        }

        public QuadriFeatureItem CreateFeature(QuadriFeatureSet featureSet, DateTime startDate, AFPAttributeRuleSet attrRuleSet, bool fillWithDefaultValue = false)
        {
            // fillWithDefaultValue is passed on to CreateNewFeature before the attribute rules are
            // applied on top.
            var feature = featureSet.CreateNewFeature(m_fTypeId, fillWithDefaultValue);
            feature.VersionStartDate = startDate;
            attrRuleSet.SetAttributes(feature);
            return feature;
        }

        /// <summary>
        /// An attribute type gets a rule only if it is absent from the feature, mandatory and has
        /// at least one legal value. All such rules are gathered into one set and applied together
        /// at the end; attributes that are present or optional are not touched. A null feature is
        /// ignored.
        /// </summary>
        public void SetDefaultValueToMandatoryAttribute(QuadriFeatureItem feature, QuadriAttributeTypeSet attrTypeSet)
        {
            if (feature == null)
            {
                return;
            }
            var featureAttrs = feature.Attributes;
            AFPAttributeRuleSet defaultAttrSet = new AFPAttributeRuleSet();
            for (int i = 0; i < attrTypeSet.Count; i++)
            {
                var attrType = attrTypeSet[i];
                if (!feature.Attributes.ContainsAttribute(attrType.Id))
                {
                    // attribute not found
                    if (attrType.IsMandatory)
                    {
                        var values = attrType.LegalValues;
                        if (values.Count > 0)
                        {
                            AFPAttributeRule attrRule  = new AFPAttributeRule();
                            attrRule.AttributeTypeId = attrType.Id;
                            // Takes the first legal value that satisfies the test below; the rule
                            // is added after the loop whether or not a value was picked.
                            foreach (QuadriEnumValue val in values)
                            {
                                if(val.GetValue().ToString() == " " && val.IsDefault == false)
                                {
                                    attrRule.AttributeValue.BaseValue = val;
                                    break;
                                }
                            }
                            defaultAttrSet.AddAttributeRule(attrRule);                            
                        }
                    }
                }
            }
            defaultAttrSet.SetAttributes(feature);
        }

        /// <summary>
        /// Returns false at once, leaving the out list without that entry, when a rule names an
        /// attribute type missing from the set or has a null base value, so callers log nothing for
        /// it. Only DOUBLE and INTEGER values are range-checked, against inclusive absolute bounds;
        /// for example, bounds 0..10 with value 12 list the type, while 10 passes.
        /// </summary>
        public bool ValidAttributeValue(AFPAttributeRuleSet ruleSet, QuadriAttributeTypeSet attributeTypeSet, out List<QuadriAttributeType> listAttributeNotValid)
        {
            bool isValidAttributeValue = true;
            listAttributeNotValid = new List<QuadriAttributeType>();
            foreach (KeyValuePair<int, AFPAttributeRule> pair in ruleSet.AttributeRules)
            {
                var attrType = attributeTypeSet.Find(pair.Key);
                if (attrType == null)
                {
                    return false;
                }
                var value = pair.Value.AttributeValue;
                if (value.BaseValue == null)
                {
                    return false;
                }
                if (attrType.ValueType == QuadriAttributeValueType.DOUBLE)
                {
                    var maxValue = attrType.GetAbsoluteDoubleMaxValue();
                    var minValue = attrType.GetAbsoluteDoubleMinValue();
                    double valueFromValueObject = Convert.ToDouble(value.BaseValue.ToString());
                    // The one-sided checks apply only when the other bound is absent, and the
                    // two-sided check below handles both bounds, so a type is listed at most once
                    // per branch.
                    if (minValue != null && maxValue == null && minValue.Value > valueFromValueObject)
                    {
                        listAttributeNotValid.Add(attrType);
                    }
                    if (maxValue != null && minValue == null && maxValue.Value < valueFromValueObject)
                    {
                        listAttributeNotValid.Add(attrType);
                    }
                    if (maxValue != null && minValue != null)
                    {
                        if (valueFromValueObject < minValue.Value || maxValue.Value < valueFromValueObject)
                        {
                            listAttributeNotValid.Add(attrType);
                        }
                    }
                }

                if (attrType.ValueType == QuadriAttributeValueType.INTEGER)
                {
                    var maxValue = attrType.GetAbsoluteIntMaxValue();
                    var minValue = attrType.GetAbsoluteIntMinValue();
                    // Converts the stored value object directly to an int.
                    int valueFromValueObject = Convert.ToInt32(value.BaseValue);
                    if (minValue != null && maxValue == null && minValue.Value > valueFromValueObject)
                    {
                        listAttributeNotValid.Add(attrType);
                    }
                    if (maxValue != null && minValue == null && maxValue.Value < valueFromValueObject)
                    {
                        listAttributeNotValid.Add(attrType);
                    }
                    if (maxValue != null && minValue != null)
                    {
                        if (valueFromValueObject < minValue.Value || maxValue.Value < valueFromValueObject)
                        {
                            listAttributeNotValid.Add(attrType);
                        }
                    }
                }
            }
            // The result is false exactly when at least one attribute type failed a range check.
            if (listAttributeNotValid.Count > 0)
            {
                isValidAttributeValue = false;
            }

            return isValidAttributeValue;
        }

        /// <summary>
        /// Reuses the feature's existing top-level attribute of locType or creates one. Without a
        /// member type, repeated calls return that same attribute. With a member type, each call
        /// appends a new list member, so two calls give one list holding two members.
        /// </summary>
        protected QuadriBaseLocationalAttribute CreateLocAttr(QuadriLocationalAttributeSet locSet, QuadriLocationalAttributeType locType, QuadriLocationalAttributeType locMemberType)
        {
            QuadriBaseLocationalAttribute loc;
            if (!locSet.TryGetLocationalAttribute(locType.Id, out loc))
            {
                loc = locSet.CreateNewLocationalAttribute(locType.Id);
            }
            if (locMemberType != null)
            {
                // creat member
                loc = (loc as QuadriListExtentAttribute).List.CreateNewLocationalAttribute();
            }
            return loc;
        }

        /// <summary>
        /// The extent type comes from the member type when there is one. LINE sets ref link,
        /// direction, start and end, and returns the extent. POINT sets Location to startPos,
        /// ignores endPos and returns null. Other extent types create nothing and return null.
        /// </summary>
        protected QuadriBaseLocationalAttribute ConnectToRefLink(QuadriFeatureItem feature, QuadriRefLink refLink, double startPos, double endPos, QuadriLocationalAttributeType locType, QuadriLocationalAttributeType locMemberType, QuadriDirection direction = QuadriDirection.Both)
        {
            var locSet = feature.LocationalAttributes;
            var extendLocType = locMemberType == null ? locType : locMemberType;
            var extentType = extendLocType.ExtentType;

            switch (extentType)
            {
                case QuadriExtentType.LINE:
                    {
                        var loc = CreateLocAttr(locSet, locType, locMemberType);
                        var lineLoc = loc as QuadriLineExtentAttribute;
                        lineLoc.RefLink = refLink;
                        lineLoc.Direction = direction;
                        lineLoc.Start = startPos;
                        lineLoc.End = endPos;
                        return lineLoc;
                    }

                case QuadriExtentType.POINT:
                    {
                        var loc = CreateLocAttr(locSet, locType, locMemberType);
                        var pointLoc = loc as QuadriPointExtentAttribute;
                        pointLoc.RefLink = refLink;
                        pointLoc.Location = startPos;
                        pointLoc.Direction = direction;
                        break;
                    }
                default:
                    break;
            }
            return null;
        }
   


        /// <summary>
        /// Unlike CreateLocAttr, this always creates a new top-level attribute. When locType
        /// differs from the member type, it adds one list member and fills that member's entry
        /// location, node and exit location. It returns null for anything other than a TURN extent.
        /// </summary>
        protected QuadriBaseLocationalAttribute ConnectToTurn(QuadriFeatureItem feature, QuadriRefLink entryRefLink, double entryLoc, QuadriNetNode node, QuadriRefLink exitRefLink, double exitLoc, QuadriLocationalAttributeType locType, QuadriLocationalAttributeType locMemberType)
        {
            var locSet = feature.LocationalAttributes;
            var extendLocType = locMemberType == null ? locType : locMemberType;
            var extentType = extendLocType.ExtentType;

            switch (extentType)
            {
                case QuadriExtentType.TURN:
                    {
                        var loc = locSet.CreateNewLocationalAttribute(locType.Id);
                        if (locType.Id != extendLocType.Id)
                        {
                            loc = (loc as QuadriListExtentAttribute).List.CreateNewLocationalAttribute();
                        }
                        (loc as QuadriTurnExtentAttribute).SetEntryLocation(entryRefLink, entryLoc);
                        (loc as QuadriTurnExtentAttribute).Node = node;
                        (loc as QuadriTurnExtentAttribute).SetExitLocation(exitRefLink, exitLoc);
                        return loc as QuadriTurnExtentAttribute;
                    }

                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Writes the type id formatted with the given culture, which Load parses back with the
        /// same culture, followed by the name, each sub rule and the default set when present.
        /// </summary>
        protected virtual void SaveThis(XmlElement fRuleEl, System.Globalization.CultureInfo info)
        {
            fRuleEl.SetAttribute("fTypeId", m_fTypeId.ToString(info));
            fRuleEl.SetAttribute("name", Name);
            foreach (var subRule in m_subRules)
            {
                subRule.Save(fRuleEl, info);
            }
            if (DefAttrSet != null)
            {
                DefAttrSet.Save(fRuleEl, info);
            }
        }

        /// <summary>
        /// Subclasses may override this; the base reports CreateFeatures.
        /// </summary>
        public virtual AFPRuleType RuleType
        {
            get
            {
                return AFPRuleType.CreateFeatures;
            }
        }

        /// <summary>
        /// The element is appended to the container before SaveThis fills it.
        /// </summary>
        public void Save(XmlElement container, System.Globalization.CultureInfo info)
        {
            var element = container.OwnerDocument.CreateElement(XmlTag);
            container.AppendChild(element);
            SaveThis(element, info);
        }

        /// <summary>
        /// The rule is reset first, so a missing or unparsable type id leaves an empty rule with id
        /// 0 and the previous name. The name is read only after the id parses. Sub rules that load
        /// as invalid are dropped, every AttributeRuleSet child loads into the same default set,
        /// and other children are ignored.
        /// </summary>
        public void Load(XmlElement frule, System.Globalization.CultureInfo info)
        {
            m_fTypeId = 0;
            DefAttrSet = null;
            m_subRules.Clear();
            var typeIdStr = frule.GetAttribute("fTypeId");
            if (string.IsNullOrWhiteSpace(typeIdStr))
            {
                return;
            }
            if (!int.TryParse(typeIdStr, System.Globalization.NumberStyles.Any, info, out m_fTypeId))
            {
                m_fTypeId = 0;
                return;
            }
            Name = frule.GetAttribute("name");
            foreach (XmlNode node in frule.ChildNodes)
            {
                if (node.LocalName == "SubRule") //old rule with using sub rule
                {
                    var subRule = new AFPSubRule();
                    subRule.Load(node as XmlElement, info);
                    if (subRule.IsValid)
                    {
                        m_subRules.Add(subRule);
                    }
                }
                else if (node.LocalName == "AttributeRuleSet") //new rule
                {
                    if (DefAttrSet == null)
                    {
                        DefAttrSet = new AFPAttributeRuleSet();
                    }
                    DefAttrSet.Load(node as XmlElement, info);
                }
            }
        }

        /// <summary>
        /// The base feature's attributes are used only when it has the same type as fType;
        /// otherwise null is passed. The check fails on the first failing default set, condition or
        /// sub rule attribute rules. With no sub rules and no default set, the rule is valid.
        /// </summary>
        public virtual bool IsValid(QuadriFeatureTypeItem fType, QuadriFeatureItem baseFeature)
        {
            var attrTypes = fType.AttributeTypes;
            QuadriAttributeSet attrs = null;
            if (baseFeature != null)
            {
                if (baseFeature.FeatureTypeId == fType.FeatureTypeId)
                {
                    attrs = baseFeature.Attributes;
                }
            }
            if (m_defAttrSet != null)
            {
                if (!m_defAttrSet.IsValid(attrTypes, attrs))
                {
                    return false;
                }
            }
            foreach (var subRule in m_subRules)
            {
                if (!subRule.Condition.IsValid() || !subRule.AttrRules.IsValid(attrTypes, attrs))
                {
                    return false;
                }
            }
            return true;
        }

        public abstract QuadriFeatureSet CreateFeatures(AFPInputDataSet inputDataSet, DateTime startDate);
        public abstract AFPInputDataSet CreateInputDataSet(QuadriModel model, QuadriFeatureQuery query);
        public abstract AFPInputDataSet CreateInputDataSet(QuadriFeatureSet fSet);
        /// <summary>
        /// Accepts dates in the half-open range [StartDate, EndDate), with null bounds left open: a
        /// startDate equal to StartDate passes, and one equal to EndDate fails.
        /// </summary>
        protected bool IsValidDateRefLinkPart(QuadriRefLinkPart link, DateTime startDate)
        {
            if (link == null)
            {
                return false;
            }
            if (link.StartDate != null && startDate < link.StartDate)
            {
                return false;
            }
            if (link.EndDate != null && startDate >= link.EndDate)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Only features without a VersionEndDate count; startDate plays no part in the check.
        /// </summary>
        protected bool IsValidDateFeature(QuadriFeatureItem feature, DateTime startDate)
        {
            if (feature == null)
            {
                return false;
            }
            if (feature.VersionEndDate != null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The refLink has available extent to create feature
        /// </summary>
        /// <param name="link"></param>
        /// <param name="startDate"></param>
        /// <returns></returns>
        public bool IsAvailableLocation(QuadriRefLink link, DateTime startDate)
        {
            // Builds segments from the link's current features, then keeps the segments whose ref
            // link part is valid on startDate. It returns true at the first such segment that has
            // no feature of m_fTypeId (no entry or an empty list), and false otherwise, including
            // when no segment qualifies.
            var features = (link as QuadriNetElementItem).GetAllFeatures();
            SegmentationWithLinkAlgorithm algorithm = new SegmentationWithLinkAlgorithm(link);

            for (int i = 0; i < features.Count; i++)
            {
                var feature = features.GetItem(i);
                if (IsValidDateFeature(feature, startDate))
                {
                    algorithm.Add(feature);
                }
            }

            // The filtered segments are copied into an array before the loop.
            foreach (SegmentInfor segment in algorithm.GetResult().Where(s => IsValidDateRefLinkPart(s.RefLinkPart, startDate)).ToArray())
            {
                var feature = new List<QuadriFeatureItem>();
                var hasFeature = segment.m_features.TryGetValue(m_fTypeId, out feature);
                if (hasFeature)
                {
                    if (feature.Count == 0)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first current feature of the type in the segment, or null when the segment
        /// has none or all of them have ended.
        /// </summary>
        protected QuadriFeatureItem GetFeature(SegmentInfor seg, int featureType, DateTime startDate)
        {
            List<QuadriFeatureItem> existFeature = new List<QuadriFeatureItem>();
            if (seg.m_features.TryGetValue(featureType, out existFeature) && existFeature.Count > 0)
            {
                return existFeature.FirstOrDefault(x => IsValidDateFeature(x, startDate));
            }
            return null;
        }
        /// <summary>
        /// Returns null when the type has no entry or an empty list; it can return an empty list
        /// when every feature of the type has ended.
        /// </summary>
        protected List<QuadriFeatureItem> GetAllFeatures(SegmentInfor seg, int featureType, DateTime startDate)
        {
            List<QuadriFeatureItem> existFeature = new List<QuadriFeatureItem>();
            if (seg.m_features.TryGetValue(featureType, out existFeature) && existFeature.Count > 0)
            {
                return existFeature.Where(x => IsValidDateFeature(x, startDate)).ToList();
            }
            return null;
        }

        /// <summary>
        /// Merges neighbouring tuples in place when one's end meets the next one's start (or one's
        /// start meets the next one's end) and both have the same direction. After a merge the
        /// index stays put so further merges can happen; tuples are not sorted first. For example,
        /// (0,5,Both),(5,8,Both),(8,10,Forward) becomes (0,8,Both),(8,10,Forward), and (5,8),(0,5)
        /// with equal direction becomes (0,8).
        /// </summary>
        public static void NormalizeLocational(List<Tuple<double, double, QuadriDirection>> locational)
        {
            int i = 0;
            while (i < locational.Count - 1)
            {
                var l1 = locational[i];
                var l2 = locational[i + 1];
                if (Utils.IsDoubleEqual(l1.Item2, l2.Item1) && l1.Item3 == l2.Item3)
                {
                    locational[i] = new Tuple<double, double, QuadriDirection>(l1.Item1, l2.Item2, l2.Item3);
                    locational.RemoveAt(i + 1);
                    continue;
                }
                if (Utils.IsDoubleEqual(l1.Item1, l2.Item2) && l1.Item3 == l2.Item3)
                {
                    locational[i] = new Tuple<double, double, QuadriDirection>(l2.Item1, l1.Item2, l2.Item3);
                    locational.RemoveAt(i + 1);
                    continue;
                }
                i++;
            }
        }
        /// <summary>
        /// Collects, in input order, the (RelFrom, RelTo, Both) interval of each segment that has a
        /// ref link part and no current feature of this rule's type.
        /// </summary>
        protected List<Tuple<double, double, QuadriDirection>> SegmentsToLocational(IEnumerable<SegmentInfor> segments, DateTime startDate)
        {
            List<Tuple<double, double, QuadriDirection>> locational = new List<Tuple<double, double, QuadriDirection>>();
            foreach (var seg in segments)
            {
                var feature = GetFeature(seg, m_fTypeId, startDate);
                if (feature == null && seg.RefLinkPart != null)
                {
                    var item = new Tuple<double, double, QuadriDirection>(seg.RelFrom, seg.RelTo, QuadriDirection.Both);
                    locational.Add(item);
                }
            }
            return locational;
        }
        /// <summary>
        /// The feature is created with some locational
        /// </summary>
        /// <returns></returns>
        protected bool ConnectFeatureToLocational(QuadriFeatureItem feature, List<Tuple<double, double, QuadriDirection>> locational, QuadriRefLink refLink)
        {
            // Normalizes the caller's list in place and then adds one location per interval on
            // refLink using m_locType/m_locMemberType. It returns false when no interval remains.
            NormalizeLocational(locational);

            if (locational.Count > 0)
            {
                for (int j = 0; j < locational.Count; j++)
                {
                    ConnectToRefLink(feature, refLink, locational[j].Item1, locational[j].Item2, m_locType, m_locMemberType, locational[j].Item3);
                }
                return true;
            }
            return false;
        }
        #endregion

    }
}
