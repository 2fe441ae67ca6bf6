/*
 * A WinForms user control that edits the merge conditions of an AFPMergeFromFileRule as rows of a
 * DataGridView. The constructor loads the attribute types of the rule's feature type into the
 * attribute combo column, then builds one row per saved condition. Each row holds a boolean
 * operator (blank on the first row, AND after it), an attribute type, an associated attribute type
 * that is a combo only when the chosen attribute has an associated feature type, "=", and a file
 * column number. UpdateData reads the selections and the file column without checking them, so it
 * relies on IsValid having returned true first. A shared m_bUpdating flag stops the grid's change
 * handler from acting while rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;
using Beldalio.Core.IO.TaskSerializers.Rules;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// This class is used to specifie merg file condition.
  /// </summary>
  public class AFPMergeFromFileConditionPage : UserControl
  {
    #region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="AFPMergeFromFileConditionPage"/> class.
    /// </summary>
    /// <param name="model">The model.</param>
    /// <param name="rule">The rule.</param>
    public AFPMergeFromFileConditionPage(QuadriModel model, AFPMergeFromFileRule rule)
      : base()
    {
      // The grid and its columns are created here, so this call must come before any use of them
      // below.
      this.InitializeComponent();
      m_Model = model;
      m_Rule = rule;

      // Initialize the boolean operator combo box
      m_BooleanOperatorColumn.Items.Add("AND");//OR forbidden in current version

      //Initialize the relational operator combo box
      m_RelationalColumn.Items.Add("=");

      // Handle data error
      m_ConditionGrid.DataError += new DataGridViewDataErrorEventHandler(this.ConditionGrid_DataError);
      m_ConditionGrid.CellValueChanged += new DataGridViewCellEventHandler(this.ConditionGrid_CellValueChanged);
      // Committing the edit as soon as a cell turns dirty makes CellValueChanged fire the moment a
      // combo choice changes, not only when the cell loses focus.
      m_ConditionGrid.CurrentCellDirtyStateChanged += new EventHandler(this.ConditionGrid_CurrentCellDirtyStateChanged);

      // Update features and conditions
      this.UpdateFeatureType(m_Rule.FeatureTypeId);
      // UpdateFeatureType clears the rows and fills the attribute items, so it must run before
      // ShowConditions, which matches saved ids against those items.
      this.ShowConditions();
    }
    #endregion

    #region Public Method
    /// <summary>
    /// Determines whether the specified object is valid.
    /// </summary>
    /// <returns></returns>
    public bool IsValid()
    {
      // Rows are checked in grid order and the loop stops at the first bad row; a grid with no
      // rows passes.
      bool isValid = true;
      for (int i = 0; i < m_ConditionGrid.RowCount; i++)
      {
        DataGridViewRow dr = m_ConditionGrid.Rows[i];
        QuadriAttributeType attrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(dr.Cells[this.m_AttributeColumn.Index].Value);

        // Attribute type must be selected
        if (attrType == null)
        {
          isValid = false;
          break;
        }
        // Associated attribute type must be selected if there is
        if (attrType.AssociatedFeatureType != null && UIProxyItem<QuadriAttributeType>.SafeGetObject(dr.Cells[this.m_AssAttributeColumn.Index].Value) == null)
        {
          isValid = false;
          break;
        }
        // File column is a integer and must be filled
        Object fileColValue = dr.Cells[this.m_FileColumn.Index].Value;
        int col = 0;
        // Only parsing is checked, so "3", "0" and "-1" pass while "abc" or an empty cell fails.
        if (fileColValue == null || int.TryParse(fileColValue.ToString(), out col) == false)
        {
          isValid = false;
          break;
        }
      }

      // Message to screen
      if (!isValid)
      {
        // The same message is shown for every failure, without naming the row.
        MessageBox.Show(Resources.AFPUI_InvalidInput, Resources.AFPUI_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Updates the data.
    /// </summary>
    public void UpdateData()
    {
      // The condition list is rebuilt from scratch in grid order, so rows removed in the grid
      // disappear from the rule.
      m_Rule.Conditions.Clear();
      for (int i = 0; i < m_ConditionGrid.RowCount; i++)
      {
        AFPMergeFromFileCondition condition = new AFPMergeFromFileCondition();
        DataGridViewRow dr = m_ConditionGrid.Rows[i];

        QuadriAttributeType attrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(dr.Cells[this.m_AttributeColumn.Index].Value);
        condition.AttributeTypeId = attrType.Id;

        // Associated attribute type must be selected if there is
        if (attrType.AssociatedFeatureType != null)
        {
          QuadriAttributeType assAttrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(dr.Cells[this.m_AssAttributeColumn.Index].Value);
          condition.AssosiateAttributeTypeId = assAttrType.Id;
        }
        else
        {
          // -1 marks "no associated attribute", the same default FormatAssAttributeColumn uses
          // when no id is given.
          condition.AssosiateAttributeTypeId = -1;
        }

        // Operator is AND only currently
        condition.Operator = AFPMergeFromFileBooleanOperator.AND;
        // Operator is = only
        condition.RelationOperator = AFPMergeFromFileRelationOperator.Equal;

        int col = 0;
        // The parse result is ignored; if the value did not parse, col stays 0.
        int.TryParse(dr.Cells[this.m_FileColumn.Index].Value.ToString(), out col);
        condition.FileColumn = col;

        m_Rule.Conditions.Add(condition);
      }
    }
    #endregion

    #region Private Event Handler
    /// <summary>
    /// Conditions the grid_ current cell dirty state changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ConditionGrid_CurrentCellDirtyStateChanged(object sender, EventArgs e)
    {
      if (this.m_ConditionGrid.IsCurrentCellDirty)
      {
        // This fires the cell value changed handler below
        this.m_ConditionGrid.CommitEdit(DataGridViewDataErrorContexts.Commit);
      }
    }

    /// <summary>
    /// Formats the ass attribute column.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="assAttrId">The ass attr id.</param>
    private void FormatAssAttributeColumn(int rowIndex, int assAttrId = -1)
    {
      // Each row can offer a different set of associated attributes, so the whole cell is replaced
      // with a new combo cell that has its own items, instead of using the column's shared items.
      DataGridViewRow dr = this.m_ConditionGrid.Rows[rowIndex];
      QuadriAttributeType attrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(dr.Cells[this.m_AttributeColumn.Index].Value);
      if (attrType != null && attrType.AssociatedFeatureType != null)
      {
        QuadriAttributeTypeSet attrTypes = attrType.AssociatedFeatureType.AttributeTypes;

        DataGridViewComboBoxCell newCell = new DataGridViewComboBoxCell()
        {
          ValueType = typeof(UIProxyItem<QuadriAttributeType>),
          DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
          DisplayStyleForCurrentCellOnly = true,
          ReadOnly = false,
          Value = null,
          DisplayMember = "Name",
          ValueMember = "Object"
        };
        // The cell is placed in the row before its items are added; its Value is set only when an
        // item's id matches.
        dr.Cells[this.m_AssAttributeColumn.Index] = newCell;

        // Add items
        foreach (UIProxyItem<QuadriAttributeType> item in DataUtils.FromSet(attrTypes))
        {
          newCell.Items.Add(item);
          // With the default assAttrId of -1 no item matches, so after the user changes the
          // attribute the associated choice starts empty. ShowConditions passes the saved id,
          // which reselects it.
          if (item.Object.Id == assAttrId)
            newCell.Value = item;
        }
        newCell.ReadOnly = false;
      }
      else
      {
        // When no attribute is selected or it has no associated feature type, a read-only gray
        // text cell replaces the combo so nothing can be chosen.
        DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
        {
          dr.Cells[this.m_AssAttributeColumn.Index] = cell;
          cell.ReadOnly = true;
          cell.Style.BackColor = Color.Gray;
        }
      }
    }

    /// <summary>
    /// Conditions the grid_ cell value changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DataGridViewCellEventArgs"/> instance containing the event data.</param>
    private void ConditionGrid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // While ShowConditions or UpdateFeatureType fill the grid, this handler does nothing.
      // ShowConditions formats the associated cell itself with the saved id.
      if (m_bUpdating)
        return;

      // Only a change of attribute rebuilds the associated cell; edits in other columns are
      // ignored here.
      if (e.ColumnIndex == this.m_AttributeColumn.Index)
      {
        FormatAssAttributeColumn(e.RowIndex);
      }
    }

    /// <summary>
    /// Conditions the grid_ data error.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="DataGridViewDataErrorEventArgs"/> instance containing the event data.</param>
    private void ConditionGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
    {
      // Let validation handle this
    }
    #endregion

    #region Private Method
    /// <summary>
    /// Shows the conditions.
    /// </summary>
    private void ShowConditions()
    {
      // Set for the whole refill so setting attribute values below does not trigger the change
      // handler.
      m_bUpdating = true;
      m_ConditionGrid.Rows.Clear();
      for (int i = 0; i < m_Rule.Conditions.Count; i++)
      {
        AFPMergeFromFileCondition condition = m_Rule.Conditions[i];

        int rowIndex = m_ConditionGrid.Rows.Add();
        DataGridViewRow dr = m_ConditionGrid.Rows[rowIndex];
        
        // Give values to cells with items created
        foreach (Object obj in this.m_AttributeColumn.Items)
        {
          // If no item has the saved attribute id, the cell stays empty and IsValid will reject
          // the row.
          QuadriAttributeType attrType = UIProxyItem<QuadriAttributeType>.SafeGetObject(obj);
          if (attrType != null && attrType.Id == condition.AttributeTypeId)
          {
            dr.Cells[this.m_AttributeColumn.Index].Value = obj;
            break;
          }
        }

        // Called after the attribute value is set, because the associated cell depends on the
        // attribute chosen in this row.
        FormatAssAttributeColumn(rowIndex, condition.AssosiateAttributeTypeId);                         

        // The first row has no preceding condition to join with, so its operator is blank and
        // locked; each later row shows AND.
        m_ConditionGrid[this.m_BooleanOperatorColumn.Index, i].Value = (i == 0) ? "" : "AND";//OR forbidden
        m_ConditionGrid[this.m_BooleanOperatorColumn.Index, i].ReadOnly = (i == 0);
        m_ConditionGrid[this.m_RelationalColumn.Index, i].Value = "=";
        m_ConditionGrid[this.m_FileColumn.Index, i].Value = condition.FileColumn;
      }
      m_bUpdating = false;
    }

    /// <summary>
    /// Updates the type of the feature.
    /// </summary>
    /// <param name="featureTypeId">The feature type id.</param>
    public void UpdateFeatureType(int featureTypeId)
    {
      // This method is public and also clears all rows, so calling it again discards the current
      // rows until ShowConditions runs.
      m_bUpdating = true;
      this.m_AttributeColumn.Items.Clear();
      this.m_AssAttributeColumn.Items.Clear();
      this.m_ConditionGrid.Rows.Clear();

      // For an unknown feature type the attribute column stays empty, so no attribute can be
      // picked and any row fails IsValid.
      if (!m_Model.Project.FeatureTypes.ContainsKey(featureTypeId))
      {
        m_bUpdating = false;
        return;
      }

      // Give values to cells with items created
      this.m_AttributeColumn.CellTemplate = new DataGridViewComboBoxCell()
      {
        ValueType = typeof(UIProxyItem<QuadriAttributeType>),
        DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
        DisplayStyleForCurrentCellOnly = true,
        ReadOnly = false,
        Value = null,
        DisplayMember = "Name",
        ValueMember = "Object"
      };

      // Attribute items come from this feature type only; a row's associated attributes come from
      // the chosen attribute's associated feature type.
      QuadriFeatureType fType = m_Model.Project.FeatureTypes[featureTypeId];
      QuadriAttributeTypeSet attrTypes = fType.AttributeTypes;

      // Goes through all attribute types
      this.m_AttributeColumn.Items.Clear();
      foreach (UIProxyItem<QuadriAttributeType> item in DataUtils.FromSet(attrTypes))
      {
        this.m_AttributeColumn.Items.Add(item);
      }

      m_bUpdating = false;
    }

    /// <summary>
    /// Called when [add button clicked].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnAddButtonClicked(object sender, EventArgs e)
    {
      // A new row starts with "=" and file column 1 but no attribute, so IsValid fails until an
      // attribute is chosen.
      int index = m_ConditionGrid.Rows.Add();
      DataGridViewRow row = m_ConditionGrid.Rows[index];

      row.Cells[this.m_RelationalColumn.Index].Value = "=";
      row.Cells[this.m_FileColumn.Index].Value = 1;

      // Every row's operator is reset because adding a row to an empty grid makes that row the
      // first one.
      for (int i = 0; i < this.m_ConditionGrid.Rows.Count; i++)
      {
        this.m_ConditionGrid[this.m_BooleanOperatorColumn.Index, i].Value = (i == 0) ? "" : "AND";//OR forbidden
        this.m_ConditionGrid[this.m_BooleanOperatorColumn.Index, i].ReadOnly = (i == 0);
      }
    }

    /// <summary>
    /// Called when [remove button clicked].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnRemoveButtonClicked(object sender, EventArgs e)
    {
      // Nothing happens unless exactly one whole row is selected; the grid's MultiSelect is false,
      // so at most one row can be selected.
      if (m_ConditionGrid.SelectedRows == null || m_ConditionGrid.SelectedRows.Count != 1)
        return;

      m_ConditionGrid.Rows.RemoveAt(m_ConditionGrid.SelectedRows[0].Index);

      // After a removal the new first row loses its AND and becomes read-only again.
      for (int i = 0; i < this.m_ConditionGrid.Rows.Count; i++)
      {
        this.m_ConditionGrid[this.m_BooleanOperatorColumn.Index, i].Value = (i == 0) ? "" : "AND";//OR forbidden
        this.m_ConditionGrid[this.m_BooleanOperatorColumn.Index, i].ReadOnly = (i == 0);
      }
    }
    #endregion
    
    #region Dispose Pattern
    /// <summary>
    /// Disposes the designer container when disposing is true, then lets the base control dispose
    /// the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    #endregion

    #region Windows Form Designer

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.panel1 = new System.Windows.Forms.Panel();
      this.m_RemoveButton = new System.Windows.Forms.Button();
      this.m_AddButton = new System.Windows.Forms.Button();
      this.panel2 = new System.Windows.Forms.Panel();
      this.m_ConditionGrid = new System.Windows.Forms.DataGridView();
      this.m_BooleanOperatorColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.m_AttributeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.m_AssAttributeColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.m_RelationalColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.m_FileColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.panel3 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.tableLayoutPanel1.SuspendLayout();
      this.panel1.SuspendLayout();
      this.panel2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.m_ConditionGrid)).BeginInit();
      this.panel3.SuspendLayout();
      this.SuspendLayout();
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 1;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 2);
      this.tableLayoutPanel1.Controls.Add(this.panel2, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 3;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.Size = new System.Drawing.Size(721, 312);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.m_RemoveButton);
      this.panel1.Controls.Add(this.m_AddButton);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
      this.panel1.Location = new System.Drawing.Point(629, 278);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(89, 31);
      this.panel1.TabIndex = 0;
      // 
      // m_RemoveButton
      // 
      this.m_RemoveButton.Image = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.Minu_16;
      this.m_RemoveButton.Location = new System.Drawing.Point(47, 5);
      this.m_RemoveButton.Name = "m_RemoveButton";
      this.m_RemoveButton.Size = new System.Drawing.Size(30, 23);
      this.m_RemoveButton.TabIndex = 1;
      this.m_RemoveButton.UseVisualStyleBackColor = true;
      this.m_RemoveButton.Click += new System.EventHandler(this.OnRemoveButtonClicked);
      // 
      // m_AddButton
      // 
      this.m_AddButton.Image = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.Add_16;
      this.m_AddButton.Location = new System.Drawing.Point(11, 5);
      this.m_AddButton.Name = "m_AddButton";
      this.m_AddButton.Size = new System.Drawing.Size(30, 23);
      this.m_AddButton.TabIndex = 2;
      this.m_AddButton.UseVisualStyleBackColor = true;
      this.m_AddButton.Click += new System.EventHandler(this.OnAddButtonClicked);
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.m_ConditionGrid);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(3, 39);
      this.panel2.Name = "panel2";
      this.panel2.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
      this.panel2.Size = new System.Drawing.Size(715, 233);
      this.panel2.TabIndex = 1;
      // 
      // m_ConditionGrid
      // 
      this.m_ConditionGrid.AllowUserToAddRows = false;
      this.m_ConditionGrid.AllowUserToDeleteRows = false;
      this.m_ConditionGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.m_ConditionGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.m_BooleanOperatorColumn,
            this.m_AttributeColumn,
            this.m_AssAttributeColumn,
            this.m_RelationalColumn,
            this.m_FileColumn});
      this.m_ConditionGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.m_ConditionGrid.Location = new System.Drawing.Point(12, 0);
      this.m_ConditionGrid.MultiSelect = false;
      this.m_ConditionGrid.Name = "m_ConditionGrid";
      this.m_ConditionGrid.Size = new System.Drawing.Size(691, 233);
      this.m_ConditionGrid.TabIndex = 0;
      // 
      // m_BooleanOperatorColumn
      // 
      this.m_BooleanOperatorColumn.HeaderText = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_ColumnBooleanOperator;
      this.m_BooleanOperatorColumn.Name = "m_BooleanOperatorColumn";
      this.m_BooleanOperatorColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.m_BooleanOperatorColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // m_AttributeColumn
      // 
      this.m_AttributeColumn.HeaderText = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_ColumnAttrType;
      this.m_AttributeColumn.Name = "m_AttributeColumn";
      this.m_AttributeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.m_AttributeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.m_AttributeColumn.Width = 120;
      // 
      // m_AssAttributeColumn
      // 
      this.m_AssAttributeColumn.HeaderText = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_ColumnAssAttrType;
      this.m_AssAttributeColumn.Name = "m_AssAttributeColumn";
      this.m_AssAttributeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.m_AssAttributeColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      this.m_AssAttributeColumn.Width = 120;
      // 
      // m_RelationalColumn
      // 
      this.m_RelationalColumn.HeaderText = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_ColumnRelationOperator;
      this.m_RelationalColumn.Name = "m_RelationalColumn";
      this.m_RelationalColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.m_RelationalColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // m_FileColumn
      // 
      this.m_FileColumn.HeaderText = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_FileColumn;
      this.m_FileColumn.Name = "m_FileColumn";
      // 
      // panel3
      // 
      this.panel3.Controls.Add(this.label1);
      this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel3.Location = new System.Drawing.Point(3, 3);
      this.panel3.Name = "panel3";
      this.panel3.Size = new System.Drawing.Size(715, 30);
      this.panel3.TabIndex = 2;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(12, 4);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(56, 13);
      this.label1.TabIndex = 0;
      this.label1.Text = global::Cyvovo.Beldalio.Core.AFP.Properties.Resources.AFPUI_Conditions;
      // 
      // AFPMergeFromFileConditionPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "AFPMergeFileCondition";
      this.Size = new System.Drawing.Size(721, 501);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.m_ConditionGrid)).EndInit();
      this.panel3.ResumeLayout(false);
      this.panel3.PerformLayout();
      this.ResumeLayout(false);

    }

    /// <summary>
    /// Supplies the project's feature types that are looked up by id in UpdateFeatureType.
    /// </summary>
    private QuadriModel m_Model;
    /// <summary>
    /// The rule being edited; its FeatureTypeId picks the attributes, and its Conditions are
    /// written only by UpdateData.
    /// </summary>
    private AFPMergeFromFileRule m_Rule;

    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Button m_RemoveButton;
    private System.Windows.Forms.Button m_AddButton;
    private System.Windows.Forms.Panel panel2;
    private System.Windows.Forms.DataGridView m_ConditionGrid;
    private System.Windows.Forms.Panel panel3;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.DataGridViewComboBoxColumn m_BooleanOperatorColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn m_AttributeColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn m_AssAttributeColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn m_RelationalColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn m_FileColumn;
    /// <summary>
    /// True while the grid is being refilled in code, so CellValueChanged skips its work.
    /// </summary>
    private bool m_bUpdating;
    #endregion
  }
}
