/*
 * Builds a code string from a configured, ordered list of attribute sources and writes it into one
 * target attribute of each selected feature. Run takes the features in the given set, drops those
 * of another type, with an end date or read-only, and builds each code from the feature's own
 * attributes or an ancestor's. Run2 instead takes every feature of FeatureTypeId and looks the
 * parts up on other features sharing its single reference link. Both bracket their work with
 * BeginUpdate and EndUpdate and log the counts in finally, while LoadFromXml and SaveToXml persist
 * the configuration.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPSetCoClassCodeOnAttributeRule : AFPSetValueOnAttributesRule
    {
        /// <summary>
        /// Created per instance in the constructor; receives one message per updated feature plus
        /// the summary counts.
        /// </summary>
        private IUserLog m_Logger;

        /// <summary>
        /// Target attribute type that SetCodeToAttribute writes into, creating the attribute on the
        /// feature when it is absent.
        /// </summary>
        protected int m_atId;

        #region Properties

        /// <summary>
        /// Rule identifier
        /// </summary>
        public override string Tag { get; set; } = "AFPSetCoClassCodeOnAttributeRule";

        /// <summary>
        /// Run skips features of other types unless UpdateToAllFeatureType is set; Run2 uses it to
        /// fetch every feature of this type from the project.
        /// </summary>
        public int FeatureTypeId { get; set; }

        public int AttributeTypeId { get { return m_atId; } set { m_atId = value; } }

        /// <summary>
        /// Order matters: each entry appends its delimiter and then its value, so list order is the
        /// order of the parts in the final code.
        /// </summary>
        public List<ConcatenatingAttribute> CodeAttributePairValue { get; set; } = new List<ConcatenatingAttribute>();

        #endregion Properties

        public AFPSetCoClassCodeOnAttributeRule()
        {
            m_Logger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }

        /// <summary>
        /// Run the rule
        /// </summary>
        /// <param name="model">The working project</param>
        /// <param name="startDate">The date which coordinates is valid</param>
        /// <param name="fSet">The features in scope that the rule shall apply </param>
        /// <returns>Returns true when rule is run with out errors</returns>
        public bool Run2(QuadriModel model, System.DateTime startDate, QuadriFeatureSet fSet)
        {
            // With no sources there is nothing to build; returning here happens before
            // BeginUpdate, so no update session is opened and nothing is logged.
            if (CodeAttributePairValue.Count == 0)
                return true;

            QuadriFeatureSet featureSet = fSet;
            int featureCount = 0;
            int readOnlyCount = 0;

            try
            {
                // Paired with EndUpdate in finally, so the early returns below and any exception
                // still close the update session and log the counts.
                model.BeginUpdate();

                var processedReflinks = new List<int>();

                // Candidates come from the whole project; fSet only filters them, and a null fSet
                // lets every feature of the type through.
                QuadriFeatureSet features = model.Project.GetFeaturesByType(FeatureTypeId, false);
                if (features == null)
                    return true;

                if (features.Count == 0)
                    return true;

                for (int i = 0; i < features.Count; i++)
                {
                    QuadriFeatureItem feature = features.GetItem(i);
                    if (feature == null)
                        continue;

                    if (featureSet != null && !featureSet.ContainsItem(feature))
                        continue;

                    // A feature with a version end date is historical, so only current versions
                    // get a new code.
                    if (feature.VersionEndDate.HasValue)
                        continue;

                    // Read-only features are left unchanged and only counted for the summary
                    // message.
                    if (feature.ReadOnly)
                    {
                        readOnlyCount++;
                        continue;
                    }

                    var connectedNetElements = feature.GetConnectedNetElements();
                    // A feature touching more than one net element is skipped, so the inner loop
                    // sees at most one element and one reference link per feature.
                    if (connectedNetElements.Count > 1)
                        continue;

                    for (int j = 0; j < connectedNetElements.Count; j++)
                    {
                        QuadriNetElementItem netElement = connectedNetElements.GetItem(j);
                        if (netElement.NetElementType != QuadriNetElementItemType.RefLink)
                            continue;

                        var refLink = netElement as QuadriRefLink;

                        processedReflinks.Add(refLink.NetElementId);

                        // featureCount is passed by reference and increased inside
                        // SetCodeToAttribute only when a value is actually written.
                        ApplyCode(model, feature, refLink.NetElementId, ref featureCount);
                    }
                }

                return true;
            }
            finally
            {
                model.EndUpdate();

                if (readOnlyCount > 0)
                    m_Logger.InfoFormat(Properties.Resources.AFPMF_UpdateReadonlyFeature, readOnlyCount);

                m_Logger.InfoFormat(Properties.Resources.AFPMF_UpdatedCountMsg, featureCount);
            }
        }

        public override bool Run(QuadriModel model, System.DateTime startDate, QuadriFeatureSet fSet)
        {
            if (CodeAttributePairValue.Count == 0)
                return true;

            // Unlike Run2, only the supplied set is processed, so a null or empty set means
            // nothing is in scope.
            if (fSet == null || fSet.Count == 0)
                return true;

            int featureCount = 0;
            int readOnlyCount = 0;
            try
            {
                model.BeginUpdate();

                for (int i = 0; i < fSet.Count; i++)
                {
                    QuadriFeatureItem feature = fSet.GetItemFromIndex(i);
                    if (!UpdateToAllFeatureType && feature.FeatureTypeId != FeatureTypeId)
                        continue;

                    if (feature.VersionEndDate.HasValue)
                        continue;

                    if (feature.ReadOnly)
                    {
                        readOnlyCount++;
                        continue;
                    }

                    // Uses the overload without a reference link, reading values from attributes
                    // rather than from linear extents.
                    ApplyCode(model, feature, ref featureCount);
                }
            }
            finally
            {
                model.EndUpdate();

                if (readOnlyCount > 0)
                    m_Logger.InfoFormat(Properties.Resources.AFPMF_UpdateReadonlyFeature, readOnlyCount);

                m_Logger.InfoFormat(Properties.Resources.AFPMF_UpdatedCountMsg, featureCount);
            }

            return true;
        }

        /// <summary>
        /// Takes the first locational attribute with an extent on reflinkId and builds the code
        /// from features lying over that extent. If none has such an extent, code stays empty and
        /// the empty string is still written to the target attribute.
        /// </summary>
        private void ApplyCode(QuadriModel model, QuadriFeatureItem feature, int reflinkId, ref int featureCount)
        {
            string code = string.Empty;

            var coClassLocs = feature.LocationalAttributes;
            for (int i = 0; i < coClassLocs.Count; i++)
            {
                var gloc = coClassLocs.GetLocationalAttributeAt(i);

                var lineExt = GetLineExtent(gloc, reflinkId);
                if (lineExt == null)
                    continue;

                // Loop prefix, mother and/or child class codes to calculate
                foreach (var caAndCode in CodeAttributePairValue)
                {
                    // Example: entries with delimiters "" and "-" whose lookups return "A" and
                    // "12" give "A-12"; a lookup with no match still contributes its delimiter.
                    code += caAndCode.Delimiter;
                    code += this.FindCode(model, caAndCode, lineExt.RefLink, lineExt.Start, lineExt.End);
                }

                // Only the first locational attribute on the link is used; later ones are ignored.
                break;
            }

            // and finally, we have the complete code for this link,
            SetCodeToAttribute(feature, code, ref featureCount);
        }

        /// <summary>
        /// Values for FromMother entries come from the ancestor of the entry's feature type; others
        /// come from the feature itself. A missing attribute contributes only the delimiter.
        /// </summary>
        private void ApplyCode(QuadriModel model, QuadriFeatureItem feature, ref int featureCount)
        {
            var sb = new StringBuilder();

            QuadriFeatureItem ancestorFeature = null;
            QuadriAttributeSet ancestorAttributes = null;
            var attributes = feature.Attributes;

            foreach (var cainfo in CodeAttributePairValue)
            {
                sb.Append(cainfo.Delimiter);

                if (cainfo.FromMother)
                {
                    // Consecutive entries asking for the same ancestor type reuse the cached
                    // ancestor; a failed lookup leaves ancestorFeature null, so the next entry
                    // searches again.
                    if (ancestorFeature == null || ancestorFeature.FeatureTypeId != cainfo.FeatureTypeId)
                    {
                        ancestorFeature = PrefixFromAncestorBase.GetAncestor(feature, cainfo.FeatureTypeId);
                        if (ancestorFeature != null)
                            ancestorAttributes = ancestorFeature.Attributes;
                        else
                            ancestorAttributes = null;
                    }

                    QuadriBaseAttribute ancestorAttr;
                    if (ancestorAttributes != null && ancestorAttributes.TryGetAttribute(cainfo.AttributeTypeId, out ancestorAttr))
                        sb.Append(cainfo.ToString(ancestorAttr));
                }
                else
                {
                    QuadriBaseAttribute attr;
                    if (attributes.TryGetAttribute(cainfo.AttributeTypeId, out attr))
                        sb.Append(cainfo.ToString(attr));
                }
            }

            // Delimiters count toward the length, so a code made only of delimiters (for example
            // "-" with no values) is still written; nothing is written only when every part was
            // empty.
            if (sb.Length > 0)
                SetCodeToAttribute(feature, sb.ToString(), ref featureCount);
        }

        /// <summary>
        /// Scans current features of item.FeatureTypeId on the same reference link whose extent
        /// contains [relFrom, relTo]. The inner break stops at the first fitting extent per
        /// feature, but the outer loop goes on, so the last matching feature in the link's order
        /// sets the result; empty means no match.
        /// </summary>
        private string FindCode(QuadriModel model, ConcatenatingAttribute item, QuadriRefLink reflink, double relFrom, double relTo)
        {
            string result = string.Empty;

            int fId = item.FeatureTypeId;
            int atType = item.AttributeTypeId;
            if (reflink == null)
                return result;

            // Loop all features with same id and if feature lies below this link, 
            // read child class code
            var motherFeatures = reflink.GetAllFeatures();
            for (int i = 0; i < motherFeatures.Count; i++)
            {
                var motherFeature = motherFeatures.GetItem(i);
                if (motherFeature == null)
                    continue;
                if (motherFeature.VersionEndDate != null)
                    continue;
                if (motherFeature.FeatureTypeId != fId)
                    continue;

                var motherCoLocs = motherFeature.LocationalAttributes;
                for (int j = 0; j < motherCoLocs.Count; j++)
                {
                    var gloc = motherCoLocs.GetLocationalAttributeAt(j);
                    var lineExt = GetLineExtent(gloc, reflink.NetElementId);
                    // Containment is inclusive at both ends: a feature at 0.2–0.5 fits inside a
                    // mother at 0.0–0.5 but not inside one at 0.3–0.6.
                    if (lineExt == null || !(lineExt.Start <= relFrom && relTo <= lineExt.End))
                        continue;

                    var attributes = motherFeature.Attributes;
                    // A covering feature lacking the attribute is passed over and the search
                    // continues with later features.
                    if (!attributes.ContainsAttribute(atType))
                        continue;

                    var attr = attributes.GetAttribute(atType);
                    result = item.ToString(attr);
                    break;
                }
            }

            return result;
        }

        private void SetCodeToAttribute(QuadriFeatureItem feature, string code, ref int featureCount)
        {
            QuadriAttributeSet attrs = feature.Attributes;
            if (attrs == null)
                return;

            // Creates the target attribute when the feature does not yet have one, so a code can
            // be set on features that never had this attribute.
            if (!attrs.TryGetAttribute(AttributeTypeId, out var gAttr))
                gAttr = attrs.CreateNewAttribute(AttributeTypeId);
            // If the attribute set refuses to create the attribute, the feature is left untouched
            // and is not counted.
            if (gAttr == null)
                return;

            gAttr.SetValue(code);

            m_Logger.Info(new UserLogItem(int.MaxValue, string.Format(Properties.Resources.AFP_UpdateFeatureCoClassCodeMsg, feature.FeatureId, code)) { Item = feature });

            featureCount++;
        }

        /// <summary>
        /// Sources are read in order: an optional Prefix element first, then each Rule under
        /// Attributes.
        /// </summary>
        public override void LoadFromXml(XmlElement ruleNode)
        {
            base.LoadFromXml(ruleNode);

            this.FeatureTypeId = XmlUtils.GetChildNodeInt(ruleNode, "FeatureTypeId", 0);
            this.AttributeTypeId = XmlUtils.GetChildNodeInt(ruleNode, "AttributeTypeId", 0);

            // Cleared first so loading again replaces the list instead of appending to it.
            this.CodeAttributePairValue.Clear();

            var prefix = ruleNode.SelectSingleNode("Prefix") as XmlElement;
            // The prefix is added only when both fTypeId and aTypeId parse as integers; it is
            // always read from the ancestor (FromMother true) and has no format.
            if (prefix != null && int.TryParse(prefix.GetAttribute("fTypeId"), out var fTypeId) && int.TryParse(prefix.GetAttribute("aTypeId"), out var aTypeId))
                this.CodeAttributePairValue.Add(new ConcatenatingAttribute(fTypeId, aTypeId, prefix.GetAttribute("delimiter"), true, null));

            XmlNode attributesNode = ruleNode.SelectSingleNode("Attributes");
            foreach (XmlNode ruleItem in attributesNode.SelectNodes("Rule"))
            {
                var featureTypeId = XmlUtils.GetChildNodeInt(ruleItem, "FeatureTypeId", 0);
                var typeId = XmlUtils.GetChildNodeInt(ruleItem, "Type", 0);
                var separationCode = XmlUtils.GetChildNodeText(ruleItem, "SeparationCode");
                // Only the exact text "true" marks a rule as read from the ancestor; any other
                // value, including a missing attribute, means the feature's own attributes.
                var fromMother = ((XmlElement)ruleItem).GetAttribute("fromMother");
                var format = ((XmlElement)ruleItem).GetAttribute("format");

                this.CodeAttributePairValue.Add(new ConcatenatingAttribute(featureTypeId, typeId, separationCode, fromMother == "true", format));
            }
        }

        /// <summary>
        /// Every source, including one loaded from Prefix, is written as an ordinary Rule with its
        /// fromMother flag, so a reload reads it from Attributes with the same ancestor behaviour.
        /// </summary>
        public override void SaveToXml(XmlElement ruleNode)
        {
            base.SaveToXml(ruleNode);

            XmlUtils.AddElementTo(ruleNode, "FeatureTypeId", this.FeatureTypeId.ToString());
            XmlUtils.AddElementTo(ruleNode, "AttributeTypeId", this.AttributeTypeId.ToString());

            var paramRoot = XmlUtils.AddElementTo(ruleNode, "Attributes", null);
            for (int j = 0; j < this.CodeAttributePairValue.Count; j++)
            {
                var info = this.CodeAttributePairValue[j];
                var rule = XmlUtils.AddElementTo(paramRoot, "Rule", null);
                XmlUtils.AddElementTo(rule, "FeatureTypeId", info.FeatureTypeId.ToString());
                XmlUtils.AddElementTo(rule, "Type", info.AttributeTypeId.ToString());
                XmlUtils.AddElementTo(rule, "SeparationCode", info.Delimiter.ToString());
                rule.SetAttribute("fromMother", info.FromMother ? "true" : "false");
                rule.SetAttribute("format", info.Format);
            }
        }
    }
}
