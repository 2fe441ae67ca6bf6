/*
 * Exposes an AFPSetValueOnAttributesRule as a What-query action. InitAction builds the rule with
 * resource name and description if none exists, and SetParamSource hands a parameter source to it.
 * SaveRule and LoadRule round-trip the rule through an XML string whose SetValueOnAttributeRule
 * root carries Name, Description, FeatureType, Query, Tag and Guid before the rule's own content.
 * ShowSettings opens a modal editor on the same rule object.
 */
using System;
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
    public class AFPModifyFeatureAction : AFPWhatAction
    {
        public AFPModifyFeatureAction()
        { }

        /// <summary>
        /// Deserialization constructor; the base class restores state.
        /// </summary>
        public AFPModifyFeatureAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPSetValueOnAttributesRule Rule
        {
            // Null while the field is null; throws InvalidCastException if it holds another rule
            // type.
            get { return (AFPSetValueOnAttributesRule)m_afpRule; }
        }

        #region Action Members
        public override ExternalActionShape.Action Clone()
        {
            // Returns a new instance of this type without copying the current rule.
            return new AFPModifyFeatureAction();
        }

        protected override void InitAction()
        {
            if (m_afpRule == null)
            {
                m_afpRule = new AFPSetValueOnAttributesRule();
                m_afpRule.Name = Resources.GAFP_ModifyFeature;
                m_afpRule.Description = Resources.GAFP_ModifyFeature_Desc;
            }
        }

        public override void SetParamSource(IParameterSource src)
        {
            // Stores the source on the rule itself, so the rule must already exist or this throws
            // NullReferenceException.
            Rule.ParamSrc = src;
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("SetValueOnAttributeRule");
            AFPSetValueOnAttributesRule rule = Rule;
            XmlUtils.AddElementTo(root, "Name", rule.Name);
            XmlUtils.AddElementTo(root, "Description", rule.Description);
            // Written as the decimal text of the id, which LoadRule reads back with
            // GetChildNodeInt into TargetFeatureTypeId.
            XmlUtils.AddElementTo(root, "FeatureType", rule.TargetFeatureTypeId.ToString());
            XmlUtils.AddElementTo(root, "Query", rule.QueryString);
            XmlUtils.AddElementTo(root, "Tag", rule.Tag);
            XmlUtils.AddElementTo(root, "Guid", rule.Guid);
            rule.SaveToXml(root);
            return root.OuterXml;
        }

        protected override void LoadRule(string xml)
        {
            AFPSetValueOnAttributesRule rule = Rule;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            int attType = XmlUtils.GetChildNodeInt(root, "FeatureType", 0);
            string queryStr = XmlUtils.GetChildNodeText(root, "Query");
            string tag = XmlUtils.GetChildNodeText(root, "Tag");
			string guid = XmlUtils.GetChildNodeText(root, "Guid");
			if (string.IsNullOrEmpty(guid))
			{
				// Without a stored Guid a new one is generated, so unsaved XML gets a different
				// Guid on every load.
				guid = System.Guid.NewGuid().ToString();
			}
			rule.Name = name;
            rule.Description = description;
            rule.QueryString = queryStr;
            rule.TargetFeatureTypeId = attType;
            rule.Tag = tag;
            rule.Guid = guid;
            rule.IsReadOnly = false;  // OBS viktigt att sätta
            // Called last, so the rule sees the shared fields already set.
            rule.LoadFromXml(root);
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPSetValuesOnAttributesRuleEditor editor = new AFPSetValuesOnAttributesRuleEditor(model, Rule, false);
            if (editor.ShowDialog(parent) == DialogResult.OK)
            {
                // Listeners are notified only when the editor closes with OK.
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }
        #endregion // Action Members

        public override Color BackColor
        {
            get { return Color.FromArgb(0, 154, 217); }
        }
    }
}
