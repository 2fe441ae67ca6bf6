/*
 * Shows a fixed selection of tasks, takes a description, and shares them. When the form first
 * appears, ShareDependencies.Find asks the server what sharing them involves; the result marks the
 * tasks that will not be shared and supplies the counts shown. The Share button stays disabled
 * until that lookup has succeeded with at least one task and a non-blank description is typed.
 * Clicking it confirms any left-out tasks again and runs Share.Run with the release choice, the
 * items found and the trimmed description. It then refreshes the model's locally-changed flag and
 * closes with OK on success or Abort otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using QuadriBIMClientAPI.Model;

namespace Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog
{
    /// <summary>
    /// Shares the selected tasks: lists them with what the share will send, takes the
    /// description, and runs the share (releasing the reservations if asked).
    /// </summary>
    public class ShareSelectedTasksDialog : Form
    {
        /// <summary>
        /// One logger shared by all instances, named after this class.
        /// </summary>
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly QuadriModel m_Model;
        private readonly List<QuadriTaskType> m_Selection;
        private readonly Operation m_Operation;
        private readonly ListView m_List;
        private readonly Label m_SummaryLabel;
        private readonly TextBox m_DescriptionBox;
        private readonly CheckBox m_ReleaseCheck;
        private readonly Button m_ShareButton;
        /// <summary>
        /// Null until OnShown's lookup succeeds. UpdateShareButton checks for null, so Share cannot
        /// be pressed before then.
        /// </summary>
        private ItemsToShare m_ItemsToShare;

        public ShareSelectedTasksDialog(QuadriModel model, List<QuadriTaskType> selection, bool releaseReservations, Operation operation)
        {
            m_Model = model;
            m_Selection = selection;
            m_Operation = operation;

            Text = Resource1.ShareSelectedTitle;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(480, 420);

            m_List = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            m_List.Columns.Add("Task", 280);
            m_List.Columns.Add("Shared", 160);

            var bottom = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 170, ColumnCount = 1, Padding = new Padding(6) };
            m_SummaryLabel = new Label { AutoSize = true };
            var descriptionLabel = new Label { Text = "Description of the changes:", AutoSize = true };
            m_DescriptionBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Height = 60 };
            m_ReleaseCheck = new CheckBox { Text = "Release the reservations after sharing", AutoSize = true, Checked = releaseReservations };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, Height = 32 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Starts disabled; UpdateShareButton is the only place that enables it.
            m_ShareButton = new Button { Text = "Share", Enabled = false };
            m_ShareButton.Click += ShareClicked;
            // Every edit re-runs the enable test, so clearing the text disables Share again.
            m_DescriptionBox.TextChanged += (sender, e) => UpdateShareButton();
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(m_ShareButton);
            bottom.Controls.Add(m_SummaryLabel);
            bottom.Controls.Add(descriptionLabel);
            bottom.Controls.Add(m_DescriptionBox);
            bottom.Controls.Add(m_ReleaseCheck);
            bottom.Controls.Add(buttons);

            Controls.Add(m_List);
            Controls.Add(bottom);
            CancelButton = cancelButton;

            foreach (QuadriTaskType task in selection)
            {
                var item = new ListViewItem(task.Name) { Tag = task };
                // The initial column comes from each task's local change state. OnShown overwrites
                // it for tasks the server leaves out.
                item.SubItems.Add(Utilities.TaskTypeHasChanges(task) ? "Has changes" : "No changes");
                m_List.Items.Add(item);
            }
        }

        /// <summary>
        /// Runs after the form is first displayed, so the server lookup happens with the dialog
        /// visible under a wait cursor.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            try
            {
                Cursor = Cursors.WaitCursor;
                m_ItemsToShare = ShareDependencies.Find(m_Model, m_Selection, m_Operation);
            }
            catch (ServerAccessException ex)
            {
                m_Log.Error("Could not find what the selected tasks depend on", ex);
                if (!ServerOperations.HandleServerAccessException(ex))
                {
                    throw;
                }
                // A handled lookup failure closes the dialog with Abort, because there is nothing
                // to share without m_ItemsToShare.
                DialogResult = DialogResult.Abort;
                return;
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            foreach (ListViewItem item in m_List.Items)
            {
                // The constructor set every item's Tag to its QuadriTaskType, so this cast matches
                // every item in the list.
                var task = (QuadriTaskType)item.Tag;
                if (!m_ItemsToShare.TaskTypeIDs.Contains(task.TaskTypeID))
                {
                    // SubItems[1] is the "Shared" column filled in the constructor.
                    item.SubItems[1].Text = "Not shared (reserved or unfinished)";
                }
            }
            m_SummaryLabel.Text = string.Format("{0} task(s), {1} feature(s) and {2} net element(s) will be shared.",
                m_ItemsToShare.TaskTypeIDs.Count, m_ItemsToShare.FeatureIDs.Count, m_ItemsToShare.NetElementIDs.Count);
            UpdateShareButton();
        }

        private void UpdateShareButton()
        {
            // Trim makes a whitespace-only description count as empty. A lookup that kept no task
            // keeps the button disabled whatever is typed.
            m_ShareButton.Enabled = m_ItemsToShare != null && m_ItemsToShare.TaskTypeIDs.Count > 0 && m_DescriptionBox.Text.Trim().Length > 0;
        }

        private void ShareClicked(object sender, EventArgs e)
        {
            // Shows the reserved-or-unfinished list again with a Yes/No choice when only some
            // tasks are kept; No keeps the dialog open.
            if (!ShareDependencies.ConfirmLeftOut(this, m_Selection, m_ItemsToShare))
            {
                return;
            }

            bool shared = false;
            try
            {
                shared = Share.Run(m_Model, m_ReleaseCheck.Checked, false, m_ItemsToShare, m_Operation, m_DescriptionBox.Text.Trim());
                // Runs only when Share.Run returns without throwing; a handled exception skips it.
                ServerUI.RefreshLocallyChangedFlag(m_Model);
            }
            catch (ServerAccessException ex)
            {
                m_Log.Error("Exception while sharing the selected tasks", ex);
                if (!ServerOperations.HandleServerAccessException(ex))
                {
                    throw;
                }
            }

            m_Log.InfoFormat("Share of {0} selected task(s) returned {1}", m_Selection.Count, shared);
            // After a handled exception, shared is still false, so the result is logged as false
            // and the dialog closes with Abort.
            DialogResult = shared ? DialogResult.OK : DialogResult.Abort;
        }
    }
}
