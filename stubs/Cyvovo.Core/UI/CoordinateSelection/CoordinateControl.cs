// Stand-in for the host's coordinate-column selection (Cyvovo.Core): the page where the user says
// how a delimited text file of coordinates is read. It shows the first lines of the file split by
// the chosen column separator, one column each, with a choice of what each column holds (X, Y, Z
// or nothing), and the decimal separator; UserSelection is what the user chose.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Core.UI.CoordinateSelection
{
    public enum ColumnSeperators
    {
        TABS,
        SEMICOLON,
        COMMA,
        SPACE
    }

    public enum DesimalSeperators
    {
        POINT,
        COMMA
    }

    /// <summary>
    /// What a column holds; TBD: nothing that is read.
    /// </summary>
    public enum ColumnDefinition
    {
        TBD,
        X,
        Y,
        Z
    }

    public class CoordinateControlUserSelection
    {
        public ColumnSeperators ColumnSeperator { get; set; }

        public DesimalSeperators DesimalSeperator { get; set; }

        /// <summary>
        /// The decimal separator as the file writes it ("." or ",").
        /// </summary>
        public string DesimalSeperatorString { get; set; } = ".";

        /// <summary>
        /// Column index (from 0) to what it holds.
        /// </summary>
        public Dictionary<int, ColumnDefinition> ColumnsDefinition { get; set; } = new Dictionary<int, ColumnDefinition>();

        public static char SeparatorChar(ColumnSeperators separator)
        {
            switch (separator)
            {
            case ColumnSeperators.SEMICOLON: return ';';
            case ColumnSeperators.COMMA: return ',';
            case ColumnSeperators.SPACE: return ' ';
            default: return '\t';
            }
        }

        public static string DecimalString(DesimalSeperators separator)
        {
            return separator == DesimalSeperators.COMMA ? "," : ".";
        }
    }

    public class CoordinateControl : UserControl
    {
        private readonly ComboBox m_ColumnSeparator = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "m_ColumnSeparator" };
        private readonly ComboBox m_DecimalSeparator = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Name = "m_DecimalSeparator" };
        private readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, Name = "m_Grid", AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
        private Dictionary<int, ColumnDefinition> m_Definitions = new Dictionary<int, ColumnDefinition>();

        public CoordinateControl()
        {
            m_ColumnSeparator.Items.AddRange(Enum.GetNames(typeof(ColumnSeperators)));
            m_DecimalSeparator.Items.AddRange(Enum.GetNames(typeof(DesimalSeperators)));
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.Add(new Label { Text = "Column separator:", AutoSize = true, Margin = new Padding(3, 8, 3, 3) });
            top.Controls.Add(m_ColumnSeparator);
            top.Controls.Add(new Label { Text = "Decimal separator:", AutoSize = true, Margin = new Padding(3, 8, 3, 3) });
            top.Controls.Add(m_DecimalSeparator);
            Controls.Add(m_Grid);
            Controls.Add(top);
            m_ColumnSeparator.SelectedIndexChanged += (s, e) => ShowColumns();
            m_Grid.CellValueChanged += (s, e) => TakeDefinition(e.RowIndex, e.ColumnIndex);
            m_Grid.CurrentCellDirtyStateChanged += (s, e) => m_Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        /// <summary>
        /// The first lines of the file, shown split into columns.
        /// </summary>
        public List<string> InputText { get; } = new List<string>();

        public void EnableSeperatorsUISelection(bool enable)
        {
            m_ColumnSeparator.Enabled = enable;
            m_DecimalSeparator.Enabled = enable;
        }

        /// <summary>
        /// The first three columns are X, Y and Z.
        /// </summary>
        public void PopulateTheGridWithInitalizationValues(ColumnSeperators columnSeparator, DesimalSeperators decimalSeparator)
        {
            PopulateTheGridWithStoredValues(columnSeparator, decimalSeparator,
                new Dictionary<int, ColumnDefinition> { { 0, ColumnDefinition.X }, { 1, ColumnDefinition.Y }, { 2, ColumnDefinition.Z } });
        }

        public void PopulateTheGridWithStoredValues(ColumnSeperators columnSeparator, DesimalSeperators decimalSeparator, Dictionary<int, ColumnDefinition> columnsDefinition)
        {
            m_Definitions = new Dictionary<int, ColumnDefinition>(columnsDefinition ?? new Dictionary<int, ColumnDefinition>());
            m_DecimalSeparator.SelectedIndex = (int)decimalSeparator;
            if (m_ColumnSeparator.SelectedIndex == (int)columnSeparator)
                ShowColumns();
            else
                m_ColumnSeparator.SelectedIndex = (int)columnSeparator;
        }

        /// <summary>
        /// What the user chose: the separators and what each column holds.
        /// </summary>
        public CoordinateControlUserSelection UserSelection
        {
            get
            {
                var decimalSeparator = (DesimalSeperators)System.Math.Max(0, m_DecimalSeparator.SelectedIndex);
                return new CoordinateControlUserSelection
                {
                    ColumnSeperator = (ColumnSeperators)System.Math.Max(0, m_ColumnSeparator.SelectedIndex),
                    DesimalSeperator = decimalSeparator,
                    DesimalSeperatorString = CoordinateControlUserSelection.DecimalString(decimalSeparator),
                    ColumnsDefinition = new Dictionary<int, ColumnDefinition>(m_Definitions),
                };
            }
        }

        private void ShowColumns()
        {
            char separator = CoordinateControlUserSelection.SeparatorChar((ColumnSeperators)System.Math.Max(0, m_ColumnSeparator.SelectedIndex));
            List<string[]> rows = InputText.Select(line => line.Split(new[] { separator }, char.IsWhiteSpace(separator) ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None)).ToList();
            int columns = System.Math.Max(rows.Select(r => r.Length).DefaultIfEmpty(0).Max(), m_Definitions.Count == 0 ? 0 : m_Definitions.Keys.Max() + 1);
            m_Grid.Rows.Clear();
            m_Grid.Columns.Clear();
            for (int i = 0; i < columns; i++)
                m_Grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Column " + (i + 1), SortMode = DataGridViewColumnSortMode.NotSortable });
            if (columns == 0)
                return;
            var definitions = new DataGridViewRow();
            for (int i = 0; i < columns; i++)
            {
                var cell = new DataGridViewComboBoxCell();
                cell.Items.AddRange(Enum.GetNames(typeof(ColumnDefinition)));
                cell.Value = (m_Definitions.TryGetValue(i, out ColumnDefinition d) ? d : ColumnDefinition.TBD).ToString();
                definitions.Cells.Add(cell);
            }
            m_Grid.Rows.Add(definitions);
            foreach (string[] row in rows)
                m_Grid.Rows.Add(row.Cast<object>().ToArray());
        }

        private void TakeDefinition(int row, int column)
        {
            if (row != 0 || column < 0)
                return;
            string value = m_Grid.Rows[0].Cells[column].Value as string;
            if (value != null)
                m_Definitions[column] = (ColumnDefinition)Enum.Parse(typeof(ColumnDefinition), value);
        }
    }
}
