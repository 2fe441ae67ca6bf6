// Stand-in for the DevExpress repository items (DevExpress.XtraEditors.Repository): the settings of
// an editor, used both by a stand-alone editor (its Properties) and by grid columns and cells,
// where each item makes the WinForms grid cell that edits the value (text, check box, drop-down
// list of look-up rows, button). Also the look-up columns and the editor event arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors
{
    public enum PopupCloseMode
    {
        Normal,
        Cancel,
        Immediate
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor; owners are told through Changed when they change.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        private int m_InitCount;

        internal event EventHandler Changed;

        public string Name { get; set; }

        public void BeginInit()
        {
            m_InitCount++;
        }

        public void EndInit()
        {
            m_InitCount--;
            OnChanged();
        }

        protected void OnChanged()
        {
            if (m_InitCount == 0)
            {
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The grid cell that shows and edits a value with this item.</summary>
        internal virtual DataGridViewCell CreateCell()
        {
            return new XtraGrid.Views.Grid.GridTextBoxCell();
        }

        /// <summary>The text a grid cell shows for value, or null to show it as it is.</summary>
        internal virtual string FormatCellValue(object value)
        {
            return null;
        }
    }

    public class MaskProperties
    {
        public string EditMask { get; set; }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public FormatInfo EditFormat { get; } = new FormatInfo();

        public MaskProperties Mask { get; } = new MaskProperties();

        internal override string FormatCellValue(object value)
        {
            return value == null || DisplayFormat.FormatType == FormatType.None ? null : DisplayFormat.Format(value);
        }
    }

    /// <summary>A text editor with buttons; in a grid a button cell whose click raises ButtonClick.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public event ButtonPressedEventHandler ButtonClick;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        internal override DataGridViewCell CreateCell()
        {
            return new DataGridViewButtonCell();
        }

        internal void RaiseButtonClick()
        {
            ButtonClick?.Invoke(this, new ButtonPressedEventArgs(Buttons.FirstOrDefault()));
        }
    }

    /// <summary>A number editor; MaxValue 0 means no upper limit.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal m_MaxValue;

        public RepositoryItemSpinEdit()
        {
            MaskSettings.Changed += (s, e) => OnChanged();
        }

        public decimal MaxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; OnChanged(); }
        }

        public MaskSettings MaskSettings { get; } = new MaskSettings();

        internal override DataGridViewCell CreateCell()
        {
            return new DataGridViewTextBoxCell();
        }
    }

    /// <summary>Named mask settings; "mask" = "d" asks for whole numbers.</summary>
    public class MaskSettings
    {
        private readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal event EventHandler Changed;

        public void Set(string name, object value)
        {
            m_Values[name] = value;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        internal bool WholeNumbers
        {
            get { return m_Values.TryGetValue("mask", out object mask) && Equals(mask, "d"); }
        }
    }

    /// <summary>A time editor; in a grid the time is shown with the long time pattern unless formatted.</summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        internal override DataGridViewCell CreateCell()
        {
            return new DataGridViewTextBoxCell();
        }

        internal override string FormatCellValue(object value)
        {
            return base.FormatCellValue(value) ?? (value is DateTime time ? time.ToString("T") : null);
        }
    }

    /// <summary>A date editor; in a grid the date is shown with the short date pattern unless formatted.</summary>
    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();

        internal override DataGridViewCell CreateCell()
        {
            return new DataGridViewTextBoxCell();
        }

        internal override string FormatCellValue(object value)
        {
            return base.FormatCellValue(value) ?? (value is DateTime date ? date.ToString("d") : null);
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        internal override DataGridViewCell CreateCell()
        {
            return new DataGridViewCheckBoxCell();
        }
    }

    /// <summary>
    /// A drop-down list of the rows of DataSource, showing DisplayMember and giving ValueMember
    /// (the row itself without one), sorted by the columns that have a sort order.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        private object m_DataSource;
        private string m_DisplayMember = string.Empty;
        private string m_ValueMember = string.Empty;
        private int m_UpdateCount;

        public RepositoryItemLookUpEdit()
        {
            Columns.Changed += (s, e) => OnLookUpChanged();
        }

        public event ClosedEventHandler Closed;

        public event PopupFilterEventHandler PopupFilter;

        public object DataSource
        {
            get { return m_DataSource; }
            set { m_DataSource = value; OnLookUpChanged(); }
        }

        public string DisplayMember
        {
            get { return m_DisplayMember; }
            set { m_DisplayMember = value ?? string.Empty; OnLookUpChanged(); }
        }

        public string ValueMember
        {
            get { return m_ValueMember; }
            set { m_ValueMember = value ?? string.Empty; OnLookUpChanged(); }
        }

        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        /// <summary>The drop-down list has no column header row.</summary>
        public bool ShowHeader { get; set; } = true;

        public int EditValueChangedDelay { get; set; }

        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            m_UpdateCount--;
            OnLookUpChanged();
        }

        private void OnLookUpChanged()
        {
            if (m_UpdateCount == 0)
            {
                OnChanged();
            }
        }

        internal void RaiseClosed(PopupCloseMode mode)
        {
            Closed?.Invoke(this, new ClosedEventArgs(mode));
        }

        /// <summary>The rows the drop-down offers, after PopupFilter when filtered.</summary>
        internal List<LookUpItem> GetItems(bool filtered)
        {
            IEnumerable<object> rows = (m_DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();
            if (filtered && PopupFilter != null)
            {
                PopupFilterEventArgs e = new PopupFilterEventArgs();
                PopupFilter(this, e);
                if (e.Criteria != null)
                {
                    rows = rows.Where(e.Criteria.Fits);
                }
            }
            rows = SortRows(rows);
            return rows.Select(row => new LookUpItem(row, Field(row, m_ValueMember), Convert.ToString(Field(row, m_DisplayMember)))).ToList();
        }

        protected virtual IEnumerable<object> SortRows(IEnumerable<object> rows)
        {
            foreach (LookUpColumnInfo column in Columns.Where(c => c.SortOrder != ColumnSortOrder.None).Reverse())
            {
                string field = column.FieldName;
                rows = column.SortOrder == ColumnSortOrder.Ascending
                    ? rows.OrderBy(r => Field(r, field) as IComparable ?? Convert.ToString(Field(r, field)))
                    : rows.OrderByDescending(r => Field(r, field) as IComparable ?? Convert.ToString(Field(r, field)));
            }
            return rows;
        }

        internal static object Field(object row, string member)
        {
            if (row == null || string.IsNullOrEmpty(member))
            {
                return row;
            }
            PropertyDescriptor property = TypeDescriptor.GetProperties(row)[member];
            return property == null ? row : property.GetValue(row);
        }

        /// <summary>Whether two values are the same look-up key, also across number types (int and long).</summary>
        internal static bool SameValue(object a, object b)
        {
            if (Equals(a, b))
            {
                return true;
            }
            return a is IConvertible && b is IConvertible && !(a is string) && !(b is string)
                && Convert.ToString(a, CultureInfo.InvariantCulture) == Convert.ToString(b, CultureInfo.InvariantCulture);
        }

        /// <summary>The text of the row with value; empty when no row has it.</summary>
        internal override string FormatCellValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            return GetItems(false).FirstOrDefault(item => SameValue(item.Value, value))?.Text ?? string.Empty;
        }

        internal override DataGridViewCell CreateCell()
        {
            return new XtraGrid.Views.Grid.GridComboBoxCell
            {
                DataSource = GetItems(false),
                DisplayMember = nameof(LookUpItem.Text),
                ValueMember = nameof(LookUpItem.Value),
                DisplayStyle = DataGridViewComboBoxDisplayStyle.DropDownButton,
                FlatStyle = FlatStyle.Flat
            };
        }
    }

    /// <summary>The settings of a GridLookUpEdit: a look-up whose rows are sorted as its popup view sorts.</summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemLookUpEdit
    {
        public GridView PopupView { get; set; }

        protected override IEnumerable<object> SortRows(IEnumerable<object> rows)
        {
            if (PopupView == null || PopupView.SortInfo.Count == 0)
            {
                return base.SortRows(rows);
            }
            foreach (GridColumnSortInfo sort in PopupView.SortInfo.Reverse())
            {
                string field = sort.Column.FieldName;
                rows = sort.SortOrder == ColumnSortOrder.Descending
                    ? rows.OrderByDescending(r => Field(r, field) as IComparable ?? Convert.ToString(Field(r, field)))
                    : rows.OrderBy(r => Field(r, field) as IComparable ?? Convert.ToString(Field(r, field)));
            }
            return rows;
        }
    }

    /// <summary>One row of a look-up list: the row, its value and its text.</summary>
    internal class LookUpItem
    {
        public LookUpItem(object row, object value, string text)
        {
            Row = row;
            Value = value;
            Text = text;
        }

        public object Row { get; }

        public object Value { get; }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum EditValueChangedFiringMode
    {
        Default,
        Buffered
    }

    /// <summary>A column of a look-up list; its sort order sorts the list.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo()
        {
        }

        public LookUpColumnInfo(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; set; }

        public DefaultBoolean AllowSort { get; set; }

        public ColumnSortOrder SortOrder { get; set; }
    }

    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
        internal event EventHandler Changed;

        protected override void InsertItem(int index, LookUpColumnInfo item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public partial class EditorButton
    {
        public EditorButton()
            : this(ButtonPredefines.Combo)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
            Visible = true;
        }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

    /// <summary>The edited value before it is written; a handler may reject it or replace it.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public bool Valid { get; set; } = true;

        public string ErrorText { get; set; }
    }

    public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);

    public class ClosedEventArgs : EventArgs
    {
        public ClosedEventArgs(PopupCloseMode closeMode)
        {
            CloseMode = closeMode;
        }

        public PopupCloseMode CloseMode { get; }
    }

    public delegate void PopupFilterEventHandler(object sender, PopupFilterEventArgs e);

    /// <summary>Raised as a look-up list opens; Criteria limits the rows it offers.</summary>
    public class PopupFilterEventArgs : EventArgs
    {
        public CriteriaOperator Criteria { get; set; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }
}
