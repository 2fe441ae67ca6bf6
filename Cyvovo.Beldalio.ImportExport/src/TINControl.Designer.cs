namespace Cyvovo.Beldalio.ImportExport
{
    partial class TINControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TINControl));
            this.label14 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_label_Headline1 = new System.Windows.Forms.Label();
            this.m_UseLongEdge_CheckBox = new System.Windows.Forms.CheckBox();
            this.m_MaxtLengthOfEdgeTextBox = new Cyvovo.Core.UI.NumericTextBox();
            this.m_label1 = new System.Windows.Forms.Label();
            this.m_Label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Name = "label14";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.panel1.Controls.Add(this.label14);
            this.panel1.Name = "panel1";
            // 
            // m_label_Headline1
            // 
            resources.ApplyResources(this.m_label_Headline1, "m_label_Headline1");
            this.m_label_Headline1.Name = "m_label_Headline1";
            // 
            // m_UseLongEdge_CheckBox
            // 
            resources.ApplyResources(this.m_UseLongEdge_CheckBox, "m_UseLongEdge_CheckBox");
            this.m_UseLongEdge_CheckBox.Checked = true;
            this.m_UseLongEdge_CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_UseLongEdge_CheckBox.Name = "m_UseLongEdge_CheckBox";
            this.m_UseLongEdge_CheckBox.UseVisualStyleBackColor = true;
            this.m_UseLongEdge_CheckBox.CheckedChanged += new System.EventHandler(this.m_UseLongEdge_CheckBox_CheckedChanged);
            // 
            // m_MaxtLengthOfEdgeTextBox
            // 
            resources.ApplyResources(this.m_MaxtLengthOfEdgeTextBox, "m_MaxtLengthOfEdgeTextBox");
            this.m_MaxtLengthOfEdgeTextBox.Name = "m_MaxtLengthOfEdgeTextBox";
            this.m_MaxtLengthOfEdgeTextBox.TextChanged += new System.EventHandler(this.m_MaxtLengthOfEdgeTextBox_TextChanged);
            // 
            // m_label1
            // 
            resources.ApplyResources(this.m_label1, "m_label1");
            this.m_label1.Name = "m_label1";
            // 
            // m_Label2
            // 
            resources.ApplyResources(this.m_Label2, "m_Label2");
            this.m_Label2.Name = "m_Label2";
            // 
            // TINControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_Label2);
            this.Controls.Add(this.m_label1);
            this.Controls.Add(this.m_MaxtLengthOfEdgeTextBox);
            this.Controls.Add(this.m_UseLongEdge_CheckBox);
            this.Controls.Add(this.m_label_Headline1);
            this.Controls.Add(this.panel1);
            this.Name = "TINControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label m_label_Headline1;
        private System.Windows.Forms.CheckBox m_UseLongEdge_CheckBox;
        private Cyvovo.Core.UI.NumericTextBox m_MaxtLengthOfEdgeTextBox;
        private System.Windows.Forms.Label m_label1;
        private System.Windows.Forms.Label m_Label2;
    }
}
