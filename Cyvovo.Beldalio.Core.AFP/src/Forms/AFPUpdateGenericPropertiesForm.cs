/*
 * Loads the given name, value-type and value tuples into an editable three-column grid and, once
 * Commit succeeds, publishes a newly built list in NameValueList while the caller's list stays
 * untouched. Commit is handed to AFPFormLayout.Setup. It reads every committed row and drops rows
 * whose name is blank. As soon as a row's type cell does not hold a QuadriAttributeValueType, it
 * returns the result of AFPEditorPageUtils.InvalidInput. NameValueList stays null until the first
 * successful Commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a list of name/value-type/value entries in a grid; NameValueList is the edited list
  /// (a new list; the given one is left untouched).
  /// </summary>
  internal class AFPUpdateGenericPropertiesForm : Form
  {
    private readonly DataGridView m_Grid;
    private readonly DataGridViewTextBoxColumn m_NameCol;
    private readonly DataGridViewComboBoxColumn m_TypeCol;
    private readonly DataGridViewTextBoxColumn m_ValueCol;

    public AFPUpdateGenericPropertiesForm(List<Tuple<string, QuadriAttributeValueType, string>> nameValues)
    {
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.AFPUI_AttributeValues, Commit, 520, 360);
      m_NameCol = new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.AFP_Name };
      m_TypeCol = AFPEditorPageUtils.ComboColumn(Properties.Resources.AFPUI_ColumnAttrType, AFPFormLayout.NameValueTypes());
      m_ValueCol = new DataGridViewTextBoxColumn { HeaderText = Properties.Resources.AFPUI_Value };
      m_Grid = AFPEditorPageUtils.CreateGrid(m_NameCol, m_TypeCol, m_ValueCol);
      m_Grid.AllowUserToAddRows = true;
      m_Grid.AllowUserToDeleteRows = true;
      // New rows start as String, so a row the user adds already carries a type and passes
      // Commit's type check.
      m_Grid.DefaultValuesNeeded += (s, e) => e.Row.Cells[m_TypeCol.Index].Value = QuadriAttributeValueType.String;
      // A null argument gives an empty grid. Each tuple's parts are copied into cells, so edits
      // never reach the caller's tuples.
      foreach (var entry in nameValues ?? Enumerable.Empty<Tuple<string, QuadriAttributeValueType, string>>())
        m_Grid.Rows.Add(entry.Item1, entry.Item2, entry.Item3);
      AFPFormLayout.AddFill(this, m_Grid);
      table.Visible = false;
    }

    public List<Tuple<string, QuadriAttributeValueType, string>> NameValueList { get; private set; }

    private bool Commit()
    {
      // Ends any open cell edit first, so the value still being typed is in the cell before it is
      // read.
      m_Grid.EndEdit();
      var list = new List<Tuple<string, QuadriAttributeValueType, string>>();
      foreach (DataGridViewRow row in m_Grid.Rows)
      {
        if (row.IsNewRow)
          continue;
        // Convert.ToString turns a null or DBNull cell into an empty string. A name of only spaces
        // trims to empty, and the row is dropped.
        string name = Convert.ToString(row.Cells[m_NameCol.Index].Value)?.Trim();
        if (string.IsNullOrEmpty(name))
          continue;
        object type = row.Cells[m_TypeCol.Index].Value;
        if (!(type is QuadriAttributeValueType valueType))
          return AFPEditorPageUtils.InvalidInput();
        // Duplicate names are kept as separate entries, and an empty value cell becomes an empty
        // string.
        list.Add(Tuple.Create(name, valueType, Convert.ToString(row.Cells[m_ValueCol.Index].Value) ?? ""));
      }
      // Assigned only after every row has passed, so a rejected Commit leaves the previous list in
      // place.
      NameValueList = list;
      return true;
    }
  }
}
