namespace Cyvovo.Beldalio.ImportExport
{
    partial class BasicControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BasicControl));
            this.label14 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_CreateGridSurfacesButton = new System.Windows.Forms.RadioButton();
            this.m_CreateTINSurfacesButton = new System.Windows.Forms.RadioButton();
            this.m_CreatePointCloudSurfacesButton = new System.Windows.Forms.RadioButton();
            this.m_checkedListBoxLasInput = new System.Windows.Forms.CheckedListBox();
            this.m_UseLasCategoriesFilter_CheckBox = new System.Windows.Forms.CheckBox();
            this.m_InverseAllButton = new System.Windows.Forms.Button();
            this.m_UnselectAllButton = new System.Windows.Forms.Button();
            this.m_SelectAllButton = new System.Windows.Forms.Button();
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
            // m_CreateGridSurfacesButton
            // 
            resources.ApplyResources(this.m_CreateGridSurfacesButton, "m_CreateGridSurfacesButton");
            this.m_CreateGridSurfacesButton.Checked = true;
            this.m_CreateGridSurfacesButton.Name = "m_CreateGridSurfacesButton";
            this.m_CreateGridSurfacesButton.TabStop = true;
            this.m_CreateGridSurfacesButton.UseVisualStyleBackColor = true;
            this.m_CreateGridSurfacesButton.CheckedChanged += new System.EventHandler(this.m_CreateGridSurfacesButton_CheckedChanged);
            // 
            // m_CreateTINSurfacesButton
            // 
            resources.ApplyResources(this.m_CreateTINSurfacesButton, "m_CreateTINSurfacesButton");
            this.m_CreateTINSurfacesButton.Name = "m_CreateTINSurfacesButton";
            this.m_CreateTINSurfacesButton.UseVisualStyleBackColor = true;
            this.m_CreateTINSurfacesButton.CheckedChanged += new System.EventHandler(this.m_CreateTINSurfacesButton_CheckedChanged);
            // 
            // m_CreatePointCloudSurfacesButton
            // 
            resources.ApplyResources(this.m_CreatePointCloudSurfacesButton, "m_CreatePointCloudSurfacesButton");
            this.m_CreatePointCloudSurfacesButton.Name = "m_CreatePointCloudSurfacesButton";
            this.m_CreatePointCloudSurfacesButton.UseVisualStyleBackColor = true;
            this.m_CreatePointCloudSurfacesButton.CheckedChanged += new System.EventHandler(this.m_CreatePointCloudSurfacesButton_CheckedChanged);
            // 
            // m_checkedListBoxLasInput
            // 
            resources.ApplyResources(this.m_checkedListBoxLasInput, "m_checkedListBoxLasInput");
            this.m_checkedListBoxLasInput.CheckOnClick = true;
            this.m_checkedListBoxLasInput.FormattingEnabled = true;
            this.m_checkedListBoxLasInput.Name = "m_checkedListBoxLasInput";
            this.m_checkedListBoxLasInput.TabStop = false;
            this.m_checkedListBoxLasInput.Leave += new System.EventHandler(this.m_checkedListBoxLasInput_Leave);
            // 
            // m_UseLasCategoriesFilter_CheckBox
            // 
            resources.ApplyResources(this.m_UseLasCategoriesFilter_CheckBox, "m_UseLasCategoriesFilter_CheckBox");
            this.m_UseLasCategoriesFilter_CheckBox.Name = "m_UseLasCategoriesFilter_CheckBox";
            this.m_UseLasCategoriesFilter_CheckBox.TabStop = false;
            this.m_UseLasCategoriesFilter_CheckBox.UseVisualStyleBackColor = true;
            this.m_UseLasCategoriesFilter_CheckBox.Click += new System.EventHandler(this.m_UseLasCategoriesFilter_CheckBox_Click);
            // 
            // m_InverseAllButton
            // 
            resources.ApplyResources(this.m_InverseAllButton, "m_InverseAllButton");
            this.m_InverseAllButton.FlatAppearance.BorderSize = 0;
            this.m_InverseAllButton.Name = "m_InverseAllButton";
            this.m_InverseAllButton.UseVisualStyleBackColor = true;
            this.m_InverseAllButton.Click += new System.EventHandler(this.m_InverseAllButton_Click);
            // 
            // m_UnselectAllButton
            // 
            resources.ApplyResources(this.m_UnselectAllButton, "m_UnselectAllButton");
            this.m_UnselectAllButton.FlatAppearance.BorderSize = 0;
            this.m_UnselectAllButton.Name = "m_UnselectAllButton";
            this.m_UnselectAllButton.UseVisualStyleBackColor = true;
            this.m_UnselectAllButton.Click += new System.EventHandler(this.m_UnselectAllButton_Click);
            // 
            // m_SelectAllButton
            // 
            resources.ApplyResources(this.m_SelectAllButton, "m_SelectAllButton");
            this.m_SelectAllButton.FlatAppearance.BorderSize = 0;
            this.m_SelectAllButton.Name = "m_SelectAllButton";
            this.m_SelectAllButton.UseVisualStyleBackColor = true;
            this.m_SelectAllButton.Click += new System.EventHandler(this.m_SelectAllButton_Click);
            // 
            // BasicControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_SelectAllButton);
            this.Controls.Add(this.m_InverseAllButton);
            this.Controls.Add(this.m_UnselectAllButton);
            this.Controls.Add(this.m_UseLasCategoriesFilter_CheckBox);
            this.Controls.Add(this.m_checkedListBoxLasInput);
            this.Controls.Add(this.m_CreateTINSurfacesButton);
            this.Controls.Add(this.m_CreateGridSurfacesButton);
            this.Controls.Add(this.m_CreatePointCloudSurfacesButton);
            this.Controls.Add(this.panel1);
            this.Name = "BasicControl";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton m_CreateGridSurfacesButton;
        private System.Windows.Forms.RadioButton m_CreateTINSurfacesButton;
        private System.Windows.Forms.RadioButton m_CreatePointCloudSurfacesButton;
        private System.Windows.Forms.CheckedListBox m_checkedListBoxLasInput;
        private System.Windows.Forms.CheckBox m_UseLasCategoriesFilter_CheckBox;
        private System.Windows.Forms.Button m_InverseAllButton;
        private System.Windows.Forms.Button m_UnselectAllButton;
        private System.Windows.Forms.Button m_SelectAllButton;
    }
}
