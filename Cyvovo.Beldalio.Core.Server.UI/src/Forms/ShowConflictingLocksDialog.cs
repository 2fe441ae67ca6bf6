/*
 * Read-only report of reservation conflicts. The caller constructs the dialog, calls Init with the
 * model and the locks that blocked a reservation, and shows it. Init turns each lock into one row
 * holding the user name, the lock id and the names of its task locks, looked up in a map built
 * from the model.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The reservations of other users that kept tasks from being reserved: one row per user's
    /// workset with the tasks it holds.
    /// </summary>
    public class ShowConflictingLocksDialog : Form
    {
        private readonly ListView m_List;

        public ShowConflictingLocksDialog()
        {
            Text = "Conflicting reservations";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(520, 300);

            var label = new Label { Text = "These tasks are reserved by other users and could not be reserved:", Dock = DockStyle.Top, Height = 28, Padding = new Padding(6, 8, 6, 0) };
            m_List = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            m_List.Columns.Add("User", 140);
            m_List.Columns.Add("Workset", 70);
            m_List.Columns.Add("Reserved tasks", 290);
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(okButton);
            Controls.Add(m_List);
            Controls.Add(label);
            Controls.Add(buttons);
            AcceptButton = okButton;
            // OK serves as both the accept and the cancel button, so Enter and Escape both close
            // with OK.
            CancelButton = okButton;
        }

        /// <summary>
        /// Task ids are shown by name when the model has the task, else by id.
        /// </summary>
        public void Init(QuadriModel model, List<LockWrapper> conflictingLocks)
        {
            // Without a model the map is empty, and every task appears by its numeric id.
            Dictionary<int, string> taskNames = model != null ? ServerUI.GetTaskDefinitionMap(model) : new Dictionary<int, string>();
            m_List.Items.Clear();
            foreach (LockWrapper conflictingLock in conflictingLocks)
            {
                // Only TASK_LOCK entries are listed, and a lock with none still gets a row with an
                // empty task column. Example: the map {7: Survey} with task locks 7 and 9 gives
                // "Survey, 9".
                IEnumerable<string> tasks = conflictingLock.FeatureTypes
                    .Where(f => f.LockType == LockTypeEnum.TASK_LOCK)
                    .Select(f => taskNames.ContainsKey(f.Id) ? taskNames[f.Id] : f.Id.ToString());
                var item = new ListViewItem(conflictingLock.UserName);
                // The Workset column shows the lock id.
                item.SubItems.Add(conflictingLock.LockId.ToString());
                item.SubItems.Add(string.Join(", ", tasks));
                m_List.Items.Add(item);
            }
        }
    }
}
