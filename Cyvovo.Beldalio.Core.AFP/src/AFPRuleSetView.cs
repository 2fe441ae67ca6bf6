/*
 * Lists rule-set files by short name in a one-column grid and lets the user add, clone and pick
 * one, working either on graph rule sets or on plain rule sets as the constructor flag decides.
 * New and Clone add rows whose Tag is null, and Grid2Data later commits each such row by writing
 * its file and tagging it. Clone copies the file at once and records the row index and name in
 * m_nRowClone and m_sRuleCloneName, so Grid2Data can move that copy to the edited name instead of
 * creating a new file. Read commits pending rows, closes with OK and queues the graph rule editor
 * on the main form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using Cyvovo.Core.Application;
using Cyvovo.Core.Configuration;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Tools;

namespace Cyvovo.Beldalio.Core.AFP
{
    public partial class AFPRuleSetView : Form, IContextHelp
    {
        /// <summary>
        /// Chooses the file family for every list, path and create call; set only in the
        /// constructor.
        /// </summary>
        private bool m_isGRule = false;
        AFPRuleSetToolOptions m_options;
        public AFPRuleSetView(AFPRuleSetToolOptions options, bool isGRule = false)
        {
            m_options = options;
            m_isGRule = isGRule;
            // InitializeComponent must run first because ShowData fills m_GridCtrl and reads
            // NameColumn.
            InitializeComponent();
            ShowData();
        }
        public string ContextHelpID => GetType().FullName;

        public void ShowData()
        {
            // Clearing first lets a repeated call replace the rows rather than append to them.
            m_GridCtrl.Rows.Clear();
            var list = m_isGRule ? AFPFileGraphRuleSet.ListUserFile() : AFPRuleSet.ListFile();

            // With no files the grid stays empty and the label keeps its designer text, with no
            // count.
            if (list == null || list.Count == 0)
                return;
            var clist = m_isGRule ? list.Select(x => AFPFileGraphRuleSet.GetShortName(x)).ToList() : list.Select(x => AFPRuleSet.GetShortName(x)).ToList();
            clist.Sort();

            foreach (var rule in clist)
            {
                DataGridViewRowEx row = new DataGridViewRowEx();
                row.CreateCells(m_GridCtrl);
                row.Cells[NameColumn.Index].Value = rule;
                row.Cells[NameColumn.Index].ReadOnly = true;
                // A non-null Tag marks the row as an existing file, so Grid2Data skips it; the
                // read-only cell keeps it from being renamed here.
                row.Tag = rule;
                m_GridCtrl.Rows.Add(row);
            }
            // With three files the resource format receives "(3)".
            m_ruleSetLabel.Text = string.Format(Properties.Resources.AvailableRuleSet, $"({clist.Count})");

        }

        private void OnNewClicked(object sender, EventArgs e)
        {
            DataGridViewRowEx row = new DataGridViewRowEx();
            row.CreateCells(m_GridCtrl);
            // The new row has a null Tag and an editable cell; it becomes a file only when
            // Grid2Data commits it.
            m_GridCtrl.Rows.Add(row);
            // RowCount also counts rows not yet committed.
            m_ruleSetLabel.Text = string.Format(Properties.Resources.AvailableRuleSet, $"({m_GridCtrl.RowCount})");

        }

        private void OnOKClicked(object sender, EventArgs e)
        {
            // Zero or several selected rows show a message and keep the dialog open.
            if (m_GridCtrl.SelectedRows?.Count != 1)
            {
                Cyvovo.Core.UI.VnMessageBox.Show(Properties.Resources.AFPUI_SelectRuleSet);
                return;
            }
            // A failing commit keeps the dialog open, sometimes with a reason shown in
            // m_ErrorMessage.
            if (Grid2Data())
            {
                DialogResult = DialogResult.OK;
                Close();
                // BeginInvoke on the main form opens the editor after this dialog has closed and
                // the handler has returned. The editor is owned by the main form, not by this
                // closing dialog. It may run before ShowDialog returns to the caller that keeps
                // the chosen set, so a graph rule set is given to the options here.
                string file = GetSelectedFile();
                ApplicationBase.Instance.MainForm.BeginInvoke(new Action(() => {
                    if (m_isGRule)
                        m_options.SelectedFile = AFPFileGraphRuleSet.GetShortName(file);
                    AFPGraphRuleView view = new AFPGraphRuleView(m_options, false);
                    view.Show(ApplicationBase.Instance.MainForm);
                }));           
            }          
        }

        private void OnCancelClicked(object sender, EventArgs e)
        {
            // Files already written by Clone or by a commit on end of edit stay on disk.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void OnDoubleClickGrid(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (Grid2Data())
            {
                DialogResult = DialogResult.OK;
                Close();
            }

        }


        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

        private void OnClosing(object sender, FormClosingEventArgs e)
        {

        }
        /// <summary>
        /// Returns true when the name holds a character from GetInvalidFileNameChars and no file
        /// exists at that path; the one-argument Path.Combine yields the name itself. Callers
        /// reject the name on true, so "a?b" is refused.
        /// </summary>
        private static bool IsValidFileName(string fileName)
        {
            return fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 && !File.Exists(Path.Combine(fileName));
        }
        /// <summary>
        /// Walks every row but acts only on rows with a null Tag. Returns false at the first
        /// failing row, leaving later rows uncommitted; returns true when none remain.
        /// </summary>
        private bool Grid2Data()
        {
            foreach (DataGridViewRow row in m_GridCtrl.Rows)
            {
                if (row.Tag == null)
                {
                    var name = row.Cells[NameColumn.Index].Value?.ToString();
                    if (string.IsNullOrEmpty(name))
                    {
                        // An empty name fails without setting any message.
                        return false;
                    }
                    else
                    {
                        // A new graph rule set goes to the user folder that ShowData lists.
                        var fileName = m_isGRule ? Path.Combine(AFPRuleSet.GetUserPath(), name + AFPFileGraphRuleSet.FileExt) : AFPRuleSet.GetFullFileName(name);
                        // The pending clone row is exempt while it still has its generated name,
                        // since Clone already copied that file: after cloning "Base", an unchanged
                        // "Base Clone" passes here.
                        if (File.Exists(fileName) && !(row.Index == m_nRowClone && name == m_sRuleCloneName))
                        {
                            m_ErrorMessage.Text = Properties.Resources.AFPRuleSetFileExists;
                            return false;
                        }
                        if (IsValidFileName(name))
                        {
                            m_ErrorMessage.Text = Properties.Resources.AFPRuleSetFileNameIsInvalid;
                            return false;
                        }
                        // The copied file is moved to the path for the edited name, then the clone
                        // record is reset.
                        if (row.Index == m_nRowClone)
                        {
                            var oldFileName = m_isGRule ? AFPFileGraphRuleSet.GetFullFileName(m_sRuleCloneName) : AFPRuleSet.GetFullFileName(m_sRuleCloneName);
                            if (!File.Exists(oldFileName))
                            {
                                // Fails without a message if the copied file is no longer there.
                                return false;
                            }
                            if (oldFileName.CompareTo(name) != 0)
                            {
                                try
                                {
                                    File.Move(oldFileName, fileName);
                                }
                                catch (Exception ex )
                                {
                                    var str = ex.Message;
                                }
                            }
                            // -1 matches no row index, so later rows are handled as new ones.
                            m_nRowClone = -1;
                            m_sRuleCloneName = "";
                        }
                        else if (m_isGRule)
                        {
                            AFPFileGraphRuleSet.MakeEmptyRuleSet(fileName);
                        }
                        else
                        {
                            AFPRuleSet ruleSet = new AFPRuleSet(fileName);
                            ruleSet.Save();
                        }

                        // Tagging and locking the row makes later Grid2Data calls skip it.
                        row.Tag = name;
                        row.ReadOnly = true;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the full path for the selected row's name, or null when not exactly one row is
        /// selected or its cell is empty.
        /// </summary>
        public string GetSelectedFile()
        {
            if (m_GridCtrl.SelectedRows?.Count != 1)
            {
                return null;
            }
            var ruleName = m_GridCtrl.SelectedRows[0].Cells[NameColumn.Index].Value?.ToString();
            if (string.IsNullOrEmpty(ruleName))
                return null;
            if (!m_isGRule)
            {
                return AFPRuleSet.GetFullFileName(ruleName);
            }
            else
            {
                return AFPFileGraphRuleSet.GetFullFileName(ruleName);
            }
        }

        private void OnBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Clears the previous error as soon as a new edit starts.
            m_ErrorMessage.Text = "";
        }

        private void OnEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // The result is ignored; a failing row keeps a null Tag and is tried again on the next
            // end of edit or on Read.
            Grid2Data();
        }
        /// <summary>
        /// Index of the row holding the pending clone, or -1 for none; a second Clone replaces both
        /// this and the name below.
        /// </summary>
        private int m_nRowClone = -1;
        private string m_sRuleCloneName = "";
        private void CloneRuleSet(object sender, EventArgs e)
        {
            if (m_GridCtrl.SelectedRows?.Count != 1)
            {
                Cyvovo.Core.UI.VnMessageBox.Show(Properties.Resources.AFPUI_SelectRuleSet);           
                return;
            }
            var ruleName = m_GridCtrl.SelectedRows[0].Cells[NameColumn.Index].Value?.ToString();
            if (string.IsNullOrEmpty(ruleName))
            {               
                return;
            }
            // Cloning "Base" gives "Base Clone".
            var name = ruleName + " Clone";
            var oldFileName = m_isGRule ? AFPFileGraphRuleSet.GetFullFileName(ruleName) : AFPRuleSet.GetFullFileName(ruleName);
            var fileName = m_isGRule ? AFPFileGraphRuleSet.GetFullFileName(name) : AFPRuleSet.GetFullFileName(name);
            if (File.Exists(fileName))
            {
                m_ErrorMessage.Text = Properties.Resources.AFPRuleSetFileExists + " : " + name;
                return ;
            }
            if (IsValidFileName(name))
            {
                m_ErrorMessage.Text = Properties.Resources.AFPRuleSetFileNameIsInvalid;
                return;
            }
            // The copy is written now, before any commit; the new row keeps a null Tag so
            // Grid2Data treats it as the clone row.
            File.Copy(oldFileName, fileName);
            if (File.Exists(fileName))
            {
                DataGridViewRowEx row = new DataGridViewRowEx();
                row.CreateCells(m_GridCtrl);
                row.Cells[NameColumn.Index].Value = name;

                // Left editable so the user can rename the copy before it is committed.
                row.Cells[NameColumn.Index].ReadOnly = false;
                m_sRuleCloneName = name;
                // Rows.Add returns the new row's index, which Grid2Data matches against row.Index.
                m_nRowClone = m_GridCtrl.Rows.Add(row);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Keeps the single column 3 pixels narrower than the grid on every resize, replacing
            // the designer's width of 700.
            NameColumn.Width = m_GridCtrl.Width - 3;
            base.OnSizeChanged(e);
        }
    }
}
