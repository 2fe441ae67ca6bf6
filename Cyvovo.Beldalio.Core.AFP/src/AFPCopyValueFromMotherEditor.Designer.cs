namespace Cyvovo.Beldalio.Core.AFP
{
    partial class AFPCopyValueFromMotherEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AFPCopyValueFromMotherEditor));
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_atLookup = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.m_colAttrType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_attrTypesToCopyView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.m_attrTypesToCopy = new DevExpress.XtraGrid.GridControl();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_txtRuleName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_txtRuleDesc = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_chkApplyForAllType = new System.Windows.Forms.CheckBox();
            this.m_motherFeatures = new DevExpress.XtraEditors.LookUpEdit();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrTypesToCopyView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrTypesToCopy)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_motherFeatures.Properties)).BeginInit();
            this.SuspendLayout();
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
            // m_atLookup
            // 
            resources.ApplyResources(this.m_atLookup, "m_atLookup");
            this.m_atLookup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_atLookup.Buttons")))),});
            this.m_atLookup.DisplayMember = "Name";
            this.m_atLookup.Name = "m_atLookup";
            this.m_atLookup.ValueMember = "Id";
            // 
            // m_colAttrType
            // 
            resources.ApplyResources(this.m_colAttrType, "m_colAttrType");
            this.m_colAttrType.ColumnEdit = this.m_atLookup;
            this.m_colAttrType.FieldName = "Id";
            this.m_colAttrType.Name = "m_colAttrType";
            // 
            // m_btnCancel
            // 
            resources.ApplyResources(this.m_btnCancel, "m_btnCancel");
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            // 
            // m_attrTypesToCopyView
            // 
            this.m_attrTypesToCopyView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.m_colAttrType});
            this.m_attrTypesToCopyView.GridControl = this.m_attrTypesToCopy;
            this.m_attrTypesToCopyView.Name = "m_attrTypesToCopyView";
            this.m_attrTypesToCopyView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDownFocused;
            this.m_attrTypesToCopyView.OptionsClipboard.ClipboardMode = DevExpress.Export.ClipboardMode.Formatted;
            this.m_attrTypesToCopyView.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Update;
            this.m_attrTypesToCopyView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.m_attrTypesToCopyView.OptionsView.ShowGroupPanel = false;
            // 
            // m_attrTypesToCopy
            // 
            resources.ApplyResources(this.m_attrTypesToCopy, "m_attrTypesToCopy");
            this.m_attrTypesToCopy.MainView = this.m_attrTypesToCopyView;
            this.m_attrTypesToCopy.Name = "m_attrTypesToCopy";
            this.m_attrTypesToCopy.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.m_atLookup});
            this.m_attrTypesToCopy.UseEmbeddedNavigator = true;
            this.m_attrTypesToCopy.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.m_attrTypesToCopyView});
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
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.m_chkApplyForAllType);
            this.panel1.Controls.Add(this.m_motherFeatures);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.m_txtRuleName);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.m_txtRuleDesc);
            this.panel1.Controls.Add(this.m_attrTypesToCopy);
            this.panel1.Name = "panel1";
            // 
            // m_chkApplyForAllType
            // 
            resources.ApplyResources(this.m_chkApplyForAllType, "m_chkApplyForAllType");
            this.m_chkApplyForAllType.Name = "m_chkApplyForAllType";
            this.m_chkApplyForAllType.UseVisualStyleBackColor = true;
            // 
            // m_motherFeatures
            // 
            resources.ApplyResources(this.m_motherFeatures, "m_motherFeatures");
            this.m_motherFeatures.Name = "m_motherFeatures";
            this.m_motherFeatures.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_motherFeatures.Properties.Buttons"))))});
            this.m_motherFeatures.EditValueChanged += new System.EventHandler(this.OnMotherFeatureTypeChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // AFPCopyValueFromMotherEditor
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPCopyValueFromMotherEditor";
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.m_atLookup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrTypesToCopyView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_attrTypesToCopy)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_motherFeatures.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button m_btnOk;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit m_atLookup;
        private DevExpress.XtraGrid.Columns.GridColumn m_colAttrType;
        private System.Windows.Forms.Button m_btnCancel;
        private DevExpress.XtraGrid.Views.Grid.GridView m_attrTypesToCopyView;
        private DevExpress.XtraGrid.GridControl m_attrTypesToCopy;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_txtRuleName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_txtRuleDesc;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.LookUpEdit m_motherFeatures;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox m_chkApplyForAllType;
    }
}
