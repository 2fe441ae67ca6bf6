/*
 * Loads and saves merge-from-file rules. Each rule has a feature type, an optional file format
 * (start row, column count, separators), a list of conditions and a list of actions, all kept as
 * child elements of the rule element. Loading builds one rule per rule element, reads the common
 * fields, format, conditions and actions, and then the stored order. Saving writes the same
 * structure. Format, Conditions and Actions are always written, even when empty.
 */
using System;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Keeps the merge-from-file rules of a rule file. The rule's own LoadFromXml/SaveToXml write
    /// nothing, so the file format, the conditions and the actions are written here.
    /// </summary>
    public class AFPMergeFromFileRuleManager : AFPRuleManagerBase<AFPMergeFromFileRule>
    {
        /// <summary>
        /// Every rule is saved under this one tag, because CreateObject ignores the tag it is
        /// given.
        /// </summary>
        private const string Tag = "AFPMergeFromFileRule";

        public AFPMergeFromFileRuleManager()
        {
            XmlNodeName = "MergeFromFileRules";
        }

        public override AFPMergeFromFileRule CreateObject(string tag)
        {
            return new AFPMergeFromFileRule();
        }

        protected override bool LoadFromXml(XmlElement xml, bool isPredefined)
        {
            if (xml == null)
                return false;

            foreach (XmlElement ruleEl in xml.SelectNodes(AFPRuleManagerXml.RuleNodeName))
            {
                AFPMergeFromFileRule rule = CreateObject(ruleEl.GetAttribute("tag"));
                AFPRuleManagerXml.ReadRuleElement(ruleEl, rule, isPredefined);
                rule.FeatureTypeId = AFPRuleManagerXml.GetInt(ruleEl, "featureTypeId", rule.FeatureTypeId);

                // The Format element is optional. Without it, or without one of its attributes,
                // the rule keeps its own format values.
                if (ruleEl.SelectSingleNode("Format") is XmlElement formatEl)
                {
                    rule.Format.StartRow = AFPRuleManagerXml.GetInt(formatEl, "startRow", rule.Format.StartRow);
                    rule.Format.ColumnCount = AFPRuleManagerXml.GetInt(formatEl, "columnCount", rule.Format.ColumnCount);
                    // Separators are replaced only when the attribute exists. An empty attribute
                    // gives an empty string, not the rule's default.
                    if (formatEl.HasAttribute("separators"))
                        rule.Format.Separators = formatEl.GetAttribute("separators");
                }

                foreach (XmlElement condEl in ruleEl.SelectNodes("Conditions/Condition"))
                {
                    var condition = new AFPMergeFromFileCondition();
                    // A missing id or column is read as -1.
                    condition.AttributeTypeId = AFPRuleManagerXml.GetInt(condEl, "attributeTypeId", -1);
                    condition.AssosiateAttributeTypeId = AFPRuleManagerXml.GetInt(condEl, "associateAttributeTypeId", -1);
                    condition.FileColumn = AFPRuleManagerXml.GetInt(condEl, "fileColumn", -1);
                    AFPMergeFromFileBooleanOperator op;
                    // An operator that is missing or unknown leaves the condition's default.
                    if (Enum.TryParse(condEl.GetAttribute("operator"), out op))
                        condition.Operator = op;
                    AFPMergeFromFileRelationOperator relation;
                    if (Enum.TryParse(condEl.GetAttribute("relationOperator"), out relation))
                        condition.RelationOperator = relation;
                    rule.Conditions.Add(condition);
                }

                foreach (XmlElement actionEl in ruleEl.SelectNodes("Actions/Action"))
                {
                    var action = new AFPMergeFromFileAction();
                    action.AttributeTypeId = AFPRuleManagerXml.GetInt(actionEl, "attributeTypeId", -1);
                    action.FileColumn = AFPRuleManagerXml.GetInt(actionEl, "fileColumn", -1);
                    AFPMergeFromFileActionType actionType;
                    // An unknown action type leaves the action's default type.
                    if (Enum.TryParse(actionEl.GetAttribute("actionType"), out actionType))
                        action.ActionType = actionType;
                    rule.Actions.Add(action);
                }

                // The rule's own reader runs last, after the lists are filled.
                rule.LoadFromXml(ruleEl);
                m_Rules.Add(rule);
            }

            return LoadOrders(xml);
        }

        protected override void SaveToXml(XmlElement rootNode)
        {
            foreach (AFPMergeFromFileRule rule in m_Rules)
            {
                XmlElement ruleEl = AFPRuleManagerXml.AddRuleElement(rootNode, rule, Tag);
                AFPRuleManagerXml.SetInt(ruleEl, "featureTypeId", rule.FeatureTypeId);

                XmlElement formatEl = XmlUtils.AddElementTo(ruleEl, "Format");
                AFPRuleManagerXml.SetInt(formatEl, "startRow", rule.Format.StartRow);
                AFPRuleManagerXml.SetInt(formatEl, "columnCount", rule.Format.ColumnCount);
                // A null separator string is saved as "", so it reads back as an empty string
                // rather than null.
                formatEl.SetAttribute("separators", rule.Format.Separators ?? "");

                XmlElement conditionsEl = XmlUtils.AddElementTo(ruleEl, "Conditions");
                foreach (AFPMergeFromFileCondition condition in rule.Conditions)
                {
                    XmlElement condEl = XmlUtils.AddElementTo(conditionsEl, "Condition");
                    AFPRuleManagerXml.SetInt(condEl, "attributeTypeId", condition.AttributeTypeId);
                    AFPRuleManagerXml.SetInt(condEl, "associateAttributeTypeId", condition.AssosiateAttributeTypeId);
                    AFPRuleManagerXml.SetInt(condEl, "fileColumn", condition.FileColumn);
                    condEl.SetAttribute("operator", condition.Operator.ToString());
                    condEl.SetAttribute("relationOperator", condition.RelationOperator.ToString());
                }

                XmlElement actionsEl = XmlUtils.AddElementTo(ruleEl, "Actions");
                foreach (AFPMergeFromFileAction action in rule.Actions)
                {
                    XmlElement actionEl = XmlUtils.AddElementTo(actionsEl, "Action");
                    AFPRuleManagerXml.SetInt(actionEl, "attributeTypeId", action.AttributeTypeId);
                    AFPRuleManagerXml.SetInt(actionEl, "fileColumn", action.FileColumn);
                    actionEl.SetAttribute("actionType", action.ActionType.ToString());
                }

                // Rule-specific output is written after the conditions and actions.
                rule.SaveToXml(ruleEl);
            }

            SaveOrders(rootNode);
        }
    }
}
