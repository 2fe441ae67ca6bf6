/*
 * Exposes an AFPSetCoClassCodeOnAttributeRule as a What-query action. InitAction creates the rule
 * with resource name and description when none exists, and Tag reads the rule's tag for code while
 * staying hidden from the property grid. SaveRule serializes the shared fields and the rule's own
 * elements under a SetValueOnAttributeRule root. LoadRule sets those shared fields on the existing
 * rule before letting it read the rest. ShowSettings edits the rule through a modal editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml;

using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Beldalio.Core.AFP.Properties;


namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable]
    public class AFPSetCoClassCodeOnAttributeAction : AFPWhatAction
    {
        public AFPSetCoClassCodeOnAttributeAction()
        { }

        /// <summary>
        /// Deserialization constructor; restoring state is up to the base class.
        /// </summary>
        public AFPSetCoClassCodeOnAttributeAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPSetCoClassCodeOnAttributeRule Rule
        {
            // Null while the field is null; another rule type throws InvalidCastException.
            get { return (AFPSetCoClassCodeOnAttributeRule)m_afpRule; }
        }

        [System.ComponentModel.Browsable(false)]
        public string Tag
        {
            // Read-only here; in this class only LoadRule assigns the tag.
            get { return Rule.Tag; }
        }

        #region Action Members
        public override ExternalActionShape.Action Clone()
        {
            // Returns a new, empty instance; the current rule is not copied.
            return new AFPSetCoClassCodeOnAttributeAction();
        }

        protected override void InitAction()
        {
            if (m_afpRule == null)
            {
                m_afpRule = new AFPSetCoClassCodeOnAttributeRule();
                m_afpRule.Name = Resources.GAFP_AFPSetCoClassCodeOnAttribute;
                m_afpRule.Description = Resources.GAFP_AFPSetCoClassCodeOnAttribute_Desc;
            }
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SetValueOnAttributeRule");
            AFPSetCoClassCodeOnAttributeRule rule = Rule;
            XmlUtils.AddElementTo(root, "Name", rule.Name);
            XmlUtils.AddElementTo(root, "Description", rule.Description);
            // Stored as text; LoadRule reads it back with GetChildNodeInt into
            // TargetFeatureTypeId.
            XmlUtils.AddElementTo(root, "FeatureType", rule.TargetFeatureTypeId.ToString());
            XmlUtils.AddElementTo(root, "Query", rule.QueryString);
            XmlUtils.AddElementTo(root, "Tag", rule.Tag);
            XmlUtils.AddElementTo(root, "Guid", rule.Guid);


            rule.SaveToXml(root);
            return root.OuterXml;
        }
        protected override void LoadRule(string xml)
        {
            AFPSetCoClassCodeOnAttributeRule rule = Rule;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            int attType = XmlUtils.GetChildNodeInt(root, "FeatureType", 0);
            string queryStr = XmlUtils.GetChildNodeText(root, "Query");
            string tag = XmlUtils.GetChildNodeText(root, "Tag");
			string guid = XmlUtils.GetChildNodeText(root, "Guid");
			// With no stored Guid a new one is made, and it persists only once SaveRule runs.
			if (string.IsNullOrEmpty(guid))
			{
				guid = System.Guid.NewGuid().ToString();
			}
			rule.Name = name;
            rule.Description = description;
            rule.QueryString = queryStr;
            rule.TargetFeatureTypeId = attType;
            rule.Tag = tag;
            rule.Guid = guid;
            rule.IsReadOnly = false;  // OBS viktigt att sätta
            // Runs last, after the shared fields are set on the rule.
            rule.LoadFromXml(root);
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPSetCoClassCodeOnAttributeRuleEditor editor = new AFPSetCoClassCodeOnAttributeRuleEditor(model, Rule);
            // Property listeners are notified only when the dialog returns OK.
            if (editor.ShowDialog(parent) == DialogResult.OK)
            {
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }

        #endregion // Action Members

        public override Color BackColor
        {
            // FromArgb with three values is fully opaque.
            get { return Color.FromArgb(232, 99, 99); }
        }
    }
}
