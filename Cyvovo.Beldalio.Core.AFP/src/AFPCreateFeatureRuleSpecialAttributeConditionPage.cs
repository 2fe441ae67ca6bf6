using System;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Editor page for the special value conditions of a copied road classification rule
  /// (SpecialAttributeValueCondition): per row the attribute value given when the road type and
  /// road category match and the road number lies in the optional range (an empty bound is
  /// open).
  /// </summary>
  public class AFPCreateFeatureRuleSpecialAttributeConditionPage : UserControl
  {
    private readonly AFPCreateFeatureRule m_Rule;
    private readonly DataGridView m_ConditionGrid;
    private readonly DataGridViewTextBoxColumn m_ValueColumn;
    private readonly DataGridViewTextBoxColumn m_TypeVegColumn;
    private readonly DataGridViewTextBoxColumn m_VegkategoriColumn;
    private readonly DataGridViewTextBoxColumn m_VegnummerMinColumn;
    private readonly DataGridViewTextBoxColumn m_VegnummerMaxColumn;

    public AFPCreateFeatureRuleSpecialAttributeConditionPage(QuadriModel model, AFPCreateFeatureRule rule)
    {
      m_Rule = rule;

      m_ConditionGrid = AFPEditorPageUtils.CreateGrid();
      m_ValueColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_Value, false);
      m_TypeVegColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_TypeVeg, false);
      m_VegkategoriColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_Vegkategori, false);
      m_VegnummerMinColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_VegnummerMin, true);
      m_VegnummerMaxColumn = AFPEditorPageUtils.IntColumn(m_ConditionGrid, Resources.AFPUI_VegnummerMax, true);
      m_ConditionGrid.Columns.AddRange(m_ValueColumn, m_TypeVegColumn, m_VegkategoriColumn, m_VegnummerMinColumn, m_VegnummerMaxColumn);
      AFPEditorPageUtils.BuildPage(this, Resources.AFPUI_RuleCondition, m_ConditionGrid, m_ConditionGrid, OnAddButtonClicked);

      foreach (AFPSpecialAttributeValueCondition condition in rule.SpecialAttributeValueCondition)
      {
        m_ConditionGrid.Rows.Add(condition.AttributeValue, condition.TypeVegValue, condition.VegkategoriValue,
          condition.VegnummerMin?.ToString() ?? "", condition.VegnummerMax?.ToString() ?? "");
      }
    }

    /// <summary>
    /// Replaces the rule's special value conditions with the rows, in grid order. A required cell
    /// left empty counts as 0.
    /// </summary>
    public void UpdateData()
    {
      m_Rule.SpecialAttributeValueCondition.Clear();
      foreach (DataGridViewRow row in m_ConditionGrid.Rows)
      {
        m_Rule.SpecialAttributeValueCondition.Add(new AFPSpecialAttributeValueCondition(
          AFPEditorPageUtils.CellInt(row, m_ValueColumn) ?? 0,
          AFPEditorPageUtils.CellInt(row, m_TypeVegColumn) ?? 0,
          AFPEditorPageUtils.CellInt(row, m_VegkategoriColumn) ?? 0,
          AFPEditorPageUtils.CellInt(row, m_VegnummerMinColumn),
          AFPEditorPageUtils.CellInt(row, m_VegnummerMaxColumn)));
      }
    }

    private void OnAddButtonClicked(object sender, EventArgs e)
    {
      m_ConditionGrid.Rows.Add(0, 0, 0, "", "");
    }
  }
}
