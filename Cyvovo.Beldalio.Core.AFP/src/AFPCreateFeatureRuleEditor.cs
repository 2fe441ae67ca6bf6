using System;
using System.Linq;
using System.Windows.Forms;

using log4net;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// The AFP create feature rule editor
    /// </summary>
    internal class AFPCreateFeatureRuleEditor : Cyvovo.Core.UI.TaskSettingDialogBase
    {
        /// <summary>
        /// Gets or sets the feature rule.
        /// </summary>
        /// <value>The feature rule.</value>
        private AFPCreateFeatureRule FeatureRule { get; set; }

        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>The model.</value>
        private Cyvovo.Beldalio.Core.QuadriModel Model { get; set; }

        /// <summary>
        /// The feature type page.
        /// </summary>
        private AFPCreateFeatureRuleFeatureTypePage m_FeatureTypePage = null;
        /// <summary>
        /// The rule type page.
        /// </summary>
        private AFPCreateFeatureRuleTypePage m_RuleTypePage = null;
        /// <summary>
        /// The rule condition page.
        /// </summary>
        private AFPCreateFeatureRuleConditionPage m_RuleConditionPage = null;
        private AFPCreateFeatureRuleSpecialAttributeConditionPage m_AttributeConditionPage = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="AFPCreateFeatureRuleEditor"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="featureRule">The feature rule.</param>
        public AFPCreateFeatureRuleEditor(Cyvovo.Beldalio.Core.QuadriModel model, AFPCreateFeatureRule featureRule)
        {
            this.Model = model;
            this.FeatureRule = featureRule;

            // settings
            this.Text = Properties.Resources.AFPUI_EditorTitle;
            this.m_buttonSavetoTask.Text = Properties.Resources.AFPUI_SaveButtonText;
            // A read-only rule can still be opened and browsed, but its save button is disabled.
            this.m_buttonSavetoTask.Enabled = !featureRule.IsReadOnly;

            // Create rule name page!
            Cyvovo.Core.UI.TaskSettingButton ruleNameButton = new Cyvovo.Core.UI.TaskSettingButton(Properties.Resources.AFPUI_RuleName);
            ruleNameButton.Visible = true;

            // Create feature type page!
            Cyvovo.Core.UI.TaskSettingButton m_FeatureTypeButton = new Cyvovo.Core.UI.TaskSettingButton(Properties.Resources.AFPUI_FeatureType);
            m_FeatureTypeButton.Visible = true;
            m_FeatureTypeButton.Click += new EventHandler(FeatureTypeButton_Click);
            this.m_FeatureTypePage = new AFPCreateFeatureRuleFeatureTypePage(this.Model, FeatureRule, featureRule.FeatureTypeId, true, true);
            this.m_FeatureTypePage.Dock = DockStyle.Fill;
            TaskSettingButtons.Add(m_FeatureTypeButton);
            TaskSettingPages.Add(this.CreatePage(m_FeatureTypeButton, Properties.Resources.AFPUI_FeatureType, m_FeatureTypePage));

            // Create rule type page!
            Cyvovo.Core.UI.TaskSettingButton m_RuleTypeButton = new Cyvovo.Core.UI.TaskSettingButton(Properties.Resources.AFPUI_RuleType);
            m_RuleTypeButton.Visible = true;
            m_RuleTypeButton.Click += new EventHandler(RuleTypeTypeButton_Click);
            this.m_RuleTypePage = new AFPCreateFeatureRuleTypePage(this.Model, featureRule);
            this.m_RuleTypePage.Dock = DockStyle.Fill;
            TaskSettingButtons.Add(m_RuleTypeButton);
            TaskSettingPages.Add(this.CreatePage(m_RuleTypeButton, Properties.Resources.AFPUI_RuleType, m_RuleTypePage));
            this.m_FeatureTypePage.OnSelectedFeatureType += this.m_RuleTypePage.UpdateFeatureType;

            // This tag comparison is case-sensitive, while the tag checks inside the block compare
            // upper-cased text.
            if (featureRule.IsClone && featureRule.Tag != "AFPSegmentationFeatureRule")
            {
                // Copied rules, other than the segmentation rule, hide the rule type page and its
                // button. The page is still created, though, because SavetoTask always validates
                // it and updates it.
                this.m_RuleTypePage.Visible = false;
                m_RuleTypeButton.Visible = false;

                // Create rule rondition page!
                Cyvovo.Core.UI.TaskSettingButton m_RuleConditionTypeButton = new Cyvovo.Core.UI.TaskSettingButton(Properties.Resources.AFPUI_RuleCondition);
                m_RuleConditionTypeButton.Visible = true;
                m_RuleConditionTypeButton.Click += new EventHandler(RuleConditionTypeButton_Click);

                // Add attributes page if featurerule is copy of road classification
                if (featureRule.Tag.ToUpper() == "FUNKSJONELLVEGKLASSEAUTOCREATERULE")
                {
                    // Only one of m_AttributeConditionPage and m_RuleConditionPage is ever
                    // created, and only for copied rules. The other stays null, which SavetoTask
                    // relies on through its null-conditional calls.
                    this.m_AttributeConditionPage = new AFPCreateFeatureRuleSpecialAttributeConditionPage(this.Model, featureRule);
                    this.m_AttributeConditionPage.Dock = DockStyle.Fill;
                    TaskSettingButtons.Add(m_RuleConditionTypeButton);
                    TaskSettingPages.Add(this.CreatePage(m_RuleConditionTypeButton, Properties.Resources.AFPUI_RuleCondition, m_AttributeConditionPage));

                }

                else
                {
                    this.m_RuleConditionPage = new AFPCreateFeatureRuleConditionPage(this.Model, featureRule);
                    this.m_RuleConditionPage.Dock = DockStyle.Fill;
                    TaskSettingButtons.Add(m_RuleConditionTypeButton);
                    TaskSettingPages.Add(this.CreatePage(m_RuleConditionTypeButton, Properties.Resources.AFPUI_RuleCondition, m_RuleConditionPage));
                }

                if (!featureRule.IsClone || featureRule.Tag.ToUpper() == "INNKJØRINGFORBUDTAUTOMAKERULE")
                {
                    this.m_RuleConditionPage.Visible = false;
                    m_RuleConditionTypeButton.Visible = false;
                }
            }



            // switch to default page
            base.SwitchToPage(0);
        }

        /// <summary>
        /// Handles the Click event of the RuleConditionTypeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RuleConditionTypeButton_Click(object sender, EventArgs e)
        {
            // When the copied rule uses the attribute condition page, m_RuleConditionPage stays
            // null, so nothing is reloaded before switching.
            m_RuleConditionPage?.LoadTab(FeatureRule);
            // Index 2 is the condition page only because it is added third, after the feature type
            // page (0) and the rule type page (1). Changing the order of the TaskSettingPages.Add
            // calls breaks this index and the ones in the other click handlers.
            base.SwitchToPage(2);
        }

        /// <summary>
        /// Handles the Click event of the RuleTypeTypeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void RuleTypeTypeButton_Click(object sender, EventArgs e)
        {
            base.SwitchToPage(1);
        }

        /// <summary>
        /// Handles the Click event of the FeatureTypeButton control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void FeatureTypeButton_Click(object sender, EventArgs e)
        {
            base.SwitchToPage(0);
        }

        /// <summary>
        /// Saves to task
        /// </summary>
        public override void SavetoTask()
        {
            // Save data from the pages into the feature rule
            if (m_FeatureTypePage.IsValid() && m_RuleTypePage.IsValid())
            {
                // For a read-only rule the pages are still validated and the dialog still closes
                // with OK, but no page data is written back into the rule.
                if (!FeatureRule.IsReadOnly)
                {
                    m_FeatureTypePage.UpdateData();
                    m_RuleTypePage.UpdateData();
                    // These pages are null for rules that are not copies, and at most one of the
                    // two is set. The null-conditional calls skip whichever page was never
                    // created.
                    m_RuleConditionPage?.UpdateData();
                    m_AttributeConditionPage?.UpdateData();

                }

                // Close the dialog
                this.DialogResult = DialogResult.OK;
                // The dialog only closes when both pages are valid. Otherwise it stays open so the
                // values can be corrected.
                base.Close();
            }
        }
    }
}
