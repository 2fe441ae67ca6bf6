/*
 * Shows a modal dialog that lists automatic-processing rules from up to four rule managers in one
 * grid, grouped under three header rows, and lets the user create, edit, delete, clone and run
 * them. Any manager may be null; a null manager hides its group and makes the matching New, Save
 * and Run paths do nothing. The first group is the exception: its header is hidden only when both
 * managers that feed it are null. The order column is the working copy of each rule's run
 * position: Grid2Data writes it back into the managers' Orders maps on Run Sequence and on every
 * close, and RunBatchMode runs rules in ascending order of those numbers. Rows are tied to rules
 * through DataGridViewRow.Tag, and header rows carry no Tag, which is how the selection, batch
 * check and order write-back tell them apart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Cyvovo.Beldalio.Core.UI.SegmentEditor;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Modal rule list dialog. The constructor arguments fix which rule groups appear for the form's
  /// lifetime, because LoadRules runs only from the constructor.
  /// </summary>
  public class AFPRuleView : Form
  {
    /// <summary>
    /// Passed to every rule editor and to every Run call. Its Project also resolves m_Query into
    /// features.
    /// </summary>
    private QuadriModel m_Model;
    /// <summary>
    /// Forwarded unchanged to every rule's Run call.
    /// </summary>
    private DateTime m_StartDate;
    /// <summary>
    /// Header row for create-feature rules and for every rule type that AddGridRow places in its
    /// fallback branch, such as set-value rules. Deleting a set-value rule also removes its row
    /// from this header's SubRows.
    /// </summary>
    private DataGridViewMasterRowEx m_afpRow;
    /// <summary>
    /// Header row for merge-from-file rules. It is hidden when there is no merge manager.
    /// </summary>
    private DataGridViewMasterRowEx m_mffRow;
    /// <summary>
    /// Header row for validation rules. It is hidden when there is no validation manager.
    /// </summary>
    private DataGridViewMasterRowEx m_vtmRow;
    private AFPCreateFeatureRuleManager m_CreateFeatureRuleManager;
    private AFPMergeFromFileRuleManager m_MergeFromFileRuleManager;
    private AFPValidationRuleManager m_ValidationRuleManager;
    private AFPSetValueOnAttributesRuleManager m_SetValueOnAttributesRuleManager;
    /// <summary>
    /// When null, create-feature runs work on the active segment editor's selected net elements
    /// instead. When set, GetFeatures(m_Query, true) supplies the features handed to the rules.
    /// </summary>
    private QuadriFeatureQuery m_Query;

    private IContainer components;
    private DataGridViewEx m_RuleListGridCtrl;
    private Button NewButton;
    private Button EditButton;
    private Button m_RunButton;
    private Button CloseButton;
    private Button DeleteButton;
    private Button CloneButton;
    private Button m_RunSequenceButton;
    private DataGridViewTextBoxColumn IndexColumn;
    private DataGridViewTextBoxColumn RuleNameColumn;
    private DataGridViewTextBoxColumn RuleDescColumn;
    /// <summary>
    /// The only column that is not read-only. It holds the run order text for each rule row, and
    /// Grid2Data accepts only integers from 1 to 99 there.
    /// </summary>
    private DataGridViewTextBoxColumn RuleOrderColumn;
    private Label m_Title;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="model"></param>
    /// <param name="startDate"></param>
    /// <param name="createFeatureRuleManager"></param>
    /// <param name="mergeFromFileRuleManager"></param>
    /// <param name="validationRuleManager"></param>
    /// <param name="valueOnAttributesRuleManager"></param>
    public AFPRuleView(QuadriModel model, DateTime startDate, QuadriFeatureQuery query, string title, AFPCreateFeatureRuleManager createFeatureRuleManager, AFPMergeFromFileRuleManager mergeFromFileRuleManager, AFPValidationRuleManager validationRuleManager, AFPSetValueOnAttributesRuleManager valueOnAttributesRuleManager)
    {
      m_Model = model;
      m_StartDate = startDate;

      m_Query = query;
      m_CreateFeatureRuleManager = createFeatureRuleManager;
      m_MergeFromFileRuleManager = mergeFromFileRuleManager;
      m_ValidationRuleManager = validationRuleManager;
      m_SetValueOnAttributesRuleManager = valueOnAttributesRuleManager;

      // Creates the grid, its columns and the buttons. LoadRules and UpdateButtonsState index
      // cells by column and toggle buttons, so they must run after this call.
      InitializeComponent();

      LoadRules();
      UpdateButtonsState();

      m_Title.Text = title;

    }

    /// <summary>
    /// Handles the Close button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnCloseClicked(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Handles the New button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnNewButtonClicked(object sender, EventArgs e)
    {
      // This first dialog only picks a rule kind. CheckedType is compared with fixed strings
      // below, and a kind whose manager is null falls through with no action.
      var form = new AFPNewRuleForm();
      if (form.ShowDialog() == DialogResult.OK)
      {
        // Each branch follows the same shape: create an empty rule, let its editor fill it in, and
        // only on OK add it to the manager's Rules, persist it with Save, and show it as the
        // single selected row. AddGridRow reads only the manager's Orders map, so adding the row
        // before or after Rules.Add gives the same empty order cell.
        if (form.CheckedType == "CreateFeatures" && m_CreateFeatureRuleManager != null)
        {
          var cru = new AFPCreateFeatureRule();
          var createForm = new AFPCreateFeatureRuleEditor(m_Model, cru);
          if (createForm.ShowDialog() == DialogResult.OK)
          {
            m_CreateFeatureRuleManager?.Rules.Add(cru);
            m_CreateFeatureRuleManager?.Save();

            var row = AddGridRow(cru);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;
          }
        }

        else if (form.CheckedType == "MergeFromFile" && m_MergeFromFileRuleManager != null)
        {
          var addFromfileRule = new AFPMergeFromFileRule();
          var AddFromFileForm = new AFPMergeFromFileEditor(m_Model, addFromfileRule);
          if (AddFromFileForm.ShowDialog() == DialogResult.OK)
          {
            m_MergeFromFileRuleManager?.Rules.Add(addFromfileRule);
            m_MergeFromFileRuleManager?.Save();

            var row = AddGridRow(addFromfileRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;
          }
        }

        else if (form.CheckedType == "Validation" && m_ValidationRuleManager != null)
        {
          var vtmRule = new AFPValidationRule();
          var vrmEditor = new AFPValidationRuleEditor(m_Model, vtmRule, true);
          if (vrmEditor.ShowDialog() == DialogResult.OK)
          {
            var row = AddGridRow(vtmRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;

            m_ValidationRuleManager?.Rules.Add(vtmRule);
            m_ValidationRuleManager?.Save();
          }
        }
        else if (form.CheckedType == "UpdateFeatures" && m_SetValueOnAttributesRuleManager != null)
        {
          var vtmRule = new AFPSetValueOnAttributesRule();
          var vrmEditor = new AFPSetValuesOnAttributesRuleEditor(m_Model, vtmRule, true);
          if (vrmEditor.ShowDialog() == DialogResult.OK)
          {
            var row = AddGridRow(vtmRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;

            m_SetValueOnAttributesRuleManager?.Rules.Add(vtmRule);
            m_SetValueOnAttributesRuleManager?.Save();
          }
        }
        else if (form.CheckedType == "CreateFeatures_FromDesignCurve" && m_CreateFeatureRuleManager != null)
        {
          // Design-curve and height-difference rules are stored by the create-feature manager, so
          // they also appear under the first header row.
          var createFeatureRule = new AFPCreareFeatureFromDesignCurveRule();
          var editor = new AFPCreareFeatureFromDesignCurveRuleEditor(m_Model, createFeatureRule, true);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            m_CreateFeatureRuleManager?.Rules.Add(createFeatureRule);
            m_CreateFeatureRuleManager?.Save();
            var row = AddGridRow(createFeatureRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;
          }
        }
        else if (form.CheckedType == "CreateFeatures_FromDifferenceHeight" && m_CreateFeatureRuleManager != null)
        {
          var createFeatureRule = new AFPCreateFeatFromDifferenceHeightRule();
          var editor = new AFPCreateFeatForDifferenceHeightRuleForm(m_Model, createFeatureRule, true);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            m_CreateFeatureRuleManager?.Rules.Add(createFeatureRule);
            m_CreateFeatureRuleManager?.Save();
            var row = AddGridRow(createFeatureRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;
          }
        }
        else if (form.CheckedType == "UpdateFeatures_UpdateNumberingAttribute" && m_SetValueOnAttributesRuleManager != null)
        {
          // Numbering rules are stored by the set-value manager. Edit and Run find them through
          // that manager.
          var updateRule = new AFPSetNumbersInAttributeRule();
          var editor = new AFPSetNumbersInAttributeRuleEditor(m_Model, updateRule);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            var row = AddGridRow(updateRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;

            m_SetValueOnAttributesRuleManager?.Rules.Add(updateRule);
            m_SetValueOnAttributesRuleManager?.Save();
          }
        }
        else if (form.CheckedType == "Validation_Network" && m_ValidationRuleManager != null)
        {
          AFPNetworkValidation validationRule = new AFPNetworkValidation();
          AFPNetworkValidationRuleEditor ruleEditor = new AFPNetworkValidationRuleEditor(validationRule, false);
          if (ruleEditor.ShowDialog() == DialogResult.OK)
          {
            // A second dialog edits where the rule applies. The rule editor's SaveData and the
            // query's XML are written into the rule only after both dialogs return OK, so
            // cancelling the query dialog adds nothing to the grid or the manager.
            QuadriNetElementQuery query = new QuadriNetElementQuery();
            GraphicalQueryForm graphicalQueryForm = new GraphicalQueryForm(query, null);
            if (graphicalQueryForm.ShowDialog() == DialogResult.OK)
            {
              ruleEditor.SaveData();
              validationRule.LocationQuery = query.SaveAsXml();

              var row = AddGridRow(validationRule);
              m_RuleListGridCtrl.ClearSelection();
              row.Selected = true;
              m_ValidationRuleManager?.Rules.Add(validationRule);
              m_ValidationRuleManager?.Save();
            }
          }
        }
        else if (form.CheckedType == "UpdateFeatures_MakeCoClassCodeRadioButton" && m_SetValueOnAttributesRuleManager != null)
        {
          // The CoClass code and attribute-type-group rules below follow the same add-then-save
          // pattern with the set-value manager.
          var updateRule = new AFPSetCoClassCodeOnAttributeRule();
          var editor = new AFPSetCoClassCodeOnAttributeRuleEditor(m_Model, updateRule);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            var row = AddGridRow(updateRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;

            m_SetValueOnAttributesRuleManager?.Rules.Add(updateRule);
            m_SetValueOnAttributesRuleManager?.Save();
          }
        } else if(form.CheckedType == "UpdateFeatures_SetAttibuteValueInAttributeTypeGroup" && m_SetValueOnAttributesRuleManager != null)
        {
          var updateRule = new AFPSetAttributeInAttributeTypeGrRule();
          var editor = new AFPSetAttributeInAttributeTypeGrRuleEditor(m_Model, updateRule, false);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            var row = AddGridRow(updateRule);
            m_RuleListGridCtrl.ClearSelection();
            row.Selected = true;

            m_SetValueOnAttributesRuleManager?.Rules.Add(updateRule);
            m_SetValueOnAttributesRuleManager?.Save();
          }
        }
      }
    }

    /// <summary>
    /// Handles the Edit button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnEditButtonClicked(object sender, EventArgs e)
    {
      // Null when zero or several rows are selected, or when a header row is selected; in those
      // cases the click does nothing.
      var rule = GetSelectedItem();
      if (rule == null)
        return;

      if (rule.RuleType == AFPRuleType.CreateFeatures)
      {
        // Create-feature rules whose Tag starts with CSV_ cannot be edited from here.
        // UpdateButtonsState also disables Edit for them when they are read-only.
        if (rule is AFPCreateFeatureRule && (rule as AFPCreateFeatureRule).Tag.StartsWith("CSV_"))
        {
          return;
        }
        // The editor is chosen by exact type comparison, not by an is-check. A create-feature rule
        // of any other concrete type therefore opens nothing.
        if (rule.GetType() == typeof(AFPCreateFeatureRule))
        {
          var createForm = new AFPCreateFeatureRuleEditor(m_Model, (rule as AFPCreateFeatureRule));
          if (createForm.ShowDialog() == DialogResult.OK)
          {
            // The editor changes the rule object in place. Save then persists the manager, and the
            // name and description cells are refreshed by hand because the grid is not bound to
            // the rule.
            m_CreateFeatureRuleManager?.Save();

            var gridRow = m_RuleListGridCtrl.SelectedRows[0];
            gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
            gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
          }
        }
        else if (rule.GetType() == typeof(AFPCreareFeatureFromDesignCurveRule))
        {
          var editor = new AFPCreareFeatureFromDesignCurveRuleEditor(m_Model, rule as AFPCreareFeatureFromDesignCurveRule, true);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            m_CreateFeatureRuleManager?.Save();

            var gridRow = m_RuleListGridCtrl.SelectedRows[0];
            gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
            gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
          }
        }
        else if (rule.GetType() == typeof(AFPCreateFeatFromDifferenceHeightRule))
        {
          var editor = new AFPCreateFeatForDifferenceHeightRuleForm(m_Model, rule as AFPCreateFeatFromDifferenceHeightRule, true);
          if (editor.ShowDialog() == DialogResult.OK)
          {
            m_CreateFeatureRuleManager?.Save();

            var gridRow = m_RuleListGridCtrl.SelectedRows[0];
            gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
            gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
          }
        }

      }

      else if (rule.RuleType == AFPRuleType.MergeFromFile)
      {
        var addFromFileForm = new AFPMergeFromFileEditor(m_Model, rule as AFPMergeFromFileRule);
        if (addFromFileForm.ShowDialog() == DialogResult.OK)
        {
          m_MergeFromFileRuleManager?.Save();

          var gridRow = m_RuleListGridCtrl.SelectedRows[0];
          gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
          gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
        }
      }
      else if (rule.GetType() == typeof(AFPValidationRule))
      {
        var vrmEditor = new AFPValidationRuleEditor(m_Model, rule as AFPValidationRule, true);
        if (vrmEditor.ShowDialog() == DialogResult.OK)
        {
          m_ValidationRuleManager?.Save();

          var gridRow = m_RuleListGridCtrl.SelectedRows[0];
          gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
          gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
        }
      }
      else if (rule.GetType() == typeof(AFPSetValueOnAttributesRule))
      {
        var vrmEditor = new AFPSetValuesOnAttributesRuleEditor(m_Model, rule as AFPSetValueOnAttributesRule, true);
        if (vrmEditor.ShowDialog() == DialogResult.OK)
        {
          m_SetValueOnAttributesRuleManager?.Save();

          var gridRow = m_RuleListGridCtrl.SelectedRows[0];
          gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
          gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
        }
      }
      else if (rule.GetType() == typeof(AFPSetNumbersInAttributeRule))
      {
        var updateRule = new AFPSetNumbersInAttributeRuleEditor(m_Model, rule as AFPSetNumbersInAttributeRule);
        if (updateRule.ShowDialog() == DialogResult.OK)
        {
          m_SetValueOnAttributesRuleManager?.Save();

          var gridRow = m_RuleListGridCtrl.SelectedRows[0];
          gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
          gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
        }
      }
      else if (rule.GetType() == typeof(AFPNetworkValidation))
      {
        AFPNetworkValidation r = rule as AFPNetworkValidation;
        AFPNetworkValidationRuleEditor ruleEditor = new AFPNetworkValidationRuleEditor(r, false);
        if (ruleEditor.ShowDialog() == DialogResult.OK)
        {
          // A stored location query is rebuilt from its XML. An empty string, or a null result
          // from CreateFromXml, falls back to a blank query, so the graphical dialog always gets a
          // query object to edit.
          QuadriNetElementQuery query = null;
          if (!string.IsNullOrEmpty(r.LocationQuery))
          {
            query = QuadriNetElementQuery.CreateFromXml(r.LocationQuery);
          }

          if (query == null)
          {
            query = new QuadriNetElementQuery();
          }

          GraphicalQueryForm graphicalQueryForm = new GraphicalQueryForm(query, null);
          if (graphicalQueryForm.ShowDialog() == DialogResult.OK)
          {
            // The rule editor's data and the edited query are stored only once both dialogs are
            // confirmed, then the validation manager is saved.
            ruleEditor.SaveData();
            r.LocationQuery = query.SaveAsXml();
            m_ValidationRuleManager?.Save();

            var gridRow = m_RuleListGridCtrl.SelectedRows[0];
            gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
            gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
          }
        }
      }
      else if (rule.GetType() == typeof(AFPSetCoClassCodeOnAttributeRule))
      {
        var vrmEditor = new AFPSetCoClassCodeOnAttributeRuleEditor(m_Model, rule as AFPSetCoClassCodeOnAttributeRule);
        if (vrmEditor.ShowDialog() == DialogResult.OK)
        {
          m_SetValueOnAttributesRuleManager?.Save();

          var gridRow = m_RuleListGridCtrl.SelectedRows[0];
          gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
          gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
        }
      }
      else if(rule.GetType() == typeof(AFPSetAttributeInAttributeTypeGrRule))
      {
        var editor = new AFPSetAttributeInAttributeTypeGrRuleEditor(m_Model, rule as AFPSetAttributeInAttributeTypeGrRule, false);
        if (editor.ShowDialog() == DialogResult.OK)
        {
          m_SetValueOnAttributesRuleManager?.Save();

          var gridRow = m_RuleListGridCtrl.SelectedRows[0];
          gridRow.Cells[RuleNameColumn.Index].Value = rule.Name;
          gridRow.Cells[RuleDescColumn.Index].Value = rule.Description;
        }
      }

    }

    /// <summary>
    /// Handles the Delete button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnDeleteButtonClicked(object sender, EventArgs e)
    {
      var rule = GetSelectedItem();
      if (rule == null)
        return;

      // GetSelectedItem has already ensured exactly one row is selected, so index 0 is that rule's
      // row. A row that is not a DataGridViewRowEx stops the delete.
      DataGridViewRowEx row = m_RuleListGridCtrl.SelectedRows[0] as DataGridViewRowEx;
      if (row == null)
        return;

      // The rule is removed from its manager and saved first, then its row leaves both the grid
      // and its header's SubRows. Keeping SubRows in step with the grid keeps AddGridRow's insert
      // position right. A rule matching none of the four type checks is left in place.
      if (rule is AFPCreateFeatureRule)
      {
        m_CreateFeatureRuleManager?.Delete(rule as AFPCreateFeatureRule);
        m_CreateFeatureRuleManager?.Save();
       
        m_RuleListGridCtrl.Rows.Remove(row);
        m_afpRow.SubRows.Remove(row);
      }
      else if (rule is AFPMergeFromFileRule)
      {
        m_MergeFromFileRuleManager?.Delete(rule as AFPMergeFromFileRule);
        m_MergeFromFileRuleManager?.Save();

        m_RuleListGridCtrl.Rows.Remove(row);
        m_mffRow.SubRows.Remove(row);
      }
      else if (rule is AFPValidationRule)
      {
        m_ValidationRuleManager?.Delete(rule as AFPValidationRule);
        m_ValidationRuleManager?.Save();

        m_RuleListGridCtrl.Rows.Remove(row);
        m_vtmRow.SubRows.Remove(row);
      }
      else if (rule is AFPSetValueOnAttributesRule)
      {
        m_SetValueOnAttributesRuleManager?.Delete(rule as AFPSetValueOnAttributesRule);
        m_SetValueOnAttributesRuleManager?.Save();

        m_RuleListGridCtrl.Rows.Remove(row);
        m_afpRow.SubRows.Remove(row);
      }
    }
    /// <summary>
    /// Returns true as soon as one create-feature or validation row has non-empty order text.
    /// Header rows (null Tag) and other rule kinds are not counted. For example, a single
    /// validation row with order 2 is enough to return true.
    /// </summary>
    private bool IsBatchMode()
    {
      foreach (DataGridViewRow row in m_RuleListGridCtrl.Rows)
      {
        if (row.Tag == null)
          continue;

        if (row.Tag is AFPCreateFeatureRule)
        {
          if (string.IsNullOrEmpty(row.Cells[RuleOrderColumn.Index].Value?.ToString()))
            continue;

          return true;
        }
        else if (row.Tag is AFPValidationRule)
        {
          if (!string.IsNullOrEmpty(row.Cells[RuleOrderColumn.Index].Value?.ToString()))
          {
            return true;
          }
        }
      }

      return false;
    }
    /// <summary>
    /// Handles the Run button click event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnRunButtonClicked(object sender, EventArgs e)
    {
      // The wait cursor is restored in finally, which also covers each early return below.
      try
      {
        Cursor.Current = Cursors.WaitCursor;
        var rule = GetSelectedItem();
        if (rule == null)
          return;

        // Merge-from-file rules run with a null feature list and need neither a query nor a
        // segment editor. The dialog then closes with OK.
        if (rule.RuleType == AFPRuleType.MergeFromFile)
        {
          rule.Run(m_Model, m_StartDate, null);
          DialogResult = DialogResult.OK;
          Close();
          return;
        }

        // This logger is used here only to report a missing segment editor.
        Cyvovo.Core.Log.IUserLog userLog = Cyvovo.Core.Application.ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        if (rule is AFPCreateFeatureRule)
        {
          // Without a query, the create-feature rule works on the active segment editor. A missing
          // editor is logged, while a null or empty NetElements list shows a message box. In each
          // of these cases the dialog closes with Cancel and the rule does not run.
          if (m_Query == null)
          {
            var editor = Utils.FindActiveSegmentEditor();
            if (editor != null)
            {
              var netelements = editor?.NetElements;

              if (netelements == null)
              {
                MessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NotSelectLink);
                DialogResult = DialogResult.Cancel;
                Close();
                return;
              }

              if (netelements.Count > 0)
              {
                // In this path the rule runs before the dialog closes, with a null feature list.
                // Afterwards focus moves to the process info view if one is open.
                rule.Run(m_Model, m_StartDate, null);
                DialogResult = DialogResult.OK;
                Close();

                var processInfoView = Utils.FindActiveProcessInfoView();
                if (processInfoView != null)
                  processInfoView.Focus();

                return;
              }
              else
              {
                MessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected);
                DialogResult = DialogResult.Cancel;
                Close();
                return;
              }
            }
            else
            {
              userLog.ErrorFormat(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_SegmentEditorNotActive);
              DialogResult = DialogResult.Cancel;
              Close();
              return;
            }


          }
          else
          {
            // With a query, Close is called before the rule runs on the features
            // GetFeatures(m_Query, true) returns. Close raises FormClosing, so OnClosing writes
            // the order column back first.
            DialogResult = DialogResult.OK;
            Close();
            rule.Run(m_Model, m_StartDate, m_Model.Project.GetFeatures(m_Query, true));
          }

        }
        else if (rule is AFPValidationRule)
        {
          // Validation and set-value rules always take m_Query's features; they have no
          // segment-editor fallback.
          DialogResult = DialogResult.OK;
          Close();
          (rule as AFPValidationRule).Run(m_Model, m_StartDate, m_Model.Project.GetFeatures(m_Query, true));
        }
        else if (rule is AFPSetValueOnAttributesRule)
        {
          DialogResult = DialogResult.OK;
          Close();
          (rule as AFPSetValueOnAttributesRule).Run(m_Model, m_StartDate, m_Model.Project.GetFeatures(m_Query, true));
        }
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Add a rule to the grid
    /// </summary>
    /// <param name="item"></param>
    private DataGridViewRowEx AddGridRow(AFPRuleBase item)
    {
      // Builds an unbound row whose cells match the grid's columns, fills in name, description and
      // order, and inserts it under its header row.
      var row = new DataGridViewRowEx();
      row.CreateCells(m_RuleListGridCtrl);

      row.Cells[RuleNameColumn.Index].Value = item.Name;
      row.Cells[RuleDescColumn.Index].Value = item.Description;

      DataGridViewMasterRowEx parendRow = null;
      if (item is AFPCreateFeatureRule)
      {
        var rule = item as AFPCreateFeatureRule;
        // The order cell shows the number stored in the manager's Orders map under the rule's
        // Guid, or an empty string when the rule has none. ValueType Int32 makes the grid parse
        // edits of this cell as integers, so non-numeric input raises DataError.
        if (m_CreateFeatureRuleManager?.Orders.ContainsKey(rule.Guid)??false)
        {
          var value = m_CreateFeatureRuleManager?.Orders[rule.Guid];
          if(value != null)
            row.Cells[RuleOrderColumn.Index].Value = value.Value.ToString();
        }
        else
        {
          row.Cells[RuleOrderColumn.Index].Value = "";
        }
        row.Cells[RuleOrderColumn.Index].ValueType = typeof(Int32);
        row.Cells[RuleOrderColumn.Index].ReadOnly = false;
        parendRow = m_afpRow;
      }
      else if (item is AFPMergeFromFileRule)
      {
        // Merge-from-file rules take no part in ordered runs, so their order cell stays empty and
        // read-only.
        row.Cells[RuleOrderColumn.Index].ReadOnly = true;
        parendRow = m_mffRow;
      }
      else if(item is AFPValidationRule)
      {
        var rule = item as AFPValidationRule;
        if (m_ValidationRuleManager?.Orders.ContainsKey(rule.Guid) ?? false)
        {
          var value = m_ValidationRuleManager?.Orders[rule.Guid];
          row.Cells[RuleOrderColumn.Index].Value = value.Value.ToString();
        }
        else
        {
          row.Cells[RuleOrderColumn.Index].Value = "";
        }
        // A read-only validation rule also gets a read-only order cell. Name and description are
        // written again with the same values.
        row.Cells[RuleOrderColumn.Index].ReadOnly = rule.IsReadOnly;
        row.Cells[RuleNameColumn.Index].Value = item.Name;
        row.Cells[RuleDescColumn.Index].Value = item.Description;

        parendRow = m_vtmRow;
      }
      else if (item != null)
      {
        var rule = item as AFPRuleBase;
        if (m_SetValueOnAttributesRuleManager?.Orders.ContainsKey(rule.Guid) ?? false)
        {
          var value = m_SetValueOnAttributesRuleManager?.Orders[rule.Guid];
          row.Cells[RuleOrderColumn.Index].Value = value.Value.ToString();
        }
        else
        {
          row.Cells[RuleOrderColumn.Index].Value = "";
        }
        row.Cells[RuleOrderColumn.Index].ReadOnly = rule.IsReadOnly;
        row.Cells[RuleNameColumn.Index].Value = item.Name;
        row.Cells[RuleDescColumn.Index].Value = item.Description;
        parendRow = m_afpRow;
      }

      if (parendRow != null)
      {

        // New rows go right after the header's last existing child, or right after the header when
        // it has none. Example: a header at index 0 with children at 1 and 2 gives insert index 3,
        // and rows of the later groups shift down by one.
        int parentRowIndex = parendRow.SubRows.Count > 0 ? parendRow.SubRows.Max(x => x.Index) : parendRow.Index;

        m_RuleListGridCtrl.Rows.Insert(parentRowIndex + 1, row);
        parendRow.SubRows.Add(row);
      }

      // Tag links the row back to its rule. GetSelectedItem, IsBatchMode and Grid2Data all rely on
      // it, and header rows never get one.
      row.Tag = item;
      return row;
    }

    /// <summary>
    /// Load created rules
    /// </summary>
    private void LoadRules()
    {
      // Starts from an empty grid and reloads each present manager from its files before
      // rebuilding the rows.
      m_RuleListGridCtrl.Rows.Clear();

      m_CreateFeatureRuleManager?.LoadFromFiles();
      m_MergeFromFileRuleManager?.LoadFromFiles();
      m_ValidationRuleManager?.LoadFromFiles();
      m_SetValueOnAttributesRuleManager?.LoadFromFiles();

      bool afpVisible = false;

      // The three header rows are added in a fixed order: first group, merge-from-file,
      // validation. AddGridRow inserts each rule under its own header, so every group stays
      // contiguous whatever the load order.
      m_afpRow = new DataGridViewMasterRowEx();
      m_afpRow.CreateCells(m_RuleListGridCtrl);
      m_RuleListGridCtrl.Rows.Add(m_afpRow);
      m_afpRow.ApplyStyles();

      m_afpRow.Cells[RuleNameColumn.Index].Value = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_AFP;

      m_mffRow = new DataGridViewMasterRowEx();
      m_mffRow.CreateCells(m_RuleListGridCtrl);
      m_RuleListGridCtrl.Rows.Add(m_mffRow);
      m_mffRow.ApplyStyles();

      m_mffRow.Cells[RuleNameColumn.Index].Value = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_MergeFromFile;

      m_vtmRow = new DataGridViewMasterRowEx();
      m_vtmRow.CreateCells(m_RuleListGridCtrl);
      m_RuleListGridCtrl.Rows.Add(m_vtmRow);
      m_vtmRow.ApplyStyles();

      m_vtmRow.Cells[RuleNameColumn.Index].Value = Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_ValidateTheModel;

      // afpVisible records whether either manager feeding the first group exists. That header is
      // hidden only when both are null, while each other header is hidden when its single manager
      // is null.
      if (m_CreateFeatureRuleManager != null)
      {
        foreach (var createRule in m_CreateFeatureRuleManager.Rules)
        {
          AddGridRow(createRule);
        }
        afpVisible = true;
      }

      if (m_MergeFromFileRuleManager != null)
      {
        foreach (var mergeRule in m_MergeFromFileRuleManager.Rules)
        {
          AddGridRow(mergeRule);
        }
      }
      else
      {
        m_mffRow.Visible = false;
      }

      if (m_ValidationRuleManager != null)
      {
        foreach (var validateRule in m_ValidationRuleManager.Rules)
        {
          AddGridRow(validateRule);
        }
      }
      else
      {
        m_vtmRow.Visible = false;
      }

      if (m_SetValueOnAttributesRuleManager != null)
      {
        foreach (var updateRule in m_SetValueOnAttributesRuleManager.Rules)
        {
          AddGridRow(updateRule);
        }
        afpVisible = true;
      }

      if (!afpVisible)
      {
        m_afpRow.Visible = false;
      }
    }

    /// <summary>
    /// Get the current selected row
    /// </summary>
    /// <returns></returns>
    private AFPRuleBase GetSelectedItem()
    {
      // Returns null unless exactly one row is selected. It also returns null for a header row,
      // whose Tag is unset.
      if (m_RuleListGridCtrl.SelectedRows?.Count != 1)
        return null;

      return m_RuleListGridCtrl.SelectedRows?[0].Tag as AFPRuleBase;
    }

    /// <summary>
    /// Updates the buttons state, depending on the selected items
    /// </summary>
    private void UpdateButtonsState()
    {
      // Edit follows any selection, and Delete needs a rule that is not read-only. Clone is
      // enabled only for read-only create-feature rules whose Tag is not
      // AFPSegmentationFeatureRule. A CSV_ prefix on such a rule turns off both Clone and Edit.
      var rule = GetSelectedItem();
      EditButton.Enabled = rule != null;
      DeleteButton.Enabled = rule != null && rule.IsReadOnly == false;
      if (rule != null && rule.IsReadOnly && rule is AFPCreateFeatureRule)
      {
        AFPCreateFeatureRule r = rule as AFPCreateFeatureRule;
        if ((rule as AFPCreateFeatureRule).Tag != "AFPSegmentationFeatureRule")
        {
          CloneButton.Enabled = true;
        }

        if (r.Tag.StartsWith("CSV_"))
        {
          CloneButton.Enabled = false;
          EditButton.Enabled = false;
        }
      }
      else
      {
        CloneButton.Enabled = false;
      }
    }
    /// <summary>
    /// Runs on every selection change, so the button states follow the current row.
    /// </summary>
    private void OnSelectionChanged(object sender, EventArgs e)
    {
      UpdateButtonsState();
    }

    /// <summary>
    /// Only create-feature rules are cloned; any other selection does nothing.
    /// </summary>
    private void CloneButton_Click(object sender, EventArgs e)
    {
      var rule = GetSelectedItem() as AFPCreateFeatureRule;
      if (rule != null)
      {
        // The name uses the grid's current row count, header rows included, as a suffix. Example:
        // cloning Kerb while the grid holds 7 rows gives "Clone of Kerb 7".
        string name = string.Format("Clone of {0} {1}", rule.Name, m_RuleListGridCtrl.RowCount.ToString());
        AFPCreateFeatureRule clone = new AFPCreateFeatureRule();
        clone.Name = name;
        clone.Description = rule.Description;
        clone.FeatureTypeId = rule.FeatureTypeId;
        clone.AttributeConditions = rule.AttributeConditions;
        clone.LaneValues = rule.LaneValues;
        clone.Options = rule.Options;
        clone.Tag = rule.Tag;
        clone.TargetFeatureTypes = rule.TargetFeatureTypes;
        clone.TargetFeatureTypeId = rule.TargetFeatureTypeId;
        // The clone is marked as a clone and writable, so Delete is enabled for it even though its
        // source is read-only.
        clone.IsClone = true;
        clone.IsReadOnly = false;
        // The tag comparison ignores case. Clones carrying this one tag get
        // InitSpecialAttributeCondition.
        if (rule.Tag.ToUpper() == "FUNKSJONELLVEGKLASSEAUTOCREATERULE")
        {
          clone.InitSpecialAttributeCondition();
        }
        m_CreateFeatureRuleManager?.Rules.Add(clone);
        m_CreateFeatureRuleManager?.Save();

        // The clone's row is added under the first header but is not selected.
        AddGridRow(clone);
      }
    }

    /// <summary>
    /// Writes the order column back into the managers. In the first pass, each rule row with
    /// non-empty order text must parse as an integer from 1 to 99; otherwise the method returns
    /// false before any manager is touched. Example: 5 is stored under the rule's Guid, while 0,
    /// 100 or abc stop the whole write.
    /// </summary>
    bool Grid2Data(Dictionary<string,int> orders)
    {
      foreach (DataGridViewRow row in m_RuleListGridCtrl.Rows)
      {
        if (row.Tag == null)
          continue;

        if (string.IsNullOrEmpty(row.Cells[RuleOrderColumn.Index].Value?.ToString()))
          continue;

        if (row.Tag is AFPCreateFeatureRule || row.Tag is AFPValidationRule || row.Tag is AFPRuleBase)
        {
          int value;
          if (!int.TryParse(row.Cells[RuleOrderColumn.Index].Value.ToString(), out value))
          {
            return false;
          }

          if (value > 0 && value <= 99)
          {
            orders[(row.Tag as AFPRuleBase).Guid] = value;
          }
          else
          {
            return false;
          }
        }
      }

      // Existing orders are cleared and rebuilt only from the grid, so emptying a cell removes
      // that rule's order. Each Guid goes to the first manager whose Find returns a rule, and then
      // every present manager is saved.
      m_CreateFeatureRuleManager?.Orders.Clear();
      m_ValidationRuleManager?.Orders.Clear();
      m_SetValueOnAttributesRuleManager?.Orders.Clear();

      foreach (var cpl in orders)
      {
        if (m_CreateFeatureRuleManager?.Find(cpl.Key) != null)
        {
          m_CreateFeatureRuleManager.Orders[cpl.Key] = cpl.Value;
        }
        else if (m_ValidationRuleManager?.Find(cpl.Key) != null)
        {
          m_ValidationRuleManager.Orders[cpl.Key] = cpl.Value;
        }
        else if(m_SetValueOnAttributesRuleManager?.Find(cpl.Key) != null)
        {
          m_SetValueOnAttributesRuleManager.Orders[cpl.Key] = cpl.Value;
        }
      }
      m_CreateFeatureRuleManager?.Save();
      m_ValidationRuleManager?.Save();
      m_SetValueOnAttributesRuleManager?.Save();

      return true;
    }
    /// <summary>
    /// Persists the orders first. If any order value is invalid, nothing runs and the dialog stays
    /// open.
    /// </summary>
    void RunBatchMode()
    {
      Dictionary<string, int> orders = new Dictionary<string, int>();
      var flag = Grid2Data(orders);
      if (!flag)
        return;


      // Without a query, the same segment-editor checks as for a single create-feature run apply.
      // The create-feature manager's own RunBatchMode then performs the ordered run.
      if (m_Query == null)
      {
        var editor = Utils.FindActiveSegmentEditor();
        if (editor != null)
        {
          var netelements = editor?.NetElements;

          if (netelements == null)
          {
            MessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NotSelectLink);
            DialogResult = DialogResult.Cancel;
            Close();
            return;
          }

          if (netelements.Count > 0)
          {
            m_CreateFeatureRuleManager.RunBatchMode(m_Model, m_StartDate, m_Query);
            DialogResult = DialogResult.OK;
            Close();

            var processInfoView = Utils.FindActiveProcessInfoView();
            if (processInfoView != null)
              processInfoView.Focus();

            return;
          }
          else
          {
            MessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_NoRefLinkSelected);
            DialogResult = DialogResult.Cancel;
            Close();
            return;
          }
        }
        else
        {
          // Unlike the single-rule run, a missing segment editor is reported here in a message box
          // rather than the log.
          MessageBox.Show(Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFP_SegmentEditorNotActive);
          DialogResult = DialogResult.Cancel;
          Close();
          return;
        }
      }
      else if (orders.Count > 0)
      {
        DialogResult = DialogResult.OK;
        Close();

        List<KeyValuePair<int, string>> l = new List<KeyValuePair<int, string>>();

        foreach (var cpl in orders)
        {
          l.Add(new KeyValuePair<int,string>(cpl.Value, cpl.Key));
        }

        l = l.OrderBy(x => x.Key).ToList();

        var feas = m_Model.Project.GetFeatures(m_Query, true);
        foreach (var cpl in l)
        {
          // Each Guid is looked up in the create-feature, validation and set-value managers in
          // turn, and the first match runs.
          var cf = m_CreateFeatureRuleManager?.Find(cpl.Value);
          if (cf != null)
            cf.Run(m_Model, m_StartDate, feas);
          else
          {
            var tf = m_ValidationRuleManager?.Find(cpl.Value);
            if(tf != null)
            {
              tf.Run(m_Model, m_StartDate, feas);
            }
            else
            {
              var af = m_SetValueOnAttributesRuleManager?.Find(cpl.Value);
              if(af != null)
              {
                af.Run(m_Model, m_StartDate, feas);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Marks a cell whose input the grid could not accept, such as text in an integer order cell,
    /// by painting it red. The row and column indexes are checked to be in range first.
    /// </summary>
    private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      if (e.RowIndex >= 0 && e.RowIndex < m_RuleListGridCtrl.Rows.Count)
      {
        DataGridViewRow dataGridViewRow = m_RuleListGridCtrl.Rows[e.RowIndex];
        if (e.ColumnIndex >= 0 && e.ColumnIndex < dataGridViewRow.Cells.Count)
        {
          dataGridViewRow.Cells[e.ColumnIndex].Style.BackColor = Color.Red;
        }
      }
    }
    /// <summary>
    /// Every close, whether from Run, Run Sequence or the Close button, writes the order column
    /// back. An invalid order cancels the close so the value can be corrected.
    /// </summary>
    private void OnClosing(object sender, FormClosingEventArgs e)
    {
      Dictionary<string, int> orders = new Dictionary<string, int>();
      var flag = Grid2Data(orders);
      if (!flag)
        e.Cancel = true;
    }

    /// <summary>
    /// Clears the red mark set by OnDataError when the user starts editing the cell again.
    /// </summary>
    private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
    {
      m_RuleListGridCtrl.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = Color.White;
    }

    /// <summary>
    /// Runs the ordered sequence only when IsBatchMode finds an ordered create-feature or
    /// validation row; otherwise the click does nothing.
    /// </summary>
    private void OnRunSequenceButtonClicked(object sender, EventArgs e)
    {
      if (IsBatchMode())
        RunBatchMode();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // Disposes the designer components only on an explicit dispose, then lets Form release its
      // own resources.
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the grid, its four columns, the buttons and the title label, applies layout and text
    /// from the form's resources, and wires every event handler in this class. The grid allows only
    /// single full-row selection and no user-added or user-deleted rows. Every column except
    /// RuleOrderColumn is read-only and no column can be sorted, which keeps each rule under its
    /// header row.
    /// </summary>
    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(AFPRuleView));
      DataGridViewCellStyle nameCellStyle = new DataGridViewCellStyle();
      DataGridViewCellStyle descCellStyle = new DataGridViewCellStyle();
      m_RuleListGridCtrl = new DataGridViewEx();
      IndexColumn = new DataGridViewTextBoxColumn();
      RuleNameColumn = new DataGridViewTextBoxColumn();
      RuleDescColumn = new DataGridViewTextBoxColumn();
      RuleOrderColumn = new DataGridViewTextBoxColumn();
      NewButton = new Button();
      EditButton = new Button();
      m_RunButton = new Button();
      CloseButton = new Button();
      DeleteButton = new Button();
      CloneButton = new Button();
      m_RunSequenceButton = new Button();
      m_Title = new Label();
      ((ISupportInitialize)m_RuleListGridCtrl).BeginInit();
      SuspendLayout();

      // m_RuleListGridCtrl
      m_RuleListGridCtrl.AllowUserToAddRows = false;
      m_RuleListGridCtrl.AllowUserToDeleteRows = false;
      m_RuleListGridCtrl.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
      m_RuleListGridCtrl.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      m_RuleListGridCtrl.Columns.AddRange(new DataGridViewColumn[] { IndexColumn, RuleNameColumn, RuleDescColumn, RuleOrderColumn });
      resources.ApplyResources(m_RuleListGridCtrl, "m_RuleListGridCtrl");
      m_RuleListGridCtrl.MultiSelect = false;
      m_RuleListGridCtrl.Name = "m_RuleListGridCtrl";
      m_RuleListGridCtrl.RowHeadersVisible = false;
      m_RuleListGridCtrl.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      m_RuleListGridCtrl.CellBeginEdit += OnCellBeginEdit;
      m_RuleListGridCtrl.DataError += OnDataError;
      m_RuleListGridCtrl.SelectionChanged += OnSelectionChanged;

      // IndexColumn
      resources.ApplyResources(IndexColumn, "IndexColumn");
      IndexColumn.Name = "IndexColumn";
      IndexColumn.ReadOnly = true;
      IndexColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      // RuleNameColumn
      nameCellStyle.WrapMode = DataGridViewTriState.True;
      RuleNameColumn.DefaultCellStyle = nameCellStyle;
      RuleNameColumn.FillWeight = 250F;
      resources.ApplyResources(RuleNameColumn, "RuleNameColumn");
      RuleNameColumn.Name = "RuleNameColumn";
      RuleNameColumn.ReadOnly = true;
      RuleNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      // RuleDescColumn
      descCellStyle.WrapMode = DataGridViewTriState.True;
      RuleDescColumn.DefaultCellStyle = descCellStyle;
      RuleDescColumn.FillWeight = 300F;
      resources.ApplyResources(RuleDescColumn, "RuleDescColumn");
      RuleDescColumn.Name = "RuleDescColumn";
      RuleDescColumn.ReadOnly = true;
      RuleDescColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      // RuleOrderColumn
      resources.ApplyResources(RuleOrderColumn, "RuleOrderColumn");
      RuleOrderColumn.Name = "RuleOrderColumn";
      RuleOrderColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

      // NewButton
      resources.ApplyResources(NewButton, "NewButton");
      NewButton.Name = "NewButton";
      NewButton.UseVisualStyleBackColor = true;
      NewButton.Click += OnNewButtonClicked;

      // EditButton
      resources.ApplyResources(EditButton, "EditButton");
      EditButton.Name = "EditButton";
      EditButton.UseVisualStyleBackColor = true;
      EditButton.Click += OnEditButtonClicked;

      // m_RunButton
      resources.ApplyResources(m_RunButton, "m_RunButton");
      m_RunButton.Name = "m_RunButton";
      m_RunButton.UseVisualStyleBackColor = true;
      m_RunButton.Click += OnRunButtonClicked;

      // CloseButton
      resources.ApplyResources(CloseButton, "CloseButton");
      CloseButton.Name = "CloseButton";
      CloseButton.UseVisualStyleBackColor = true;
      CloseButton.Click += OnCloseClicked;

      // DeleteButton
      resources.ApplyResources(DeleteButton, "DeleteButton");
      DeleteButton.Name = "DeleteButton";
      DeleteButton.UseVisualStyleBackColor = true;
      DeleteButton.Click += OnDeleteButtonClicked;

      // CloneButton
      resources.ApplyResources(CloneButton, "CloneButton");
      CloneButton.Name = "CloneButton";
      CloneButton.UseCompatibleTextRendering = true;
      CloneButton.UseVisualStyleBackColor = true;
      CloneButton.Click += CloneButton_Click;

      // m_RunSequenceButton
      resources.ApplyResources(m_RunSequenceButton, "m_RunSequenceButton");
      m_RunSequenceButton.Name = "m_RunSequenceButton";
      m_RunSequenceButton.UseVisualStyleBackColor = true;
      m_RunSequenceButton.Click += OnRunSequenceButtonClicked;

      // m_Title
      resources.ApplyResources(m_Title, "m_Title");
      m_Title.Name = "m_Title";

      // AFPRuleView
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(m_Title);
      Controls.Add(CloneButton);
      Controls.Add(CloseButton);
      Controls.Add(m_RunSequenceButton);
      Controls.Add(m_RunButton);
      Controls.Add(DeleteButton);
      Controls.Add(EditButton);
      Controls.Add(NewButton);
      Controls.Add(m_RuleListGridCtrl);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "AFPRuleView";
      ShowIcon = false;
      ShowInTaskbar = false;
      FormClosing += OnClosing;
      ((ISupportInitialize)m_RuleListGridCtrl).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
