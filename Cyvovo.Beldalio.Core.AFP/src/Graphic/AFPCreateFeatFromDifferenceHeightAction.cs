/*
 * Wraps an AFPCreateFeatFromDifferenceHeightRule as an AFPWhatAction graph shape. InitAction
 * supplies a default rule, and ShowSettings edits it through
 * AFPCreateFeatForDifferenceHeightRuleForm. SaveRule and LoadRule convert the rule to and from a
 * CreateFeatureRule XML element. Loading differs from the other create-feature actions in two
 * ways: an empty Guid is replaced by a fresh one, and the saved Tag always overwrites the rule's
 * Tag, even when it is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using Cyvovo.Core;
using Cyvovo.Core.Math;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.CommonEnum.QM.Events;
using Cyvovo.Beldalio.Core.FeatureLabeling;
using Cyvovo.Beldalio.Core.LinearReferenceSystem;
using Cyvovo.Beldalio.Core.Network;
using Cyvovo.Beldalio.Core.QM;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using static Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape;
using Action = Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    [Serializable]
    public class AFPCreateFeatFromDifferenceHeightAction : AFPWhatAction
    {
        public AFPCreateFeatFromDifferenceHeightAction()
            : base()
        {
        }

        /// <summary>
        /// Deserialization constructor; all work is done by the base class.
        /// </summary>
        public AFPCreateFeatFromDifferenceHeightAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [Browsable(false)]
        public AFPCreateFeatFromDifferenceHeightRule Rule
        {
            // Throws InvalidCastException if m_afpRule holds a different rule type, and returns
            // null while it is unset.
            get { return (AFPCreateFeatFromDifferenceHeightRule)m_afpRule; }
        }

        public string Tag { get { return Rule.Tag; } }

        public override Action Clone()
        {
            // The copy is made with the parameterless constructor, so none of this rule's settings
            // are handed over.
            return new AFPCreateFeatFromDifferenceHeightAction();
        }

        protected override void InitAction()
        {
            // The guard keeps any rule already assigned and only fills in a default.
            if (m_afpRule == null)
            {
                m_afpRule = new AFPCreateFeatFromDifferenceHeightRule()
                {
                    Name = Resources.GAFP_CreareFeatureFromDifferenceHeight,
                    Description = Resources.GAFP_CreareFeatureFromDifferenceHeight_Desc
                };
            }
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPCreateFeatForDifferenceHeightRuleForm frm = new AFPCreateFeatForDifferenceHeightRuleForm(model, Rule, false);
            // The notification fires only on OK, so cancelling leaves listeners unaware of any
            // change.
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            // LoadRule reads from DocumentElement without checking this element name.
            XmlElement result = doc.CreateElement("CreateFeatureRule");
            AFPCreateFeatFromDifferenceHeightRule rule = Rule;
            XmlUtils.AddElementTo(result, "Name", rule.Name);
            XmlUtils.AddElementTo(result, "Description", rule.Description);
            XmlUtils.AddElementTo(result, "FeatureType", rule.FeatureTypeId.ToString());
            XmlUtils.AddElementTo(result, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(result, "Tag", rule.Tag);
            // Saved as is; an empty value here is replaced by a new Guid on load.
            XmlUtils.AddElementTo(result, "Guid", rule.Guid);
            XmlUtils.AddElementTo(result, "Clone", rule.IsClone ? "true" : "false");
            // Rule-specific data goes into the same element, after the shared fields.
            m_afpRule.SaveToXml(result);
            return result.OuterXml;
        }

        protected override void LoadRule(string xml)
        {
            AFPCreateFeatFromDifferenceHeightRule rule = Rule;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;

            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            int featureType = XmlUtils.GetChildNodeInt(root, "FeatureType", 0);
            // A value of 0 is used when the element cannot be read as a number.
            int options = XmlUtils.GetChildNodeInt(root, "Options", 0);
            string tag = XmlUtils.GetChildNodeText(root, "Tag");
            string cloneStr = XmlUtils.GetChildNodeText(root, "Clone");
            string guid = XmlUtils.GetChildNodeText(root, "Guid");
            // A missing or empty Guid gets a newly generated value, so each load of such XML
            // produces a different Guid.
            if (string.IsNullOrEmpty(guid))
            {
                guid = System.Guid.NewGuid().ToString();
            }
            rule.Name = name;
            rule.Description = description;
            rule.FeatureTypeId = featureType;
            rule.Options = (AFPCreateFeatureOptions)options;
            // An empty saved Tag replaces the rule's Tag rather than keeping the current one.
            rule.Tag = tag;
            // The comparison ignores letter case: "TRUE" and "true" both set IsClone.
            rule.IsClone = cloneStr.ToLower() == "true";
            rule.Guid = guid;
            // Called after the shared fields are assigned, reading the elements SaveToXml added.
            rule.LoadFromXml(root);

            // Loaded rules are always left editable, since this flag is not saved.
            rule.IsReadOnly = false;
        }

        public override Color BackColor
        {
            // Fixed color that sets this action type apart from the others.
            get { return Color.FromArgb(0, 79, 131); }
        }
    }
}
