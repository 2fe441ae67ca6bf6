/*
 * Exposes an AFPSetAttributeInAttributeTypeGrRule as a What-query action. InitAction creates the
 * rule, with name and description from resources, only when none exists yet. SaveRule writes the
 * shared fields (Name, Description, FeatureType, Query, Tag, Guid) under a SetValueOnAttributeRule
 * root and lets the rule append its own elements. LoadRule sets name, description, query, tag and
 * guid on the existing rule before the rule reads its part. ShowSettings edits the rule in a modal
 * editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml;

using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable]
    public class AFPModifyAttributeByGroupTypeAction : AFPWhatAction
    {
        public AFPModifyAttributeByGroupTypeAction()
        { }

        /// <summary>
        /// Serialization constructor; restoring state is left entirely to the base class.
        /// </summary>
        public AFPModifyAttributeByGroupTypeAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPSetAttributeInAttributeTypeGrRule Rule
        {
            // Casts the shared field; null stays null, and another rule type throws
            // InvalidCastException.
            get { return (AFPSetAttributeInAttributeTypeGrRule)m_afpRule; }
        }

        #region Action Members
        public override ExternalActionShape.Action Clone()
        {
            // A fresh instance of the same type; the current rule and its settings are not carried
            // over.
            return new AFPModifyAttributeByGroupTypeAction();
        }

        protected override void InitAction()
        {
            if (m_afpRule == null)
            {
                m_afpRule = new AFPSetAttributeInAttributeTypeGrRule();
                m_afpRule.Name = Resources.GAFP_ModifyFeature;
                m_afpRule.Description = Resources.GAFP_ModifyFeatureByGroupType_Desc;
            }
        }

        protected override void LoadRule(string xml)
        {
            AFPSetAttributeInAttributeTypeGrRule rule = Rule;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            int attType = XmlUtils.GetChildNodeInt(root, "FeatureType", 0);
            string queryStr = XmlUtils.GetChildNodeText(root, "Query");
            string tag = XmlUtils.GetChildNodeText(root, "Tag");
			string guid = XmlUtils.GetChildNodeText(root, "Guid");
			// A missing or empty Guid yields a new random one, so such XML gets a new identity on
			// each load until it is saved again.
			if(string.IsNullOrEmpty(guid))
			{
				guid = System.Guid.NewGuid().ToString();
			}
			rule.Name = name;
            rule.Description = description;
            rule.QueryString = queryStr;
            rule.Tag = tag;
            rule.Guid = guid;
            rule.IsReadOnly = false;  // OBS viktigt att sätta
            rule.LoadFromXml(root);
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            // The element is never appended to doc, but OuterXml still serializes it with every
            // child added below.
            XmlElement root = doc.CreateElement("SetValueOnAttributeRule");
            AFPSetAttributeInAttributeTypeGrRule rule = Rule;
            XmlUtils.AddElementTo(root, "Name", rule.Name);
            XmlUtils.AddElementTo(root, "Description", rule.Description);
            XmlUtils.AddElementTo(root, "FeatureType", rule.TargetFeatureTypeId.ToString());
            XmlUtils.AddElementTo(root, "Query", rule.QueryString);
            XmlUtils.AddElementTo(root, "Tag", rule.Tag);
            XmlUtils.AddElementTo(root, "Guid", rule.Guid);
			rule.SaveToXml(root);
            return root.OuterXml;
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPSetAttributeInAttributeTypeGrRuleEditor editor = new AFPSetAttributeInAttributeTypeGrRuleEditor(model, Rule, false);
            // Only DialogResult.OK raises the property-changed notification.
            if (editor.ShowDialog(parent) == DialogResult.OK)
            {
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }
        #endregion // Action Members

        public override Color BackColor
        {
            // Three-argument FromArgb sets alpha to 255, so the colour is opaque.
            get { return Color.FromArgb(196, 196, 196); }
        }
    }
}
