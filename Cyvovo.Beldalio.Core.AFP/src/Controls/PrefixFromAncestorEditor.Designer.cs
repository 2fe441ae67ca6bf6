namespace Cyvovo.Beldalio.Core.AFP.Controls
{
    partial class PrefixFromAncestorEditor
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrefixFromAncestorEditor));
            this.m_chkIgnoreMotherFT = new System.Windows.Forms.CheckBox();
            this.m_lkMotherAttr = new DevExpress.XtraEditors.LookUpEdit();
            this.m_txtPrefixDelimiter = new DevExpress.XtraEditors.TextEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_lkMotherAttr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtPrefixDelimiter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // m_chkIgnoreMotherFT
            // 
            resources.ApplyResources(this.m_chkIgnoreMotherFT, "m_chkIgnoreMotherFT");
            this.m_chkIgnoreMotherFT.Name = "m_chkIgnoreMotherFT";
            this.m_chkIgnoreMotherFT.UseVisualStyleBackColor = true;
            // 
            // m_lkMotherAttr
            // 
            resources.ApplyResources(this.m_lkMotherAttr, "m_lkMotherAttr");
            this.m_lkMotherAttr.Name = "m_lkMotherAttr";
            this.m_lkMotherAttr.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("m_lkMotherAttr.Properties.Buttons"))))});
            // 
            // m_txtPrefixDelimiter
            // 
            resources.ApplyResources(this.m_txtPrefixDelimiter, "m_txtPrefixDelimiter");
            this.m_txtPrefixDelimiter.Name = "m_txtPrefixDelimiter";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // PrefixFromAncestorEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_chkIgnoreMotherFT);
            this.Controls.Add(this.m_lkMotherAttr);
            this.Controls.Add(this.m_txtPrefixDelimiter);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Name = "PrefixFromAncestorEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_lkMotherAttr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_txtPrefixDelimiter.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox m_chkIgnoreMotherFT;
        private DevExpress.XtraEditors.LookUpEdit m_lkMotherAttr;
        private DevExpress.XtraEditors.TextEdit m_txtPrefixDelimiter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
    }
}
