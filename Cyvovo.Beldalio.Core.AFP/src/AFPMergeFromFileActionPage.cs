using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Editor page for the actions of a merge-from-file rule: per row, what is done (validate or
  /// update), the feature type's attribute it is done to and the file column that holds the value.
  /// </summary>
  public class AFPMergeFromFileActionPage : UserControl
  {
    private readonly QuadriModel m_Model;
    private readonly AFPMergeFromFileRule m_Rule;
    private readonly DataGridView m_ActionGrid;
    private readonly DataGridViewComboBoxColumn m_ActionColumn;
    private readonly DataGridViewComboBoxColumn m_AttributeColumn;
    private readonly DataGridViewTextBoxColumn m_FileColumn;

    public AFPMergeFromFileActionPage(QuadriModel model, AFPMergeFromFileRule rule)
    {
      m_Model = model;
      m_Rule = rule;

      var actionTypes = Enum.GetValues(typeof(AFPMergeFromFileActionType)).Cast<AFPMergeFromFileActionType>()
        .Select(t => new UIProxyItem<AFPMergeFromFileActionType>(t, t.ToString()));
      m_ActionColumn = AFPEditorPageUtils.ComboColumn(Resources.AFPUI_Action, actionTypes);
      m_AttributeColumn = AFPEditorPageUtils.ComboColumn(Resources.AFPUI_ColumnAttrType, new List<UIProxyItem<int>>());
      m_ActionGrid = AFPEditorPageUtils.CreateGrid(m_ActionColumn, m_AttributeColumn);
      m_FileColumn = AFPEditorPageUtils.IntColumn(m_ActionGrid, Resources.AFPUI_FileColumn, false);
      m_ActionGrid.Columns.Add(m_FileColumn);
      AFPEditorPageUtils.BuildPage(this, Resources.AFPUI_Action, m_ActionGrid, m_ActionGrid, OnAddButtonClicked);

      UpdateFeatureType(rule.FeatureTypeId);
      foreach (AFPMergeFromFileAction action in rule.Actions)
      {
        int index = m_ActionGrid.Rows.Add();
        DataGridViewRow row = m_ActionGrid.Rows[index];
        row.Cells[m_ActionColumn.Index].Value = action.ActionType;
        // An attribute that the feature type does not have leaves the cell empty.
        if (AttributeIds.Contains(action.AttributeTypeId))
          row.Cells[m_AttributeColumn.Index].Value = action.AttributeTypeId;
        row.Cells[m_FileColumn.Index].Value = action.FileColumn;
      }
    }

    private IEnumerable<int> AttributeIds
    {
      get { return ((List<UIProxyItem<int>>)m_AttributeColumn.DataSource).Select(x => x.Object); }
    }

    /// <summary>
    /// Offers the attributes of the given feature type. Rows are cleared, as on the condition page:
    /// actions of another feature type do not carry over.
    /// </summary>
    public void UpdateFeatureType(int featureTypeId)
    {
      m_ActionGrid.Rows.Clear();
      m_AttributeColumn.DataSource = AFPEditorPageUtils.AttributeTypeItems(m_Model, new[] { featureTypeId });
    }

    /// <summary>
    /// Each row needs an action, an attribute and a file column of 1 or more.
    /// </summary>
    public bool IsValid()
    {
      foreach (DataGridViewRow row in m_ActionGrid.Rows)
      {
        int? col = AFPEditorPageUtils.CellInt(row, m_FileColumn);
        if (row.Cells[m_ActionColumn.Index].Value == null || row.Cells[m_AttributeColumn.Index].Value == null || col == null || col < 1)
          return AFPEditorPageUtils.InvalidInput();
      }
      return true;
    }

    /// <summary>
    /// Replaces the rule's actions with the rows, in grid order. Expects IsValid to have passed.
    /// </summary>
    public void UpdateData()
    {
      m_Rule.Actions.Clear();
      foreach (DataGridViewRow row in m_ActionGrid.Rows)
      {
        m_Rule.Actions.Add(new AFPMergeFromFileAction
        {
          ActionType = (AFPMergeFromFileActionType)row.Cells[m_ActionColumn.Index].Value,
          AttributeTypeId = (int)row.Cells[m_AttributeColumn.Index].Value,
          FileColumn = AFPEditorPageUtils.CellInt(row, m_FileColumn) ?? -1
        });
      }
    }

    private void OnAddButtonClicked(object sender, EventArgs e)
    {
      int index = m_ActionGrid.Rows.Add();
      m_ActionGrid.Rows[index].Cells[m_ActionColumn.Index].Value = AFPMergeFromFileActionType.Update;
      m_ActionGrid.Rows[index].Cells[m_FileColumn.Index].Value = 1;
    }
  }
}
