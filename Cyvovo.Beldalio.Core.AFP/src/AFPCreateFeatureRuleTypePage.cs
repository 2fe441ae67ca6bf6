using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Editor page for how a create-feature rule makes features: when it creates them (Options),
  /// the lanes it creates them for (LaneValues, ';'-separated in the current culture as the rule
  /// stores them) and the attribute values given to the created features (AttributeRules: a
  /// value, or a start value and step for an incrementing value).
  /// </summary>
  public class AFPCreateFeatureRuleTypePage : UserControl
  {
    private readonly QuadriModel m_Model;
    private readonly AFPCreateFeatureRule m_Rule;
    private readonly ComboBox m_OptionsCombo = new ComboBox();
    private readonly TextBox m_LanesTextBox = new TextBox();
    private readonly DataGridView m_AttributeGrid;
    private readonly DataGridViewComboBoxColumn m_AttributeColumn;
    private readonly DataGridViewTextBoxColumn m_ValueColumn;
    private readonly DataGridViewCheckBoxColumn m_IncColumn;
    private readonly DataGridViewTextBoxColumn m_StepColumn;

    public AFPCreateFeatureRuleTypePage(QuadriModel model, AFPCreateFeatureRule rule)
    {
      m_Model = model;
      m_Rule = rule;

      m_AttributeColumn = AFPEditorPageUtils.ComboColumn(Resources.AFPUI_ColumnAttrType, AFPEditorPageUtils.AttributeTypeItems(model, new[] { rule.FeatureTypeId }));
      m_ValueColumn = new DataGridViewTextBoxColumn { HeaderText = Resources.AFPUI_Value };
      m_IncColumn = new DataGridViewCheckBoxColumn { HeaderText = Resources.AFPUI_Increment };
      m_AttributeGrid = AFPEditorPageUtils.CreateGrid(m_AttributeColumn, m_ValueColumn, m_IncColumn);
      m_StepColumn = AFPEditorPageUtils.IntColumn(m_AttributeGrid, Resources.AFPUI_Step, false);
      m_AttributeGrid.Columns.Add(m_StepColumn);

      m_OptionsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
      m_OptionsCombo.Width = 300;
      m_OptionsCombo.Items.AddRange(Enum.GetValues(typeof(AFPCreateFeatureOptions)).Cast<object>().ToArray());
      m_OptionsCombo.SelectedItem = rule.Options;
      // A stored value outside the options shows the first option.
      if (m_OptionsCombo.SelectedIndex < 0)
        m_OptionsCombo.SelectedIndex = 0;
      m_OptionsCombo.SelectedIndexChanged += (s, e) => UpdateLanesEnabled();
      m_LanesTextBox.Width = 300;
      m_LanesTextBox.Text = string.Join(";", rule.LaneValues.Select(x => x.ToString()));

      TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 5 };
      table.Controls.Add(m_OptionsCombo);
      table.Controls.Add(new Label { Text = Resources.AFPUI_Lanes, AutoSize = true });
      table.Controls.Add(m_LanesTextBox);
      table.Controls.Add(new Label { Text = Resources.AFPUI_AttributeValues, AutoSize = true });
      table.Controls.Add(m_AttributeGrid);
      for (int i = 0; i < 4; i++)
        table.RowStyles.Add(new RowStyle());
      table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
      AFPEditorPageUtils.BuildPage(this, Resources.AFPUI_RuleType, table, m_AttributeGrid, OnAddButtonClicked);

      var attributeIds = ((List<UIProxyItem<int>>)m_AttributeColumn.DataSource).Select(x => x.Object).ToList();
      foreach (AFPCreateFeatureAttributeRule attributeRule in rule.AttributeRules)
      {
        int index = m_AttributeGrid.Rows.Add();
        DataGridViewRow row = m_AttributeGrid.Rows[index];
        if (attributeIds.Contains(attributeRule.TypeId))
          row.Cells[m_AttributeColumn.Index].Value = attributeRule.TypeId;
        row.Cells[m_ValueColumn.Index].Value = attributeRule.Value;
        row.Cells[m_IncColumn.Index].Value = attributeRule.IsInc;
        row.Cells[m_StepColumn.Index].Value = attributeRule.Step;
      }
      UpdateLanesEnabled();
    }

    /// <summary>
    /// Offers the attributes of another feature type (picked on the feature type page); a row
    /// whose attribute that type does not have is emptied.
    /// </summary>
    public void UpdateFeatureType(int featureTypeId)
    {
      var items = AFPEditorPageUtils.AttributeTypeItems(m_Model, new[] { featureTypeId });
      foreach (DataGridViewRow row in m_AttributeGrid.Rows)
      {
        if (row.Cells[m_AttributeColumn.Index].Value is int id && !items.Any(x => x.Object == id))
          row.Cells[m_AttributeColumn.Index].Value = null;
      }
      m_AttributeColumn.DataSource = items;
    }

    private void UpdateLanesEnabled()
    {
      m_LanesTextBox.Enabled = AFPCreateFeatureOptions.OnMissingFeatureByLane.Equals(m_OptionsCombo.SelectedItem);
    }

    private List<double> ParseLanes()
    {
      var lanes = new List<double>();
      foreach (string part in m_LanesTextBox.Text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
      {
        if (!double.TryParse(part.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out double lane))
          return null;
        lanes.Add(lane);
      }
      return lanes;
    }

    /// <summary>
    /// An option must be chosen, the lanes must be numbers and every attribute row needs an
    /// attribute and a step.
    /// </summary>
    public bool IsValid()
    {
      if (m_OptionsCombo.SelectedItem == null || ParseLanes() == null)
        return AFPEditorPageUtils.InvalidInput();
      foreach (DataGridViewRow row in m_AttributeGrid.Rows)
      {
        if (row.Cells[m_AttributeColumn.Index].Value == null || AFPEditorPageUtils.CellInt(row, m_StepColumn) == null)
          return AFPEditorPageUtils.InvalidInput();
      }
      return true;
    }

    /// <summary>
    /// Writes the option, lanes and attribute rules (replaced in grid order). Expects IsValid to
    /// have passed.
    /// </summary>
    public void UpdateData()
    {
      m_Rule.Options = (AFPCreateFeatureOptions)m_OptionsCombo.SelectedItem;
      m_Rule.LaneValues = ParseLanes();
      m_Rule.AttributeRules.Clear();
      foreach (DataGridViewRow row in m_AttributeGrid.Rows)
      {
        m_Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule
        {
          TypeId = (int)row.Cells[m_AttributeColumn.Index].Value,
          Value = Convert.ToString(row.Cells[m_ValueColumn.Index].Value) ?? "",
          IsInc = row.Cells[m_IncColumn.Index].Value is bool inc && inc,
          Step = AFPEditorPageUtils.CellInt(row, m_StepColumn) ?? 0
        });
      }
    }

    private void OnAddButtonClicked(object sender, EventArgs e)
    {
      int index = m_AttributeGrid.Rows.Add();
      m_AttributeGrid.Rows[index].Cells[m_IncColumn.Index].Value = false;
      m_AttributeGrid.Rows[index].Cells[m_StepColumn.Index].Value = 1;
    }
  }
}
