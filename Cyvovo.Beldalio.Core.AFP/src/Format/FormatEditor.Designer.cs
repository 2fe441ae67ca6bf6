namespace Cyvovo.Beldalio.Core.AFP.Format
{
    partial class FormatEditor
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatEditor));
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.m_btnOk = new System.Windows.Forms.Button();
            this.m_grpSample = new System.Windows.Forms.GroupBox();
            this.m_lblSample = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_editorPanel = new System.Windows.Forms.Panel();
            this.m_lstFormatCats = new DevExpress.XtraEditors.ListBoxControl();
            this.m_grpSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_lstFormatCats)).BeginInit();
            this.SuspendLayout();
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
            this.m_btnOk.Name = "m_btnOk";
            this.m_btnOk.UseVisualStyleBackColor = true;
            this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
            // 
            // m_grpSample
            // 
            this.m_grpSample.Controls.Add(this.m_lblSample);
            resources.ApplyResources(this.m_grpSample, "m_grpSample");
            this.m_grpSample.Name = "m_grpSample";
            this.m_grpSample.TabStop = false;
            // 
            // m_lblSample
            // 
            resources.ApplyResources(this.m_lblSample, "m_lblSample");
            this.m_lblSample.Name = "m_lblSample";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // m_editorPanel
            // 
            resources.ApplyResources(this.m_editorPanel, "m_editorPanel");
            this.m_editorPanel.Name = "m_editorPanel";
            // 
            // m_lstFormatCats
            // 
            resources.ApplyResources(this.m_lstFormatCats, "m_lstFormatCats");
            this.m_lstFormatCats.Name = "m_lstFormatCats";
            // 
            // FormatEditor
            // 
            this.AcceptButton = this.m_btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.m_btnCancel;
            this.Controls.Add(this.m_lstFormatCats);
            this.Controls.Add(this.m_editorPanel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_grpSample);
            this.Controls.Add(this.m_btnOk);
            this.Controls.Add(this.m_btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormatEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.m_grpSample.ResumeLayout(false);
            this.m_grpSample.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_lstFormatCats)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Button m_btnOk;
        private System.Windows.Forms.GroupBox m_grpSample;
        private System.Windows.Forms.Label m_lblSample;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel m_editorPanel;
        private DevExpress.XtraEditors.ListBoxControl m_lstFormatCats;
    }
}
