/*
 * Shows a dialog for editing a merge-from-file rule, split into five pages: general, feature type,
 * file format, condition and action. Each page gets a button, and clicking a button switches to
 * the page at that button's index in TaskSettingPages. Choosing a feature type passes the new id
 * to the condition and action pages. Saving first checks that all five pages are valid, then
 * writes each page's data back and closes the dialog with OK.
 */
using System;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.AFP
{
	internal class AFPMergeFromFileEditor : TaskSettingDialogBase
	{
        private QuadriModel m_Model;
		private AFPMergeFromFileRule m_Rule;
		private AFPGeneralPage m_GeneralPage;
		private AFPFeatureTypePage m_FeatureTypePage;
		private AFPMergeFromFileFormatPage m_FileFormatPage;
		private AFPMergeFromFileConditionPage m_ConditionPage;
		private AFPMergeFromFileActionPage m_ActionPage;

		public AFPMergeFromFileEditor(QuadriModel model, AFPMergeFromFileRule rule)
		{
			m_Model = model;
			m_Rule = rule;
			Text = Properties.Resources.AFPUI_MergeFileEditorTitle;
			m_buttonSavetoTask.Text = Properties.Resources.AFPUI_SaveButtonText;
			// A read-only rule keeps the dialog usable for viewing, but its save button stays
			// disabled.
			m_buttonSavetoTask.Enabled = !rule.IsReadOnly;
			
			//create page button
			TaskSettingButton b0 = new TaskSettingButton(Properties.Resources.AFPUI_RuleName);
			b0.Visible = true;

			m_GeneralPage = new AFPGeneralPage(m_Rule);
			m_GeneralPage.Dock = System.Windows.Forms.DockStyle.Fill;
			//hook up an event to switch page
			b0.Click += new EventHandler(RuleNameButton_Click);
			//add the page button
			TaskSettingButtons.Add(b0);
			// Pages are indexed in the order they are added, so the general page is index 0, which
			// the constructor and RuleNameButton_Click switch to.
			TaskSettingPages.Add(CreatePage(b0, Properties.Resources.AFPUI_RuleName, m_GeneralPage));

			TaskSettingButton b1 = new TaskSettingButton(Properties.Resources.AFPUI_FeatureType);
			b1.Visible = true;
			b1.Click += new EventHandler(FeatureTypeButton_Click);
			// The page starts from the rule's current feature type id.
			m_FeatureTypePage = new AFPFeatureTypePage(m_Model, m_Rule, m_Rule.FeatureTypeId, false, false);
			m_FeatureTypePage.Dock = System.Windows.Forms.DockStyle.Fill;
			TaskSettingButtons.Add(b1);
			TaskSettingPages.Add(CreatePage(b1, Properties.Resources.AFPUI_FeatureType, m_FeatureTypePage));

			TaskSettingButton b2 = new TaskSettingButton(Properties.Resources.AFPUI_FileFormat);
			b2.Visible = true;
			b2.Click += new EventHandler(FileFormatButton_Click);			
			// This page is given the rule's Format object, not the rule itself.
			m_FileFormatPage = new AFPMergeFromFileFormatPage(m_Rule.Format);
			m_FileFormatPage.Dock = System.Windows.Forms.DockStyle.Fill;
			TaskSettingButtons.Add(b2);
			TaskSettingPages.Add(CreatePage(b2, Properties.Resources.AFPUI_FileFormat, m_FileFormatPage));

			TaskSettingButton b3 = new TaskSettingButton(Properties.Resources.AFPUI_Condition);
			b3.Visible = true;
			b3.Click += new EventHandler(ConditionButton_Click);			
			m_ConditionPage = new AFPMergeFromFileConditionPage(m_Model, m_Rule);
			m_ConditionPage.Dock = System.Windows.Forms.DockStyle.Fill;
			TaskSettingButtons.Add(b3);
			TaskSettingPages.Add(CreatePage(b3, Properties.Resources.AFPUI_Condition, m_ConditionPage));

			TaskSettingButton b4 = new TaskSettingButton(Properties.Resources.AFPUI_Action);
			b4.Visible = true;
			b4.Click += new EventHandler(ActionButton_Click);			
			m_ActionPage = new AFPMergeFromFileActionPage(m_Model, m_Rule);
			m_ActionPage.Dock = System.Windows.Forms.DockStyle.Fill;
			TaskSettingButtons.Add(b4);
			TaskSettingPages.Add(CreatePage(b4, Properties.Resources.AFPUI_Action, m_ActionPage));

			// Forwarding the chosen id keeps the condition and action pages in step with the
			// feature type page before anything is saved.
			m_FeatureTypePage.OnSelectedFeatureType += featureTypeId =>
			{
				m_ConditionPage.UpdateFeatureType(featureTypeId);
				m_ActionPage.UpdateFeatureType(featureTypeId);
			};

			// Switch to general page
			SwitchToPage(0);
		}

		/// <summary>
		/// Index 4 matches the action page only because it was added fifth. If the pages are
		/// reordered, these indices must change too.
		/// </summary>
		private void ActionButton_Click(object sender, EventArgs e)
		{
			//show Action page
			SwitchToPage(4);
		}

		private void ConditionButton_Click(object sender, EventArgs e)
		{
			//show condition page
			SwitchToPage(3);
		}

		private void FileFormatButton_Click(object sender, EventArgs e)
		{
			//show file format page
			SwitchToPage(2);
		}

		private void FeatureTypeButton_Click(object sender, EventArgs e)
		{
			//show feature type page
			SwitchToPage(1);
		}

		private void RuleNameButton_Click(object sender, EventArgs e)
		{
			//show general page
			SwitchToPage(0);
		}


		/// <summary>
		/// Every page must pass IsValid before any UpdateData call runs. On the first failure the
		/// method returns and the dialog stays open.
		/// </summary>
		public override void SavetoTask()
		{
			if (!m_GeneralPage.IsValid())
				return;

			if (!m_FeatureTypePage.IsValid())
				return;

			if (!m_FileFormatPage.IsValid())
				return;

			if (!m_ConditionPage.IsValid())
				return;

			if (!m_ActionPage.IsValid())
				return;

			m_GeneralPage.UpdateData();
			m_FeatureTypePage.UpdateData();
			m_FileFormatPage.UpdateData();
			m_ConditionPage.UpdateData();
			m_ActionPage.UpdateData();

			// Setting DialogResult to OK tells the caller that the pages have been written back to
			// the rule.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
	}
}
