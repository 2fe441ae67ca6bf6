/*
 * Applies a rule's attribute values to the features of a model, and stores its extra group id in
 * XML. Run picks the features, either from an XML query when QueryString is set or from the
 * caller. Inside a BeginUpdate/EndUpdate bracket, it visits each current, writable feature. For
 * every attribute rule whose type the feature type declares, it creates the attribute if it is
 * missing and sets its value. The counts of features touched are logged in the finally block.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    using System;
    using System.Reflection;
    using Cyvovo.Core.Application;
    using Cyvovo.Core.Log;
    using Cyvovo.Core.Model;
    using Cyvovo.Beldalio.Core.Model;
    using System.Xml;
    using Cyvovo.Beldalio.Core.AFP.Properties;

    public class AFPSetAttributeInAttributeTypeGrRule : AFPSetValueOnAttributesRule
    {
        public override string Tag
        {
            get;
            set;
        }
        = "AFPSetAttributeInAttributeTypeGroupRule";
        public int AttributeTypeGroupId = -1;
        public override bool Run(QuadriModel model, DateTime startDate, QuadriFeatureSet fSet)
        {
            IUserLog log = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
            //use query selection
            if (!string.IsNullOrEmpty(QueryString))
            {
                // If the query string does not parse into a query, the whole project feature set
                // replaces the passed-in set instead of keeping it.
                QuadriFeatureQuery query = QuadriFeatureQuery.CreateFromXml(QueryString);
                if (query == null)
                {
                    fSet = model.Project.GetCompleteFeatureSet();
                }
                else
                {
                    fSet = model.Project.GetFeatures(query, true);
                }
            }
            QuadriFeatureSet itemsTimeset = null;
            QuadriFeatureSet features = fSet;

            // An empty set returns success before BeginUpdate, so nothing is logged for it.
            if (features.Count == 0)
                return true;
            int creatednumber = 0;
            int updatednumber = 0;
            int reallyupdatednumber = 0;
            int attributerulederreds = 0;

            model.BeginUpdate();
            try
            {

                for (int i = 0; i < features.Count; i++)
                {
                    QuadriFeatureItem feature = features.GetItem(i);
                    if (feature == null)
                        continue;

                    // Constrain the operation to items belonging to the time set if one is specified.
                    if (itemsTimeset != null && !itemsTimeset.ContainsItem(feature))
                    {
                        continue;
                    }
                    else
                    {
                        // Features with a version end date are skipped, so only versions that are
                        // still open are changed.
                        if (feature.VersionEndDate != null)
                            continue;
                        // Read-only features are counted in updatednumber, which fills the second
                        // slot of the log message, and are left untouched.
                        if (feature.ReadOnly)
                        {
                            updatednumber++;
                            continue;
                        }
                        // Apply the rules    for this feature
                        var attrTypes = feature.FeatureType.AttributeTypes;
                        int appliedRules = 0;
                        foreach (AFPCreateFeatureAttributeRule attributeRule in AttributeRules)
                        {
                            int typeId = attributeRule.TypeId;
                            // A rule is applied only when the feature's type declares that
                            // attribute type; other rules are ignored for this feature.
                            if (attrTypes.Find(typeId) != null)
                            {
                                if (!feature.Attributes.ContainsAttribute(typeId))
                                {
                                    feature.Attributes.CreateNewAttribute(typeId);
                                }
                                QuadriBaseAttribute attribute = feature.Attributes.GetAttribute(typeId);
                                if (attribute != null)
                                {
                                    attribute.SetValue(attributeRule.Value);
                                    appliedRules++;
                                }
                            }
                        }
                        // With three rules of which two match the feature type, appliedRules is 2
                        // and the feature counts as really updated; with none matching, it counts
                        // in attributerulederreds.
                        if (appliedRules > 0)
                            reallyupdatednumber++;
                        else
                            attributerulederreds++;
                        creatednumber++;
                    }
                }
                return true;
            }
            finally
            {
                // Running in finally closes the update bracket and logs the counts even when
                // SetValue throws part way through.
                model.EndUpdate();
                log.InfoFormat(Resources.AFPRuleSetValueMessage,reallyupdatednumber,updatednumber, attributerulederreds);
            }
        }
        public override void LoadFromXml(XmlElement ruleNode)
        {
            base.LoadFromXml(ruleNode);
            // A rule node without this element loads as 0, not the field's initial -1.
            this.AttributeTypeGroupId = XmlUtils.GetChildNodeInt(ruleNode, "AttributeTypeGroupId", 0);
        }

        public override void SaveToXml(XmlElement ruleNode)
        {
            base.SaveToXml(ruleNode);
            // The base elements are written first, then the id as a decimal string that
            // LoadFromXml reads back.
            XmlUtils.AddElementTo(ruleNode, "AttributeTypeGroupId", this.AttributeTypeGroupId.ToString());
        }
    }
}
