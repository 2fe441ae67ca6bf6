namespace Cyvovo.Beldalio.ImportExport
{
    partial class GRIDControl
    {
        /// <summary>Required designer variable.</summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>Clean up any resources being used.</summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GRIDControl));
            this.label14 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_OptimalSize_radioButton = new System.Windows.Forms.RadioButton();
            this.m_selectedSize_RadioButton = new System.Windows.Forms.RadioButton();
            this.m_Calcluate_Elevation_CheckBox = new System.Windows.Forms.CheckBox();
            this.m_GridSizeTextBox = new Cyvovo.Core.UI.NumericTextBox();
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
            // m_OptimalSize_radioButton
            // 
            resources.ApplyResources(this.m_OptimalSize_radioButton, "m_OptimalSize_radioButton");
            this.m_OptimalSize_radioButton.Checked = true;
            this.m_OptimalSize_radioButton.Name = "m_OptimalSize_radioButton";
            this.m_OptimalSize_radioButton.TabStop = true;
            this.m_OptimalSize_radioButton.UseVisualStyleBackColor = true;
            this.m_OptimalSize_radioButton.CheckedChanged += new System.EventHandler(this.m_OptimalSize_radioButton_CheckedChanged);
            // 
            // m_selectedSize_RadioButton
            // 
            resources.ApplyResources(this.m_selectedSize_RadioButton, "m_selectedSize_RadioButton");
            this.m_selectedSize_RadioButton.Name = "m_selectedSize_RadioButton";
            this.m_selectedSize_RadioButton.UseVisualStyleBackColor = true;
            this.m_selectedSize_RadioButton.CheckedChanged += new System.EventHandler(this.m_selectedSize_RadioButton_CheckedChanged);
            // 
            // m_Calcluate_Elevation_CheckBox
            // 
            resources.ApplyResources(this.m_Calcluate_Elevation_CheckBox, "m_Calcluate_Elevation_CheckBox");
            this.m_Calcluate_Elevation_CheckBox.Checked = true;
            this.m_Calcluate_Elevation_CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.m_Calcluate_Elevation_CheckBox.Name = "m_Calcluate_Elevation_CheckBox";
            this.m_Calcluate_Elevation_CheckBox.UseVisualStyleBackColor = true;
            this.m_Calcluate_Elevation_CheckBox.CheckedChanged += new System.EventHandler(this.m_Calcluate_Elevation_CheckBox_CheckedChanged);
            // 
            // m_GridSizeTextBox
            // 
            resources.ApplyResources(this.m_GridSizeTextBox, "m_GridSizeTextBox");
            this.m_GridSizeTextBox.Name = "m_GridSizeTextBox";
            this.m_GridSizeTextBox.TextChanged += new System.EventHandler(this.m_GridSizeTextBox_TextChanged);
            // 
            // GRIDControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_GridSizeTextBox);
            this.Controls.Add(this.m_Calcluate_Elevation_CheckBox);
            this.Controls.Add(this.m_selectedSize_RadioButton);
            this.Controls.Add(this.m_OptimalSize_radioButton);
            this.Controls.Add(this.panel1);
            this.Name = "GRIDControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton m_OptimalSize_radioButton;
        private System.Windows.Forms.RadioButton m_selectedSize_RadioButton;
        private System.Windows.Forms.CheckBox m_Calcluate_Elevation_CheckBox;
        private Cyvovo.Core.UI.NumericTextBox m_GridSizeTextBox;
    }
}
