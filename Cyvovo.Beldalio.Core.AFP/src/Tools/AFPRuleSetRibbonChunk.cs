/*
 * Builds the rule-set part of the AFP tool's ribbon: a grouped, searchable combo for picking a
 * rule set, a dropdown gallery for editing its rules, and a button for adding a rule. When the
 * tool is activated, LoadRuleSet fills the combo from the tool's rule sets and adds two "new rule
 * set" entries. UpdateUI then selects the entry whose file matches the options' rule set and
 * rebuilds the gallery. Picking an entry runs HandleNewSelectedRuleSet, which either writes the
 * choice to the options or queues a creation dialog on the main form. The shared m_isUpdating flag
 * stops UpdateUI and the selection handler from re-entering each other, and m_prevSelRuleSet holds
 * the entry to restore when creation is abandoned.
 */
using System.Linq;
using System;
using System.Drawing;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.UserControls;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.UI.Editor;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Cyvovo.Core.UI.Utils;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.Model.Network;
using Cyvovo.Beldalio.Core.Model.Task;
using Cyvovo.Beldalio.Core.Model.LinearReferenceSystem;
using Cyvovo.Beldalio.Core.UI.SegmentEditor.ValidationAndError;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SystemEditor;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    /// <summary>
    /// Ribbon options control for the AFP tool; it keeps the combo, the edit gallery and the
    /// options' rule set in step in both directions.
    /// </summary>
    public class AFPRuleSetRibbonChunk : RibbonToolOptionsControl
    {
        #region ComboItem
        /// <summary>
        /// Combo entry that stands for creating a rule set rather than for an existing one;
        /// selecting it starts a creation flow instead of changing the options.
        /// </summary>
        public class NewRuleSetComboItem : UiRibbonSearchableCombo.IComboItem
        {
            /// <summary>
            /// Shared by every instance and rendered once, at 16×16, in the static constructor.
            /// </summary>
            public static readonly Image m_icon;


            private UiRibbonSearchableCombo.ComboItemGroup m_group;
            private bool m_fromFieldClassSet;

            static NewRuleSetComboItem()
            {
                m_icon = BaseSvgImageHelper.Create().ConvertSvgToBitmap_FromResource("addrule", Resources.addrule, 16, 16);
            }

            public NewRuleSetComboItem(UiRibbonSearchableCombo.ComboItemGroup group, bool fromFieldClassSet)
            {
                m_group = group;
                m_fromFieldClassSet = fromFieldClassSet;
            }

            public Image Icon
            {
                get { return m_icon; }
            }

            public string Text
            {
                // The flag picks between the two "new" captions, so the two entries LoadRuleSet
                // adds show different text.
                get { return m_fromFieldClassSet ? Resources.NewRuleSetFromFieldCodeSet : Resources.NewRuleSet; }
            }

            public string ToolTip
            {
                get { return this.Text; }
            }

            public UiRibbonSearchableCombo.ComboItemGroup Group
            {
                get { return m_group; }
            }

            public object Tag
            {
                // No rule set stands behind this entry, so it has nothing to hand on as a tag.
                get { return null; }
            }

            public bool FromFieldClassSet
            {
                get { return m_fromFieldClassSet; }
            }

			/// <summary>
			/// Always matches, so both "new" entries stay visible whatever the user types into the
			/// search box.
			/// </summary>
			public bool MatchFilter(string filterText)
			{
                return true;
			}
		}


		/// <summary>
		/// Combo entry wrapping one rule-set file; its text is the file's short name, and its Tag
		/// and RuleSet both go through the wrapper's RuleSet.
		/// </summary>
		public class ComboItem : UiRibbonSearchableCombo.IComboItem
        {
            private LazyLoadAFPFileGraphRuleSet m_ruleSet;
            private UiRibbonSearchableCombo.ComboItemGroup m_group;

            public ComboItem(LazyLoadAFPFileGraphRuleSet ruleFile, UiRibbonSearchableCombo.ComboItemGroup group)
            {
                m_ruleSet = ruleFile;
                m_group = group;
            }

            public Image Icon
            {
                get { return null; }
            }

            public string Text
            {
                get { return AFPFileGraphRuleSet.GetShortName(m_ruleSet.RuleFile); }
            }

            public string ToolTip
            {
                get { return AFPFileGraphRuleSet.GetShortName(m_ruleSet.RuleFile); }
            }

            public UiRibbonSearchableCombo.ComboItemGroup Group
            {
                get { return m_group; }
            }

            public object Tag
            {
                get { return RuleSet; }
            }

            public AFPFileGraphRuleSet RuleSet
            {
                get { return m_ruleSet.RuleSet; }
            }

            public string RuleFile
            {
                get { return m_ruleSet.RuleFile; }
            }

            /// <summary>
            /// An empty or whitespace filter matches everything; otherwise the entry matches if
            /// either its text or its group caption contains the filter, ignoring case. For
            /// example, with text "Roads" and group caption "Custom", the filter "cus" fails on the
            /// text but matches the group, so the result is true.
            /// </summary>
            public bool MatchFilter(string filterText)
			{
                if (string.IsNullOrWhiteSpace(filterText))
				{
                    return true;
                }
                bool result = (this.Text ?? string.Empty).IndexOf(filterText,
                    StringComparison.InvariantCultureIgnoreCase) >= 0;
                if (!result)
				{
                    var grp = this.Group;
                    // Without a group, only the entry text can match.
                    if (grp != null)
					{
                        result = grp.GroupText.IndexOf(filterText,
                            StringComparison.InvariantCultureIgnoreCase) >= 0;
                    }
                }
                return result;
			}
        }
        #endregion


        private UiRibbonSearchableCombo m_cbRuleSet;
        /// <summary>
        /// Its Tag holds the rule set whose rules are shown in the gallery;
        /// HandleNewSelectedRuleSet uses it to detect a repeat selection, and EditRuleClicked uses
        /// it as the set to save.
        /// </summary>
        private UiRibbonButton m_btnEditRule;
		private UiRibbonPopup m_editRulePopup;
        private UiRibbonGallery m_ruleGallery;
        private UiRibbonPopupHeading m_ruleHeading;
        private UiRibbonButton m_btnNewRule;
        /// <summary>
        /// The group objects are created once and then reused on reload, because
        /// HandleNewSelectedRuleSet compares a selected entry's group by reference against
        /// m_standardGrp.
        /// </summary>
        private UiRibbonSearchableCombo.ComboItemGroup m_standardGrp;
        private UiRibbonSearchableCombo.ComboItemGroup m_customGrp, m_projectRuleGrp, m_newRuleGrp;

        /// <summary>
        /// Set while the control is syncing itself, so selection changes made in code are not
        /// handled as user choices.
        /// </summary>
        private bool m_isUpdating = false;
        /// <summary>
        /// Last entry that stood for a real rule set; the field-code flow puts the combo back on it
        /// when that flow is abandoned.
        /// </summary>
        private UiRibbonSearchableCombo.IComboItem m_prevSelRuleSet;

        /// <summary>
        /// Lays out the combo, the Edit dropdown (a popup heading that holds the rule gallery) and
        /// the New button in one vertical strip. Edit starts disabled until
        /// HandleNewSelectedRuleSet enables it.
        /// </summary>
        public AFPRuleSetRibbonChunk()
        {
            var mainChunk = new UiRibbonChunk(Resources.RuleSetChunk_Text) { ItemsLayout = UiItemsLayout.OneRow };
            RibbonChunkItem = mainChunk;

            UiStripLayout mainStrip = new UiStripLayout() { LayoutDirection = UiLayoutDirection.Horizontal };
            mainChunk.RibbonChunkItems.Add(mainStrip);

            UiStripLayout editorStrip =
                new UiStripLayout() { LayoutDirection = UiLayoutDirection.Vertical };
            mainStrip.RibbonChunkItems.Add(editorStrip);

            m_cbRuleSet = new UiRibbonSearchableCombo("m_cbRuleSet") { DisplaySize = new System.Drawing.Size(240, 20), UseGrouping = true };
            m_cbRuleSet.SelectedItemChanged += M_cbRuleSet_SelectedItemChanged;
            editorStrip.RibbonChunkItems.Add(m_cbRuleSet);

            // create popup
            m_editRulePopup = new UiRibbonPopup(Guid.NewGuid().ToString());
            m_ruleGallery = new UiRibbonGallery("m_ruleGallery");
            m_ruleHeading = new UiRibbonPopupHeading(Resources.RuleSetChunk_SelectRuleToEdit, "m_ruleHeading");
            m_ruleHeading.RibbonChunkItems.Add(m_ruleGallery);
            m_editRulePopup.RibbonChunkItems.Add(m_ruleHeading);

            m_btnEditRule = new UiRibbonButton(Resources.EditRuleChunk_EditRule) { Enabled = false, 
                Style = UiRibbonButton.ButtonStyle.Dropdown, TextContentRelation = UiTextContentRelation.TextBelowImage,
                SvgImage = Resources.EditRule_24 };
            m_btnEditRule.RibbonChunkItems.Add(m_editRulePopup);
            editorStrip.RibbonChunkItems.Add(m_btnEditRule);
            
            m_btnNewRule = new UiRibbonButton(Resources.EditRuleChunk_NewRule) { Stretch = true, SvgImage = Resources.addrule };
            m_btnNewRule.Clicked += NewRuleClicked;
            editorStrip.RibbonChunkItems.Add(m_btnNewRule);
            UiStripLayout editorLabelStrip =
                new UiStripLayout() { LayoutDirection = UiLayoutDirection.Vertical };
            mainStrip.RibbonChunkItems.Add(editorLabelStrip);
		}

		/// <summary>
		/// Does nothing when the options hold no rule set. Otherwise it opens the rule editor on a
		/// new rule with a default name unique within the set. The rule is added to the set, the
		/// gallery and the saved file only when the editor's commit callback runs.
		/// </summary>
		private void NewRuleClicked(object sender, EventArgs e)
		{
            var ruleSet = Options.RuleSet;
            if (ruleSet == null)
			{
                return;
            }

            // Any open graphical action form is closed before the editor opens.
            Utils.CloseGraphicalActionForm();
            var rule = new AFPGraphRule(); 
            rule.Name = AFPGraphRuleView.UniqueName(Resources.GAFP_DefRuleName, ruleSet);
            var tmptool = Options;
            AFPGraphRuleView.EditRule(rule, tmptool.StartDate, 
                tmptool.CurrentModel, ApplicationBase.Instance.MainForm, (inforCtrl) =>
                {
                    // This validator rejects an empty name, or one a rule of the set already has.
                    // On success it returns null and updates the editor's title.
                    string ruleName = inforCtrl.RuleName.Trim();
                    // For example, if the set already holds a rule named "Check A", the input "
                    // Check A " trims to a duplicate and is rejected.
                    if (string.IsNullOrEmpty(ruleName) || ruleSet.Rules.Any(r => r.Name == ruleName))
                    {
                        return Resources.InvalidRuleName;
                    }

                    rule.Name = ruleName;
                    rule.Desc = inforCtrl.RuleDesc;
                    inforCtrl.Parent.Text = string.Format(Resources.AutoCheckRuleEditor, rule.Name);
                    return null;
                }, rule.Name, (r) =>
                {
                    // The gallery button is created from the committed rule r, and the same rule
                    // is then appended to the set, which is saved through the options and
                    // announced as changed.
                    m_ruleGallery.RibbonChunkItems.Add(CreateRuleDropDownItem(r));
                    ruleSet.Rules.Add(r);
                    ((AFPFileGraphRuleSet)this.Options.RuleSet).Save();
                    Options.NotifyChanged();
                });
        }

        /// <summary>
        /// The gallery button gets a GUID identifier, so two rules with the same name still get
        /// distinct buttons; its Tag carries the rule for EditRuleClicked.
        /// </summary>
        protected UiRibbonGalleryButton CreateRuleDropDownItem(AFPGraphRule rule)
        {
            var item = new UiRibbonGalleryButton(rule.Name, Guid.NewGuid().ToString()) { Stretch = true, Tag = rule };
            item.Clicked += EditRuleClicked;
            return item;
        }

        /// <summary>
        /// updateRuleToOptions is true for user picks, which are written to the options, and false
        /// when UpdateUI is syncing from the options.
        /// </summary>
        private void HandleNewSelectedRuleSet(bool updateRuleToOptions)
        {
            if (this.m_cbRuleSet.SelectedItem is NewRuleSetComboItem)
            {
                if (((NewRuleSetComboItem)this.m_cbRuleSet.SelectedItem).FromFieldClassSet)
                {
                    // Both creation flows are queued with BeginInvoke, so their dialogs open after
                    // the current selection-change handling has returned.
                    ApplicationBase.Instance.MainForm.BeginInvoke(new Action(NewRuleSetFromFieldCodeSetTask));
                }
                else
                {
                    ApplicationBase.Instance.MainForm.BeginInvoke(new Action(NewRuleSet));
                }
                return;
            }
            var cbItem = this.m_cbRuleSet.SelectedItem as ComboItem;
            if (cbItem == null)
            {
                // No selection, or a selection that is not a rule-set entry, leaves the gallery
                // empty.
                m_ruleGallery.RibbonChunkItems.Clear();
                return;
            }
            var rulsSet = cbItem.RuleSet;

            // When the same rule set is picked again from the combo, the gallery is left as it
            // is. When updateRuleToOptions is false (called from UpdateUI), the rebuild always runs.
            if (m_btnEditRule.Tag == rulsSet && updateRuleToOptions)
            {
                return; // not change
            }
            m_btnEditRule.Tag = rulsSet;
            m_ruleGallery.RibbonChunkItems.Clear();
            if (updateRuleToOptions)
            {
                Options.RuleSet = rulsSet;
            }

            // re-build rules list
            foreach (var r in rulsSet.Rules)
            {
                m_ruleGallery.RibbonChunkItems.Add(CreateRuleDropDownItem(r));
            }
            // Rules can be edited or added only for sets outside the standard group.
            m_btnEditRule.Enabled = m_cbRuleSet.SelectedItem.Group != m_standardGrp;
            m_btnNewRule.Enabled = m_btnEditRule.Enabled;
            m_prevSelRuleSet = cbItem;
        }

        /// <summary>
        /// On OK, creates a custom rule-set file under the entered name, registers it with the
        /// tool, adds it to the custom group, and selects it and records it as the previous choice.
        /// </summary>
        private void NewRuleSet()
        {
            EditRuleNameFrm f = new EditRuleNameFrm(null, true);
            if (f.ShowDialog(ApplicationBase.Instance.MainForm) == DialogResult.OK)
            {
                var at = (AFPTool)base.Tool;
                string ruleFile = AFPFileGraphRuleSet.CreateCustomRuleSet(f.RuleName);
                var nsl = at.AddNewRuleSet(ruleFile, LazyLoadAFPFileGraphRuleSet.FileCategory.Custom);
                var newItem = new ComboItem(nsl, m_customGrp);
                m_cbRuleSet.DropDownItems.Add(newItem);
                m_cbRuleSet.SelectedItem = newItem;
                m_prevSelRuleSet = newItem;
            }
        }

        /// <summary>
        /// Needs exactly one selected object, and it must be a task tagged "FieldCodeSet".
        /// Otherwise, or if the attribute dialog is cancelled, the combo returns to
        /// m_prevSelRuleSet. The new custom set is named after the task, filled with one rule per
        /// classification, saved, and then added and selected like any other custom set.
        /// </summary>
        private void NewRuleSetFromFieldCodeSetTask()
        {
            QuadriTaskDefinition selTask = null;
            if (SelectManager.Instance.CurrentSelection.Count == 1)
            {
                selTask = SelectManager.Instance.CurrentSelection.FirstObjectItem as QuadriTaskDefinition;
            }
            if (selTask == null || selTask.TaskTypeTag != "FieldCodeSet")
            {
                VnMessageBox.Show(Resources.SelectFieldCodeSetTask);
                m_cbRuleSet.SelectedItem = m_prevSelRuleSet;
                return;
            }

            FieldCodeAttributeFrm f = new FieldCodeAttributeFrm(Options.CurrentModel);
            if (f.ShowDialog(ApplicationBase.Instance.MainForm) != DialogResult.OK)
            {
                m_cbRuleSet.SelectedItem = m_prevSelRuleSet;
                return;
            }

            var at = (AFPTool)base.Tool;
            string ruleFile = AFPFileGraphRuleSet.CreateCustomRuleSet(selTask.Name);
            var nsl = at.AddNewRuleSet(ruleFile, LazyLoadAFPFileGraphRuleSet.FileCategory.Custom);

            AFPGenerateRuleFromClassfication.Save1ClassificationPerRule(selTask, nsl,
                f.AttributeTypeForCode, f.FeatureTypeForCode);
            nsl.RuleSet.Save();

            var newItem = new ComboItem(nsl, m_customGrp);
            m_cbRuleSet.DropDownItems.Add(newItem);
            m_cbRuleSet.SelectedItem = newItem;
            m_prevSelRuleSet = newItem;
        }

        /// <summary>
        /// User selections are ignored while the control is syncing itself; otherwise the open
        /// action form is closed and the pick is written through to the options.
        /// </summary>
        private void M_cbRuleSet_SelectedItemChanged(object sender, EventArgs e)
        {
            if (this.m_isUpdating)
            {
                return;
            }

            m_isUpdating = true;
            try
            {
                Utils.CloseGraphicalActionForm();

                HandleNewSelectedRuleSet(true);
            }
            finally
            {
                m_isUpdating = false;
            }
        }

        /// <summary>
        /// Opens the editor for the rule carried in the clicked gallery button's Tag, queued on the
        /// main form. With no validator, the editor's commit saves the set held in
        /// m_btnEditRule.Tag, which is the set currently shown in the gallery.
        /// </summary>
        private void EditRuleClicked(object sender, EventArgs e)
        {
            var item = sender as UiItem;
            var rule = item?.Tag as AFPGraphRule;
            if (rule == null)
            {
                return;
            }

            Utils.CloseGraphicalActionForm();
            ApplicationBase.Instance.MainForm.BeginInvoke(new Action(() =>
                {
                    var tmptool = Options;
                    AFPGraphRuleView.EditRule(rule, tmptool.StartDate, tmptool.CurrentModel, 
                        ApplicationBase.Instance.MainForm, null, null, (r) =>
                        {
                            ((AFPFileGraphRuleSet)m_btnEditRule.Tag).Save();
                        });
            }));
        }

        /// <summary>
        /// Hides the base property and casts it, so the members specific to AFP (RuleSet,
        /// StartDate, CurrentModel) are available.
        /// </summary>
        public new AFPToolOptions Options
        {
            get => (AFPToolOptions)base.Options;
        }

        /// <summary>
        /// Rebuilds the combo list from scratch on each call; the group objects are created only on
        /// the first call.
        /// </summary>
        private void LoadRuleSet()
        {
            m_cbRuleSet.DropDownItems.Clear();

            if (m_standardGrp == null)
			{
                m_standardGrp = new UiRibbonSearchableCombo.ComboItemGroup(Resources.RuleSetGrp_Starndard, 0);
                m_customGrp = new UiRibbonSearchableCombo.ComboItemGroup(Resources.RuleSetGrp_Custom, 2);
                m_projectRuleGrp = new UiRibbonSearchableCombo.ComboItemGroup(Resources.RuleSetGrp_ProjectRule, 1);
                m_newRuleGrp = new UiRibbonSearchableCombo.ComboItemGroup(Resources.RuleSetGrp_NewRuleSet, 3);
            }

            var tool = (AFPTool)Tool;
            foreach (var item in tool.RuleSets)
            {
                // Rule sets in any other category get no entry in the combo.
                switch (item.Value.Category)
                {
                    case LazyLoadAFPFileGraphRuleSet.FileCategory.Project:
                        m_cbRuleSet.DropDownItems.Add(new ComboItem(item.Value, m_projectRuleGrp));
                        break;
                    case LazyLoadAFPFileGraphRuleSet.FileCategory.Custom:
                        m_cbRuleSet.DropDownItems.Add(new ComboItem(item.Value, m_customGrp));
                        break;
                    case LazyLoadAFPFileGraphRuleSet.FileCategory.Stardard:
                        m_cbRuleSet.DropDownItems.Add(new ComboItem(item.Value, m_standardGrp));
                        break;
                    default:
                        break;
                }
            }

            // The two "new" entries come last: plain first, then from a field-code set.
            m_cbRuleSet.DropDownItems.Add(new NewRuleSetComboItem(m_newRuleGrp, false));
            m_cbRuleSet.DropDownItems.Add(new NewRuleSetComboItem(m_newRuleGrp, true));
        }

        /// <summary>
        /// Syncs the combo from the options. If the options hold a file-backed rule set, the entry
        /// with the same full path is selected and the gallery rebuilt. If no entry matches, only
        /// the New button changes. If the options hold no such set, the selection is cleared and
        /// both buttons are disabled.
        /// </summary>
        private void UpdateUI()
        {
            if (m_isUpdating)
            {
                return;
            }

            try
            {
                this.m_isUpdating = true;
                var ruleItem = Options.RuleSet as AFPFileGraphRuleSet;
                if (ruleItem != null)
                {
                    m_btnNewRule.Enabled = true;
                    foreach (UiRibbonSearchableCombo.IComboItem item in m_cbRuleSet.DropDownItems)
                    {
                        var cbItem = item as ComboItem;
                        if (cbItem != null && cbItem.RuleFile == ruleItem.FullPath)
                        {
                            m_cbRuleSet.SelectedItem = item;
                            m_prevSelRuleSet = item;
                            // Passing false rebuilds the gallery even when the set is unchanged,
                            // and only reads the options without reassigning their rule set.
                            HandleNewSelectedRuleSet(false);
                            break;
                        }
                    }
                    return;
                }

                m_cbRuleSet.SelectedItem = null;
                m_btnEditRule.Enabled = false;
                m_btnNewRule.Enabled = false ;
            }
            finally
            {
                m_isUpdating = false;
            }
        }

        #region Base override
        /// <summary>
        /// The list is loaded before UpdateUI runs, so there are entries to match against the
        /// options.
        /// </summary>
        public override void OnToolActivated()
        {
            base.OnToolActivated();

            LoadRuleSet();
            UpdateUI();
        }
        /// <summary>
        /// Whenever the control receives options, the combo is synced to them.
        /// </summary>
        protected override void OnOptionsSet(ToolOptions options)
        {
            base.OnOptionsSet(options);
            UpdateUI();
        }
        /// <summary>
        /// A change to the options, such as a newly added rule, is reflected by a fresh sync.
        /// </summary>
        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            UpdateUI();
        }
        #endregion
    }
}
