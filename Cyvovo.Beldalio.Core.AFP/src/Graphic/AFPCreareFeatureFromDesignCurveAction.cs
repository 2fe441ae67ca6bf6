/*
 * Wraps an AFPCreareFeatureFromDesignCurveRule as a graph action shape derived from AFPWhatAction.
 * InitAction creates the rule with a resource name and description when none exists. ShowSettings
 * lets the user edit that rule through a modal editor. SaveRule and LoadRule round-trip the rule
 * as a CreateFeatureRule XML element: the shared fields are written first, the rule appends its
 * own elements to the same element, and loading reads both back from that root, so the two methods
 * must stay in step.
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
    public class AFPCreareFeatureFromDesignCurveAction : AFPWhatAction
    {
        public AFPCreareFeatureFromDesignCurveAction()
            : base()
        {
        }

        /// <summary>
        /// Deserialization constructor; it passes the serialization data straight to the base class
        /// and adds nothing of its own.
        /// </summary>
        public AFPCreareFeatureFromDesignCurveAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [Browsable(false)]
        public AFPCreareFeatureFromDesignCurveRule Rule
        {
            // Casts the shared base field, so it is null while m_afpRule is unset, and reading Tag
            // then throws a NullReferenceException.
            get { return (AFPCreareFeatureFromDesignCurveRule)m_afpRule; }
        }

        public string Tag { get { return Rule.Tag; } }

        public override Action Clone()
        {
            // Built with the parameterless constructor; nothing from this instance's rule is
            // passed to the copy.
            return new AFPCreareFeatureFromDesignCurveAction();
        }

        protected override void InitAction()
        {
            // Only creates a rule when none exists, so a rule that is already assigned is kept as
            // it is.
            if (m_afpRule == null)
            {
                m_afpRule = new AFPCreareFeatureFromDesignCurveRule()
                {
                    Name = Resources.GAFP_CreateFeatureFromDesignCurve,
                    Description = Resources.GAFP_CreateFeatureFromDesignCurve_Desc
                };
            }
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPCreareFeatureFromDesignCurveRuleEditor frm = new AFPCreareFeatureFromDesignCurveRuleEditor(model, Rule, false);
            // Only an OK result raises the property-changed notification; a cancelled dialog sends
            // none.
            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                m_propChangedNotifier.NotifyPropertiesChanged();
            }
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement result = doc.CreateElement("CreateFeatureRule");
            AFPCreareFeatureFromDesignCurveRule rule = Rule;
            XmlUtils.AddElementTo(result, "Name", rule.Name);
            XmlUtils.AddElementTo(result, "Description", rule.Description);
            XmlUtils.AddElementTo(result, "FeatureType", rule.FeatureTypeId.ToString());
            // The options enum is stored as its integer value, e.g. a value of 2 is written as "2"
            // and cast back in LoadRule.
            XmlUtils.AddElementTo(result, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(result, "Tag", rule.Tag);
            XmlUtils.AddElementTo(result, "Guid", rule.Guid);
            // Written as literal true/false; LoadRule lower-cases the text before comparing, so
            // "True" also reads back as true.
            XmlUtils.AddElementTo(result, "Clone", rule.IsClone ? "true" : "false");
            // Lets the rule add its own child elements to the same element before the element is
            // turned into a string.
            m_afpRule.SaveToXml(result);
            return result.OuterXml;
        }

        protected override void LoadRule(string xml)
        {
            AFPCreareFeatureFromDesignCurveRule rule = Rule;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement root = doc.DocumentElement;

            string name = XmlUtils.GetChildNodeText(root, "Name");
            string description = XmlUtils.GetChildNodeText(root, "Description");
            // Numeric fields are read with 0 passed as the fallback value.
            int featureType = XmlUtils.GetChildNodeInt(root, "FeatureType", 0);
            int options = XmlUtils.GetChildNodeInt(root, "Options", 0);
            string cloneStr = XmlUtils.GetChildNodeText(root, "Clone");
            string guid = XmlUtils.GetChildNodeText(root, "Guid");
            string tag = XmlUtils.GetChildNodeText(root, "Tag");

            rule.Name = name;
            rule.Description = description;
            rule.FeatureTypeId = featureType;
            rule.Options = (AFPCreateFeatureOptions)options;
            // Any text other than "true", in any letter case, gives false.
            rule.IsClone = cloneStr.ToLower() == "true";
            rule.Guid = guid;
            // An empty or null Tag leaves the rule's current Tag in place instead of clearing it.
            if (!string.IsNullOrEmpty(tag))
            {
                rule.Tag = tag;
            }
            // Runs after the shared fields are set and reads the rule-specific elements that
            // SaveToXml wrote into the same root.
            rule.LoadFromXml(root);

            // IsReadOnly is not part of the saved XML, so every loaded rule ends up editable.
            rule.IsReadOnly = false;
        }

        public override Color BackColor
        {
            // Fixed shape color; each action type in this folder returns its own.
            get { return Color.FromArgb(33, 124, 187); }
        }
    }
}
