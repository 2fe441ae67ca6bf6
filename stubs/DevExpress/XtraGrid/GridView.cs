// Stand-in for the DevExpress grid view (DevExpress.XtraGrid.Views) over the WinForms DataGridView
// of its GridControl: it makes the grid's columns from its GridColumns, binds the rows, gives each
// cell the editor its column or CustomRowCellEdit names, and raises the view's events as the grid
// formats, edits, validates, selects and deletes; a value entered in the new-item row adds the
// row's item. A row handle is the row's index in the grid, which is its index in the data source
// (the grid does not sort or group).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Export;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component, ISupportInitialize
    {
        private GridControl m_GridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return m_GridControl; }
            set
            {
                if (m_GridControl == value)
                {
                    return;
                }
                m_GridControl = value;
                if (value != null)
                {
                    value.MainView = this;
                    OnGridControlSet();
                }
            }
        }

        protected virtual void OnGridControlSet()
        {
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public object Value { get; }
    }

    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);

    /// <summary>Asks for the text of a cell; a handler may replace DisplayText.</summary>
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        public CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            DisplayText = displayText;
        }

        public GridColumn Column { get; }

        public int ListSourceRowIndex { get; }

        public object Value { get; }

        public string DisplayText { get; set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    /// <summary>A column showing the FieldName property of each row, edited with ColumnEdit.</summary>
    public class GridColumn
    {
        private bool m_Visible = true;

        internal GridView View { get; set; }

        public string Name { get; set; }

        public string FieldName { get; set; }

        public string Caption { get; set; }

        public int VisibleIndex { get; set; }

        /// <summary>
        /// Width is only stored: BuildColumns sets every column to fill the grid, unlike
        /// DevExpress, where Width sets the column's width.
        /// </summary>
        public int Width { get; set; }

        public RepositoryItem ColumnEdit { get; set; }

        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                m_Visible = value;
                View?.BuildColumns();
            }
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView m_View;

        internal GridColumnCollection(GridView view)
        {
            m_View = view;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Add(column);
            }
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = m_View;
            base.InsertItem(index, item);
        }
    }

    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder)
        {
            Column = column;
            SortOrder = sortOrder;
        }

        public GridColumn Column { get; }

        public ColumnSortOrder SortOrder { get; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        public void AddRange(GridColumnSortInfo[] sortInfos)
        {
            foreach (GridColumnSortInfo sortInfo in sortInfos)
            {
                Add(sortInfo);
            }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum NewItemRowPosition
    {
        None,
        Top,
        Bottom
    }

    public enum GridMultiSelectMode
    {
        RowSelect,
        CellSelect,
        CheckBoxRowSelect
    }

    public enum DrawFocusRectStyle
    {
        None,
        CellFocus,
        RowFocus
    }

    public class GridOptionsBehavior
    {
        public DefaultBoolean AllowAddRows { get; set; }

        public DefaultBoolean AllowDeleteRows { get; set; }

        /// <summary>Click-like modes open a cell's editor as the cell is entered; others on a key or F2.</summary>
        public EditorShowMode EditorShowMode { get; set; }
    }

    public class GridOptionsClipboard
    {
        public ClipboardMode ClipboardMode { get; set; }

        /// <summary>The inner grid pastes nothing, whatever the mode.</summary>
        public PasteMode PasteMode { get; set; }
    }

    public class GridOptionsCustomization
    {
        /// <summary>The inner grid does not group rows, so grouping is never offered.</summary>
        public bool AllowGroup { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        /// <summary>With CheckBoxRowSelect, the boolean row property that says whether a row is selected.</summary>
        public string CheckBoxSelectorField { get; set; } = string.Empty;

        /// <summary>
        /// Nothing reads this here, so the focused cell is drawn as the inner DataGridView draws
        /// it. In DevExpress, false stops the focused cell from getting its own highlight.
        /// </summary>
        public bool EnableAppearanceFocusedCell { get; set; } = true;

        public bool MultiSelect { get; set; }

        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public class GridOptionsView
    {
        public NewItemRowPosition NewItemRowPosition { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;

        /// <summary>The inner grid does not group rows, so there is no group panel to show.</summary>
        public bool ShowGroupPanel { get; set; } = true;
    }

    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Appearance = appearance;
        }

        public int RowHandle { get; }

        public AppearanceObject Appearance { get; }
    }

    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public AppearanceObject Appearance { get; }
    }

    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);

    /// <summary>Asks for the editor of one cell; a handler may replace RepositoryItem.</summary>
    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }

        public int RowHandle { get; }

        public GridColumn Column { get; }

        public RepositoryItem RepositoryItem { get; set; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(Point point)
        {
            Point = point;
        }

        /// <summary>Where the menu was asked for, in grid coordinates.</summary>
        public Point Point { get; }
    }

    public class GridHitInfo
    {
        internal GridHitInfo(int rowHandle)
        {
            RowHandle = rowHandle;
        }

        public int RowHandle { get; }
    }

    public class GridView : BaseView
    {
        private BindingSource m_Binding;
        private bool m_ApplyPending;
        private bool m_Typed;
        private bool m_Validated;
        private object m_ValidatedValue;
        private ComboBox m_HookedCombo;
        private DataGridViewCheckBoxColumn m_SelectorColumn;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public event RowStyleEventHandler RowStyle;

        public event RowCellStyleEventHandler RowCellStyle;

        public event CustomRowCellEditEventHandler CustomRowCellEdit;

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;

        public event CellValueChangedEventHandler CellValueChanged;

        public event CancelEventHandler ShowingEditor;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;

        public event RowDeletingEventHandler RowDeleting;

        public event SelectionChangedEventHandler SelectionChanged;

        public event PopupMenuShowingEventHandler PopupMenuShowing;

        public GridColumnCollection Columns { get; }

        public GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        public GridOptionsClipboard OptionsClipboard { get; } = new GridOptionsClipboard();

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();

        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();

        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>The inner grid does not group rows; the count is kept and nothing is grouped.</summary>
        public int GroupCount { get; set; }

        /// <summary>
        /// Only stored: the inner DataGridView draws its own focus cue, unlike DevExpress, where
        /// this chooses the focus rectangle around a cell or a row.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }

        internal List<Behavior> Behaviors { get; } = new List<Behavior>();

        private DataGridView Grid
        {
            get { return GridControl; }
        }

        protected override void OnGridControlSet()
        {
            DataGridView grid = Grid;
            grid.CellFormatting += OnCellFormatting;
            grid.CellBeginEdit += OnCellBeginEdit;
            grid.CellValidating += OnCellValidating;
            grid.CellEndEdit += OnCellEndEdit;
            grid.CellValueChanged += OnCellValueChanged;
            grid.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
            grid.CellContentClick += OnCellContentClick;
            grid.EditingControlShowing += OnEditingControlShowing;
            grid.UserDeletingRow += OnUserDeletingRow;
            grid.SelectionChanged += (s, e) => { if (m_SelectorColumn == null) SelectionChanged?.Invoke(this, new SelectionChangedEventArgs()); };
            grid.MouseUp += OnMouseUp;
            grid.DataBindingComplete += (s, e) => ScheduleApply();
            grid.RowsAdded += (s, e) => ScheduleApply();
            grid.HandleCreated += (s, e) => { if (m_ApplyPending) ApplyCellEditors(); };
            foreach (Behavior behavior in Behaviors)
            {
                behavior.Hook(this);
            }
            if (GridControl.DataSource != null)
            {
                Bind();
            }
        }

        public override void EndInit()
        {
            ApplyOptions();
        }

        private void ApplyOptions()
        {
            DataGridView grid = Grid;
            if (grid == null)
            {
                return;
            }
            grid.AllowUserToAddRows = OptionsView.NewItemRowPosition != NewItemRowPosition.None && OptionsBehavior.AllowAddRows != DefaultBoolean.False;
            grid.AllowUserToDeleteRows = OptionsBehavior.AllowDeleteRows != DefaultBoolean.False;
            grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            grid.MultiSelect = OptionsSelection.MultiSelect;
            grid.EditMode = OptionsBehavior.EditorShowMode == EditorShowMode.Default ? DataGridViewEditMode.EditOnKeystrokeOrF2 : DataGridViewEditMode.EditOnEnter;
            grid.ClipboardCopyMode = OptionsClipboard.ClipboardMode == ClipboardMode.PlainText ? DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText : DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            GridControl.UpdateNavigator();
        }

        /// <summary>Binds the grid's data source and makes the columns.</summary>
        internal void Bind()
        {
            ApplyOptions();
            object source = GridControl.DataSource;
            m_Binding = source == null ? null : new BindingSource { DataSource = source };
            BuildColumns();
        }

        internal void BuildColumns()
        {
            DataGridView grid = Grid;
            if (grid == null || m_Binding == null)
            {
                return;
            }
            grid.DataSource = null;
            // Columns are made with no unbound new row, which the binding below would have to leave.
            bool addRows = grid.AllowUserToAddRows;
            grid.AllowUserToAddRows = false;
            grid.Columns.Clear();
            m_SelectorColumn = null;
            if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.CheckBoxRowSelect && !string.IsNullOrEmpty(OptionsSelection.CheckBoxSelectorField))
            {
                m_SelectorColumn = new DataGridViewCheckBoxColumn { DataPropertyName = OptionsSelection.CheckBoxSelectorField, HeaderText = string.Empty, Width = 30 };
                grid.Columns.Add(m_SelectorColumn);
            }
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn gridColumn = column.ColumnEdit is RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn { CellTemplate = new GridTextBoxCell() };
                gridColumn.Name = column.Name ?? column.FieldName;
                gridColumn.DataPropertyName = column.FieldName;
                gridColumn.HeaderText = column.Caption ?? column.FieldName;
                gridColumn.Tag = column;
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                grid.Columns.Add(gridColumn);
            }
            grid.DataSource = m_Binding;
            grid.AllowUserToAddRows = addRows;
            ScheduleApply();
        }

        private void ScheduleApply()
        {
            DataGridView grid = Grid;
            if (grid.IsHandleCreated)
            {
                if (!m_ApplyPending)
                {
                    m_ApplyPending = true;
                    grid.BeginInvoke(new Action(ApplyCellEditors));
                }
            }
            else
            {
                m_ApplyPending = true;
            }
        }

        /// <summary>Gives every cell the cell of its editor (from CustomRowCellEdit or the column's ColumnEdit).</summary>
        private void ApplyCellEditors()
        {
            m_ApplyPending = false;
            DataGridView grid = Grid;
            if (grid == null || grid.IsDisposed)
            {
                return;
            }
            // A cell the grid began editing by itself is left and entered again with its editor.
            // (Mono does not mark a cell dirty while text is typed in it, so a key typed counts too.)
            DataGridViewCell current = grid.IsCurrentCellInEditMode && !grid.IsCurrentCellDirty && !m_Typed ? grid.CurrentCell : null;
            Point address = grid.CurrentCellAddress;
            bool currentReplaced = false;
            if (current != null)
            {
                grid.CancelEdit();
                grid.CurrentCell = null;
            }
            foreach (DataGridViewRow row in grid.Rows)
            {
                foreach (DataGridViewColumn gridColumn in grid.Columns)
                {
                    if (!(gridColumn.Tag is GridColumn column))
                    {
                        continue;
                    }
                    DataGridViewCell cell = row.Cells[gridColumn.Index];
                    if (cell.IsInEditMode)
                    {
                        continue;
                    }
                    CustomRowCellEditEventArgs e = new CustomRowCellEditEventArgs(row.Index, column, column.ColumnEdit);
                    CustomRowCellEdit?.Invoke(this, e);
                    RepositoryItem item = e.RepositoryItem;
                    if (item == null)
                    {
                        if (cell.Tag is RepositoryItem)
                        {
                            SetCell(row, gridColumn.Index, (DataGridViewCell)gridColumn.CellTemplate.Clone());
                        }
                        continue;
                    }
                    // Look-up cells are made again so their lists follow the item's data source.
                    if (cell.Tag == item && !(item is RepositoryItemLookUpEdit))
                    {
                        continue;
                    }
                    DataGridViewCell newCell = item.CreateCell();
                    newCell.Tag = item;
                    SetCell(row, gridColumn.Index, newCell);
                    currentReplaced |= row.Index == address.Y && gridColumn.Index == address.X;
                    item.Changed -= OnItemChanged;
                    item.Changed += OnItemChanged;
                }
            }
            if (current != null && current.RowIndex >= 0 && current.RowIndex < grid.Rows.Count)
            {
                int rowIndex = current.RowIndex, columnIndex = current.ColumnIndex;
                grid.BeginInvoke(new Action(() => grid.CurrentCell = grid.Rows[rowIndex].Cells[columnIndex]));
            }
            else if (currentReplaced)
            {
                // Mono's grid keeps the replaced cell as its current one, so a click on the new
                // cell neither selects nor opens it: the current cell is set again.
                grid.CurrentCell = null;
                grid.CurrentCell = grid.Rows[address.Y].Cells[address.X];
            }
        }

        /// <summary>Puts the cell in the column's place in the row (Mono's cell indexer inserts it).</summary>
        private static void SetCell(DataGridViewRow row, int index, DataGridViewCell cell)
        {
            row.Cells.RemoveAt(index);
            row.Cells.Insert(index, cell);
        }

        private void OnItemChanged(object sender, EventArgs e)
        {
            if (Grid != null)
            {
                ScheduleApply();
            }
        }

        private GridColumn ColumnOf(int columnIndex)
        {
            return columnIndex < 0 ? null : Grid.Columns[columnIndex].Tag as GridColumn;
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column == null || e.RowIndex < 0)
            {
                return;
            }
            AppearanceObject appearance = new AppearanceObject();
            RowStyle?.Invoke(this, new RowStyleEventArgs(e.RowIndex, appearance));
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(e.RowIndex, column, appearance));
            // Only BackColor is taken from the appearance here, so a fore colour or font set by a
            // RowStyle or RowCellStyle handler is dropped. DevExpress applies those too.
            if (!appearance.BackColor.IsEmpty)
            {
                e.CellStyle.BackColor = appearance.BackColor;
            }

            DataGridViewCell cell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell is DataGridViewCheckBoxCell)
            {
                return;
            }
            object value = cell.Value;
            string text = (cell.Tag as RepositoryItem)?.FormatCellValue(value);
            string shown = text ?? Convert.ToString(e.Value);
            CustomColumnDisplayTextEventArgs args = new CustomColumnDisplayTextEventArgs(column, GetDataSourceRowIndex(e.RowIndex), value, shown);
            CustomColumnDisplayText?.Invoke(this, args);
            if (text != null || args.DisplayText != shown)
            {
                e.Value = args.DisplayText;
                e.FormattingApplied = true;
            }
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (ColumnOf(e.ColumnIndex) == null)
            {
                return;
            }
            CancelEventArgs args = new CancelEventArgs();
            ShowingEditor?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            m_Validated = false;
            DataGridView grid = Grid;
            if (ColumnOf(e.ColumnIndex) == null || !grid.IsCurrentCellInEditMode || ValidatingEditor == null)
            {
                return;
            }
            object value = grid.EditingControl is ComboBox combo && combo.DataSource != null ? combo.SelectedValue : e.FormattedValue;
            // As in the view, only a changed value is validated and posted.
            if (RepositoryItemLookUpEdit.SameValue(value, grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value))
            {
                return;
            }
            BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor(this, args);
            DataGridViewRow row = grid.Rows[e.RowIndex];
            if (!args.Valid)
            {
                e.Cancel = true;
                row.ErrorText = args.ErrorText ?? string.Empty;
                return;
            }
            row.ErrorText = string.Empty;
            if (!ReferenceEquals(args.Value, value))
            {
                m_Validated = true;
                m_ValidatedValue = args.Value;
            }
        }

        /// <summary>
        /// The value the grid writes into a cell: the value ValidatingEditor gave (Mono's grid
        /// raises no CellParsing), as the type of the row's property.
        /// </summary>
        internal static object PostedValue(DataGridViewCell cell, object value)
        {
            GridView view = (cell.DataGridView as GridControl)?.MainView as GridView;
            if (view == null || !view.m_Validated || cell != cell.DataGridView.CurrentCell)
            {
                return value;
            }
            view.m_Validated = false;
            value = view.m_ValidatedValue;
            Type type = view.m_Binding?.GetItemProperties(null)[cell.OwningColumn.DataPropertyName]?.PropertyType;
            return value == null || type == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// A value entered in the new-item row first adds the row's item to the data source, as
        /// the view starts a new row; the grid takes the item as that row's by its index. A list
        /// pick is written at once, as a click in the view would, and ends the edit of a new row.
        /// </summary>
        private void OnEditorValueEntered(object sender, EventArgs e)
        {
            DataGridView grid = Grid;
            DataGridViewRow row = grid.CurrentRow;
            if (row != null && row.IsNewRow && row.DataBoundItem == null && ((Control)sender).Text.Length > 0 && m_Binding?.List is IBindingList list && list.AllowNew)
            {
                bool raise = m_Binding.RaiseListChangedEvents;
                m_Binding.RaiseListChangedEvents = false;
                list.AddNew();
                (list as ICancelAddNew)?.EndNew(list.Count - 1);
                m_Binding.RaiseListChangedEvents = raise;
                ScheduleApply();
            }
            if (sender is ComboBox && row != null && row.IsNewRow)
            {
                grid.EndEdit();
            }
            else if (sender is ComboBox)
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Mono's grid keeps the new-item row as a row once an edit in it ends, and adds another;
        /// a row so kept without an item is dropped by binding the rows again.
        /// </summary>
        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView grid = Grid;
            if (m_Binding != null && grid.IsHandleCreated && e.RowIndex == grid.NewRowIndex && grid.Rows[e.RowIndex].DataBoundItem == null)
            {
                grid.BeginInvoke(new Action(() =>
                {
                    DataGridViewCell current = grid.CurrentCell;
                    int row = current?.RowIndex ?? -1, column = current?.ColumnIndex ?? -1;
                    m_Binding.ResetBindings(false);
                    if (row >= 0 && grid.Rows.Count > 0)
                    {
                        grid.CurrentCell = grid.Rows[System.Math.Min(row, grid.Rows.Count - 1)].Cells[column];
                    }
                }));
            }
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (Grid.Columns[e.ColumnIndex] == m_SelectorColumn)
            {
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs());
                return;
            }
            GridColumn column = ColumnOf(e.ColumnIndex);
            if (column != null)
            {
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, column, Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value));
                ScheduleApply();
            }
        }

        /// <summary>A check box or list pick is written at once, as a click in the view would.</summary>
        private void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            DataGridView grid = Grid;
            if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
            {
                grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewCell cell = Grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // Mono toggles a check box without marking it dirty: the tick is ended here, at once.
            if (cell is DataGridViewCheckBoxCell && Grid.IsCurrentCellInEditMode)
            {
                Grid.EndEdit();
            }
            if (cell is DataGridViewButtonCell && cell.Tag is RepositoryItemButtonEdit item)
            {
                CancelEventArgs args = new CancelEventArgs();
                ShowingEditor?.Invoke(this, args);
                if (!args.Cancel)
                {
                    item.RaiseButtonClick();
                }
            }
        }

        /// <summary>
        /// A look-up list opens with the rows PopupFilter leaves and reports its closing; a pick
        /// or typing in an editor is a value entered.
        /// </summary>
        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            e.Control.TextChanged -= OnEditorValueEntered;
            m_Typed = false;
            e.Control.KeyPress -= OnEditorKeyPress;
            e.Control.KeyPress += OnEditorKeyPress;
            if (!(e.Control is ComboBox combo))
            {
                e.Control.TextChanged += OnEditorValueEntered;
                return;
            }
            if (!(Grid.CurrentCell?.Tag is RepositoryItemLookUpEdit item))
            {
                return;
            }
            object value = Grid.CurrentCell.Value;
            List<LookUpItem> items = item.GetItems(true);
            combo.DataSource = items;
            combo.DisplayMember = nameof(LookUpItem.Text);
            combo.ValueMember = nameof(LookUpItem.Value);
            LookUpItem current = items.FirstOrDefault(i => RepositoryItemLookUpEdit.SameValue(i.Value, value));
            combo.SelectedIndex = current == null ? -1 : items.IndexOf(current);
            if (m_HookedCombo != combo)
            {
                if (m_HookedCombo != null)
                {
                    m_HookedCombo.DropDownClosed -= OnComboClosed;
                    m_HookedCombo.SelectionChangeCommitted -= OnEditorValueEntered;
                }
                combo.DropDownClosed += OnComboClosed;
                combo.SelectionChangeCommitted += OnEditorValueEntered;
                m_HookedCombo = combo;
            }
        }

        private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            m_Typed = true;
        }

        private void OnComboClosed(object sender, EventArgs e)
        {
            DataGridView grid = Grid;
            if (grid.IsCurrentCellInEditMode && grid.CurrentCell?.Tag is RepositoryItemLookUpEdit item)
            {
                item.RaiseClosed(XtraEditors.PopupCloseMode.Normal);
            }
        }

        private void OnUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            RowDeletingEventArgs args = new RowDeletingEventArgs(e.Row.Index, e.Row.DataBoundItem);
            RowDeleting?.Invoke(this, args);
            e.Cancel = args.Cancel;
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(e.Location));
            }
        }

        public int RowCount
        {
            get
            {
                DataGridView grid = Grid;
                if (grid == null)
                {
                    return 0;
                }
                return grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
            }
        }

        public bool IsValidRowHandle(int rowHandle)
        {
            return GetDataSourceRowIndex(rowHandle) >= 0;
        }

        /// <summary>
        /// Here the new-item row's handle is its index in the inner grid, unlike DevExpress, where
        /// that row has the fixed GridControl.NewItemRowHandle.
        /// </summary>
        public bool IsNewItemRow(int rowHandle)
        {
            DataGridView grid = Grid;
            return grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count && grid.Rows[rowHandle].IsNewRow;
        }

        public int GetDataSourceRowIndex(int rowHandle)
        {
            DataGridView grid = Grid;
            return grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count && !grid.Rows[rowHandle].IsNewRow ? rowHandle : -1;
        }

        public int GetRowHandle(int dataSourceIndex)
        {
            return dataSourceIndex >= 0 && dataSourceIndex < RowCount ? dataSourceIndex : GridControl.InvalidRowHandle;
        }

        public object GetRow(int rowHandle)
        {
            DataGridView grid = Grid;
            return grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count ? grid.Rows[rowHandle].DataBoundItem : null;
        }

        public object GetFocusedRow()
        {
            return Grid?.CurrentRow?.DataBoundItem;
        }

        public object FocusedRowObject
        {
            get { return GetFocusedRow(); }
        }

        public int FocusedRowHandle
        {
            get { return Grid?.CurrentCell?.RowIndex ?? GridControl.InvalidRowHandle; }
            set
            {
                DataGridView grid = Grid;
                if (grid == null || value < 0 || value >= grid.Rows.Count)
                {
                    return;
                }
                DataGridViewColumn column = grid.CurrentCell?.OwningColumn;
                if (!(column?.Tag is GridColumn))
                {
                    column = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible && c.Tag is GridColumn).OrderBy(c => c.DisplayIndex).FirstOrDefault() ?? column;
                }
                if (column != null)
                {
                    grid.CurrentCell = grid.Rows[value].Cells[column.Index];
                }
            }
        }

        public GridColumn FocusedColumn
        {
            get { return Grid?.CurrentCell == null ? null : ColumnOf(Grid.CurrentCell.ColumnIndex); }
            set
            {
                DataGridView grid = Grid;
                DataGridViewColumn column = grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == value);
                if (column == null || !column.Visible || grid.Rows.Count == 0)
                {
                    return;
                }
                int row = grid.CurrentCell?.RowIndex ?? 0;
                grid.CurrentCell = grid.Rows[row].Cells[column.Index];
            }
        }

        /// <summary>The value in the open editor, or else in the focused cell; setting it writes that cell.</summary>
        public object EditingValue
        {
            get
            {
                DataGridView grid = Grid;
                if (grid?.EditingControl is IDataGridViewEditingControl editing)
                {
                    return editing.GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting);
                }
                return grid?.CurrentCell?.Value;
            }
            set
            {
                DataGridView grid = Grid;
                if (grid?.CurrentCell == null)
                {
                    return;
                }
                if (grid.IsCurrentCellInEditMode && grid.EditingControl != null)
                {
                    grid.EditingControl.Text = Convert.ToString(value);
                    grid.NotifyCurrentCellDirty(true);
                }
                else
                {
                    grid.CurrentCell.Value = value;
                }
            }
        }

        /// <summary>Selected rows: those whose selector field is true with check-box selection, else rows with selected cells.</summary>
        public int[] GetSelectedRows()
        {
            DataGridView grid = Grid;
            if (grid == null)
            {
                return new int[0];
            }
            IEnumerable<int> rows;
            if (m_SelectorColumn != null)
            {
                rows = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow && Equals(r.Cells[m_SelectorColumn.Index].Value, true)).Select(r => r.Index);
            }
            else
            {
                rows = grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Concat(grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));
            }
            return rows.Where(IsValidRowHandle).Distinct().OrderBy(r => r).ToArray();
        }

        public int SelectedRowsCount
        {
            get { return GetSelectedRows().Length; }
        }

        public bool IsRowSelected(int rowHandle)
        {
            return GetSelectedRows().Contains(rowHandle);
        }

        public void SelectRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle))
            {
                return;
            }
            DataGridViewRow row = Grid.Rows[rowHandle];
            if (m_SelectorColumn != null)
            {
                row.Cells[m_SelectorColumn.Index].Value = true;
            }
            else
            {
                row.Selected = true;
            }
        }

        /// <summary>Removes the selected rows from the data source, each after RowDeleting.</summary>
        public void DeleteSelectedRows()
        {
            if (m_Binding == null)
            {
                return;
            }
            foreach (int rowHandle in GetSelectedRows().Reverse())
            {
                RowDeletingEventArgs args = new RowDeletingEventArgs(rowHandle, GetRow(rowHandle));
                RowDeleting?.Invoke(this, args);
                if (!args.Cancel)
                {
                    m_Binding.RemoveAt(rowHandle);
                }
            }
        }

        public void BeginDataUpdate()
        {
            if (m_Binding != null)
            {
                m_Binding.RaiseListChangedEvents = false;
            }
        }

        public void EndDataUpdate()
        {
            if (m_Binding != null)
            {
                m_Binding.RaiseListChangedEvents = true;
                m_Binding.ResetBindings(false);
            }
        }

        /// <summary>
        /// This stub always makes the row the first one shown, even when it is already in view.
        /// DevExpress scrolls only when the row is out of view.
        /// </summary>
        public void MakeRowVisible(int rowHandle)
        {
            DataGridView grid = Grid;
            if (grid != null && rowHandle >= 0 && rowHandle < grid.Rows.Count)
            {
                grid.FirstDisplayedScrollingRowIndex = rowHandle;
            }
        }

        /// <summary>Writes the open editor's value into the cell; false when the value is rejected.</summary>
        public bool PostEditor()
        {
            DataGridView grid = Grid;
            return grid == null || !grid.IsCurrentCellInEditMode || grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>Ends the edit of the focused row, adding a new row to the data source.</summary>
        public void UpdateCurrentRow()
        {
            if (Grid != null && Grid.EndEdit())
            {
                m_Binding?.EndEdit();
            }
        }

        public GridHitInfo CalcHitInfo(Point point)
        {
            DataGridView.HitTestInfo hit = Grid.HitTest(point.X, point.Y);
            return new GridHitInfo(hit.RowIndex >= 0 ? hit.RowIndex : GridControl.InvalidRowHandle);
        }
    }

    /// <summary>
    /// A text cell whose unchanged text keeps the value it shows, as the view posts only edited
    /// values: the grid ends an edit it began by itself without turning the value into text.
    /// </summary>
    internal class GridTextBoxCell : DataGridViewTextBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (RowIndex >= 0 && Value != null && Equals(formattedValue, FormattedValue))
            {
                return Value;
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            return base.SetValue(rowIndex, GridView.PostedValue(this, value));
        }
    }

    /// <summary>
    /// A look-up cell whose pick gives the row's value (Mono's grid would keep its text); with no
    /// pick the cell keeps its value.
    /// </summary>
    internal class GridComboBoxCell : DataGridViewComboBoxCell
    {
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            if (DataGridView?.EditingControl is ComboBox combo)
            {
                return combo.SelectedIndex >= 0 ? combo.SelectedValue : Value;
            }
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            return base.SetValue(rowIndex, GridView.PostedValue(this, value));
        }
    }
}
