using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Editor page for the conditions of a copied create-feature rule: the feature types it looks
  /// at (TargetFeatureTypes) and, per attribute, the value and feature reference a feature must
  /// have (AttributeConditions, one row per attribute). The attributes offered are those of the
  /// rule's feature type and of the checked target feature types.
  /// </summary>
  public class AFPCreateFeatureRuleConditionPage : UserControl
  {
    private readonly QuadriModel m_Model;
    private AFPCreateFeatureRule m_Rule;
    private readonly CheckedListBox m_TargetList = new CheckedListBox();
    private readonly DataGridView m_ConditionGrid;
    private readonly DataGridViewComboBoxColumn m_AttributeColumn;
    private readonly DataGridViewTextBoxColumn m_ValueColumn;
    private readonly DataGridViewTextBoxColumn m_ReferenceColumn;
    private bool m_bUpdating;

    public AFPCreateFeatureRuleConditionPage(QuadriModel model, AFPCreateFeatureRule rule)
    {
      m_Model = model;

      m_AttributeColumn = AFPEditorPageUtils.ComboColumn(Resources.AFPUI_ColumnAttrType, new List<UIProxyItem<int>>());
      m_ConditionGrid = AFPEditorPageUtils.CreateGrid(m_AttributeColumn);
      m_ValueColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_Value, false);
      m_ReferenceColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_FeatureReference, false);
      m_ConditionGrid.Columns.AddRange(m_ValueColumn, m_ReferenceColumn);

      m_TargetList.Dock = DockStyle.Fill;
      m_TargetList.IntegralHeight = false;
      m_TargetList.CheckOnClick = true;
      m_TargetList.DisplayMember = "Name";
      m_TargetList.Items.AddRange(AFPEditorPageUtils.FeatureTypeItems(model).ToArray());
      // The check state changes after ItemCheck, so the attribute list is rebuilt once it has.
      m_TargetList.ItemCheck += (s, e) =>
      {
        if (!m_bUpdating)
          BeginInvoke(new Action(UpdateAttributeItems));
      };

      TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 4 };
      table.Controls.Add(new Label { Text = Resources.AFPUI_TargetFeatureTypes, AutoSize = true });
      table.Controls.Add(m_TargetList);
      table.Controls.Add(new Label { Text = Resources.AFPUI_Conditions, AutoSize = true });
      table.Controls.Add(m_ConditionGrid);
      table.RowStyles.Add(new RowStyle());
      table.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
      table.RowStyles.Add(new RowStyle());
      table.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
      AFPEditorPageUtils.BuildPage(this, Resources.AFPUI_RuleCondition, table, m_ConditionGrid, OnAddButtonClicked);

      LoadTab(rule);
    }

    /// <summary>
    /// Shows the rule's target feature types and attribute conditions, dropping unsaved edits.
    /// </summary>
    public void LoadTab(AFPCreateFeatureRule rule)
    {
      m_Rule = rule;
      m_bUpdating = true;
      for (int i = 0; i < m_TargetList.Items.Count; i++)
        m_TargetList.SetItemChecked(i, rule.TargetFeatureTypes.Contains(((UIProxyItem<int>)m_TargetList.Items[i]).Object));
      m_bUpdating = false;
      UpdateAttributeItems();

      m_ConditionGrid.Rows.Clear();
      var attributeIds = AttributeIds.ToList();
      foreach (KeyValuePair<int, KeyValuePair<int, int>> condition in rule.AttributeConditions)
      {
        int index = m_ConditionGrid.Rows.Add();
        DataGridViewRow row = m_ConditionGrid.Rows[index];
        if (attributeIds.Contains(condition.Key))
          row.Cells[m_AttributeColumn.Index].Value = condition.Key;
        row.Cells[m_ValueColumn.Index].Value = condition.Value.Key;
        row.Cells[m_ReferenceColumn.Index].Value = condition.Value.Value;
      }
    }

    private IEnumerable<int> AttributeIds
    {
      get { return ((List<UIProxyItem<int>>)m_AttributeColumn.DataSource).Select(x => x.Object); }
    }

    private List<int> CheckedTargets()
    {
      return m_TargetList.CheckedItems.Cast<UIProxyItem<int>>().Select(x => x.Object).ToList();
    }

    /// <summary>
    /// Offers the attributes of the rule's feature type and the checked target types; a row whose
    /// attribute is no longer offered is emptied.
    /// </summary>
    private void UpdateAttributeItems()
    {
      var featureTypeIds = new List<int> { m_Rule.FeatureTypeId };
      featureTypeIds.AddRange(CheckedTargets());
      var items = AFPEditorPageUtils.AttributeTypeItems(m_Model, featureTypeIds);
      foreach (DataGridViewRow row in m_ConditionGrid.Rows)
      {
        if (row.Cells[m_AttributeColumn.Index].Value is int id && !items.Any(x => x.Object == id))
          row.Cells[m_AttributeColumn.Index].Value = null;
      }
      m_AttributeColumn.DataSource = items;
    }

    /// <summary>
    /// Replaces the rule's target feature types and attribute conditions. Rows without an
    /// attribute are left out, and a later row for the same attribute wins.
    /// </summary>
    public void UpdateData()
    {
      m_Rule.TargetFeatureTypes.Clear();
      m_Rule.TargetFeatureTypes.AddRange(CheckedTargets());
      m_Rule.AttributeConditions.Clear();
      foreach (DataGridViewRow row in m_ConditionGrid.Rows)
      {
        if (!(row.Cells[m_AttributeColumn.Index].Value is int attributeId))
          continue;
        int value = AFPEditorPageUtils.CellInt(row, m_ValueColumn) ?? 0;
        int reference = AFPEditorPageUtils.CellInt(row, m_ReferenceColumn) ?? 0;
        m_Rule.AttributeConditions[attributeId] = new KeyValuePair<int, int>(value, reference);
      }
    }

    private void OnAddButtonClicked(object sender, EventArgs e)
    {
      int index = m_ConditionGrid.Rows.Add();
      m_ConditionGrid.Rows[index].Cells[m_ValueColumn.Index].Value = 0;
      m_ConditionGrid.Rows[index].Cells[m_ReferenceColumn.Index].Value = 0;
    }
  }
}
