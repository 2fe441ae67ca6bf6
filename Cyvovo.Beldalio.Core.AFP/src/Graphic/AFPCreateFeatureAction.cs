/*
 * Wraps an AFPCreateFeatureRule as a graph action shape derived from AFPWhereAction. InitAction
 * gives a new rule its resource name and description and the tag "AFPSegmentationFeatureRule".
 * ShowSettings edits the rule through AFPCreateFeatureRuleEditor. SaveRule and LoadRule serialize
 * the shared fields plus the rule's own elements into one CreateFeatureRule XML element and read
 * them back.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Cyvovo.Core;
using Cyvovo.Core.Math;
using static Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape;
using Cyvovo.Beldalio.Core.QM;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Beldalio.Core.LinearReferenceSystem;
using Cyvovo.Beldalio.Core.CommonEnum.QM.Events;
using Cyvovo.Beldalio.Core.Network;
using Cyvovo.Beldalio.Core.FeatureLabeling;
using Cyvovo.Beldalio.Core.AFP.Commands;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Action = Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
	[Serializable]
	public class AFPCreateFeatureAction : AFPWhereAction
	{
        public AFPCreateFeatureAction()
			: base()
		{
		}

        /// <summary>
        /// Hidden from property grids; it exposes the base rule field cast to AFPCreateFeatureRule.
        /// </summary>
        [Browsable(false)]
        public AFPCreateFeatureRule Rule
        {
            get { return (AFPCreateFeatureRule)m_afpRule; }
        }

        public string Tag { get { return Rule.Tag; } }

        /// <summary>
        /// Deserialization constructor; state restoring is handled entirely by the base class.
        /// </summary>
        public AFPCreateFeatureAction(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public override Action Clone()
		{
            // Returns a fresh action built with the parameterless constructor; this rule's
            // settings are not passed on.
            return new AFPCreateFeatureAction();
		}

		protected override void InitAction()
		{
            // The default Tag set here survives a later LoadRule whose saved Tag is empty.
            if (m_afpRule == null)
            {
                m_afpRule = new AFPCreateFeatureRule()
                {
                    Name = Resources.GAFP_CreateFeature,
                    Tag = "AFPSegmentationFeatureRule",
                    Description = Resources.GAFP_CreateFeature_Desc
                };
            }
		}

		public override void ShowSettings( Control parent, QuadriModel model)
		{
            // Unlike the other actions, this editor is given only the model and the rule.
            AFPCreateFeatureRuleEditor frm = new AFPCreateFeatureRuleEditor(model, Rule);
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                // Raised only when the dialog returns OK.
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
		}

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement result = doc.CreateElement("CreateFeatureRule");
            AFPCreateFeatureRule rule = Rule;
            XmlUtils.AddElementTo(result, "Name", rule.Name);
            XmlUtils.AddElementTo(result, "Description", rule.Description);
            XmlUtils.AddElementTo(result, "FeatureType", rule.FeatureTypeId.ToString());
            // Stored as an integer, e.g. an options value of 1 becomes "1".
            XmlUtils.AddElementTo(result, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(result, "Tag", rule.Tag);
            XmlUtils.AddElementTo(result, "Guid", rule.Guid);
            XmlUtils.AddElementTo(result, "Clone", rule.IsClone ? "true" : "false");
            // The rule appends its own elements before OuterXml is taken.
            m_afpRule.SaveToXml(result);
            return result.OuterXml;
        }

        protected override void LoadRule(string xml)
        {
            AFPCreateFeatureRule rule = Rule;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;

            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            int featureType = XmlUtils.GetChildNodeInt(root, "FeatureType", 0);
            // 0 is passed as the fallback for both numeric fields.
            int options = XmlUtils.GetChildNodeInt(root, "Options", 0);
            string cloneStr = XmlUtils.GetChildNodeText(root, "Clone");
            string guid = XmlUtils.GetChildNodeText(root, "Guid");
            string tag = XmlUtils.GetChildNodeText(root, "Tag");

            rule.Name = name;
            rule.Description = description;
            rule.FeatureTypeId = featureType;
            rule.Options = (AFPCreateFeatureOptions)options;
            // Case-insensitive match against "true"; any other text means false.
            rule.IsClone = cloneStr.ToLower() == "true";
            rule.Guid = guid;
            // Skipping an empty Tag keeps the current one, e.g. "AFPSegmentationFeatureRule" on a
            // rule created by InitAction.
            if (!string.IsNullOrEmpty(tag))
            {
                rule.Tag = tag;
            }
            // Reads the rule-specific elements after the shared ones are applied.
            rule.LoadFromXml(root);

            // Leaves the loaded rule editable whatever state it was saved in.
            rule.IsReadOnly = false;
        }

        public override Color BackColor
        {
            // Fixed shape color for this action type.
            get { return Color.FromArgb(14, 65, 108); }
        }
    }
}
