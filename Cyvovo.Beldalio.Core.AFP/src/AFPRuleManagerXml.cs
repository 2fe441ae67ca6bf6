using System;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// The part of a rule's XML that the rule managers write themselves: one "Rule" element per
    /// rule, whose attributes hold the scalar properties the rule's own LoadFromXml/SaveToXml
    /// leave out (tag, guid, name, description, read-only flag).
    /// </summary>
    internal static class AFPRuleManagerXml
    {
        public const string RuleNodeName = "Rule";

        public static XmlElement AddRuleElement(XmlElement rootNode, AFPRuleBase rule, string tag)
        {
            XmlElement ruleEl = XmlUtils.AddElementTo(rootNode, RuleNodeName);
            ruleEl.SetAttribute("tag", tag ?? "");
            ruleEl.SetAttribute("guid", rule.Guid ?? "");
            ruleEl.SetAttribute("name", rule.Name ?? "");
            ruleEl.SetAttribute("description", rule.Description ?? "");
            ruleEl.SetAttribute("readOnly", rule.IsReadOnly ? "true" : "false");
            return ruleEl;
        }

        /// <summary>
        /// Reads back what AddRuleElement wrote. A rule read from the predefined file is always
        /// read-only; a missing guid keeps the one the rule was constructed with.
        /// </summary>
        public static void ReadRuleElement(XmlElement ruleEl, AFPRuleBase rule, bool isPredefined)
        {
            string guid = ruleEl.GetAttribute("guid");
            if (!string.IsNullOrEmpty(guid))
                rule.Guid = guid;
            rule.Name = ruleEl.GetAttribute("name");
            rule.Description = ruleEl.GetAttribute("description");
            rule.IsReadOnly = isPredefined || GetBool(ruleEl, "readOnly");
        }

        public static bool GetBool(XmlElement el, string attrName)
        {
            return string.Equals(el.GetAttribute(attrName), "true", StringComparison.InvariantCultureIgnoreCase);
        }

        public static int GetInt(XmlElement el, string attrName, int def)
        {
            int value;
            return int.TryParse(el.GetAttribute(attrName), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
        }

        public static void SetInt(XmlElement el, string attrName, int value)
        {
            el.SetAttribute(attrName, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
