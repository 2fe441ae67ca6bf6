/*
 * Builds a ribbon chunk with two buttons for the graph rules in the tool options' rule set: one
 * creates a rule, the other is a drop-down with one entry per rule. Creating a rule asks for a
 * name in a dialog, appends a rule to the rule set, opens the rule editor on it, and then adds its
 * drop-down entry. Clicking a drop-down entry takes the rule from that entry's Tag and opens the
 * same editor with the options' start date and current model.
 */
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public class AFPEditRulesRibbonChunk : RibbonToolOptionsControl
    {
        public AFPEditRulesRibbonChunk()
        {
            UiRibbonChunk chunk = new UiRibbonChunk(Properties.Resources.EditRuleChunk)
            {
                ItemsLayout = UiItemsLayout.Vertical
            };
            chunk.LayoutDirection = UiLayoutDirection.Horizontal;
            RibbonChunkItem = chunk;

            m_btnNewRule = new UiRibbonButton(Properties.Resources.EditRuleChunk_NewRule);
            m_btnNewRule.SvgImage = Properties.Resources.NewRule_32;
            m_btnNewRule.TextContentRelation = UiTextContentRelation.BelowImage;
            m_btnNewRule.Clicked += M_btnNewRule_Clicked;
            chunk.RibbonChunkItems.Add(m_btnNewRule);

            m_btnEditRule= new UiRibbonButton(Properties.Resources.EditRuleChunk_EditRule);
            m_btnEditRule.SvgImage = Properties.Resources.EditRule_32;
            m_btnEditRule.TextContentRelation = UiTextContentRelation.BelowImage;
            // Drop-down entries are added to this button's own RibbonChunkItems through
            // CreateRuleDropDownItem.
            m_btnEditRule.Style = UiRibbonButton.ButtonStyle.DropDown;
            chunk.RibbonChunkItems.Add(m_btnEditRule);
        }

        /// <summary>
        /// The cast throws InvalidCastException if the base options are not AFPToolOptions.
        /// </summary>
        public new AFPToolOptions Options
        {
            get { return (AFPToolOptions)base.Options; }
        }

        private void LoadRules()
        {
            m_btnEditRule.RibbonChunkItems.Clear();

            foreach (AFPGraphRule rule in Options.RuleSet.Rules)
            {
                m_btnEditRule.RibbonChunkItems.Add(CreateRuleDropDownItem(rule));
            }
        }

        /// <summary>
        /// The Tag holds the rule object itself, so two rules with the same name still get separate
        /// entries that each open their own rule.
        /// </summary>
        protected UiRibbonButton CreateRuleDropDownItem(AFPGraphRule rule)
        {
            UiRibbonButton item = new UiRibbonButton(rule.Name);
            item.Stretch = true;
            item.TextContentRelation = UiTextContentRelation.TextOnly;
            item.Tag = rule;
            item.Clicked += EditRuleClicked;
            return item;
        }

        private void EditRuleClicked(object sender, System.EventArgs e)
        {
            // The sender is an entry built by CreateRuleDropDownItem, so its Tag is an
            // AFPGraphRule.
            AFPGraphRule rule = (AFPGraphRule)((UiItem)sender).Tag;
            AFPToolOptions options = Options;

            AFPGraphRuleView.EditRule(rule, options.StartDate, options.CurrentModel,
                ApplicationBase.Instance.MainForm, null, null, null);
        }

        private void M_btnNewRule_Clicked(object sender, System.EventArgs e)
        {
            EditRuleNameFrm frm = new EditRuleNameFrm(Options.RuleSet);
            // If the dialog is cancelled, nothing is added to the rule set or the drop-down.
            if (frm.ShowDialog(ApplicationBase.Instance.MainForm) == DialogResult.OK)
            {
                // The rule is added and named before the editor opens, so the editor works on a
                // rule already in the set.
                AFPGraphRule rule = Options.RuleSet.Rules.AddNew();
                rule.Name = frm.RuleName;

                AFPToolOptions options = Options;
                AFPGraphRuleView.EditRule(rule, options.StartDate, options.CurrentModel,
                    ApplicationBase.Instance.MainForm, null, null, null);

                // Only the new rule's entry is appended; the existing entries stay as they are.
                m_btnEditRule.RibbonChunkItems.Add(CreateRuleDropDownItem(rule));
            }
        }

        private UiRibbonButton m_btnNewRule;
        private UiRibbonButton m_btnEditRule;
    }
}
