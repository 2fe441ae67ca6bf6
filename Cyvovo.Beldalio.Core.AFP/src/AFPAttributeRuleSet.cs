/*
 * Keeps at most one attribute rule per attribute type id and uses that set to load, save, validate
 * and apply attribute values. Load rebuilds the set from the ARule children of an element.
 * SetAttributes runs each rule that can create an attribute against the matching attribute of a
 * feature, and creates that attribute first if the feature lacks it. Save writes the whole set
 * under a new child element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPAttributeRuleSet
    {
        public const String XmlTag = "AttributeRuleSet";

        public Dictionary<Int32, AFPAttributeRule> AttributeRules
        {
            get { return m_attrRules; }
        }
        public Boolean AddAttributeRule(AFPAttributeRule arule)
        {
            // Rules are keyed by AttributeTypeId, so a second rule with an id already present is
            // refused and the first one stays in place.
            if (m_attrRules.ContainsKey(arule.AttributeTypeId)) return false;
            m_attrRules.Add(arule.AttributeTypeId, arule);
            return true;
        }
        public Boolean RemoveAttributeRule(AFPAttributeRule arule)
        {
            // Removal goes by id alone, so this removes whatever rule currently holds that id,
            // even if it is a different instance.
            return m_attrRules.Remove(arule.AttributeTypeId);
        }
        public void SetAttributes(QuadriFeatureItem feature)
        {
            QuadriAttributeSet attrs = feature.Attributes;

            foreach (KeyValuePair<Int32, AFPAttributeRule> pair in m_attrRules)
            {
                if (pair.Value.CanCreateAttribute())
                {
                    QuadriBaseAttribute attr;
                    // An attribute the feature already has is reused, and a missing one is
                    // created, so Apply always has a target.
                    if (!attrs.TryGetAttribute(pair.Key, out attr))
                        attr = attrs.CreateNewAttribute(pair.Key);
                    pair.Value.Apply(attr);
                }
            }
        }

        public void Load(XmlElement attrRuleSetEl, CultureInfo info)
        {
            // Clearing first makes Load replace the current rules rather than merge with them.
            m_attrRules.Clear();

            foreach (XmlNode node in attrRuleSetEl.ChildNodes)
            {
                if (node.LocalName == "ARule")
                {
                    AFPAttributeRule arule = new AFPAttributeRule();
                    arule.Load((XmlElement)node, info);

                    // Rules whose id loads as 0 are dropped. For duplicate ids, the first ARule in
                    // document order is kept.
                    if (arule.AttributeTypeId != 0 && !m_attrRules.ContainsKey(arule.AttributeTypeId))
                    {
                        m_attrRules.Add(arule.AttributeTypeId, arule);
                    }
                }
            }
        }
        public void Save(XmlElement fRuleEl, CultureInfo info)
        {
            // Each call appends a new AttributeRuleSet element, so saving twice into the same
            // parent produces two sets.
            XmlElement attrRuleSetEl = fRuleEl.OwnerDocument.CreateElement(XmlTag);
            fRuleEl.AppendChild(attrRuleSetEl);

            foreach (KeyValuePair<Int32, AFPAttributeRule> pair in m_attrRules)
            {
                pair.Value.Save(attrRuleSetEl, info);
            }
        }
        public Boolean IsValid(QuadriAttributeTypeSet atSet, QuadriAttributeSet attrSet)
        {
            // Checking stops at the first rule that fails, and an empty set counts as valid.
            foreach (KeyValuePair<Int32, AFPAttributeRule> pair in m_attrRules)
            {
                if (!pair.Value.IsValid(atSet, attrSet))
                    return false;
            }

            return true;
        }

        private Dictionary<Int32, AFPAttributeRule> m_attrRules = new Dictionary<Int32, AFPAttributeRule>();
    }
}
