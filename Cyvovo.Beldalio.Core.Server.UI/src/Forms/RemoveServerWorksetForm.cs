/*
 * Lists the local workset folders found by searching for .QuadriModel files, oldest access first,
 * and lets the user check some of them and delete them. The constructor builds the controls and
 * fills the list. The Remove button runs RemoveChecked, which skips the folders of models open in
 * the data manager, deletes the rest and refills the list. "Remind me later" writes the current
 * UTC time to a small text file that CurrentRememberLaterDate reads back, then closes with
 * DialogResult.Ignore, while Close returns Cancel. Each row's Tag carries its workset object from
 * FillList to RemoveChecked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Offers to remove downloaded worksets from the disk, oldest first. "Remind me later" stores
    /// the date so the offer is not repeated for a while. A workset open in the program is not
    /// removed, and reservations held on the server stay until released there.
    /// </summary>
    public class RemoveServerWorksetForm : Form
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ListView m_List;

        public RemoveServerWorksetForm()
        {
            Text = "Remove worksets";
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(600, 360);

            var label = new Label
            {
                Text = "Select the worksets you no longer need. Their local files are deleted; reservations on the server are not released.",
                Dock = DockStyle.Top,
                Height = 40,
                Padding = new Padding(6, 8, 6, 0)
            };
            m_List = new ListView { View = View.Details, CheckBoxes = true, FullRowSelect = true, Dock = DockStyle.Fill };
            m_List.Columns.Add("Workset", 200);
            m_List.Columns.Add("Last used", 150);
            m_List.Columns.Add("Folder", 230);

            // RightToLeft flow puts the first added button at the right edge, so from left to
            // right the buttons read Remove, Remind me later, Close.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var closeButton = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            var laterButton = new Button { Text = "Remind me later", AutoSize = true };
            laterButton.Click += (sender, e) =>
            {
                // Setting DialogResult closes the modal form. Ignore differs from the Cancel that
                // the Close button returns.
                SaveRememberLaterDate(DateTime.UtcNow);
                DialogResult = DialogResult.Ignore;
            };
            var removeButton = new Button { Text = "Remove", AutoSize = true };
            removeButton.Click += (sender, e) => RemoveChecked();
            buttons.Controls.Add(closeButton);
            buttons.Controls.Add(laterButton);
            buttons.Controls.Add(removeButton);
            // Docked controls are laid out from the last added to the first, so the buttons and
            // the label claim their edges before the Fill list, which gets the space left between
            // them.
            Controls.Add(m_List);
            Controls.Add(label);
            Controls.Add(buttons);
            CancelButton = closeButton;

            FillList();
        }

        /// <summary>
        /// The file sits under the per-user application data folder and holds a single timestamp in
        /// round-trip format.
        /// </summary>
        private static string RememberLaterFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Beldalio", "RemoveWorksetsRememberLater.txt");
            }
        }

        /// <summary>
        /// When the user last chose "Remind me later" (UTC); DateTime.MinValue when never.
        /// </summary>
        public static DateTime CurrentRememberLaterDate()
        {
            try
            {
                if (File.Exists(RememberLaterFile))
                {
                    DateTime date;
                    // The file is written with the "o" format. AssumeUniversal together with
                    // AdjustToUniversal yields a UTC DateTime even when the text has no offset.
                    // Text that does not parse falls through to MinValue, the same as a missing
                    // file.
                    if (DateTime.TryParse(File.ReadAllText(RememberLaterFile).Trim(), CultureInfo.InvariantCulture,
                        DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
                    {
                        return date;
                    }
                }
            }
            catch (IOException ex)
            {
                // A read that fails with IOException is logged and treated like no saved date.
                m_Log.Warn("Could not read " + RememberLaterFile, ex);
            }
            return DateTime.MinValue;
        }

        private static void SaveRememberLaterDate(DateTime utc)
        {
            // Creates the Beldalio folder on first use and does nothing when it already exists.
            // The file is overwritten each time, so only the latest date is kept.
            Directory.CreateDirectory(Path.GetDirectoryName(RememberLaterFile));
            File.WriteAllText(RememberLaterFile, utc.ToString("o", CultureInfo.InvariantCulture));
        }

        private void FillList()
        {
            m_List.Items.Clear();
            // Each .QuadriModel file found marks a workset, and its directory becomes the cache
            // object. Ascending LastAccessTime puts the oldest workset first.
            IEnumerable<QuadriCloudProjectCache> worksets = ServerWorksetHelper.GetAllFilesRecursive(".QuadriModel")
                .Select(file => new QuadriCloudProjectCache(Path.GetDirectoryName(file)))
                .OrderBy(cache => cache.LastAccessTime);
            foreach (QuadriCloudProjectCache workset in worksets)
            {
                var item = new ListViewItem(workset.DisplayName) { Tag = workset };
                // The "g" format is the short date and time of the current culture.
                item.SubItems.Add(workset.LastAccessTime.ToString("g"));
                item.SubItems.Add(workset.FileName);
                m_List.Items.Add(item);
            }
        }

        private void RemoveChecked()
        {
            List<QuadriCloudProjectCache> checkedWorksets = m_List.CheckedItems.Cast<ListViewItem>().Select(i => (QuadriCloudProjectCache)i.Tag).ToList();
            // When nothing is checked, the method returns without asking.
            if (checkedWorksets.Count == 0)
            {
                return;
            }

            string question = string.Format("Delete {0} workset(s) from the disk?", checkedWorksets.Count);
            if (MessageBox.Show(this, question, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }

            // Builds the full directory paths of the model files currently open, compared without
            // case. A checked folder whose full path matches one of them is left in place. Models
            // with no file name have no folder and are skipped.
            var openFolders = new HashSet<string>(ApplicationBase.DataManager.Models.OfType<QuadriModel>()
                .Where(m => !string.IsNullOrEmpty(m.FileName))
                .Select(m => Path.GetFullPath(Path.GetDirectoryName(m.FileName))), StringComparer.OrdinalIgnoreCase);
            var notRemoved = new List<string>();
            foreach (QuadriCloudProjectCache workset in checkedWorksets)
            {
                if (openFolders.Contains(Path.GetFullPath(workset.FileName)))
                {
                    notRemoved.Add(workset.DisplayName + " (open)");
                    continue;
                }

                var failed = new List<string>();
                // Paths that could not be deleted are collected in failed, and any entry there
                // counts the workset as not removed.
                Utilities.DeletePathRecursiveWithCallback(workset.FileName, failed);
                if (failed.Count > 0)
                {
                    m_Log.WarnFormat("Could not delete {0}", string.Join(", ", failed));
                    notRemoved.Add(workset.DisplayName);
                }
                else
                {
                    m_Log.InfoFormat("Workset folder '{0}' removed", workset.FileName);
                }
            }

            // Refilling shows what is left on disk, so the folders deleted here drop out of the
            // list and all check marks are cleared.
            FillList();
            if (notRemoved.Count > 0)
            {
                MessageBox.Show(this, "These worksets were not removed:" + Environment.NewLine + string.Join(Environment.NewLine, notRemoved),
                    Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
