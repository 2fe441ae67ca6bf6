/*
 * Describes and stores the AFP task's saved properties: the version date, input selection,
 * selection type, historic-data flag, embedded rules, rule set file and selected rule ids. The
 * static property definitions are gathered into one task type definition by SetupDefinition, which
 * the constructor passes to the base class. Each typed property maps one definition onto the base
 * class's typed getters and setters and supplies a default when nothing is stored. Rule set paths
 * are encoded relative to a model when stored and decoded against it when read back.
 */
using System;
using System.Collections.Generic;
using Cyvovo.Core.QuadriModel;
using AFP = Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    ///////////////////////////////////////////////////////////////////////////
    public class AFPTaskSerializer : TaskSerializerBase
    {
        /// <summary>
        /// Tag of the task type, used as the definition's identifier in SetupDefinition.
        /// </summary>
        public const string TAG = "AFPTask";

        /// <summary>
        /// Static field initializers have run before any instance constructor, so every definition
        /// SetupDefinition lists is already built.
        /// </summary>
        public AFPTaskSerializer()
            : base(SetupDefinition())
        {
        }

        protected override TaskTypeDefinition InitializeDefinition()
        {
            // The definition is supplied through the constructor, so this override only throws
            // InvalidOperationException.
            throw new InvalidOperationException("InitializeDefinition should not be called on this class.");
        }

        protected static readonly TaskPropertyDefinition VersionDatePropDef = new TaskPropertyDefinition(
            "VERSIONDATE",
            Cyvovo.Beldalio.Core.AFP.Properties.Resources.NETWORK_VERSIONDATE_PROPERTY_CAPTION,
            Cyvovo.Beldalio.Core.AFP.Properties.Resources.NETWORK_VERSIONDATE_PROPERTY_DESCRIPTION,
            TaskPropertyType.DateTimeProperty);

        protected static readonly TaskPropertyDefinition m_InputSelection = new TaskPropertyDefinition(
            "INPUTSELECTION",
            Resources.AFP_InputSelection,
            Resources.AFP_InputSelection,
            TaskPropertyType.SelectionProperty);

        public QuadriSelection InputSelection
        {
            get { return GetSelection(m_InputSelection); }
            set { SetSelection(m_InputSelection, value); }
        }
        ///////////////////////////////////

        public QuadriDateTime VersionDate
        {
            // A missing date falls back to 0 for the QuadriDateTime constructor.
            get { return new QuadriDateTime(GetDateProperty(VersionDatePropDef) ?? 0, 0); }
            // Only value.Date is stored.
            set { SetDateProperty(VersionDatePropDef, value.Date); }
        }

        protected static readonly TaskPropertyDefinition m_SelType = new TaskPropertyDefinition(
            "SELECTION_TYPE",
            Resources.AFP_SelectionType,
            Resources.AFP_SelectionType,
            TaskPropertyType.EnumProperty);

        public AFP.AFPGraphicRuleSettings.SelectionType SelType
        {
            get
            {
                // Stored as an integer; the cast below does not check that it names a defined enum
                // member.
                int? i = GetIntegerProperty(m_SelType);
                if (!i.HasValue)
                {
                    // With nothing stored the selection covers all data in the model.
                    return AFP.AFPGraphicRuleSettings.SelectionType.AllDataInTheModel;
                }
                return (AFP.AFPGraphicRuleSettings.SelectionType)i.Value;
            }
            set { SetIntegerProperty(m_SelType, (int)value); }
        }

        protected static readonly TaskPropertyDefinition m_SkipHistoricData = new TaskPropertyDefinition(
            "SKIP_HISTORIC_DATA",
            Resources.AFP_SkipHistoricData,
            Resources.AFP_SkipHistoricData,
            TaskPropertyType.BooleanProperty);

        public bool SkipHistoricData
        {
            get
            {
                bool? b = GetBooleanProperty(m_SkipHistoricData);
                if (!b.HasValue)
                {
                    // Defaults to true when no value is stored, so historic data is skipped unless
                    // explicitly turned off.
                    return true;
                }
                return b.Value;
            }
            set { SetBooleanProperty(m_SkipHistoricData, value); }
        }

        protected static readonly TaskPropertyDefinition m_EmbededRules = new TaskPropertyDefinition(
            "EMBEDED_RULES",
            Resources.AFP_Rules,
            Resources.AFP_RuleDesc,
            TaskPropertyType.StringProperty);

        public string EmbededRules
        {
            get { return GetStringProperty(m_EmbededRules); }
            set { SetStringProperty(m_EmbededRules, value); }
        }


        protected static readonly TaskPropertyDefinition m_RuleSetName = new TaskPropertyDefinition(
            "RULE_SETFILENAME",
            Resources.AFP_RuleSetFileName,
            Resources.AFP_RuleSetFileDesc,
            TaskPropertyType.StringProperty);

        public string GetRuleSetFullPath(Cyvovo.Beldalio.Core.QuadriModel model)
        {
            var fileRoot = GetStringProperty(m_RuleSetName);
            // A null or empty stored name counts as no rule set file, which makes callers fall
            // back to embedded rules.
            if (string.IsNullOrEmpty(fileRoot))
            {
                return null;
            }
            return AFP.Graphic.AFPFileGraphRuleSet.DecodeFileName(fileRoot, model);
        }

        public void SetRuleSetFullPath(string fullPath, Cyvovo.Beldalio.Core.QuadriModel model)
        {
            // Passing null stores null, clearing any earlier path; otherwise the path is encoded
            // against the model before being stored.
            var encoded = fullPath == null ? null : AFP.Graphic.AFPFileGraphRuleSet.EncodeFileName(fullPath, model);
            SetStringProperty(m_RuleSetName, encoded);
        }

        protected static readonly TaskPropertyDefinition m_SelectedRuleNames = new TaskPropertyDefinition(
            "SELECTED_RULE_NAMES",
            Resources.AFP_SelectedRuleNameName,
            Resources.AFP_SelectedRuleNameDesc,
            TaskPropertyType.StringListProperty);

        /// <summary>
        /// The id list is kept under the key "SELECTED_RULE_NAMES".
        /// </summary>
        public List<String> SelectedRuleIds
        {
            get { return GetStringListProperty(m_SelectedRuleNames); }
            set { SetStringListProperty(m_SelectedRuleNames, value); }
        }
        ///////////////////////////////////

        private static TaskTypeDefinition SetupDefinition()
        {
            // The array holds all seven property definitions declared above; the null argument is
            // passed through unchanged.
            var def = new TaskTypeDefinition(
                AFPTaskSerializer.TAG,
                Resources.AFPTaskSerializer_NAME,
                Resources.AFPTaskSerializer_DESCRIPTION,
                null,
                Resources.Automation_svg,
                new[]
                {
                    VersionDatePropDef,
                    m_InputSelection,
                    m_SelType,
                    m_SkipHistoricData,
                    m_EmbededRules,
                    m_RuleSetName,
                    m_SelectedRuleNames,
                });

            return def;
        }
    }
}
