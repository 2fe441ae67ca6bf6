// Stand-in for the DevExpress grid control (DevExpress.XtraGrid) over the WinForms DataGridView:
// the grid shows the rows of DataSource through its main view, edits each cell with the cell of
// its repository item, and can show a navigator bar that moves through and adds or removes rows.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        /// <summary>The handle of no row.</summary>
        public const int InvalidRowHandle = int.MinValue;

        private BaseView m_MainView;
        private object m_DataSource;
        private ToolStrip m_Navigator;

        public GridControl()
        {
            AutoGenerateColumns = false;
            BackgroundColor = SystemColors.Window;
            // A value the cell cannot show (say a key missing from a look-up list) shows empty.
            DataError += (s, e) => e.ThrowException = false;
        }

        /// <summary>
        /// A bound grid's new-item row takes no item as it is entered (Mono's grid would add one,
        /// and again as the current cell moves on); the view adds the item when a value is first
        /// entered in that row.
        /// </summary>
        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            if (base.DataSource == null)
            {
                base.OnUserAddedRow(e);
            }
        }

        public BaseView MainView
        {
            get { return m_MainView; }
            set
            {
                m_MainView = value;
                if (value != null)
                {
                    value.GridControl = this;
                }
            }
        }

        public ViewCollection ViewCollection { get; } = new ViewCollection();

        /// <summary>The editors the grid's columns and cells use.</summary>
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

        /// <summary>The list of rows; the main view binds it.</summary>
        public new object DataSource
        {
            get { return m_DataSource; }
            set
            {
                m_DataSource = value;
                (m_MainView as GridView)?.Bind();
            }
        }

        public NavigatorBase EmbeddedNavigator { get; } = new NavigatorBase();

        /// <summary>Shows a bar under the rows with the visible buttons of EmbeddedNavigator.</summary>
        public bool UseEmbeddedNavigator
        {
            get { return m_Navigator != null; }
            set
            {
                if (value == UseEmbeddedNavigator)
                {
                    return;
                }
                if (value)
                {
                    m_Navigator = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
                    Controls.Add(m_Navigator);
                    UpdateNavigator();
                }
                else
                {
                    Controls.Remove(m_Navigator);
                    m_Navigator.Dispose();
                    m_Navigator = null;
                }
            }
        }

        internal void UpdateNavigator()
        {
            if (m_Navigator == null)
            {
                return;
            }
            m_Navigator.Items.Clear();
            NavigatorButtons buttons = EmbeddedNavigator.Buttons;
            AddNavigatorButton("|<", buttons.First, () => Focus(0));
            AddNavigatorButton("<<", buttons.PrevPage, () => Focus(FocusedRow() - DisplayedRowCount(false)));
            AddNavigatorButton("<", buttons.Prev, () => Focus(FocusedRow() - 1));
            AddNavigatorButton(">", buttons.Next, () => Focus(FocusedRow() + 1));
            AddNavigatorButton(">>", buttons.NextPage, () => Focus(FocusedRow() + DisplayedRowCount(false)));
            AddNavigatorButton(">|", buttons.Last, () => Focus(DataRowCount() - 1));
            AddNavigatorButton("+", buttons.Append, () => { if (AllowUserToAddRows) Focus(Rows.Count - 1); });
            AddNavigatorButton("-", buttons.Remove, () => (m_MainView as GridView)?.DeleteSelectedRows());
            AddNavigatorButton("Edit", buttons.Edit, () => BeginEdit(true));
            AddNavigatorButton("OK", buttons.EndEdit, () => EndEdit());
            AddNavigatorButton("Cancel", buttons.CancelEdit, () => CancelEdit());
        }

        private void AddNavigatorButton(string text, NavigatorButton button, Action action)
        {
            if (button.Visible)
            {
                m_Navigator.Items.Add(new ToolStripButton(text, null, (s, e) => action()) { Enabled = button.Enabled });
            }
        }

        private int FocusedRow()
        {
            return CurrentCell?.RowIndex ?? 0;
        }

        private int DataRowCount()
        {
            return AllowUserToAddRows && Rows.Count > 0 && Rows[Rows.Count - 1].IsNewRow ? Rows.Count - 1 : Rows.Count;
        }

        private void Focus(int row)
        {
            int count = Rows.Count;
            if (count == 0)
            {
                return;
            }
            row = Math.Max(0, Math.Min(row, count - 1));
            int column = CurrentCell?.ColumnIndex ?? FirstDisplayedCell()?.ColumnIndex ?? 0;
            if (Columns.Count > 0)
            {
                CurrentCell = Rows[row].Cells[column];
            }
        }

        private DataGridViewCell FirstDisplayedCell()
        {
            DataGridViewColumn column = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return column == null || Rows.Count == 0 ? null : Rows[0].Cells[column.Index];
        }
    }

    public class ViewCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
            {
                Add(view);
            }
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items)
            {
                Add(item);
            }
        }
    }

    /// <summary>The navigator bar's buttons; a change shows on the bar when it is next built.</summary>
    public class NavigatorBase
    {
        public NavigatorButtons Buttons { get; } = new NavigatorButtons();
    }

    public class NavigatorButtons
    {
        public NavigatorButton First { get; } = new NavigatorButton();
        public NavigatorButton PrevPage { get; } = new NavigatorButton();
        public NavigatorButton Prev { get; } = new NavigatorButton();
        public NavigatorButton Next { get; } = new NavigatorButton();
        public NavigatorButton NextPage { get; } = new NavigatorButton();
        public NavigatorButton Last { get; } = new NavigatorButton();
        public NavigatorButton Append { get; } = new NavigatorButton();
        public NavigatorButton Remove { get; } = new NavigatorButton();
        public NavigatorButton Edit { get; } = new NavigatorButton();
        public NavigatorButton EndEdit { get; } = new NavigatorButton();
        public NavigatorButton CancelEdit { get; } = new NavigatorButton();
    }

    public class NavigatorButton
    {
        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;
    }
}

namespace DevExpress.XtraGrid.Extensions
{
    /// <summary>Names rows of a grid view as what a drag-and-drop behaviour drags.</summary>
    public class ColumnViewDragDropSource
    {
    }
}
