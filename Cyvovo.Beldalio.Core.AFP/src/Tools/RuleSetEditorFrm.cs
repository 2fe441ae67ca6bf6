/*
 * A modal WinForms dialog for editing the rule list of the rule set held by an options object,
 * shown in a DevExpress grid. The constructor binds that same rule list to the grid and sets each
 * rule's check box from the saved selection. Edits, deletions, clones and drag reorders all change
 * the list in place. Save copies the checked rows back into the options' selection, saves the rule
 * set and raises the change notification. Cancel reloads the rule set instead.
 */
#region Using directives

using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.DragDrop;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Properties;

#endregion

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public class RuleSetEditorFrm : Form
    {
        /// <summary>
        /// Rule set taken from the options at construction. Its Rules list is the grid's data
        /// source, so every grid edit lands in it directly.
        /// </summary>
        protected AFPGraphRuleSet m_ruleSet;
        /// <summary>
        /// Supplies the rule set and its selection list. Save writes the selection back here and
        /// calls NotifyChanged; Cancel calls ReloadRuleSet.
        /// </summary>
        private AFPToolOptions m_options;

        public RuleSetEditorFrm(AFPToolOptions option)
        {
            m_options = option;
            m_ruleSet = option.RuleSet;
            InitializeComponent();
            BindingList<AFPGraphRule> lstRules = m_ruleSet.Rules;
            // Lets the grid edit, delete and add rows through the new-item row at the bottom.
            lstRules.AllowEdit = true;
            lstRules.AllowRemove = true;
            lstRules.AllowNew = true;

            // Selected is the grid's check-box selector field, so the check boxes start out
            // matching the saved selection.
            foreach (AFPGraphRule rule in lstRules)
            {
                rule.Selected = option.SelectedRules.Contains(rule);
            }

            // Bound only after the permission flags and Selected values are set, so the grid shows
            // the initial check state.
            m_ruleSetGrid.DataSource = lstRules;
        }

        /// <summary>
        /// Moves the dragged rows to the drop point inside the same grid, working on the bound rule
        /// list so the new order is what gets saved.
        /// </summary>
        private void m_reorderRows_DragDrop(object sender, DragDropEventArgs e)
        {
            // Only move drops are handled; any other action leaves the list unchanged.
            if (e.Action != DragDropActions.Move)
                return;
            // Only drops between rows reorder; a drop onto a row itself is ignored.
            if (e.InsertType != InsertType.After && e.InsertType != InsertType.Before)
                return;
            GridView targetView = e.Target as GridView;
            GridView sourceView = e.Source as GridView;
            if (targetView != sourceView)
                return; // copy and move rows between different grids are prohibited
            // The drop row comes from the current cursor position, hit-tested against the grid.
            Point pt = targetView.GridControl.PointToClient(Cursor.Position);
            // Converts the screen cursor position into grid client coordinates before hit-testing,
            // because CalcHitInfo works in the control's own coordinates.
            int targetRowHandle = targetView.CalcHitInfo(pt).RowHandle;
            // Drops on the new-item row or on empty space have no valid handle and are ignored.
            if (!m_ruleSetView.IsValidRowHandle(targetRowHandle))
                return;
            // Row handles are view positions and can differ from list positions, for example when
            // the view is sorted, so every handle is mapped to its index in the bound list.
            int targetDataSourceRowIndex = targetView.GetDataSourceRowIndex(targetRowHandle);
            if (targetDataSourceRowIndex < 0)
                return;
            // The drag data is read as an array of the dragged rows' handles.
            int[] sourceRowHandles = e.GetData<int[]>();
            List<int> sourceDataSourceRowIndices = new List<int>(sourceRowHandles.Length);
            foreach (int sourceRowHandle in sourceRowHandles)
            {
                int sourceDataSourceRowIndex = sourceView.GetDataSourceRowIndex(sourceRowHandle);
                sourceDataSourceRowIndices.Add(sourceDataSourceRowIndex);
            }
            int insertIndex = targetDataSourceRowIndex;
            // Source and target are the same list, because drops coming from another grid have
            // already returned.
            BindingList<AFPGraphRule> sourceDataSource = m_ruleSet.Rules;
            BindingList<AFPGraphRule> targetDataSource = m_ruleSet.Rules;
            if (e.InsertType == InsertType.After)
                insertIndex++;
            // After an ascending sort the backward loop removes the highest index first, so the
            // indices still to be removed stay valid. Each rule keeps its sorted slot in
            // sourceObjects.
            sourceDataSourceRowIndices.Sort();
            AFPGraphRule[] sourceObjects = new AFPGraphRule[sourceRowHandles.Length];
            // Rows are removed from the last to the first. Each removal above the insert point
            // shifts that point up by one. For rows 0-4, moving row 1 after row 3 starts at 4,
            // drops to 3 after removing row 1, and gives 0,2,3,1,4.
            for (int i = sourceDataSourceRowIndices.Count - 1; i >= 0; i--)
            {
                int sourceIndex = sourceDataSourceRowIndices[i];
                sourceObjects[i] = sourceDataSource[sourceIndex];
                sourceDataSource.RemoveAt(sourceIndex);

                if (sourceIndex < insertIndex)
                    insertIndex--;
            }
            // All rows go in at the same index from the last to the first, so they keep their
            // list order.
            for (int i = sourceObjects.Length - 1; i >= 0; i--)
            {
                targetDataSource.Insert(insertIndex, sourceObjects[i]);
            }
            // keep focus
            int newRowHandle = targetView.GetRowHandle(insertIndex);
            // Focuses and selects the row at the final insert index.
            targetView.FocusedRowHandle = newRowHandle;
            targetView.SelectRow(targetView.FocusedRowHandle);
        }

        /// <summary>
        /// Lets the grid decide where a dragged row would land while the pointer moves, so the
        /// indicator matches the InsertType that DragDrop later reads.
        /// </summary>
        private void m_reorderRows_DragOver(object sender, DragOverEventArgs e)
        {
            // Uses the grid's own insert position, indicator and cursor, and marks the event
            // handled so default handling does not override them.
            DragOverGridEventArgs args = DragOverGridEventArgs.GetDragOverGridEventArgs(e);
            e.InsertType = args.InsertType;
            e.InsertIndicatorLocation = args.InsertIndicatorLocation;
            e.Action = args.Action;
            Cursor.Current = args.Cursor;
            args.Handled = true;
        }

        private void m_btnSave_Click(object sender, System.EventArgs e)
        {
            BindingList<AFPGraphRule> lstRules = m_ruleSet.Rules;
            // The selection is rebuilt in grid row order before saving, so listeners notified
            // afterwards see the new set.
            List<AFPGraphRule> lstSelRules = m_options.SelectedRules;
            lstSelRules.Clear();
            // Each value of idx is passed to GetRow as a row handle. Rows that return no rule
            // object are skipped.
            for (int idx = 0; idx < m_ruleSetView.RowCount; idx++)
            {
                AFPGraphRule rule = (AFPGraphRule)m_ruleSetView.GetRow(idx);
                if (rule != null && rule.Selected)
                {
                    lstSelRules.Add(rule);
                }
            }

            // Saves only after the selection is rebuilt, and NotifyChanged comes last, once both
            // the rules and the selection are final.
            m_ruleSet.Save();
            m_options.NotifyChanged();

            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void OnValidatingRule(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // Only the Name column is checked: names must be non-blank and unique. A row may keep
            // its own name.
            if (m_ruleSetView.FocusedColumn == m_nameCol)
            {
                // Casting the value to string lets a null value count as blank.
                if (string.IsNullOrWhiteSpace((string)e.Value))
                {
                    e.Valid = false;
                }
                else
                {
                    // Looks up an existing rule by the proposed name. A match on another row means
                    // the name is a duplicate.
                    AFPGraphRule rule = m_ruleSet.FileById(e.Value.ToString());
                    // Example: retyping "A" on the row that already holds "A" finds the focused
                    // row itself and is valid. Typing "A" on a different row is rejected.
                    e.Valid = rule == null || rule == m_ruleSetView.FocusedRowObject;
                }

                if (!e.Valid)
                {
                    e.ErrorText = Resources.InvalidRuleName;
                }
            }
        }

        private void DeleteButton_Click(object sender, System.EventArgs e)
        {
            // Deletion happens only after the user confirms with Yes; No leaves the rows in place.
            if (VnMessageBox.Show(
                    Resources.DeleteRule_Confirm,
                    Resources.Warning,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Removes the selected rows from the bound list, which the constructor allowed
                // through AllowRemove.
                m_ruleSetView.DeleteSelectedRows();
            }
        }

        private void OnCancel(object sender, System.EventArgs e)
        {
            // Edits go straight into the shared rule list, so cancelling reloads the rule set to
            // discard them.
            m_options.ReloadRuleSet();
            DialogResult = DialogResult.OK;
        }

        private void m_btnCopyRule_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Handles of the selected rows, taken before any clone is added.
            int[] selRows = m_ruleSetView.GetSelectedRows();
            // Batches the adds into one grid refresh. The clones go at the end, and the last one
            // is scrolled into view.
            m_ruleSetView.BeginDataUpdate();
            foreach (int rowHandle in selRows)
            {
                AFPGraphRule rule = m_ruleSetView.GetRow(rowHandle) as AFPGraphRule;
                // Each clone's name comes from the resource format string applied to the source
                // rule's Name, so the clone does not reuse the original name.
                m_ruleSet.Rules.Add(rule.Clone(string.Format(Resources.GAFP_ClonedRuleName, rule.Name)));
            }
            m_ruleSetView.EndDataUpdate();
            m_ruleSetView.MakeRowVisible(m_ruleSet.Rules.Count - 1);
        }

        private void m_ruleSetView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Copy needs at least one selected row.
            m_btnCopyRule.Enabled = m_ruleSetView.SelectedRowsCount > 0;

            // The event point is relative to the grid, so it is converted to screen coordinates
            // for the popup.
            m_contextMenu.ShowPopup(m_ruleSetGrid.PointToScreen(e.Point));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the container-owned components (behavior manager, drag events, menu, bar
            // manager) only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraGrid.GridControl m_ruleSetGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView m_ruleSetView;
        private DevExpress.XtraGrid.Columns.GridColumn m_nameCol;
        private DevExpress.XtraGrid.Columns.GridColumn m_descCol;
        /// <summary>
        /// Attaches the drag-drop behavior to the grid view. InitializeComponent routes that
        /// behavior's events through m_reorderRows.
        /// </summary>
        private DevExpress.Utils.Behaviors.BehaviorManager m_behaviorMgr;
        /// <summary>
        /// Raises DragOver and DragDrop for row moves inside the grid. Both are wired to the
        /// reorder handlers in InitializeComponent.
        /// </summary>
        private DevExpress.Utils.DragDrop.DragDropEvents m_reorderRows;
        private System.Windows.Forms.Button m_btnSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Button m_btnCancel;
        /// <summary>
        /// Right-click menu that holds only the copy item. m_ruleSetView_PopupMenuShowing shows it
        /// at the click point.
        /// </summary>
        private DevExpress.XtraBars.PopupMenu m_contextMenu;
        private DevExpress.XtraBars.BarManager m_barMgr;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// Copy command in the context menu. It is enabled only while rows are selected and clones
        /// them to the end of the list.
        /// </summary>
        private DevExpress.XtraBars.BarButtonItem m_btnCopyRule;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuleSetEditorFrm));
            this.m_ruleSetGrid = new DevExpress.XtraGrid.GridControl();
            this.m_ruleSetView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_nameCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_descCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_behaviorMgr = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.m_reorderRows = new DevExpress.Utils.DragDrop.DragDropEvents(this.components);
            this.m_btnSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_contextMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.m_btnCopyRule = new DevExpress.XtraBars.BarButtonItem();
            this.m_barMgr = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.m_ruleSetGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ruleSetView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_behaviorMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_contextMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barMgr)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ruleSetGrid
            // 
            resources.ApplyResources(this.m_ruleSetGrid, "m_ruleSetGrid");
            this.m_ruleSetGrid.MainView = this.m_ruleSetView;
            this.m_ruleSetGrid.Name = "m_ruleSetGrid";
            this.m_ruleSetGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_ruleSetView});
            this.m_behaviorMgr.SetBehaviors(this.m_ruleSetView, new DevExpress.Utils.Behaviors.Behavior[] {
            ((DevExpress.Utils.Behaviors.Behavior)(DevExpress.Utils.DragDrop.DragDropBehavior.Create(typeof(DevExpress.XtraGrid.Extensions.ColumnViewDragDropSource), true, true, true, true, this.m_reorderRows)))});
            this.m_ruleSetView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_nameCol,
            this.m_descCol});
            this.m_ruleSetView.GridControl = this.m_ruleSetGrid;
            this.m_ruleSetView.Name = "m_ruleSetView";
            this.m_ruleSetView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.m_ruleSetView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.m_ruleSetView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.m_ruleSetView.OptionsCustomization.AllowGroup = false;
            this.m_ruleSetView.OptionsSelection.CheckBoxSelectorField = "Selected";
            this.m_ruleSetView.OptionsSelection.MultiSelect = true;
            this.m_ruleSetView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.m_ruleSetView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_ruleSetView.OptionsView.ShowGroupPanel = false;
            this.m_ruleSetView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.m_ruleSetView_PopupMenuShowing);
            this.m_ruleSetView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnValidatingRule);
            // 
            // m_nameCol
            // 
            this.m_nameCol.FieldName = "Name";
            resources.ApplyResources(this.m_nameCol, "m_nameCol");
            this.m_nameCol.Name = "m_nameCol";
            // 
            // m_descCol
            // 
            this.m_descCol.FieldName = "Desc";
            resources.ApplyResources(this.m_descCol, "m_descCol");
            this.m_descCol.Name = "m_descCol";
            // 
            // m_reorderRows
            // 
            this.m_reorderRows.DragOver += new DevExpress.Utils.DragDrop.DragOverEventHandler(this.m_reorderRows_DragOver);
            this.m_reorderRows.DragDrop += new DevExpress.Utils.DragDrop.DragDropEventHandler(this.m_reorderRows_DragDrop);
            // 
            // m_btnSave
            // 
            resources.ApplyResources(this.m_btnSave, "m_btnSave");
            this.m_btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(158)))));
            this.m_btnSave.FlatAppearance.BorderSize = 0;
            this.m_btnSave.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_btnSave.Name = "m_btnSave";
            this.m_btnSave.UseVisualStyleBackColor = false;
            this.m_btnSave.Click += new System.EventHandler(this.m_btnSave_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DeleteButton
            // 
            resources.ApplyResources(this.DeleteButton, "DeleteButton");
            this.DeleteButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.DeleteButton.FlatAppearance.BorderSize = 0;
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.UseVisualStyleBackColor = false;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatAppearance.BorderSize = 0;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = false;
            this.m_btnCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // m_contextMenu
            // 
            this.m_contextMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.m_btnCopyRule)});
            this.m_contextMenu.Manager = this.m_barMgr;
            this.m_contextMenu.Name = "m_contextMenu";
            // 
            // m_btnCopyRule
            // 
            resources.ApplyResources(this.m_btnCopyRule, "m_btnCopyRule");
            this.m_btnCopyRule.Id = 0;
            this.m_btnCopyRule.ImageOptions.SvgImage = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.copy;
            this.m_btnCopyRule.Name = "m_btnCopyRule";
            this.m_btnCopyRule.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.m_btnCopyRule_ItemClick);
            // 
            // m_barMgr
            // 
            this.m_barMgr.DockControls.Add(this.barDockControlTop);
            this.m_barMgr.DockControls.Add(this.barDockControlBottom);
            this.m_barMgr.DockControls.Add(this.barDockControlLeft);
            this.m_barMgr.DockControls.Add(this.barDockControlRight);
            this.m_barMgr.Form = this;
            this.m_barMgr.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.m_btnCopyRule});
            this.m_barMgr.MaxItemId = 1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Manager = this.m_barMgr;
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Manager = this.m_barMgr;
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Manager = this.m_barMgr;
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Manager = this.m_barMgr;
            // 
            // RuleSetEditorFrm
            // 
            this.AcceptButton = this.m_btnSave;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.DeleteButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_btnSave);
            this.Controls.Add(this.m_ruleSetGrid);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuleSetEditorFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_ruleSetGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ruleSetView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_behaviorMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_contextMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_barMgr)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
