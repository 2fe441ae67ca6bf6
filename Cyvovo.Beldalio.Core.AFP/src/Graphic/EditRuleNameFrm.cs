/*
 * Modal dialog that asks for a name, either for a new rule in an AFPGraphRuleSet or for a new rule
 * set. The constructor picks the label and the default text for the chosen mode. The OK handler
 * validates the trimmed text and closes the dialog with DialogResult.OK only when the name is
 * non-empty and not already taken. Callers then read the accepted name from RuleName.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
	public class EditRuleNameFrm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Consulted only in rule-naming mode, both for the default name and for the duplicate
		/// check.
		/// </summary>
		private AFPGraphRuleSet m_rules;
        /// <summary>
        /// Chooses which uniqueness check m_Ok_Click applies and which default text the constructor
        /// shows.
        /// </summary>
        private bool m_createNewRuleSetMode;
        private System.Windows.Forms.Label m_label;
		private System.Windows.Forms.TextBox m_txtName;
		private System.Windows.Forms.Button m_Ok;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        public EditRuleNameFrm(AFPGraphRuleSet rules, bool createNewRuleSetMode)
        {
            this.m_rules = rules;
            this.m_createNewRuleSetMode = createNewRuleSetMode;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            if (createNewRuleSetMode)
            {
                m_label.Text = Resources.NewRuleSetName;
                m_txtName.Text = Resources.NewRuleSetName_DefName;
            }
            else
            {
                m_txtName.Text = AFPGraphRuleView.UniqueName(Resources.GAFP_DefRuleName, m_rules);
            }            
		}

		/// <summary>
		/// Opens the dialog in rule-naming mode.
		/// </summary>
		public EditRuleNameFrm(AFPGraphRuleSet rules):this(rules, false)
		{
		}

        /// <summary>
        /// Also runs on Enter, because m_Ok is the form's AcceptButton; a rejected name leaves the
        /// dialog open with the text selected.
        /// </summary>
        private void m_Ok_Click(object sender, System.EventArgs e)
		{
			
            // Trimming means "  Rule 1 " is checked as "Rule 1", the same value RuleName returns.
            string name = m_txtName.Text.Trim();
            if (m_createNewRuleSetMode)
            {
                // Rule-set names are checked through AFPFileGraphRuleSet, not against m_rules.
                if (string.IsNullOrEmpty(name) || AFPFileGraphRuleSet.IsCustomNameExist(name))
                {
                    m_txtName.Focus();
                    m_txtName.SelectAll();
                }
                else
                    DialogResult = DialogResult.OK;
            }
            else
            {
                // A new rule name must not match the name of a rule already in m_rules.
                if (string.IsNullOrEmpty(name) || m_rules.Rules.Any(r => r.Name == name))
                {
                    // Reached on an exact, case-sensitive match: if a rule named "Rule 1" exists,
                    // "Rule 1" lands here while "rule 1" is accepted.
                    m_txtName.Focus();
                    m_txtName.SelectAll();
                }
                else
                    DialogResult = DialogResult.OK;
            }
		}
		public string RuleName
		{
			get
			{
				// Trimmed the same way as the text validated in m_Ok_Click.
				return m_txtName.Text.Trim();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditRuleNameFrm));
            this.m_label = new System.Windows.Forms.Label();
            this.m_txtName = new System.Windows.Forms.TextBox();
            this.m_Ok = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Name = "m_label";
            // 
            // m_txtName
            // 
            resources.ApplyResources(this.m_txtName, "m_txtName");
            this.m_txtName.Name = "m_txtName";
            // 
            // m_Ok
            // 
            this.m_Ok.BackColor = System.Drawing.SystemColors.Highlight;
            this.m_Ok.FlatAppearance.BorderSize = 0;
            resources.ApplyResources(this.m_Ok, "m_Ok");
            this.m_Ok.ForeColor = System.Drawing.Color.White;
            this.m_Ok.Name = "m_Ok";
            this.m_Ok.UseVisualStyleBackColor = false;
            this.m_Ok.Click += new System.EventHandler(this.m_Ok_Click);
            // 
            // EditRuleNameFrm
            // 
            this.AcceptButton = this.m_Ok;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.m_Ok);
            this.Controls.Add(this.m_txtName);
            this.Controls.Add(this.m_label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditRuleNameFrm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
