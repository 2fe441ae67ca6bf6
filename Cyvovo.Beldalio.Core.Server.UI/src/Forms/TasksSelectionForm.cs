/*
 * Lists each task type of a model that Utilities.TaskTypeHasChanges reports, one row per task type
 * with a word for its kind of change. InitializeSelection stores the given selection in
 * TaskSelection, then clears and refills the list, so calling it again replaces the rows. The
 * single button closes the form with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Lists the task types of a model that have local changes to share (added, changed or
    /// deleted task types, and task types whose results were edited). The selection it is given
    /// is kept with the form and handed back unchanged.
    /// </summary>
    public class TasksSelectionForm : Form
    {
        private readonly ListView m_List;

        public TasksSelectionForm()
        {
            Text = "Local changes";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(480, 340);

            m_List = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            m_List.Columns.Add("Task", 260);
            m_List.Columns.Add("Change", 180);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var closeButton = new Button { Text = "Close", DialogResult = DialogResult.OK };
            buttons.Controls.Add(closeButton);
            Controls.Add(m_List);
            Controls.Add(buttons);
            AcceptButton = closeButton;
            // Escape also returns OK, because the one button carries that result.
            CancelButton = closeButton;
        }

        public QuadriSelection TaskSelection { get; private set; }

        public void InitializeSelection(QuadriModel model, QuadriSelection selection)
        {
            // Stored before the null check, so TaskSelection is set even when there is no model to
            // list.
            TaskSelection = selection;
            m_List.Items.Clear();
            if (model == null)
            {
                return;
            }

            Text = "Local changes - " + model.Name;
            foreach (QuadriTaskType taskType in model.TaskTree.TaskIndex.All)
            {
                if (!Utilities.TaskTypeHasChanges(taskType))
                {
                    continue;
                }

                // The first set flag wins: a task type both new and deleted shows as Added. With
                // none of the three set, the row reads Results edited.
                string change = taskType.IsNew ? "Added" : taskType.IsDeleted ? "Deleted" : taskType.IsUpdated ? "Changed" : "Results edited";
                // Tag holds the task type itself, so a row leads back to it.
                var item = new ListViewItem(taskType.Name) { Tag = taskType };
                item.SubItems.Add(change);
                m_List.Items.Add(item);
            }
        }
    }
}
