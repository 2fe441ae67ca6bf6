/*
 * Builds the share prompt in code on every Show call, owned by ApplicationBase.Instance.MainForm,
 * and keeps the trimmed text in Description only when the dialog ends with OK. A null ItemsToShare
 * selects the whole-workset wording instead of the counts. Because the box is filled from
 * Description, a second Show on the same instance opens with the last accepted text.
 */
using System.Drawing;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Asks for the description of a change set before a share: a dialog naming what is shared
    /// (the whole workset, or the counts of selected tasks, features and net elements) with a
    /// description box. Show is true when the user pressed Share with a description given.
    /// </summary>
    public class ChangeSetDialogController
    {
        private readonly QuadriModel m_Model;
        /// <summary>
        /// Null means the whole workset is shared; otherwise its three ID collections supply the
        /// counts shown.
        /// </summary>
        private readonly ItemsToShare m_ItemsToShare;

        public ChangeSetDialogController(QuadriModel model, ItemsToShare itemsToShare)
        {
            m_Model = model;
            m_ItemsToShare = itemsToShare;
            // Starts empty, so the first Show opens with an empty box and Share disabled.
            Description = string.Empty;
        }

        public string Description { get; private set; }

        public bool Show()
        {
            using (var form = new Form())
            {
                form.Text = "Share - " + m_Model.Name;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.Font = SystemFonts.MessageBoxFont;
                form.ClientSize = new Size(420, 230);

                // Example: 2 task IDs, 5 feature IDs and 0 net element IDs give "Shared: 2
                // task(s), 5 feature(s) and 0 net element(s).".
                string what = m_ItemsToShare == null
                    ? "All local changes of the workset are shared."
                    : string.Format("Shared: {0} task(s), {1} feature(s) and {2} net element(s).",
                        m_ItemsToShare.TaskTypeIDs.Count, m_ItemsToShare.FeatureIDs.Count, m_ItemsToShare.NetElementIDs.Count);
                var whatLabel = new Label { Text = what, Location = new Point(12, 12), Size = new Size(396, 20) };
                var descriptionLabel = new Label { Text = "Description of the changes:", Location = new Point(12, 40), AutoSize = true };
                var descriptionBox = new TextBox { Location = new Point(12, 60), Size = new Size(396, 120), Multiline = true, ScrollBars = ScrollBars.Vertical, Text = Description };
                // Share starts disabled; only the TextChanged handler below turns it on.
                var shareButton = new Button { Text = "Share", DialogResult = DialogResult.OK, Location = new Point(252, 192), Size = new Size(75, 25), Enabled = false };
                var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 192), Size = new Size(75, 25) };
                // Trimmed before measuring, so a box holding only spaces such as "   " keeps Share
                // disabled.
                descriptionBox.TextChanged += (sender, e) => shareButton.Enabled = descriptionBox.Text.Trim().Length > 0;
                form.Controls.AddRange(new Control[] { whatLabel, descriptionLabel, descriptionBox, shareButton, cancelButton });
                form.CancelButton = cancelButton;

                // Cancel, Escape and closing the window all end in a result other than OK, which
                // returns false and leaves Description unchanged.
                if (form.ShowDialog(ApplicationBase.Instance.MainForm) != DialogResult.OK)
                {
                    return false;
                }

                // Stored trimmed, so leading and trailing blanks never reach the change set.
                Description = descriptionBox.Text.Trim();
                return true;
            }
        }
    }
}
