using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Shared pieces of the rule editor pages: the page frame (a heading, a grid and add/remove
  /// buttons), typed grid columns and the model's feature type and attribute type lists.
  /// </summary>
  internal static class AFPEditorPageUtils
  {
    /// <summary>
    /// Shows the common "invalid input" message and returns false.
    /// </summary>
    public static bool InvalidInput()
    {
      MessageBox.Show(Resources.AFPUI_InvalidInput, Resources.AFPUI_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
      return false;
    }

    /// <summary>
    /// The model's feature types sorted by name, as proxies of their ids.
    /// </summary>
    public static List<UIProxyItem<int>> FeatureTypeItems(QuadriModel model)
    {
      return model.Project.FeatureTypes.Values.OrderBy(t => t.Name)
        .Select(t => new UIProxyItem<int>(t.FeatureTypeId, t.Name)).ToList();
    }

    /// <summary>
    /// The attribute types of the given feature types (duplicates by id once) sorted by name, as
    /// proxies of their ids. Unknown feature type ids are skipped.
    /// </summary>
    public static List<UIProxyItem<int>> AttributeTypeItems(QuadriModel model, IEnumerable<int> featureTypeIds)
    {
      var items = new Dictionary<int, UIProxyItem<int>>();
      foreach (int id in featureTypeIds)
      {
        if (!model.Project.FeatureTypes.TryGetValue(id, out var fType))
          continue;
        foreach (UIProxyItem<QuadriAttributeType> at in DataUtils.FromSet(fType.AttributeTypes))
        {
          if (!items.ContainsKey(at.Object.Id))
            items.Add(at.Object.Id, new UIProxyItem<int>(at.Object.Id, at.Name));
        }
      }
      return items.Values.OrderBy(x => x.Name).ToList();
    }

    /// <summary>
    /// A grid filling its parent with no user-added rows; cell values that do not fit a
    /// column's list are left to the page's own validation.
    /// </summary>
    public static DataGridView CreateGrid(params DataGridViewColumn[] columns)
    {
      DataGridView grid = new DataGridView();
      grid.AllowUserToAddRows = false;
      grid.AllowUserToDeleteRows = false;
      grid.MultiSelect = false;
      grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
      grid.Dock = DockStyle.Fill;
      grid.Columns.AddRange(columns);
      grid.DataError += (s, e) => e.ThrowException = false;
      // Combo choices are committed at once, so a row's value is current without leaving the cell.
      grid.CurrentCellDirtyStateChanged += (s, e) =>
      {
        if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewComboBoxCell)
          grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
      };
      return grid;
    }

    /// <summary>
    /// A combo column choosing one of the items by their value (an id).
    /// </summary>
    public static DataGridViewComboBoxColumn ComboColumn<T>(string header, IEnumerable<UIProxyItem<T>> items)
    {
      var column = new DataGridViewComboBoxColumn();
      column.CellTemplate = new ProxyComboCell<T>();
      column.HeaderText = header;
      column.ValueType = typeof(T);
      column.DisplayMember = "Name";
      column.ValueMember = "Object";
      column.DataSource = items.ToList();
      column.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
      column.DisplayStyleForCurrentCellOnly = true;
      return column;
    }

    /// <summary>
    /// A combo cell that shows an item's name and keeps the value of the item whose name was
    /// picked (Mono's grid would show and keep them as they are).
    /// </summary>
    private class ProxyComboCell<T> : DataGridViewComboBoxCell
    {
      public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
      {
        UIProxyItem<T> item = ((IEnumerable<UIProxyItem<T>>)DataSource).FirstOrDefault(x => x.Name == formattedValue as string);
        return item != null ? item.Object : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
      }

      protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
      {
        UIProxyItem<T> item = ((IEnumerable<UIProxyItem<T>>)DataSource).FirstOrDefault(x => Equals(x.Object, value));
        return item != null ? item.Name : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
      }
    }

    /// <summary>
    /// A text column whose cells must hold an integer (or stay empty where optional is true);
    /// other text is refused when the cell is left.
    /// </summary>
    public static DataGridViewTextBoxColumn IntColumn(DataGridView grid, string header, bool optional)
    {
      var column = new DataGridViewTextBoxColumn();
      column.HeaderText = header;
      grid.CellValidating += (s, e) =>
      {
        if (e.ColumnIndex != column.Index)
          return;
        string text = Convert.ToString(e.FormattedValue).Trim();
        if (optional && text.Length == 0)
          return;
        e.Cancel = !int.TryParse(text, out _);
      };
      return column;
    }

    /// <summary>
    /// The integer in a cell, or null for an empty or unparsable one.
    /// </summary>
    public static int? CellInt(DataGridViewRow row, DataGridViewColumn column)
    {
      object value = row.Cells[column.Index].Value;
      if (value is int i)
        return i;
      return int.TryParse(Convert.ToString(value)?.Trim(), out int parsed) ? parsed : (int?)null;
    }

    /// <summary>
    /// Lays out a page: a heading on top, the content below, and add/remove buttons under the
    /// content when onAdd is given (remove takes out the selected row of the grid).
    /// </summary>
    public static void BuildPage(UserControl page, string heading, Control content, DataGridView grid, EventHandler onAdd)
    {
      Label label = new Label { Text = heading, AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(12, 8, 0, 8) };
      Panel body = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12, 0, 12, 0) };
      body.Controls.Add(content);
      page.Controls.Add(body);
      if (onAdd != null)
      {
        FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(0, 0, 12, 0) };
        Button remove = new Button { Image = Resources.Minu_16, Size = new System.Drawing.Size(30, 23) };
        Button add = new Button { Image = Resources.Add_16, Size = new System.Drawing.Size(30, 23) };
        remove.Click += (s, e) =>
        {
          if (grid.CurrentRow != null)
            grid.Rows.RemoveAt(grid.CurrentRow.Index);
        };
        add.Click += onAdd;
        buttons.Controls.Add(remove);
        buttons.Controls.Add(add);
        page.Controls.Add(buttons);
      }
      page.Controls.Add(label);
      page.Size = new System.Drawing.Size(721, 501);
    }
  }
}
