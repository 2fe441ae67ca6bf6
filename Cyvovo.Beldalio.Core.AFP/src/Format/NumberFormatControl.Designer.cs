namespace Cyvovo.Beldalio.Core.AFP.Format
{
    partial class NumberFormatControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NumberFormatControl));
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_numberOfIntegral = new DevExpress.XtraEditors.SpinEdit();
            this.m_numberOfDecimal = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numberOfIntegral.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numberOfDecimal.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_numberOfIntegral
            // 
            resources.ApplyResources(this.m_numberOfIntegral, "m_numberOfIntegral");
            this.m_numberOfIntegral.Name = "m_numberOfIntegral";
            this.m_numberOfIntegral.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit1.Properties.Buttons"))))});
            this.m_numberOfIntegral.Properties.MaskSettings.Set("mask", "d");
            this.m_numberOfIntegral.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.m_numberOfIntegral.EditValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // m_numberOfDecimal
            // 
            resources.ApplyResources(this.m_numberOfDecimal, "m_numberOfDecimal");
            this.m_numberOfDecimal.Name = "m_numberOfDecimal";
            this.m_numberOfDecimal.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("spinEdit1.Properties.Buttons1"))))});
            this.m_numberOfDecimal.EditValueChanged += new System.EventHandler(this.OnValueChanged);
            // 
            // NumberFormatControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_numberOfDecimal);
            this.Controls.Add(this.m_numberOfIntegral);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "NumberFormatControl";
            ((System.ComponentModel.ISupportInitialize)(this.m_numberOfIntegral.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numberOfDecimal.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraEditors.SpinEdit m_numberOfIntegral;
        private DevExpress.XtraEditors.SpinEdit m_numberOfDecimal;
    }
}
