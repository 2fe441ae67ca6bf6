namespace Cyvovo.Beldalio.Core.AFP
{
    partial class AFPRuleSetView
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
            if (disposing && components != null)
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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_GridCtrl = new System.Windows.Forms.DataGridView();
            this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel4 = new System.Windows.Forms.Panel();
            this.m_ruleSetLabel = new System.Windows.Forms.Label();
            this.m_NewButton = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_ErrorMessage = new System.Windows.Forms.Label();
            this.m_CancelButton = new System.Windows.Forms.Button();
            this.m_btClone = new System.Windows.Forms.Button();
            this.m_OKButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_GridCtrl)).BeginInit();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.m_GridCtrl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel3, 0, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(511, 480);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_GridCtrl
            // 
            this.m_GridCtrl.AllowUserToAddRows = false;
            this.m_GridCtrl.AllowUserToDeleteRows = false;
            this.m_GridCtrl.AllowUserToResizeRows = false;
            this.m_GridCtrl.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_GridCtrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_GridCtrl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_GridCtrl.ColumnHeadersVisible = false;
            this.m_GridCtrl.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameColumn});
            this.m_GridCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_GridCtrl.Location = new System.Drawing.Point(8, 36);
            this.m_GridCtrl.Name = "m_GridCtrl";
            this.m_GridCtrl.RowHeadersVisible = false;
            this.m_GridCtrl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.m_GridCtrl.Size = new System.Drawing.Size(495, 401);
            this.m_GridCtrl.TabIndex = 1;
            this.m_GridCtrl.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.OnBeginEdit);
            this.m_GridCtrl.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.OnEndEdit);
            // 
            // NameColumn
            // 
            this.NameColumn.HeaderText = "RuleSet";
            this.NameColumn.Name = "NameColumn";
            this.NameColumn.Width = 700;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.m_ruleSetLabel);
            this.panel4.Controls.Add(this.m_NewButton);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(5, 5);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(501, 28);
            this.panel4.TabIndex = 3;
            // 
            // m_ruleSetLabel
            // 
            this.m_ruleSetLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.m_ruleSetLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_ruleSetLabel.Location = new System.Drawing.Point(0, 0);
            this.m_ruleSetLabel.Name = "m_ruleSetLabel";
            this.m_ruleSetLabel.Size = new System.Drawing.Size(377, 28);
            this.m_ruleSetLabel.TabIndex = 1;
            this.m_ruleSetLabel.Text = "Available rule sets";
            this.m_ruleSetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_NewButton
            // 
            this.m_NewButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_NewButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.m_NewButton.FlatAppearance.BorderSize = 0;
            this.m_NewButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_NewButton.Location = new System.Drawing.Point(426, 0);
            this.m_NewButton.Name = "m_NewButton";
            this.m_NewButton.Size = new System.Drawing.Size(75, 23);
            this.m_NewButton.TabIndex = 0;
            this.m_NewButton.Text = "New +";
            this.m_NewButton.UseVisualStyleBackColor = false;
            this.m_NewButton.Click += new System.EventHandler(this.OnNewClicked);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.m_ErrorMessage);
            this.panel3.Controls.Add(this.m_CancelButton);
            this.panel3.Controls.Add(this.m_btClone);
            this.panel3.Controls.Add(this.m_OKButton);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel3.Location = new System.Drawing.Point(8, 443);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(495, 34);
            this.panel3.TabIndex = 4;
            // 
            // m_ErrorMessage
            // 
            this.m_ErrorMessage.AutoSize = true;
            this.m_ErrorMessage.ForeColor = System.Drawing.Color.Red;
            this.m_ErrorMessage.Location = new System.Drawing.Point(82, 12);
            this.m_ErrorMessage.Name = "m_ErrorMessage";
            this.m_ErrorMessage.Size = new System.Drawing.Size(0, 13);
            this.m_ErrorMessage.TabIndex = 2;
            // 
            // m_CancelButton
            // 
            this.m_CancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_CancelButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.m_CancelButton.FlatAppearance.BorderSize = 0;
            this.m_CancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_CancelButton.Location = new System.Drawing.Point(420, 3);
            this.m_CancelButton.Name = "m_CancelButton";
            this.m_CancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_CancelButton.TabIndex = 1;
            this.m_CancelButton.Text = "Cancel";
            this.m_CancelButton.UseVisualStyleBackColor = false;
            this.m_CancelButton.Click += new System.EventHandler(this.OnCancelClicked);
            // 
            // m_btClone
            // 
            this.m_btClone.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(215)))));
            this.m_btClone.FlatAppearance.BorderSize = 0;
            this.m_btClone.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_btClone.Location = new System.Drawing.Point(0, 3);
            this.m_btClone.Name = "m_btClone";
            this.m_btClone.Size = new System.Drawing.Size(75, 23);
            this.m_btClone.TabIndex = 1;
            this.m_btClone.Text = "Clone";
            this.m_btClone.UseVisualStyleBackColor = false;
            this.m_btClone.Click += new System.EventHandler(this.CloneRuleSet);
            // 
            // m_OKButton
            // 
            this.m_OKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_OKButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(95)))), ((int)(((byte)(158)))));
            this.m_OKButton.FlatAppearance.BorderSize = 0;
            this.m_OKButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_OKButton.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.m_OKButton.Location = new System.Drawing.Point(339, 3);
            this.m_OKButton.Name = "m_OKButton";
            this.m_OKButton.Size = new System.Drawing.Size(75, 23);
            this.m_OKButton.TabIndex = 0;
            this.m_OKButton.Text = "Read";
            this.m_OKButton.UseVisualStyleBackColor = false;
            this.m_OKButton.Click += new System.EventHandler(this.OnOKClicked);
            // 
            // AFPRuleSetView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(511, 480);
            this.Controls.Add(this.tableLayoutPanel1);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AFPRuleSetView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Automation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_GridCtrl)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.DataGridView m_GridCtrl;
        private System.Windows.Forms.Button m_NewButton;
        private System.Windows.Forms.Button m_CancelButton;
        private System.Windows.Forms.Button m_OKButton;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
        private System.Windows.Forms.Button m_btClone;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Label m_ruleSetLabel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label m_ErrorMessage;
    }
}
