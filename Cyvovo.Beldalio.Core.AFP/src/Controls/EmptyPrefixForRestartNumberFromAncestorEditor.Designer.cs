namespace Cyvovo.Beldalio.Core.AFP.Controls
{
    partial class EmptyPrefixForRestartNumberFromAncestorEditor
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EmptyPrefixForRestartNumberFromAncestorEditor));
            this.m_chkIgnoreMotherFT = new System.Windows.Forms.CheckBox();
            this.m_lkMotherAttr = new DevExpress.XtraEditors.LookUpEdit();
            this.label5 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_lkMotherAttr.Properties)).BeginInit();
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
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // EmptyPrefixForRestartNumberFromAncestorEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_chkIgnoreMotherFT);
            this.Controls.Add(this.m_lkMotherAttr);
            this.Controls.Add(this.label5);
            this.Name = "EmptyPrefixForRestartNumberFromAncestorEditor";
            ((System.ComponentModel.ISupportInitialize)(this.m_lkMotherAttr.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox m_chkIgnoreMotherFT;
        private DevExpress.XtraEditors.LookUpEdit m_lkMotherAttr;
        private System.Windows.Forms.Label label5;
    }
}
