/*
 * Loads and saves validation rules. Each rule gets its class from its tag, then the common fields,
 * query string and error message, then its own data; the stored order follows the rules.
 */
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Keeps the validation rules (query rules and network validation) of a rule file.
    /// </summary>
    public class AFPValidationRuleManager : AFPRuleManagerBase<AFPValidationRule>
    {
        public AFPValidationRuleManager()
        {
            XmlNodeName = "ValidationRules";
        }

        public override AFPValidationRule CreateObject(string tag)
        {
            // Only this tag gives a network validation. Every other tag, including an empty one,
            // gives a query rule.
            if (tag == "AFPNetworkValidationRule")
                return new AFPNetworkValidation();
            return new AFPValidationRule();
        }

        protected override bool LoadFromXml(XmlElement xml, bool isPredefined)
        {
            if (xml == null)
                return false;

            foreach (XmlElement ruleEl in xml.SelectNodes(AFPRuleManagerXml.RuleNodeName))
            {
                AFPValidationRule rule = CreateObject(ruleEl.GetAttribute("tag"));
                AFPRuleManagerXml.ReadRuleElement(ruleEl, rule, isPredefined);
                // Missing attributes read as empty strings. Null values are saved as "", so they
                // also read back as empty.
                rule.QueryString = ruleEl.GetAttribute("query");
                rule.ErrorMessage = ruleEl.GetAttribute("errorMessage");
                rule.LoadFromXml(ruleEl);
                m_Rules.Add(rule);
            }

            return LoadOrders(xml);
        }

        protected override void SaveToXml(XmlElement rootNode)
        {
            foreach (AFPValidationRule rule in m_Rules)
            {
                XmlElement ruleEl = AFPRuleManagerXml.AddRuleElement(rootNode, rule, rule.Tag);
                ruleEl.SetAttribute("query", rule.QueryString ?? "");
                ruleEl.SetAttribute("errorMessage", rule.ErrorMessage ?? "");
                rule.SaveToXml(ruleEl);
            }

            SaveOrders(rootNode);
        }
    }
}
