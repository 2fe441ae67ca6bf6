/*
 * Loads and saves the rules that set values on attributes of existing features. Each rule
 * element's tag picks the subclass. The common fields, the query string and the target feature
 * type are read here, and the rule reads its own data last. The stored order is read after all the
 * rules.
 */
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Keeps the rules that set values on attributes of existing features (numbering,
    /// classification code, attribute-type group, historical) of a rule file.
    /// </summary>
    public class AFPSetValueOnAttributesRuleManager : AFPRuleManagerBase<AFPSetValueOnAttributesRule>
    {
        public AFPSetValueOnAttributesRuleManager()
        {
            XmlNodeName = "SetValueOnAttributesRules";
        }

        public override AFPSetValueOnAttributesRule CreateObject(string tag)
        {
            // The tag strings must match the tag each rule saves. The attribute-type-group tag is
            // not the same string as its class name.
            switch (tag)
            {
                case "AFPSetFeatureHistoricalRule":
                    return new AFPSetFeatureHistoricalRule();
                case "AFPSetNumbersInAttributeRule":
                    return new AFPSetNumbersInAttributeRule();
                case "AFPSetCoClassCodeOnAttributeRule":
                    return new AFPSetCoClassCodeOnAttributeRule();
                case "AFPSetAttributeInAttributeTypeGroupRule":
                    return new AFPSetAttributeInAttributeTypeGrRule();
                default:
                    // An unknown or empty tag gives the base rule.
                    return new AFPSetValueOnAttributesRule();
            }
        }

        protected override bool LoadFromXml(XmlElement xml, bool isPredefined)
        {
            if (xml == null)
                return false;

            foreach (XmlElement ruleEl in xml.SelectNodes(AFPRuleManagerXml.RuleNodeName))
            {
                AFPSetValueOnAttributesRule rule = CreateObject(ruleEl.GetAttribute("tag"));
                AFPRuleManagerXml.ReadRuleElement(ruleEl, rule, isPredefined);
                // A missing query attribute reads as an empty string.
                rule.QueryString = ruleEl.GetAttribute("query");
                rule.TargetFeatureTypeId = AFPRuleManagerXml.GetInt(ruleEl, "targetFeatureTypeId", rule.TargetFeatureTypeId);
                rule.LoadFromXml(ruleEl);
                m_Rules.Add(rule);
            }

            return LoadOrders(xml);
        }

        protected override void SaveToXml(XmlElement rootNode)
        {
            foreach (AFPSetValueOnAttributesRule rule in m_Rules)
            {
                XmlElement ruleEl = AFPRuleManagerXml.AddRuleElement(rootNode, rule, rule.Tag);
                // A null query is saved as "", so it reads back as an empty string.
                ruleEl.SetAttribute("query", rule.QueryString ?? "");
                AFPRuleManagerXml.SetInt(ruleEl, "targetFeatureTypeId", rule.TargetFeatureTypeId);
                rule.SaveToXml(ruleEl);
            }

            SaveOrders(rootNode);
        }
    }
}
