/*
 * Lets the user choose between sharing all local changes and sharing only the checked tasks, and
 * writes the choice into the ShareToolOptions it is given. The constructor lays out the radio
 * buttons, the ChangedTasksTree and the buttons, then fills the tree from the options' current
 * model and earlier selection. On OK, sharing all clears the selection fields. Otherwise
 * ShareDependencies.Find asks the server what the checked tasks need, ConfirmLeftOut warns about
 * tasks that cannot go, and the ids and items are stored. Accept then flags the options, updates
 * the 2D and 3D windows and closes with OK. ShareSelectedTasksDialog uses the same
 * ShareDependencies helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;
using Cyvovo.Beldalio.Core.Server.UI.Tools;

namespace Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog
{
    /// <summary>
    /// Chooses what the share tool shares: everything, or the checked tasks. For a selection the
    /// server works out what the tasks depend on (their result features and net elements, less
    /// the tasks others hold) and the share tool's options get those items.
    /// </summary>
    public class SelectTasksToShareDialog : Form
    {
        /// <summary>
        /// Changed in place, and only on a successful OK; cancelling or staying open leaves the
        /// earlier values.
        /// </summary>
        private readonly ShareToolOptions m_Options;
        private readonly RadioButton m_ShareAllRadio;
        private readonly RadioButton m_ShareSelectedRadio;
        private readonly ChangedTasksTree m_Tree;

        public SelectTasksToShareDialog(ShareToolOptions options)
        {
            m_Options = options;

            Text = "Select tasks to share";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(420, 440);

            var choice = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Dock = DockStyle.Top, Height = 56, Padding = new Padding(6) };
            m_ShareAllRadio = new RadioButton { Text = "Share all local changes", AutoSize = true };
            m_ShareSelectedRadio = new RadioButton { Text = "Share the selected tasks", AutoSize = true };
            choice.Controls.Add(m_ShareAllRadio);
            choice.Controls.Add(m_ShareSelectedRadio);
            m_Tree = new ChangedTasksTree { Dock = DockStyle.Fill };
            // The tree can be used only while "selected" is chosen. The handler also runs for the
            // assignments at the end of the constructor, but only when a value actually changes.
            m_ShareSelectedRadio.CheckedChanged += (sender, e) => m_Tree.Enabled = m_ShareSelectedRadio.Checked;

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // OK has no DialogResult, so the form stays open until OkClicked sets one; every early
            // return in OkClicked leaves the dialog showing.
            var okButton = new Button { Text = "OK" };
            okButton.Click += OkClicked;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            // The Fill control is added before the docked panels, so it is laid out last and takes
            // the space left between the top and bottom panels.
            Controls.Add(m_Tree);
            Controls.Add(choice);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            // When everything is shared, an earlier selection is ignored and the tree starts with
            // nothing checked.
            HashSet<int> selected = options.ShareAll ? null : options.SelectedTaskTypeIDs;
            m_Tree.Fill(options.CurrentModel, selected);
            m_ShareAllRadio.Checked = options.ShareAll;
            m_ShareSelectedRadio.Checked = !options.ShareAll;
            // Needed because CheckedChanged only fires on a change. With ShareAll true, the
            // "selected" radio goes from false to false, its handler never runs, and without this
            // line the tree would stay enabled.
            m_Tree.Enabled = !options.ShareAll;
        }

        private void OkClicked(object sender, EventArgs e)
        {
            if (m_ShareAllRadio.Checked)
            {
                m_Options.ShareAll = true;
                // Clearing the ids and items makes the next opening start with nothing checked and
                // gives the share tool no item list.
                m_Options.SelectedTaskTypeIDs = null;
                m_Options.ItemsToShare = null;
                m_Options.TasksToShareCount = 0;
                Accept();
                return;
            }

            List<QuadriTaskType> tasks = m_Tree.CheckedTaskTypes();
            // With nothing checked, a message is shown and the dialog stays open; no server call
            // is made.
            if (tasks.Count == 0)
            {
                MessageBox.Show(this, "Check the tasks to share.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            ItemsToShare itemsToShare;
            try
            {
                // The wait cursor covers only the server lookup; the finally block restores the
                // default cursor even when the lookup throws.
                Cursor = Cursors.WaitCursor;
                itemsToShare = ShareDependencies.Find(m_Options.CurrentModel, tasks, m_Options.Operation);
            }
            catch (ServerAccessException ex)
            {
                // If the handler does not deal with the exception, the original exception is
                // rethrown. If it does, OkClicked returns with the dialog open and the options
                // unchanged.
                if (!ServerOperations.HandleServerAccessException(ex))
                {
                    throw;
                }
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            // False means the user declined, or nothing at all can be shared; either way the
            // dialog stays open.
            if (!ShareDependencies.ConfirmLeftOut(this, tasks, itemsToShare))
            {
                return;
            }

            m_Options.ShareAll = false;
            // The ids record every checked task, including those left out, while TasksToShareCount
            // counts only the tasks the server kept. For example, with three tasks checked and one
            // reserved elsewhere, the set holds 3 ids and the count is 2.
            m_Options.SelectedTaskTypeIDs = new HashSet<int>(tasks.Select(t => t.TaskTypeID));
            m_Options.ItemsToShare = itemsToShare;
            m_Options.TasksToShareCount = itemsToShare.TaskTypeIDs.Count;
            Accept();
        }

        private void Accept()
        {
            // The flag and the window update are set before DialogResult, because assigning
            // DialogResult closes the modal form.
            m_Options.SelectTasksToShareDialog_OkPressed = true;
            m_Options.UpdateWindow2DAnd3D();
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// What sharing some tasks involves, as the server works it out.
    /// </summary>
    internal static class ShareDependencies
    {
        /// <summary>
        /// The items to share for the tasks: the tasks without conflicts and the changed features
        /// and net elements they need.
        /// </summary>
        public static ItemsToShare Find(QuadriModel model, List<QuadriTaskType> tasks, Operation operation)
        {
            string modelName = Utilities.GetQuadriModelNameFromQuadriModel(model);
            ServerProperties worksetProperties = Utilities.getWorksetProperties(model);
            var conflictingTaskTypeIds = new Dictionary<int, HashSet<int>>();
            var unfinishedTaskTypes = new Dictionary<int, HashSet<int>>();
            // Without a caller's operation, a new Operation named "ShareDependencies" supplies the
            // id string for the server calls.
            string operationId = operation != null ? operation.ToString() : new Operation("ShareDependencies").ToString();

            // Fills both dictionaries through ref. getShareDependencies then receives them, so
            // this download must come first.
            ServerManagerFactory.Instance().downloadResultObjectsToTaskTypes(modelName, worksetProperties, ref conflictingTaskTypeIds, ref unfinishedTaskTypes, operationId);
            return ServerManagerFactory.Instance().getShareDependencies(modelName, model.TaskTree.TaskManagerPtr,
                tasks.Select(t => t.TaskTypeID).ToList(), conflictingTaskTypeIds, unfinishedTaskTypes);
        }

        /// <summary>
        /// Tells which tasks cannot be shared (reserved by others, say). False when nothing is
        /// left to share or the user does not want to go on without them.
        /// </summary>
        public static bool ConfirmLeftOut(IWin32Window owner, List<QuadriTaskType> tasks, ItemsToShare itemsToShare)
        {
            // Names of the given tasks that the server result leaves out, in selection order.
            List<string> leftOut = tasks.Where(t => !itemsToShare.TaskTypeIDs.Contains(t.TaskTypeID)).Select(t => t.Name).ToList();
            if (leftOut.Count == 0)
            {
                // Nothing left out, so no message is shown and the caller goes on.
                return true;
            }

            string names = string.Join(Environment.NewLine, leftOut);
            // Every task left out: an information box is shown and false is returned, with no
            // choice offered.
            if (itemsToShare.TaskTypeIDs.Count == 0)
            {
                MessageBox.Show(owner, "None of the tasks can be shared now; they are reserved by other users or unfinished:" + Environment.NewLine + names,
                    Resource1.ShareSelectedTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            // Some tasks left out: answering Yes returns true and the share goes on with the rest;
            // any other answer returns false.
            return MessageBox.Show(owner, "These tasks cannot be shared now; they are reserved by other users or unfinished:" + Environment.NewLine + names +
                Environment.NewLine + Environment.NewLine + "Share the other tasks?", Resource1.ShareSelectedTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }
}
