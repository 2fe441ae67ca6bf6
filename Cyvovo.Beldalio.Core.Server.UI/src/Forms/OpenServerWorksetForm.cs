/*
 * Lists the given workset files with name, last-write time and folder, and exposes the single
 * chosen path. Setting Filenames rebuilds the rows from the file system at that moment. Open stays
 * disabled until exactly one row is selected, and a double-click on a row closes the dialog with
 * OK; read SelectedFile after ShowDialog returns OK.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Lets the user pick one of the downloaded worksets to open.
    /// </summary>
    public class OpenServerWorksetForm : Form
    {
        private readonly ListView m_List;
        private readonly Button m_OkButton;
        /// <summary>
        /// Never null: the setter replaces null with an empty list.
        /// </summary>
        private List<string> m_Filenames = new List<string>();

        public OpenServerWorksetForm()
        {
            Text = "Open Workset";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(600, 340);

            m_List = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Dock = DockStyle.Fill };
            m_List.Columns.Add("Workset", 180);
            m_List.Columns.Add("Last modified", 140);
            m_List.Columns.Add("Folder", 260);
            // MultiSelect is off, so the count is 0 or 1 and Open is enabled only while a row is
            // selected.
            m_List.SelectedIndexChanged += (sender, e) => m_OkButton.Enabled = m_List.SelectedItems.Count == 1;
            m_List.DoubleClick += (sender, e) =>
            {
                if (m_List.SelectedItems.Count == 1)
                {
                    // Setting DialogResult on a modal form closes it, the same as pressing Open.
                    DialogResult = DialogResult.OK;
                }
            };

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            m_OkButton = new Button { Text = "Open", DialogResult = DialogResult.OK, Enabled = false };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(m_OkButton);
            Controls.Add(m_List);
            Controls.Add(buttons);
            AcceptButton = m_OkButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The workset files to choose from.
        /// </summary>
        public List<string> Filenames
        {
            get { return m_Filenames; }
            set
            {
                m_Filenames = value ?? new List<string>();
                m_List.Items.Clear();
                foreach (string file in m_Filenames)
                {
                    // The row shows the name without its extension while Tag keeps the full path;
                    // e.g. "D:\Data\Bridge.qws" shows "Bridge" with folder "D:\Data".
                    var item = new ListViewItem(Path.GetFileNameWithoutExtension(file)) { Tag = file };
                    // The "g" format gives the short date and short time of the current culture.
                    item.SubItems.Add(File.GetLastWriteTime(file).ToString("g"));
                    item.SubItems.Add(Path.GetDirectoryName(file));
                    m_List.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// The chosen file, or null when none is selected.
        /// </summary>
        public string SelectedFile
        {
            // The path comes back from Tag, exactly as it was given in Filenames.
            get { return m_List.SelectedItems.Count == 1 ? (string)m_List.SelectedItems[0].Tag : null; }
        }
    }
}
