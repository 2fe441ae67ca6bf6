/*
 * Ribbon chunk for the AFP tool that lets the user open the rule set editor, see the selected
 * rules as clickable labels, and run those rules against the current model. Every handler reads
 * the tool's AFPToolOptions through the Options property. UpdateUI sets which buttons are enabled
 * and rebuilds the label gallery whenever options change, options are set, or the tool activates.
 * Clicking a label opens that rule's editor and saves the rule set afterwards, while
 * CreateRuleDropDownItem builds toggle buttons that add or remove a rule from the selection.
 */
using System;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Core.Actions;
using System.Threading.Tasks;
using AFP = Cyvovo.Beldalio.Core.AFP;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public class AFPRunAutoCheckChunk : RibbonToolOptionsControl
    {
        public AFPRunAutoCheckChunk()
        {
            // Create top chunk group
            var ribbonChunkItem = new UiRibbonChunk(Resources.AutoCheckChunk_Text);
            // Small items stacked vertically: the select button, the gallery of selected rules and
            // the run button are added in that order.
            ribbonChunkItem.ItemsLayout = UiItemsLayout.Small;
            ribbonChunkItem.LayoutDirection = UiLayoutDirection.Vertical;

            // Published to the base class, which hosts this chunk in the ribbon.
            RibbonChunkItem = ribbonChunkItem;

            m_btnSelectRules = new UiRibbonButton(Resources.AutoCheckChunk_SelectRules);
            m_btnSelectRules.TextContentRelation = UiTextContentRelation.Nothing;
            m_btnSelectRules.SvgImage = Resources.SelectRules_32;
            m_btnSelectRules.Clicked += OnRuleSetEditor;
            ribbonChunkItem.RibbonChunkItems.Add(m_btnSelectRules);

            m_btnSelectedGallery = new UiRibbonGallery();
            m_btnSelectedGallery.LayoutDirection = UiLayoutDirection.Horizontal;
            ribbonChunkItem.RibbonChunkItems.Add(m_btnSelectedGallery);

            // The explicit name gives the run button a fixed identifier, unlike the gallery
            // buttons, which get a fresh GUID each.
            m_btnRun = new UiRibbonButton(Resources.AutoCheckChunk_Run, nameof(m_btnRun));
            m_btnRun.TextContentRelation = UiTextContentRelation.Nothing;
            m_btnRun.SvgImage = Resources.Run;
            m_btnRun.Clicked += OnRunSelectedRules;

            ribbonChunkItem.RibbonChunkItems.Add(m_btnRun);
        }

        private UiRibbonButton m_btnSelectRules = null;
        private UiRibbonGallery m_btnSelectedGallery = null; // Contains all buttons that represent current status of rule within task
        private UiRibbonButton m_btnRun = null; // Run check action for selected rules

        #region Methods
        // Open editor of rule sets
        private void OnRuleSetEditor(object sender, EventArgs e)
        {
            var rs = Options.RuleSet;
            // Without a rule set there is nothing to edit, so the click is ignored; UpdateUI also
            // disables this button in that case.
            if (rs == null)
            {
                return;
            }

            var frm = new RuleSetEditorFrm(Options);
            // Modal dialog owned by the main form, so this handler does not return until the
            // editor closes.
            frm.ShowDialog(Cyvovo.Core.Application.ApplicationBase.Instance.MainForm);
        }

        private void OnRunSelectedRules(object sender, EventArgs e)
        {
            // avoid Run spam
            m_btnRun.SvgImage = Resources.Running;
            m_btnRun.Text = Resources.AutoCheckChunk_Running;
            // Detaching the handler means further clicks do nothing until the continuation below
            // reattaches it, 500 ms after the run finishes.
            m_btnRun.Clicked -= OnRunSelectedRules;
            // Runs synchronously, so the Done state is only set once the run has returned.
            RunSelectedRules();
            m_btnRun.SvgImage = Resources.Done;
            m_btnRun.Text = Resources.AutoCheckChunk_Done;// Freeze button, to avoid double run
            // The continuation runs on the UI thread, which the button belongs to.
            System.Threading.Tasks.Task.Delay(500).ContinueWith((t) =>
            {
                m_btnRun.SvgImage = Resources.Run;
                m_btnRun.Text = Resources.AutoCheckChunk_Run;
                m_btnRun.Clicked += OnRunSelectedRules;// Reactivate, after run
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }


        public void RunSelectedRules()
        {
            var opt = Options;
            AFPGraphRuleView.Run(opt.SelectedRules, opt.CurrentModel, opt.Settings, opt.StartDate);
        }

        /// <summary>
        /// Hides the base property with a typed view; the cast throws if the assigned options are
        /// not AFPToolOptions.
        /// </summary>
        public new AFPToolOptions Options
        {
            get { return (AFPToolOptions)base.Options; }
        }

        #endregion // Methods

        #region Rule Controls

        protected UiRibbonChunkItem CreateRuleDropDownItem(AFPGraphRule rule)
        {
            // Create and initialize drop down button
            var button = new UiRibbonGalleryButton(rule.Name, Guid.NewGuid().ToString());
            button.Stretch = true;
            button.TextContentRelation = UiTextContentRelation.Default;
            // The rule travels in Tag so OnSelectedItemChanged can recover it from the sender.
            button.Tag = rule;

            // Initial check state and icon come from the options, so a rebuilt list shows the
            // current selection.
            button.Checked = Options.IsSelected(rule);
            if (button.Checked)
            {
                button.SvgImage = Resources.check;
            }

            button.Clicked += OnSelectedItemChanged;

            return button;
        }

        private void OnSelectedItemChanged(object sender, EventArgs e)
        {
            // Any open graphical action form is closed before the selection changes.
            Utils.CloseGraphicalActionForm();

            var button = (UiToolstripItem)sender;
            var rule = button.Tag as AFPGraphRule;
            Options.ToggleSelectedRule(rule);
            button.BeginUpdate();

            // The button flips its own state rather than rereading Options, so it mirrors the
            // selection only if both agreed before the click.
            button.Checked = !button.Checked;
            if (button.Checked)
            {
                button.SvgImage = Resources.check;
            }
            else {
                button.SvgImage = null;
            }

            button.EndUpdate();
        }

        protected void LoadSelectedRules()
        {
            var opt = Options;
            m_btnSelectedGallery.BeginUpdate();
            // Rebuilt from scratch each time; with no selected rules the gallery ends up empty.
            m_btnSelectedGallery.RibbonChunkItems.Clear();

            foreach (var rule in opt.SelectedRules)
            {
                var btn = new UiRibbonLabel(rule.Name);
                // Tag carries the rule to OnEditRule.
                btn.Tag = rule;
                btn.ShowText = true;
                btn.SuperToolTip = new SuperToolTip(rule.Name, rule.Desc);
                btn.Clicked += OnEditRule;

                m_btnSelectedGallery.RibbonChunkItems.Add(btn);
            }

            m_btnSelectedGallery.EndUpdate();
        }

        private void OnEditRule(object sender, EventArgs e)
        {
            var rule = (AFPGraphRule)((UiItem)sender).Tag;
            var opt = Options;
            AFPGraphRuleView.EditRule(rule, opt.StartDate, opt.CurrentModel, Cyvovo.Core.Application.ApplicationBase.Instance.MainForm, null, null, (r) =>
            {
                // Runs after the edit completes and persists the whole rule set, reading Options
                // at that moment.
                Options.RuleSet.Save();
            });
        }

        #endregion Rule Controls

        /// <summary>
        /// Update UI according to Options
        /// </summary>
        private void UpdateUI()
        {
            var opt = Options;
            // Run is offered only when at least one rule is selected, e.g. zero selected rules
            // leaves it disabled.
            m_btnRun.Enabled = (opt.SelectedRules.Count > 0);
            m_btnSelectRules.Enabled = (opt.RuleSet != null);

            LoadSelectedRules();
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            UpdateUI();                            
        }

        public override void OnToolActivated()
        {
            base.OnToolActivated();
            UpdateUI();
        }

        protected override void OnOptionsSet(Cyvovo.Core.Tools.ToolOptions options)
        {
            base.OnOptionsSet(options);
            UpdateUI();
        }
    }
}
