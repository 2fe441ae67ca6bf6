/*
 * Defines the graph-editor actions that each wrap one AFP rule object, held in the inherited
 * m_afpRule field and exposed through a typed Rule property. The "where" actions derive from
 * AFPWhereAction and the "what" actions from AFPWhatAction. InitAction builds a default rule,
 * usually with a localized name and description, only when no rule is present yet, and Clone hands
 * back a fresh default action instead of a copy. Classes that override SaveRule and LoadRule turn
 * the rule into one XML element with fixed child elements followed by the rule's own SaveToXml
 * content, and read the same names back into the existing rule. ShowSettings opens a modal editor
 * on the rule and raises the property-changed notifier only when the dialog ends with OK.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using log4net;
using Cyvovo.Beldalio.Core.UI.SystemEditor;
using Cyvovo.Beldalio.Core.AFP.PublicInterface;
using Cyvovo.Beldalio.Delivery;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    #region AFPCopyValueFromMotherAction
    /// <summary>
    /// A what-action holding an AFPCopyValueFromMother rule; it overrides neither SaveRule nor
    /// LoadRule, so persisting the rule is whatever AFPWhatAction does by default.
    /// </summary>
    [Serializable]
    public class AFPCopyValueFromMotherAction : AFPWhatAction
    {
        public AFPCopyValueFromMotherAction()
        {
        }

        /// <summary>
        /// Forwards to the base serialization constructor so the formatter can rebuild the action;
        /// this class declares no fields of its own to restore.
        /// </summary>
        public AFPCopyValueFromMotherAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Browsable(false) hides Rule from property-grid style browsers; the getter is a plain
        /// cast, so it yields null while m_afpRule is null and throws InvalidCastException if
        /// another rule type is stored there.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public AFPCopyValueFromMother Rule
        {
            get { return (AFPCopyValueFromMother)m_afpRule; }
        }

        /// <summary>
        /// Returns a new default action rather than a copy, so this instance's rule and any
        /// settings edited on it are not carried over.
        /// </summary>
        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPCopyValueFromMotherAction();
        }

        /// <summary>
        /// FromArgb with three components sets alpha to 255, so every action colour in this file is
        /// fully opaque.
        /// </summary>
        public override Color BackColor
        {
            get { return Color.FromArgb(128, 154, 217); }
        }

        /// <summary>
        /// The null check keeps any rule already assigned to m_afpRule; only a missing rule is
        /// replaced with a new one named and described from the resource strings.
        /// </summary>
        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPCopyValueFromMother()
                {
                    Name = AFP.Properties.Resources.GAFP_AFPCopyValueFromMother,
                    Description = AFP.Properties.Resources.GAFP_AFPCopyValueFromMother_Desc
                };
            }
        }

        /// <summary>
        /// The editor receives this.Rule itself; only DialogResult.OK triggers
        /// NotifyPropertiesChanged, so Cancel or closing the dialog raises no change notification.
        /// </summary>
        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPCopyValueFromMotherEditor frm = new AFPCopyValueFromMotherEditor(model, this.Rule);

            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }
    }
    #endregion
    #region AFPCreateExtentByPolygonAction

    /// <summary>
    /// A where-action for an AFPCreateExtentByPolygon rule; it shares the rule type and editor with
    /// AFPCreateExtentByPolygonActionForWhat and differs only in base class, colour and the flag
    /// passed to the editor.
    /// </summary>
    [Serializable]
    public class AFPCreateExtentByPolygonAction : AFPWhereAction
    {
        public AFPCreateExtentByPolygonAction()
        {
        }

        public AFPCreateExtentByPolygonAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPCreateExtentByPolygonAction();
        }

        /// <summary>
        /// Unlike most InitAction overrides here, no Name or Description is set from resources, so
        /// the rule keeps whatever defaults its own constructor gives.
        /// </summary>
        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPCreateExtentByPolygon();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public AFPCreateExtentByPolygon Rule
        {
            get { return (AFPCreateExtentByPolygon)m_afpRule; }
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            // Passes false as the third editor argument; the what-variant below opens the same
            // editor with true.
            AFPCreateExtentByPolygonEditor frm = new AFPCreateExtentByPolygonEditor(Rule, model, false);
            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }

        /// <summary>
        /// Shares this orange fill (251, 173, 38) with the InnkjøringForbudt and
        /// TillattKjoreretning actions.
        /// </summary>
        public override Color BackColor
        {
            get { return Color.FromArgb(251, 173, 38); }
        }
    }
    #endregion
    #region AFPCreateExtentByPolygonActionForWhat

    /// <summary>
    /// The what-action twin of AFPCreateExtentByPolygonAction, building the same rule type without
    /// resource name or description.
    /// </summary>
    [Serializable]
    public class AFPCreateExtentByPolygonActionForWhat : AFPWhatAction
    {
        public AFPCreateExtentByPolygonActionForWhat()
        {
        }

        public AFPCreateExtentByPolygonActionForWhat(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPCreateExtentByPolygonActionForWhat();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPCreateExtentByPolygon();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public AFPCreateExtentByPolygon Rule
        {
            get { return (AFPCreateExtentByPolygon)m_afpRule; }
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            // true here is the only difference from the where-variant's call to the same editor.
            AFPCreateExtentByPolygonEditor frm = new AFPCreateExtentByPolygonEditor(Rule, model, true);

            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(151, 243, 38); }
        }
    }

    #endregion

    #region AFPFunksjonellVegklasseAutoCreateAction

    /// <summary>
    /// A where-action around a generic AFPCreateFeatureRule preset with a fixed tag and feature
    /// type id; the Gate, InnkjøringForbudt and TillattKjoreretning actions below follow the same
    /// shape with their own constant, tag, resources and colour, and none of the four overrides
    /// Clone to copy its rule.
    /// </summary>
    [Serializable]
    public class AFPFunksjonellVegklasseAutoCreateAction : AFPWhereAction
    {
        /// <summary>
        /// Given to the rule only when InitAction creates it; LoadRule later overwrites
        /// FeatureTypeId with whatever the XML holds.
        /// </summary>
        const int m_FunksjonellVegklasseFTID = 821;

        public AFPFunksjonellVegklasseAutoCreateAction()
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPCreateFeatureRule Rule
        {
            get { return (AFPCreateFeatureRule)m_afpRule; }
        }

        /// <summary>
        /// Passes through to Rule.Tag, so reading it before any rule is assigned throws
        /// NullReferenceException.
        /// </summary>
        public string Tag
        {
            get { return Rule.Tag; }
        }

        public AFPFunksjonellVegklasseAutoCreateAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPFunksjonellVegklasseAutoCreateAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                // The Tag literal is assigned here once; LoadRule keeps it whenever the stored XML
                // has no Tag text.
                this.m_afpRule = new AFPCreateFeatureRule()
                {
                    Name = AFP.Properties.Resources.AFP_FunksjonellVegklasseAutoCreateRuleName,
                    Tag = "FunksjonellVegklasseAutoCreateRule",
                    FeatureTypeId = m_FunksjonellVegklasseFTID,
                    Description = AFP.Properties.Resources.GAFP_FunksjonellVegklasseAutoCreateRule_Desc
                };
            }
        }

        /// <summary>
        /// Writes the parsed values onto the existing Rule instead of creating one, so m_afpRule
        /// must already hold an AFPCreateFeatureRule or the first assignment throws. The root
        /// element's name is not checked.
        /// </summary>
        protected override void LoadRule(string xml)
        {
            AFPCreateFeatureRule rule = Rule;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlElement node = doc.DocumentElement;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            // FeatureType and Options are read with 0 as the default argument, and both results
            // are applied unconditionally below, replacing the constant set in InitAction.
            int featureType = XmlUtils.GetChildNodeInt(node, "FeatureType", 0);
            int options = XmlUtils.GetChildNodeInt(node, "Options", 0);
            string cloneRule = XmlUtils.GetChildNodeText(node, "Clone");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");
            string tag = XmlUtils.GetChildNodeText(node, "Tag");

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            rule.FeatureTypeId = featureType;
            // SaveRule stores Options as its integer value; the enum cast accepts any int, so a
            // stored 5 becomes (AFPCreateFeatureOptions)5 even if no single member has that value.
            rule.Options = (AFPCreateFeatureOptions)options;
            // Only text equal to "true" ignoring case sets IsClone: "True" or "TRUE" give true,
            // while "1" or "yes" give false.
            rule.IsClone = cloneRule.ToLower() == "true" ? true : false;
            // The Guid is copied as read, with no generated fallback, unlike the map and
            // historical actions.
            rule.Guid = guid;

            // An empty or missing Tag element leaves the preset tag from InitAction in place.
            if (!string.IsNullOrEmpty(tag))
                rule.Tag = tag;

            // LoadFromXml gets the same root element after the common fields are set, so it reads
            // the content the rule's SaveToXml appended.
            rule.LoadFromXml(node);
            // Set after loading, so a loaded create-feature rule always ends up read-only, whereas
            // the map and historical actions set IsReadOnly to false before loading.
            rule.IsReadOnly = true;
        }

        /// <summary>
        /// doc only serves as the owner document: elem is never appended to it, and OuterXml
        /// serializes the element alone. Child names mirror LoadRule, and Clone is written as
        /// lowercase "true" or "false" so it passes LoadRule's comparison.
        /// </summary>
        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement elem = doc.CreateElement("CreateFeatureRule");
            AFPCreateFeatureRule rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "FeatureType", rule.FeatureTypeId.ToString());
            XmlUtils.AddElementTo(elem, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(elem, "Tag", rule.Tag);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);
            XmlUtils.AddElementTo(elem, "Clone", rule.IsClone ? "true" : "false");

            // The rule's own content goes after the seven common children inside the same element.
            m_afpRule.SaveToXml(elem);

            return elem.OuterXml;
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(33, 124, 187); }
        }
    }
    #endregion

    #region AFPGateAutoCreateAction

    /// <summary>
    /// Same preset pattern as the FunksjonellVegklasse action, using m_GateFTID and the
    /// "GateAutoCreateRule" tag.
    /// </summary>
    [Serializable]
    public class AFPGateAutoCreateAction : AFPWhereAction
    {
        /// <summary>
        /// Feature type id used only for the rule InitAction creates; stored XML replaces it on
        /// load.
        /// </summary>
        const int m_GateFTID = 538;

        public AFPGateAutoCreateAction()
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPCreateFeatureRule Rule
        {
            get { return (AFPCreateFeatureRule)m_afpRule; }
        }

        public string Tag
        {
            get { return Rule.Tag; }
        }

        public AFPGateAutoCreateAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPGateAutoCreateAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPCreateFeatureRule()
                {
                    Name = AFP.Properties.Resources.GAFP_AutoCreateGate,
                    Tag = "GateAutoCreateRule",
                    FeatureTypeId = m_GateFTID,
                    Description = AFP.Properties.Resources.GAFP_GateAutoCreateRule_Desc
                };
            }
        }

        /// <summary>
        /// Same parse as the FunksjonellVegklasse LoadRule: common fields first, Tag only when
        /// non-empty, then LoadFromXml, then read-only.
        /// </summary>
        protected override void LoadRule(string xml)
        {
            AFPCreateFeatureRule rule = Rule;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlElement node = doc.DocumentElement;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            int featureType = XmlUtils.GetChildNodeInt(node, "FeatureType", 0);
            int options = XmlUtils.GetChildNodeInt(node, "Options", 0);
            string cloneRule = XmlUtils.GetChildNodeText(node, "Clone");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");
            string tag = XmlUtils.GetChildNodeText(node, "Tag");

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            rule.FeatureTypeId = featureType;
            rule.Options = (AFPCreateFeatureOptions)options;
            // A missing "true" value leaves IsClone false.
            rule.IsClone = cloneRule.ToLower() == "true" ? true : false;
            rule.Guid = guid;

            if (!string.IsNullOrEmpty(tag))
                rule.Tag = tag;

            rule.LoadFromXml(node);
            // Applied last, after LoadFromXml, so anything that loading does runs while the rule
            // is still writable.
            rule.IsReadOnly = true;
        }

        /// <summary>
        /// Writes the same "CreateFeatureRule" layout as the other create-feature actions, so their
        /// saved XML is interchangeable apart from the values.
        /// </summary>
        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement elem = doc.CreateElement("CreateFeatureRule");
            AFPCreateFeatureRule rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "FeatureType", rule.FeatureTypeId.ToString());
            XmlUtils.AddElementTo(elem, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(elem, "Tag", rule.Tag);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);
            XmlUtils.AddElementTo(elem, "Clone", rule.IsClone ? "true" : "false");

            m_afpRule.SaveToXml(elem);

            return elem.OuterXml;
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(78, 166, 70); }
        }
    }
    #endregion

    #region AFPInnkjøringForbudtAutoMakeAction

    /// <summary>
    /// Same preset pattern again, with m_InnkjøringForbudtFTID and the
    /// "InnkjøringForbudtAutoMakeRule" tag.
    /// </summary>
    [Serializable]
    public class AFPInnkjøringForbudtAutoMakeAction : AFPWhereAction
    {
        const int m_InnkjøringForbudtFTID = 606;

        public AFPInnkjøringForbudtAutoMakeAction()
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPCreateFeatureRule Rule
        {
            get { return (AFPCreateFeatureRule)m_afpRule; }
        }

        public string Tag
        {
            get { return Rule.Tag; }
        }

        public AFPInnkjøringForbudtAutoMakeAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPInnkjøringForbudtAutoMakeAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPCreateFeatureRule()
                {
                    Name = AFP.Properties.Resources.GAFP_InnkjøringForbudtAutoMakeRule,
                    Tag = "InnkjøringForbudtAutoMakeRule",
                    FeatureTypeId = m_InnkjøringForbudtFTID,
                    Description = AFP.Properties.Resources.GAFP_InnkjøringForbudtAutoMakeRule_Desc
                };
            }
        }

        /// <summary>
        /// Relies on InitAction having created the rule, as in the other create-feature actions.
        /// </summary>
        protected override void LoadRule(string xml)
        {
            AFPCreateFeatureRule rule = Rule;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlElement node = doc.DocumentElement;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            int featureType = XmlUtils.GetChildNodeInt(node, "FeatureType", 0);
            int options = XmlUtils.GetChildNodeInt(node, "Options", 0);
            string cloneRule = XmlUtils.GetChildNodeText(node, "Clone");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");
            string tag = XmlUtils.GetChildNodeText(node, "Tag");

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            rule.FeatureTypeId = featureType;
            rule.Options = (AFPCreateFeatureOptions)options;
            rule.IsClone = cloneRule.ToLower() == "true" ? true : false;
            rule.Guid = guid;

            // Keeps the preset tag when the XML tag text is empty.
            if (!string.IsNullOrEmpty(tag))
                rule.Tag = tag;
            
            rule.LoadFromXml(node);
            rule.IsReadOnly = true;
        }

        /// <summary>
        /// Options is written as ((int)rule.Options).ToString(), the form LoadRule reads back with
        /// GetChildNodeInt.
        /// </summary>
        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement elem = doc.CreateElement("CreateFeatureRule");
            AFPCreateFeatureRule rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "FeatureType", rule.FeatureTypeId.ToString());
            XmlUtils.AddElementTo(elem, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(elem, "Tag", rule.Tag);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);
            XmlUtils.AddElementTo(elem, "Clone", rule.IsClone ? "true" : "false");

            m_afpRule.SaveToXml(elem);

            return elem.OuterXml;
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(251, 173, 38); }
        }
    }
    #endregion

    #region AFPMapAttributesAction

    /// <summary>
    /// A what-action for an AFPMapAttributes rule whose XML carries only Name, Description and Guid
    /// as common children, with no Tag.
    /// </summary>
    [Serializable]
    public class AFPMapAttributesAction : AFPWhatAction
    {
        public AFPMapAttributesAction()
        {
        }

        public AFPMapAttributesAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPMapAttributesAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPMapAttributes()
                {
                    Name = AFP.Properties.Resources.GAFP_MapAttributes,
                    Description = AFP.Properties.Resources.GAFP_MapAttributes_Desc
                };
            }
        }

        /// <summary>
        /// Builds an "AFPMapAttributes" element detached from doc, adds the three common children,
        /// then lets the rule append its own content.
        /// </summary>
        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement elem = doc.CreateElement("AFPMapAttributes");
            AFPMapAttributes rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);

            rule.SaveToXml(elem);

            return elem.OuterXml;
        }

        /// <summary>
        /// Unlike the create-feature actions, the loaded rule is left editable and always receives
        /// a non-empty Guid.
        /// </summary>
        protected override void LoadRule(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            XmlElement node = doc.DocumentElement;

            AFPMapAttributes rule = Rule;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");

            // An empty or missing Guid gets a fresh value from Guid.NewGuid in its default
            // 36-character hyphenated form, so each load of such XML yields a different id until
            // the rule is saved again.
            if (string.IsNullOrEmpty(guid))
            {
                guid = System.Guid.NewGuid().ToString();
            }

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            rule.Guid = guid;
            // Cleared before LoadFromXml, so the rule is writable while its own content loads.
            rule.IsReadOnly = false;

            rule.LoadFromXml(node);
        }

        [System.ComponentModel.Browsable(false)]
        public AFPMapAttributes Rule
        {
            get { return (AFPMapAttributes)this.m_afpRule; }
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPMapAttributesEditor frm = new AFPMapAttributesEditor(Rule, model);

            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(180, 78, 42); }
        }
    }
    #endregion

    #region AFPMapFeaturetypeToAttributeAction

    /// <summary>
    /// A what-action for an AFPMapFeaturetypeToAttributeRule; its XML adds Tag to the common Name,
    /// Description and Guid children.
    /// </summary>
    [Serializable]
    public class AFPMapFeaturetypeToAttributeAction : AFPWhatAction
    {
        public AFPMapFeaturetypeToAttributeAction()
        {
        }

        public AFPMapFeaturetypeToAttributeAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPMapFeaturetypeToAttributeRule Rule
        {
            get { return (AFPMapFeaturetypeToAttributeRule)m_afpRule; }
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPMapFeaturetypeToAttributeAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPMapFeaturetypeToAttributeRule()
                {
                    Name = AFP.Properties.Resources.GAFP_MapFeatureTypeToAttribute,
                    Description = AFP.Properties.Resources.GAFP_MapFeatureTypeToAttribute_Desc
                };
            }
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            // LoadRule reads DocumentElement without checking its name, so this root name plays no
            // part in loading.
            XmlElement elem = doc.CreateElement("AFPMapFeaturetypeToAttributeRule");
            AFPMapFeaturetypeToAttributeRule rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "Tag", rule.Tag);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);

            rule.SaveToXml(elem);

            return elem.OuterXml;
        }

        protected override void LoadRule(string xml)
        {
            AFPMapFeaturetypeToAttributeRule rule = Rule;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlElement node = doc.DocumentElement;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            string tag = XmlUtils.GetChildNodeText(node, "Tag");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");

            //Are we loading an exisiting one, without a Rule GUID
            if (string.IsNullOrEmpty(guid))
            {
                guid = System.Guid.NewGuid().ToString();
            }

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            // Assigned even when empty, unlike the create-feature actions, which keep their preset
            // tag.
            rule.Tag = tag;
            rule.Guid = guid;
            rule.IsReadOnly = false;

            rule.LoadFromXml(node);
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            // The editor gets the model first and the rule second, the order this editor's
            // constructor takes.
            AFPMapFeaturetypeToAttributeEditor frm = new AFPMapFeaturetypeToAttributeEditor(model, Rule);

            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(0, 154, 217); }
        }
    }
    #endregion

    #region AFPSetFeatureHistoricalAction

    /// <summary>
    /// A what-action for an AFPSetFeatureHistoricalRule; stored FeatureType maps to
    /// TargetFeatureTypeId and Query to QueryString. It does not override BackColor.
    /// </summary>
    [Serializable]
    public class AFPSetFeatureHistoricalAction : AFPWhatAction
    {
        public AFPSetFeatureHistoricalAction()
        {
        }

        public AFPSetFeatureHistoricalAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPSetFeatureHistoricalRule Rule
        {
            get { return (AFPSetFeatureHistoricalRule)m_afpRule; }
        }

        /// <summary>
        /// Unlike the Tag pass-through properties on the create-feature actions, this one is hidden
        /// from property browsers.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Tag
        {
            get { return Rule.Tag; }
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPSetFeatureHistoricalAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPSetFeatureHistoricalRule()
                {
                    Name = AFP.Properties.Resources.GAFP_SetFeatureHistoricalRule,
                    Description = AFP.Properties.Resources.GAFP_SetFeatureHistoricalRule_Desc
                };
            }
        }

        protected override void LoadRule(string xml)
        {
            AFPSetFeatureHistoricalRule rule = Rule;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlElement node = doc.DocumentElement;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            // Read with 0 as the default and applied to TargetFeatureTypeId unconditionally below.
            int featureType = XmlUtils.GetChildNodeInt(node, "FeatureType", 0);

            string writeQuery = XmlUtils.GetChildNodeText(node, "Query");
            string tag = XmlUtils.GetChildNodeText(node, "Tag");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");

            //Are we loading an exisiting one, without a Rule GUID
            if (string.IsNullOrEmpty(guid))
            {
                guid = System.Guid.NewGuid().ToString();
            }

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            // The query text goes in unchanged, and an absent Query element gives whatever
            // GetChildNodeText returns for a missing child.
            rule.QueryString = writeQuery;
            rule.TargetFeatureTypeId = featureType;
            rule.Tag = tag;
            rule.Guid = guid;
            // Cleared before LoadFromXml, as in the map actions.
            rule.IsReadOnly = false;

            rule.LoadFromXml(node);
        }

        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            // The root name differs from the class name, but LoadRule never inspects it.
            XmlElement elem = doc.CreateElement("SetValueOnAttributeRule");
            AFPSetFeatureHistoricalRule rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "FeatureType", rule.TargetFeatureTypeId.ToString());

            XmlUtils.AddElementTo(elem, "Query", rule.QueryString);
            XmlUtils.AddElementTo(elem, "Tag", rule.Tag);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);

            rule.SaveToXml(elem);

            return elem.OuterXml;
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            AFPSetFeatureHistoricalRuleEditor frm = new AFPSetFeatureHistoricalRuleEditor(model, Rule);

            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }
    }
    #endregion

    #region AFPTillattKjoreretningAutoMakeAction

    /// <summary>
    /// Same preset pattern with m_TillattKjøreretningFTID; its tag literal is spelled with "ø"
    /// while the class name uses "o".
    /// </summary>
    [Serializable]
    public class AFPTillattKjoreretningAutoMakeAction : AFPWhereAction
    {
        const int m_TillattKjøreretningFTID = 977;

        public AFPTillattKjoreretningAutoMakeAction()
        {
        }

        [System.ComponentModel.Browsable(false)]
        public AFPCreateFeatureRule Rule
        {
            get { return (AFPCreateFeatureRule)m_afpRule; }
        }

        public string Tag
        {
            get { return Rule.Tag; }
        }

        public AFPTillattKjoreretningAutoMakeAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPTillattKjoreretningAutoMakeAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPCreateFeatureRule()
                {
                    Name = AFP.Properties.Resources.GAFP_TillattKjøreretningAutoMakeRule,
                    Tag = "TillattKjøreretningAutoMakeRule",
                    FeatureTypeId = m_TillattKjøreretningFTID,
                    Description = AFP.Properties.Resources.GAFP_TillattKjøreretningAutoMakeRule_Desc
                };
            }
        }

        /// <summary>
        /// Parsing and field order match the other create-feature LoadRule overrides.
        /// </summary>
        protected override void LoadRule(string xml)
        {
            AFPCreateFeatureRule rule = Rule;

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);

            XmlElement node = doc.DocumentElement;

            string ruleName = XmlUtils.GetChildNodeText(node, "Name");
            string ruleDescription = XmlUtils.GetChildNodeText(node, "Description");
            int featureType = XmlUtils.GetChildNodeInt(node, "FeatureType", 0);
            int options = XmlUtils.GetChildNodeInt(node, "Options", 0);
            string cloneRule = XmlUtils.GetChildNodeText(node, "Clone");
            string guid = XmlUtils.GetChildNodeText(node, "Guid");
            string tag = XmlUtils.GetChildNodeText(node, "Tag");

            rule.Name = ruleName;
            rule.Description = ruleDescription;
            rule.FeatureTypeId = featureType;
            rule.Options = (AFPCreateFeatureOptions)options;
            rule.IsClone = cloneRule.ToLower() == "true" ? true : false;
            rule.Guid = guid;

            if (!string.IsNullOrEmpty(tag))
                rule.Tag = tag;
            
            rule.LoadFromXml(node);
            rule.IsReadOnly = true;
        }

        /// <summary>
        /// Serializes the same seven common children before the rule's own content.
        /// </summary>
        protected override string SaveRule()
        {
            XmlDocument doc = new XmlDocument();

            XmlElement elem = doc.CreateElement("CreateFeatureRule");
            AFPCreateFeatureRule rule = Rule;

            XmlUtils.AddElementTo(elem, "Name", rule.Name);
            XmlUtils.AddElementTo(elem, "Description", rule.Description);
            XmlUtils.AddElementTo(elem, "FeatureType", rule.FeatureTypeId.ToString());
            XmlUtils.AddElementTo(elem, "Options", ((int)rule.Options).ToString());
            XmlUtils.AddElementTo(elem, "Tag", rule.Tag);
            XmlUtils.AddElementTo(elem, "Guid", rule.Guid);
            XmlUtils.AddElementTo(elem, "Clone", rule.IsClone ? "true" : "false");

            m_afpRule.SaveToXml(elem);

            return elem.OuterXml;
        }

        public override Color BackColor
        {
            get { return Color.FromArgb(251, 173, 38); }
        }
    }
    #endregion

    #region AFPValidExtentRuleAction

    /// <summary>
    /// A where-action for an AFPValidExtentRule built with no resource name or description and no
    /// SaveRule or LoadRule override, like AFPCreateExtentByPolygonAction.
    /// </summary>
    [Serializable]
    public class AFPValidExtentRuleAction : AFPWhereAction
    {
        public AFPValidExtentRuleAction()
        {
        }

        public AFPValidExtentRuleAction(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes.ExternalActionShape.Action Clone()
        {
            return new AFPValidExtentRuleAction();
        }

        protected override void InitAction()
        {
            if (this.m_afpRule == null)
            {
                this.m_afpRule = new AFPValidExtentRule();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public AFPValidExtentRule Rule
        {
            get { return (AFPValidExtentRule)m_afpRule; }
        }

        public override void ShowSettings(Control parent, QuadriModel model)
        {
            // NotifyPropertiesChanged fires only on OK.
            AFPValidExtentRuleEditor frm = new AFPValidExtentRuleEditor(Rule, model);
            if (frm.ShowDialog(parent) == DialogResult.OK)
                this.m_propChangedNotifier.NotifyPropertiesChanged();
        }

        public override System.Drawing.Color BackColor
        {
            get { return Color.FromArgb(218, 133, 44); }
        }
    }
    #endregion
}
