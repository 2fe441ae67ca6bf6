namespace Cyvovo.Beldalio.Core.AFP
{
    partial class AFPCreateExtentByPolygonEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPCreateExtentByPolygonEditor));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtRuleName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_lblFeatureWithPolygon = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_mappingTableView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_srcCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_srcAtLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_dstCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_dstAtLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_mappingTable = new DevExpress.XtraGrid.GridControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_btnSelNetElements = new System.Windows.Forms.Button();
            this.m_chbModifyInputFeature = new System.Windows.Forms.CheckBox();
            this.m_resultFTLookup = new DevExpress.XtraEditors.LookUpEdit();
            this.m_polygonFTLookup = new DevExpress.XtraEditors.LookUpEdit();
            this.label6 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTableView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_srcAtLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstAtLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTable)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_resultFTLookup.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_polygonFTLookup.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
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
            // m_lblFeatureWithPolygon
            // 
            resources.ApplyResources(this.m_lblFeatureWithPolygon, "m_lblFeatureWithPolygon");
            this.m_lblFeatureWithPolygon.Name = "m_lblFeatureWithPolygon";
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
            // m_btnOk
            // 
            resources.ApplyResources(this.m_btnOk, "m_btnOk");
            this.m_btnOk.BackColor = System.Drawing.SystemColors.HotTrack;
            this.m_btnOk.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.UseVisualStyleBackColor = false;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_mappingTableView
            // 
            this.m_mappingTableView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_srcCol,
            this.m_dstCol});
            this.m_mappingTableView.GridControl = this.m_mappingTable;
            this.m_mappingTableView.Name = "m_mappingTableView";
            this.m_mappingTableView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.m_mappingTableView.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.m_mappingTableView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            this.m_mappingTableView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_mappingTableView.OptionsView.ShowGroupPanel = false;
            // 
            // m_srcCol
            // 
            resources.ApplyResources(this.m_srcCol, "m_srcCol");
            this.m_srcCol.ColumnEdit = this.m_srcAtLookup;
            this.m_srcCol.FieldName = "SrcId";
            this.m_srcCol.Name = "m_srcCol";
            // 
            // m_srcAtLookup
            // 
            resources.ApplyResources(this.m_srcAtLookup, "m_srcAtLookup");
            this.m_srcAtLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_srcAtLookup.Buttons"))))});
            this.m_srcAtLookup.Name = "m_srcAtLookup";
            // 
            // m_dstCol
            // 
            resources.ApplyResources(this.m_dstCol, "m_dstCol");
            this.m_dstCol.ColumnEdit = this.m_dstAtLookup;
            this.m_dstCol.FieldName = "DstId";
            this.m_dstCol.Name = "m_dstCol";
            // 
            // m_dstAtLookup
            // 
            resources.ApplyResources(this.m_dstAtLookup, "m_dstAtLookup");
            this.m_dstAtLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_dstAtLookup.Buttons"))))});
            this.m_dstAtLookup.Name = "m_dstAtLookup";
            // 
            // m_mappingTable
            // 
            resources.ApplyResources(this.m_mappingTable, "m_mappingTable");
            this.m_mappingTable.MainView = this.m_mappingTableView;
            this.m_mappingTable.Name = "m_mappingTable";
            this.m_mappingTable.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_srcAtLookup,
            this.m_dstAtLookup});
            this.m_mappingTable.UseEmbeddedNavigator = true;
            this.m_mappingTable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_mappingTableView});
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_btnSelNetElements);
            this.panel1.Controls.Add(this.m_chbModifyInputFeature);
            this.panel1.Controls.Add(this.m_mappingTable);
            this.panel1.Controls.Add(this.m_resultFTLookup);
            this.panel1.Controls.Add(this.m_polygonFTLookup);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.m_txtRuleName);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.m_lblFeatureWithPolygon);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_txtRuleDesc);
            this.panel1.Name = "panel1";
            // 
            // m_btnSelNetElements
            // 
            resources.ApplyResources(this.m_btnSelNetElements, "m_btnSelNetElements");
            this.m_btnSelNetElements.Name = "m_btnSelNetElements";
            this.m_btnSelNetElements.UseVisualStyleBackColor = true;
            this.m_btnSelNetElements.Click += new System.EventHandler(this.m_btnSelNetElements_Click);
            // 
            // m_chbModifyInputFeature
            // 
            resources.ApplyResources(this.m_chbModifyInputFeature, "m_chbModifyInputFeature");
            this.m_chbModifyInputFeature.Name = "m_chbModifyInputFeature";
            this.m_chbModifyInputFeature.UseVisualStyleBackColor = true;
            this.m_chbModifyInputFeature.CheckedChanged += new System.EventHandler(this.m_chbModifyInputFeature_CheckedChanged);
            // 
            // m_resultFTLookup
            // 
            resources.ApplyResources(this.m_resultFTLookup, "m_resultFTLookup");
            this.m_resultFTLookup.Name = "m_resultFTLookup";
            this.m_resultFTLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_resultFTLookup.Properties.Buttons"))))});
            this.m_resultFTLookup.EditValueChanged += new System.EventHandler(this.m_resultFTLookup_EditValueChanged);
            // 
            // m_polygonFTLookup
            // 
            resources.ApplyResources(this.m_polygonFTLookup, "m_polygonFTLookup");
            this.m_polygonFTLookup.Name = "m_polygonFTLookup";
            this.m_polygonFTLookup.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_polygonFTLookup.Properties.Buttons"))))});
            this.m_polygonFTLookup.EditValueChanged += new System.EventHandler(this.m_polygonFTLookup_EditValueChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // AFPCreateExtentByPolygonEditor
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPCreateExtentByPolygonEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTableView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_srcAtLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_dstAtLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_mappingTable)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_resultFTLookup.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_polygonFTLookup.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtRuleName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label m_lblFeatureWithPolygon;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtRuleDesc;
        private System.Windows.Forms.Button m_btnOk;
        private DevExpress.XtraGrid.Views.Grid.GridView m_mappingTableView;
        private DevExpress.XtraGrid.GridControl m_mappingTable;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.LookUpEdit m_polygonFTLookup;
        private System.Windows.Forms.Label label6;
        private DevExpress.XtraGrid.Columns.GridColumn m_srcCol;
        private DevExpress.XtraGrid.Columns.GridColumn m_dstCol;
        private DevExpress.XtraEditors.LookUpEdit m_resultFTLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_srcAtLookup;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_dstAtLookup;
        private System.Windows.Forms.CheckBox m_chbModifyInputFeature;
        private System.Windows.Forms.Button m_btnSelNetElements;
    }
}
