/*
 * Modal prompt that lists task names. The list is filled once from the constructor argument and
 * never refreshed, so checking the attachments again after Retry is up to the caller.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Lists the tasks whose attachments are open in other programs. Retry checks again after the
    /// user has closed them; Cancel stops the operation.
    /// </summary>
    public class ShowTasksWithOpenAttachmentsForm : Form
    {
        public ShowTasksWithOpenAttachmentsForm(List<QuadriTaskDefinition> tasksWithOpenAttachments)
        {
            Text = "Open attachments";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(400, 260);

            var label = new Label
            {
                Text = "These tasks have attachments that are open in another program. Close them and press Retry.",
                Location = new Point(12, 12),
                Size = new Size(376, 32)
            };
            // With IntegralHeight off, the list keeps the given size instead of shrinking to whole
            // rows.
            var list = new ListBox { Location = new Point(12, 50), Size = new Size(376, 160), IntegralHeight = false };
            foreach (QuadriTaskDefinition task in tasksWithOpenAttachments)
            {
                list.Items.Add(task.Name);
            }
            var retryButton = new Button { Text = "Retry", DialogResult = DialogResult.Retry, Location = new Point(232, 224), Size = new Size(75, 25) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 224), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { label, list, retryButton, cancelButton });
            // Enter gives Retry, and Escape or the close box gives Cancel.
            AcceptButton = retryButton;
            CancelButton = cancelButton;
        }
    }
}
