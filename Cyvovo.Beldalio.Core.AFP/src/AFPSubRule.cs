/*
 * A sub-rule pairs one condition with an attribute rule set and round-trips both through XML. Save
 * appends a SubRule element and writes the condition and then the attribute set into it. Load
 * resets the condition and reads each child, treating AttributeRuleSet as the attribute rules and
 * any other element as a condition made by name through the condition factory.
 */
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// 所有规则就是由若干子规则构成的
    /// </summary>
    public class AFPSubRule
    {
        /// <summary>
        /// 子规则Xml标签
        /// </summary>
        public const string XmlTag = "SubRule";
        /// <summary>
        /// 子规则的条件
        /// </summary>
        public AFPCondition Condition { get; set; }

        /// <summary>
        /// Created once and never replaced; Load reads into this same instance.
        /// </summary>
        private AFPAttributeRuleSet m_attrSet = new AFPAttributeRuleSet();

        public AFPAttributeRuleSet AttrRules { get { return m_attrSet; } }

        public bool IsValid { get { return Condition != null; } }

        /// <summary>
        /// 存储子规则
        /// </summary>
        /// <param name="fRuleEl">存储到的节点</param>
        /// <param name="info">文化环境</param>
        public void Save(XmlElement fRuleEl, CultureInfo info)
        {
            XmlElement subRuleEl = fRuleEl.OwnerDocument.CreateElement(AFPSubRule.XmlTag);
            fRuleEl.AppendChild(subRuleEl);
            // Condition is dereferenced here, so Save needs IsValid to be true.
            Condition.Save(subRuleEl, info);
            m_attrSet.Save(subRuleEl, info);
        }

        /// <summary>
        /// 载入子规则
        /// </summary>
        /// <param name="subRuleEl">子规则所在的节点</param>
        /// <param name="info">文化环境</param>
        public void Load(XmlElement subRuleEl, CultureInfo info)
        {
            // Reset first so that an element with no condition child leaves IsValid false.
            Condition = null;
            foreach (XmlNode node in subRuleEl.ChildNodes)
            {
                if (node.LocalName == "AttributeRuleSet")
                    m_attrSet.Load((XmlElement)node, info);
                else
                {
                    // Each non-attribute child overwrites Condition, so the last one wins, and a
                    // later name the factory returns null for clears a condition read earlier.
                    Condition = AFPConditionFactory.Ins.Create(node.LocalName);
                    if (Condition != null)
                        Condition.Load((XmlElement)node, info);
                }
            }
        }
    }
}
