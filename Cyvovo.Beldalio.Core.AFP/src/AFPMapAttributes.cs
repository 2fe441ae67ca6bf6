/*
 * Maps one source attribute to one destination attribute on every feature of a set, using an
 * ordered list of entries that each hold a source value, a comparison operator and a destination
 * value. LoadFromXml and SaveToXml round-trip that configuration as a "Table" element with "Entry"
 * children, storing each value with its type name as an invariant-culture string. Run wraps the
 * pass in a model update and an undo recording, and closes both in a finally block. For each
 * feature, CanApplyMapping checks that the feature type carries both attributes, and ApplyMapping
 * picks the first entry that IsMatch accepts, reading either a plain attribute or a name/value
 * list. It then writes the converted destination value directly or through MappingGenericProperty.
 */
using System;
using log4net;
using Beldalio.Core.QuadriModel.Utilities;
using Beldalio.Core.QuadriModel;
using System.Collections.Generic;
using Cyvovo.Core.Application;
using System.Linq;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPMapAttributes : AFPRuleBase
    {
        protected int m_featureTypeId = 0; //0 = all

        public AFPRuleType RuleType { get { return AFPRuleType.UpdateFeatures; } }
        public bool IsReadOnly { get; set; }
        /// <summary>
        /// Set to a fresh random GUID string by the constructor, so each instance gets its own
        /// identifier unless a caller assigns one.
        /// </summary>
        public string Guid { get; set; }
        public bool AppendToExisting { get; set; }

        public AFPMapAttributes()
        {
            this.Guid = System.Guid.NewGuid().ToString();
        }
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;

        protected List<MapAttributeEntry> m_entries = new List<MapAttributeEntry>();
        /// <summary>
        /// Exposes the live list, not a copy; order matters because FindEntry and FindGenericEntry
        /// return the first entry that matches.
        /// </summary>
        public List<MapAttributeEntry> Entries { get => m_entries; }
        public int FeatureTypeId { get => m_featureTypeId; set => m_featureTypeId = value; }
        public int SrcAttrId { get; set; }
        public int DstAttrId { get; set; } 
        public string SrcNameGenericAttr { get; set; }
        public QuadriAttributeValueType SrcValueTypeGenericAttr { get; set; }

        public string DstNameGenericAttr { get; set; }
        public QuadriAttributeValueType DstValueTypeGenericAttr { get; set; }
        public virtual void LoadFromXml(System.Xml.XmlElement thisObjectXml)
        {
            // Clearing first makes a reload replace the entries; if several Table children exist,
            // each overwrites the scalar settings while their entries accumulate in document
            // order.
            m_entries.Clear();
            foreach (System.Xml.XmlNode n in thisObjectXml.ChildNodes)
            {
                if (n.Name == "Table")
                {
                    System.Xml.XmlElement xml = (System.Xml.XmlElement)n;

                    if (xml.HasAttribute("refFt"))
                        m_featureTypeId = Convert.ToInt32(xml.GetAttribute("refFt"));
                    else
                        m_featureTypeId = 0;

                    if (xml.HasAttribute("srcAt"))
                        SrcAttrId = Convert.ToInt32(xml.GetAttribute("srcAt"));
                    else
                        SrcAttrId = 0;

                    if (xml.HasAttribute("dstAt"))
                        DstAttrId = Convert.ToInt32(xml.GetAttribute("dstAt"));
                    else
                        DstAttrId = 0;

                    if (xml.HasAttribute("appendToExisting"))
                    {
                        string v = xml.GetAttribute("appendToExisting");
                        // Only the text "true", in any letter case, enables appending; "1" or
                        // "yes" give false.
                        AppendToExisting = string.Equals(v, "true", StringComparison.InvariantCultureIgnoreCase);
                    }
                    else
                        AppendToExisting = false;

                    if (xml.HasAttribute("srcNameGenericAt"))
                        SrcNameGenericAttr = xml.GetAttribute("srcNameGenericAt");
                    else
                        SrcNameGenericAttr = string.Empty;

                    if (xml.HasAttribute("srcValueTypeGenericAt"))
                    {
                        // The stored integer is cast straight to the enum, matching the integer
                        // SaveToXml writes.
                        int v = Convert.ToInt32(xml.GetAttribute("srcValueTypeGenericAt"));
                        SrcValueTypeGenericAttr = (QuadriAttributeValueType)v;
                    }
                    else
                        SrcValueTypeGenericAttr = QuadriAttributeValueType.String;


                    if (xml.HasAttribute("dstNameGenericAt"))
                        DstNameGenericAttr = xml.GetAttribute("dstNameGenericAt");
                    else
                        DstNameGenericAttr = string.Empty;

                    if (xml.HasAttribute("dstValueTypeGenericAt"))
                    {
                        int v = Convert.ToInt32(xml.GetAttribute("dstValueTypeGenericAt"));
                        DstValueTypeGenericAttr = (QuadriAttributeValueType)v;
                    } 
                    else
                        DstValueTypeGenericAttr = QuadriAttributeValueType.String;


                    foreach (System.Xml.XmlNode nn in xml.ChildNodes)
                    {
                        if (nn.Name == "Entry")
                        {
                            System.Xml.XmlElement xmlEntry = (System.Xml.XmlElement)nn;

                            MapAttributeOperator op;
                            // Enum.TryParse ignores case here; a missing or unrecognised operator
                            // falls back to Equal rather than failing the load.
                            if (!Enum.TryParse(xmlEntry.GetAttribute("operator"), true, out op))
                            {
                                op = MapAttributeOperator.Equal;
                            }
                            var srcVal = LoadValue(xmlEntry, "srcValue");
                            var dstVal = LoadValue(xmlEntry, "dstValue");
                            MapAttributeEntry entry = new MapAttributeEntry(srcVal, op, dstVal);
                            m_entries.Add(entry);

                            // The upper bound is read only for Between, mirroring SaveToXml;
                            // IsMatch uses it only in the numeric branch.
                            if (op == MapAttributeOperator.Between)
                            {
                                entry.SrcValue1 = LoadValue(xmlEntry, "srcValue1");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false without touching the model when there is no set, no entry, or a zero
        /// attribute id; otherwise returns true even if no feature changed.
        /// </summary>
        public virtual bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            if (fSet == null || m_entries.Count < 1)
                return false;

            int srcAtId = this.SrcAttrId;
            int dstAtId = this.DstAttrId;
            if (srcAtId == 0 || dstAtId == 0) { return false; }

            var targetFeatures = fSet;
            if (targetFeatures == null) { return false; }

            int readOnlyCount = 0;
            try
            {
                // The begin calls are paired with UndoEndRecordChanges and EndUpdate in the
                // finally block, so the model is closed even if a mapping throws.
                model.BeginUpdate();
                model.UndoBeginRecordChanges(this.Name);

                // These caches live for one Run, so the attribute check in CanApplyMapping runs
                // once per feature type id rather than once per feature.
                var cannotApplyFt = new HashSet<int>();
                var canApplyFt = new HashSet<int>();
                
                int size = targetFeatures.Count;
                for (int i = 0; i < size; i++)
                {
                    QuadriFeatureItem feature = targetFeatures.GetItem(i);
                    // Read-only features are only counted here; CanApplyMapping is what actually
                    // skips them.
                    if (feature.ReadOnly)
                    {
                        readOnlyCount++;
                    }
                    if (CanApplyMapping(feature, srcAtId, dstAtId, cannotApplyFt, canApplyFt))
                    {
                        ApplyMapping(feature, srcAtId, dstAtId);
                    }
                }
            }
            finally
            {
                // The count is logged in the finally block, so it is reported even when the loop
                // fails partway.
                if (readOnlyCount > 0)
                {
                    var logger = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                    logger.InfoFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPMF_UpdateReadonlyFeature, readOnlyCount);
                }

                model.UndoEndRecordChanges();
                model.EndUpdate();
            }

            return true;
        }

        public virtual void SaveToXml(System.Xml.XmlElement thisObjectXml)
        {
            System.Xml.XmlDocument xmlDoc = thisObjectXml.OwnerDocument;

            // Each call appends a new Table element without removing earlier children, so saving
            // twice into one element yields two tables.
            System.Xml.XmlElement xml = xmlDoc.CreateElement("Table");
            thisObjectXml.AppendChild(xml);

            xml.SetAttribute("refFt", m_featureTypeId.ToString());
            xml.SetAttribute("srcAt", this.SrcAttrId.ToString());
            xml.SetAttribute("dstAt", DstAttrId.ToString());
            xml.SetAttribute("appendToExisting", this.AppendToExisting ? "true" : "false");
            xml.SetAttribute("srcNameGenericAt", this.SrcNameGenericAttr);
            xml.SetAttribute("srcValueTypeGenericAt", ((int)this.SrcValueTypeGenericAttr).ToString());

            xml.SetAttribute("dstNameGenericAt", this.DstNameGenericAttr);
            xml.SetAttribute("dstValueTypeGenericAt", ((int)this.DstValueTypeGenericAttr).ToString());

            foreach (var e in m_entries)
            {
                System.Xml.XmlElement xmlEntry = xmlDoc.CreateElement("Entry");
                xml.AppendChild(xmlEntry);

                SaveValue(e.SrcValue, xmlEntry, "srcValue");
                // srcValue1 is written only for Between, which is the only case LoadFromXml reads
                // it back.
                if (e.Operator == MapAttributeOperator.Between)
                {
                    SaveValue(e.SrcValue1, xmlEntry, "srcValue1");
                }

                xmlEntry.SetAttribute("operator", e.Operator.ToString());

                SaveValue(e.DstValue, xmlEntry, "dstValue");
            }
        }

        /// <summary>
        /// Writes the value as an invariant string plus its type's full name under name + "Type";
        /// for example the double 1.5 gives "1.5" and "System.Double" in any locale. A null value
        /// writes nothing, and LoadValue then returns null.
        /// </summary>
        private void SaveValue(object val, System.Xml.XmlElement xmlEntry, string name)
        {
            if (val != null)
            {
                var t = val.GetType();
                var tc = System.ComponentModel.TypeDescriptor.GetConverter(t);
                if (tc != null)
                {
                    xmlEntry.SetAttribute(name, tc.ConvertToInvariantString(val));
                    xmlEntry.SetAttribute(name + "Type", t.FullName);
                }
            }
        }
        /// <summary>
        /// Reverses SaveValue and returns null when the type attribute is blank, the type cannot be
        /// resolved, or the value text is blank. An empty string saved for an entry therefore loads
        /// back as null. Type.GetType with a plain full name resolves only types in the core
        /// library or the calling assembly.
        /// </summary>
        private object LoadValue(System.Xml.XmlElement xmlEntry, string name)
        {
            var t = xmlEntry.GetAttribute(name + "Type");
            if (string.IsNullOrWhiteSpace(t))
                return null;

            var valType = System.Type.GetType(t);
            if (valType == null)
                return null;

            var val = xmlEntry.GetAttribute(name);
            if (string.IsNullOrWhiteSpace(val))
                return null;

            var tc = System.ComponentModel.TypeDescriptor.GetConverter(valType);
            if (tc == null)
                return null;

            return tc.ConvertFromInvariantString(val);
        }

        /// <summary>
        /// Kollar om acceptabel SrcValue och får tillåta mappningen
        /// </summary>
        protected bool CanApplyMapping(QuadriFeatureItem feature, int srcAtId, int dstAtId, HashSet<int> cannotApplyFt, HashSet<int> canApplyFt)
        {
            // Read-only features are rejected before the cache lookup, so they never add their
            // type id to either set.
            if (feature.ReadOnly)
                return false;

            int ftId = feature.FeatureTypeId;

            // Speed-up
            if (cannotApplyFt.Contains(ftId))
                return false;
            if (canApplyFt.Contains(ftId))
                return true;

            var attrTypes = feature.FeatureType.AttributeTypes;

            // si vi har attributen
            if (attrTypes.Find(srcAtId) == null || attrTypes.Find(dstAtId) == null)
            {
                cannotApplyFt.Add(ftId);
                return false;
            }

            canApplyFt.Add(ftId);
            return true;
        }

        protected void ApplyMapping(QuadriFeatureItem feature, int srcAtId, int dstAtId)
        {
            var fAttribs = feature.Attributes;
            MapAttributeEntry entry = null;
            // Source ids that Utils marks as name/value lists are searched item by item under
            // SrcNameGenericAttr; other ids are read as a single attribute.
            if (Utils.IsAttributeNameValueList(srcAtId))
            {
                entry = FindGenericEntry(fAttribs, this.SrcNameGenericAttr, srcAtId);
            }
            else
            {
                entry = FindEntry(fAttribs, srcAtId);
            }

            if (entry != null)
            {
                if (Utils.IsAttributeNameValueList(dstAtId))
                {
                    MappingGenericProperty(feature, dstAtId, entry);
                }
                else
                {
                    // Convert from entry to the correct value for the feature
                    object val;
                    // The entry's destination value is converted to the destination attribute's
                    // type; if the conversion fails, the feature is left unchanged.
                    if (FeatureUtils.TryConvert(feature.FeatureType.AttributeTypes.Find(dstAtId), entry.DstValue, out val))
                    {
                        QuadriBaseAttribute attr;
                        // A missing attribute is created and set outright; AppendToExisting
                        // applies only to an attribute that already exists.
                        if (!fAttribs.TryGetAttribute(dstAtId, out attr))
                        {// not exist
                            attr = fAttribs.CreateNewAttribute(dstAtId);
                            attr.SetValue(val);
                        }
                        else
                        {
                            // Appending concatenates text, so "A" followed by "B" gives "AB"; an
                            // existing attribute that is not a string attribute is overwritten
                            // instead.
                            if (this.AppendToExisting)
                            {
                                var strattr = attr as QuadriStringAttribute;
                                if (strattr != null)
                                {
                                    strattr.Value = strattr.Value + val.ToString();
                                    return;
                                }
                            }
                            attr.SetValue(val);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// A missing source attribute is passed on as null, so IsNull entries can still match it;
        /// entries are tried in list order.
        /// </summary>
        protected MapAttributeEntry FindEntry(QuadriAttributeSet attrSet, int srcAtId)
        {
            QuadriBaseAttribute srcAttr;
            if (!attrSet.TryGetAttribute(srcAtId, out srcAttr))
                srcAttr = null;

            foreach (var e in m_entries)
            {
                if (IsMatch(e, srcAttr))
                    return e;
            }
            return null;
        }

        /// <summary>
        /// Returns the first match, taking list items in order and, within each item, entries in
        /// order. Only struct items whose name sub-attribute text equals nameValueAtttr are tested.
        /// Unlike FindEntry, a missing source attribute returns null directly, so IsNull entries
        /// cannot match here.
        /// </summary>
        protected MapAttributeEntry FindGenericEntry(QuadriAttributeSet attrSet, string nameValueAtttr, int srcAtId)
        {
            QuadriBaseAttribute srcAttr;
            if (!attrSet.TryGetAttribute(srcAtId, out srcAttr))
                srcAttr = null;

            if (srcAttr != null)
            {
                var attrs = srcAttr.GetValue() as QuadriAttributeList;
                for (int i = 0; i < attrs.Count; i++)
                {
                    var structAttr = (QuadriStructAttribute)attrs.GetAttributeAt(i);
                    if (structAttr != null)
                    {
                        if (((structAttr.SubAttributes.EnsureAttribute(Utils.GetAttributeName(srcAtId))).GetValue())?.ToString() != nameValueAtttr)
                        {
                            continue;
                        }
                        var valAttr = structAttr.SubAttributes.EnsureAttribute(Utils.GetAttributeValue(srcAtId));
                        foreach (var e in m_entries)
                        {
                            if (IsMatch(e, valAttr))
                                return e;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Converts the entry value to DstValueTypeGenericAttr and writes it into the struct item
        /// named DstNameGenericAttr. If the feature lacks the destination attribute entirely,
        /// nothing is written.
        /// </summary>
        protected void MappingGenericProperty(QuadriFeatureItem feature, int dstAtId, MapAttributeEntry entry)
        {
            var fAttribs = feature.Attributes;
            var dstAttr = feature.FeatureType.AttributeTypes.Find(dstAtId);
            if (FeatureUtils.TryConvert(this.DstValueTypeGenericAttr, entry.DstValue, out var val))
            {
                if (fAttribs.TryGetAttribute(dstAtId, out var attr))
                {
                    var attrs = attr.GetValue() as QuadriAttributeList;
                    bool bFound = false;
                    // When overwriting, every item with the matching name is set, not just the
                    // first.
                    for (int i = 0; i < attrs.Count; i++)
                    {
                        var structAttr = (QuadriStructAttribute)attrs.GetAttributeAt(i);
                        if (structAttr == null || ((structAttr.SubAttributes.EnsureAttribute(Utils.GetAttributeName(dstAtId))).GetValue())?.ToString() != this.DstNameGenericAttr)
                        {
                            continue;
                        }

                        var valAttr = structAttr.SubAttributes.EnsureAttribute(Utils.GetAttributeValue(dstAtId));
                        bFound = true;
                        // In append mode the first matching string value is extended and the loop
                        // stops. A matching non-string value is left unchanged, yet it still
                        // counts as found.
                        if (this.AppendToExisting)
                        {
                            var strValAttr = valAttr as QuadriStringAttribute;
                            if (strValAttr != null)
                            {
                                strValAttr.Value = strValAttr.Value + val.ToString();
                                break;
                            }
                        }
                        else
                        {
                            valAttr.SetValue(val);
                        }
                    }
                    // When no item carries the name, a new struct item holding the name and the
                    // value is added to the list.
                    if (!bFound)
                    {
                        var nameValueStruct = attrs.CreateNewAttribute() as QuadriStructAttribute;
                        nameValueStruct.SubAttributes.EnsureAttribute(Utils.GetAttributeName(dstAtId)).SetValue(this.DstNameGenericAttr);
                        nameValueStruct.SubAttributes.EnsureAttribute(Utils.GetAttributeValue(dstAtId)).SetValue(val);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether one entry accepts the source attribute, in three branches: enum
        /// attributes, int or double values, and everything else as text.
        /// </summary>
        protected bool IsMatch(MapAttributeEntry entry, QuadriBaseAttribute srcAttr)
        {
            var srcEnumAttr = srcAttr as QuadriEnumAttribute;
            if (srcEnumAttr != null)
            {
                // For enum attributes SrcValue is a legal-value id; Equal and NotEqual compare
                // ids, and IsNotNull is true for any enum attribute.
                int cmpEnumId = Convert.ToInt32(entry.SrcValue);
                if (entry.Operator == MapAttributeOperator.Equal)
                    return srcEnumAttr.ValueId == cmpEnumId;
                else if (entry.Operator == MapAttributeOperator.NotEqual)
                    return srcEnumAttr.ValueId != cmpEnumId;
                else if (entry.Operator == MapAttributeOperator.IsNotNull)
                    return true;

                // Handled (less/larger):
                //    LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual,
                // Not Handled (noop): Between, IsNull.

                var targetEnum = srcEnumAttr.LegalValues.SingleOrDefault(e => e.Id == cmpEnumId);
                if (targetEnum == null)
                    return false;

                // Ordering compares display text, using the short code when the target value
                // allows it. The comparison ignores case, so with source text "b" and target "C",
                // LessThan gives Compare("b","C") < 0, which is true.
                bool useShortCode = targetEnum.ShortValueUsable;
                var str1Value = useShortCode ? targetEnum.GetShortValue().ToString() : targetEnum.GetValue().ToString();
                var str2Value = useShortCode ? srcEnumAttr.Value.GetShortValue().ToString() : srcEnumAttr.Value.GetValue().ToString();

                switch (entry.Operator)
                {
                    case MapAttributeOperator.LessThan:
                        return string.Compare(str2Value, str1Value, true) < 0;
                    case MapAttributeOperator.LessThanOrEqual:
                        return string.Compare(str2Value, str1Value, true) <= 0;
                    case MapAttributeOperator.GreaterThan:
                        return string.Compare(str2Value, str1Value, true) > 0;
                    case MapAttributeOperator.GreaterThanOrEqual:
                        return string.Compare(str2Value, str1Value, true) >= 0;
                    default:
                        //no action
                        break;
                }
                return false;
            }
            // A missing attribute or a null value matches only IsNull.
            var srcAttrValue = srcAttr?.GetValue();
            if (srcAttrValue == null)
                return entry.Operator == MapAttributeOperator.IsNull;

            if (entry.Operator == MapAttributeOperator.IsNotNull)
                return true;

            // Only boxed int and double take the numeric path; other numeric types, such as long
            // or float, fall through to the text comparison.
            if (srcAttrValue is double || srcAttrValue is int)
            {
                //All number types can currently be handled as doubles.
                double val1 = Convert.ToDouble(srcAttrValue);
                double val2 = Convert.ToDouble(entry.SrcValue);

                switch (entry.Operator)
                {
                    case MapAttributeOperator.Equal:
                        return val1 == val2;
                    case MapAttributeOperator.NotEqual:
                        return val1 != val2;
                    case MapAttributeOperator.LessThan:
                        return val1 < val2;
                    case MapAttributeOperator.LessThanOrEqual:
                        return val1 <= val2;
                    case MapAttributeOperator.GreaterThan:
                        return val1 > val2;
                    case MapAttributeOperator.GreaterThanOrEqual:
                        return val1 >= val2;
                    // Both bounds are inclusive: with srcValue 10 and srcValue1 20, a value of 15
                    // or 20 matches, while 21 does not.
                    case MapAttributeOperator.Between:
                        double val3 = Convert.ToDouble(entry.SrcValue1);
                        return val1 >= val2 && val1 <= val3;
                    default:
                        return false;
                }

            }
            else
            {
                //Assume that all other types are strings.
                string val1 = srcAttrValue.ToString();
                // Between and IsNull fall to the default case and return false for string values.
                // A null SrcValue compares as less than any value.
                string val2 = entry.SrcValue?.ToString();
                // Uses the current culture, so the same texts can order differently on machines
                // with different cultures; "abc" against "abd" with LessThan gives true.
                int compareResult = System.StringComparer.CurrentCulture.Compare(val1, val2);
                switch (entry.Operator)
                {
                    case MapAttributeOperator.Equal:
                        return compareResult == 0;
                    case MapAttributeOperator.NotEqual:
                        return compareResult != 0;
                    case MapAttributeOperator.LessThan:
                        return compareResult < 0;
                    case MapAttributeOperator.LessThanOrEqual:
                        return compareResult <= 0;
                    case MapAttributeOperator.GreaterThan:
                        return compareResult > 0;
                    case MapAttributeOperator.GreaterThanOrEqual:
                        return compareResult >= 0;
                    default:
                        // noop
                        break;
                }
            }
            return false;
        }
    }
}
