namespace Cyvovo.Beldalio.Core.AFP
{
    partial class AFPMapFeaturetypeToAttributeEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPMapFeaturetypeToAttributeEditor));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtRuleName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
            this.m_ftAttrRules = new DevExpress.XtraGrid.GridControl();
            this.m_ftAttrRulesView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_colFType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_ftLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_colAttrType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_atLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_colVal = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_dateEdit = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.m_timeEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ftAttrRules)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ftAttrRulesView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ftLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.m_txtRuleName);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_txtRuleDesc);
            this.panel1.Controls.Add(this.m_ftAttrRules);
            this.panel1.Name = "panel1";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_txtRuleName
            // 
            resources.ApplyResources(this.m_txtRuleName, "m_txtRuleName");
            this.m_txtRuleName.Name = "m_txtRuleName";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_txtRuleDesc
            // 
            resources.ApplyResources(this.m_txtRuleDesc, "m_txtRuleDesc");
            this.m_txtRuleDesc.Name = "m_txtRuleDesc";
            // 
            // m_ftAttrRules
            // 
            resources.ApplyResources(this.m_ftAttrRules, "m_ftAttrRules");
            this.m_ftAttrRules.MainView = this.m_ftAttrRulesView;
            this.m_ftAttrRules.Name = "m_ftAttrRules";
            this.m_ftAttrRules.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_ftLookup,
            this.m_atLookup,
            this.m_dateEdit,
            this.m_timeEdit});
            this.m_ftAttrRules.UseEmbeddedNavigator = true;
            this.m_ftAttrRules.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_ftAttrRulesView});
            // 
            // m_ftAttrRulesView
            // 
            this.m_ftAttrRulesView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colFType,
            this.m_colAttrType,
            this.m_colVal});
            this.m_ftAttrRulesView.GridControl = this.m_ftAttrRules;
            this.m_ftAttrRulesView.Name = "m_ftAttrRulesView";
            this.m_ftAttrRulesView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.m_ftAttrRulesView.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.m_ftAttrRulesView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Append;
            this.m_ftAttrRulesView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_ftAttrRulesView.OptionsView.ShowGroupPanel = false;
            this.m_ftAttrRulesView.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.OnRowCellStyle);
            this.m_ftAttrRulesView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.OnCustomCellEditor);
            this.m_ftAttrRulesView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.OnShowingEditor);
            this.m_ftAttrRulesView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnCellValueChanged);
            this.m_ftAttrRulesView.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.OnValidateValue);
            // 
            // m_colFType
            // 
            resources.ApplyResources(this.m_colFType, "m_colFType");
            this.m_colFType.ColumnEdit = this.m_ftLookup;
            this.m_colFType.FieldName = "FeatureTypeId";
            this.m_colFType.Name = "m_colFType";
            // 
            // m_ftLookup
            // 
            resources.ApplyResources(this.m_ftLookup, "m_ftLookup");
            this.m_ftLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_ftLookup.Buttons"))))});
            this.m_ftLookup.DisplayMember = "Name";
            this.m_ftLookup.Name = "m_ftLookup";
            this.m_ftLookup.ValueMember = "FeatureTypeId";
            // 
            // m_colAttrType
            // 
            resources.ApplyResources(this.m_colAttrType, "m_colAttrType");
            this.m_colAttrType.ColumnEdit = this.m_atLookup;
            this.m_colAttrType.FieldName = "AttributeTypeId";
            this.m_colAttrType.Name = "m_colAttrType";
            // 
            // m_atLookup
            // 
            resources.ApplyResources(this.m_atLookup, "m_atLookup");
            this.m_atLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_atLookup.Buttons"))))});
            this.m_atLookup.DisplayMember = "Name";
            this.m_atLookup.Name = "m_atLookup";
            this.m_atLookup.ValueMember = "Id";
            this.m_atLookup.PopupFilter += new DevExpress.XtraEditors.Controls.PopupFilterEventHandler(this.OnAttributeFilter);
            // 
            // m_colVal
            // 
            resources.ApplyResources(this.m_colVal, "m_colVal");
            this.m_colVal.FieldName = "Value";
            this.m_colVal.Name = "m_colVal";
            // 
            // m_dateEdit
            // 
            resources.ApplyResources(this.m_dateEdit, "m_dateEdit");
            this.m_dateEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateEdit.Buttons"))))});
            this.m_dateEdit.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dateEdit.CalendarTimeProperties.Buttons"))))});
            this.m_dateEdit.Name = "m_dateEdit";
            // 
            // m_timeEdit
            // 
            resources.ApplyResources(this.m_timeEdit, "m_timeEdit");
            this.m_timeEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_timeEdit.Buttons"))))});
            this.m_timeEdit.Name = "m_timeEdit";
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.BackColor = System.Drawing.SystemColors.HotTrack;
            this.m_btnOk.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.UseVisualStyleBackColor = false;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // AFPMapFeaturetypeToAttributeEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.panel1);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPMapFeaturetypeToAttributeEditor";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.AFPMapFeaturetypeToAttributeEditor_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_ftAttrRules)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ftAttrRulesView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_ftLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dateEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_timeEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtRuleName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtRuleDesc;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private DevExpress.XtraGrid.GridControl m_ftAttrRules;
        private DevExpress.XtraGrid.Views.Grid.GridView m_ftAttrRulesView;
        private DevExpress.XtraGrid.Columns.GridColumn m_colFType;
        private DevExpress.XtraGrid.Columns.GridColumn m_colAttrType;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_atLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_ftLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit m_dateEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemTimeEdit m_timeEdit;
        private DevExpress.XtraGrid.Columns.GridColumn m_colVal;
    }
}
