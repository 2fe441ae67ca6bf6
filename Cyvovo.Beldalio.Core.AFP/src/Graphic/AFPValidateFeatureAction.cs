/*
 * Exposes an AFPValidationRule as a What-query action, so the rule runs on the feature set that
 * AFPWhatAction.Run produces. InitAction creates the rule with resource name and description when
 * none exists. ErrorMessage and Level forward to the rule and show in the property grid. SaveRule
 * and LoadRule move the rule through XML under a ValidateFeatureRule root holding Name,
 * Description, ErrorMessage, Query, Tag and Guid, followed by the rule's own elements.
 * ShowSettings edits the rule in a modal editor.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Xml;

using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Beldalio.Core.AFP.Properties;



namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable]
    public class AFPValidateFeatureAction : AFPWhatAction
    {
        public AFPValidateFeatureAction()
        { }

        /// <summary>
        /// Deserialization constructor; the base class restores state.
        /// </summary>
        public AFPValidateFeatureAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Action Members
        public override ExternalActionShape.Action Clone()
        {
            // Returns a new instance of this type; the current rule is not copied.
            return new AFPValidateFeatureAction();
        }

        protected override void InitAction()
        {
            if (m_afpRule == null)
            {
                m_afpRule = new AFPValidationRule();
                m_afpRule.Name = Resources.GAFP_AFPValidationRule;
                m_afpRule.Description = Resources.GAFP_AFPValidationRule_Desc;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public AFPValidationRule Rule
        {
            // Null while the field is null; another rule type throws InvalidCastException.
            get { return (AFPValidationRule)m_afpRule; }
        }

        /// <summary>
        /// Caption from the AFPA_ErrorMessage resource with sort order 6; both accessors throw
        /// NullReferenceException before the rule exists.
        /// </summary>
        [Display(Name = nameof(Resources.AFPA_ErrorMessage), Order = 6, ResourceType = typeof(Resources))]
        public string ErrorMessage
        {
            get { return Rule.ErrorMessage; }
            set { Rule.ErrorMessage = value; }
        }

        /// <summary>
        /// Caption from AFPA_ErrorLevel, sort order 7, placing it after ErrorMessage.
        /// </summary>
        [Display(Name = nameof(Resources.AFPA_ErrorLevel), Order = 7, ResourceType = typeof(Resources))]
        public AFPValidationRuleLevel Level
        {
            get { return Rule.Level; }
            set { Rule.Level = value; }
        }

        protected override void LoadRule(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;
            AFPValidationRule rule = Rule;
            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            string errorMessage = XmlUtils.GetChildNodeText(root, "ErrorMessage");
            string queryStr = XmlUtils.GetChildNodeText(root, "Query");
            string tag = XmlUtils.GetChildNodeText(root, "Tag");
			string guid = XmlUtils.GetChildNodeText(root, "Guid");
			// A missing or empty Guid is replaced with a new random one, which SaveRule later
			// writes out.
			if (string.IsNullOrEmpty(guid))
			{
				guid = System.Guid.NewGuid().ToString();
			}
			rule.Name = name;
            rule.Description = description;
            rule.ErrorMessage = errorMessage;
            rule.QueryString = queryStr;
            rule.Tag = tag;
            rule.Guid = guid;
            rule.IsReadOnly = false;  // OBS viktigt att sätta
            rule.LoadFromXml(root);
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            // No FeatureType element is written here, and LoadRule reads none.
            XmlElement root = doc.CreateElement("ValidateFeatureRule");
            AFPValidationRule rule = Rule;
            XmlUtils.AddElementTo(root, "Name", rule.Name);
            XmlUtils.AddElementTo(root, "Description", rule.Description);
            XmlUtils.AddElementTo(root, "ErrorMessage", rule.ErrorMessage);
            XmlUtils.AddElementTo(root, "Query", rule.QueryString);
            XmlUtils.AddElementTo(root, "Tag", rule.Tag);
            XmlUtils.AddElementTo(root, "Guid", rule.Guid);
            rule.SaveToXml(root);
            return root.OuterXml;
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPValidationRuleEditor editor = new AFPValidationRuleEditor(model, Rule, false);
            if (editor.ShowDialog(parent) == DialogResult.OK)
            {
                // Notification happens only when the editor returns OK.
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }
        #endregion // Action Members

        public override Color BackColor
        {
            // Opaque, since three-argument FromArgb sets alpha to 255.
            get { return Color.FromArgb(0, 102, 56); }
        }
    }
}
