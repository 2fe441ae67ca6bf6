/*
 * Shared dialog for adding and editing a server connection file. The base class builds a
 * two-column grid of eight fields. EditEntityForm fills it through ShowProperties, while
 * AddEntityForm starts from an empty ServerProperties. On OK, OkClicked checks the name and
 * server, copies the stored properties and overwrites the shown fields. It then gets the target
 * path from the subclass through TargetFileName and ConfirmTarget, saves the file and reloads the
 * connection list before closing with OK. Subclasses decide only where the file goes and whether
 * an existing file may be replaced.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using QuadriBIMClientAPI.Model;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The fields of a server connection (a *.Server.xml file) for AddEntityForm and
    /// EditEntityForm. OK writes the file and reloads the connection list.
    /// </summary>
    public abstract class ServerEntityFormBase : Form
    {
        private readonly TextBox m_AliasBox = new TextBox();
        private readonly TextBox m_ServerNameBox = new TextBox();
        private readonly TextBox m_PortBox = new TextBox();
        private readonly TextBox m_ApplicationNameBox = new TextBox();
        private readonly CheckBox m_UseSSLCheck = new CheckBox { Text = "Use SSL (https)", AutoSize = true };
        private readonly CheckBox m_UseSSOCheck = new CheckBox { Text = "Use single sign-on", AutoSize = true };
        private readonly TextBox m_QMMNameBox = new TextBox();
        private readonly TextBox m_UserNameBox = new TextBox();
        /// <summary>
        /// Base object that the saved properties are copied from. It stays a fresh ServerProperties
        /// for a new connection and is replaced by a copy in ShowProperties when editing.
        /// </summary>
        private ServerProperties m_Properties = new ServerProperties();

        protected ServerEntityFormBase(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(380, 300);

            var layout = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(layout, "Name:", m_AliasBox);
            AddRow(layout, "Server:", m_ServerNameBox);
            AddRow(layout, "Port:", m_PortBox);
            AddRow(layout, "Application:", m_ApplicationNameBox);
            AddRow(layout, string.Empty, m_UseSSLCheck);
            AddRow(layout, string.Empty, m_UseSSOCheck);
            AddRow(layout, "Sign-in address:", m_QMMNameBox);
            AddRow(layout, "User name:", m_UserNameBox);
            // The sign-in address field is editable only while single sign-on is ticked. It starts
            // disabled because the box starts unchecked.
            m_UseSSOCheck.CheckedChanged += (sender, e) => m_QMMNameBox.Enabled = m_UseSSOCheck.Checked;
            m_QMMNameBox.Enabled = false;

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            // Unlike Cancel, this button has no DialogResult, so a failed check in OkClicked
            // leaves the dialog open. OkClicked sets OK itself once the file is saved.
            var okButton = new Button { Text = "OK" };
            okButton.Click += OkClicked;
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(layout);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private static void AddRow(TableLayoutPanel layout, string caption, Control control)
        {
            // Fill makes the control span the second column, which takes the width left after the
            // fixed 120-pixel caption column.
            control.Dock = DockStyle.Fill;
            // The grid has two columns, so each caption and control added in turn make up one row.
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(control);
        }

        /// <summary>
        /// Shows the properties in the fields. Fields the form does not show keep their values
        /// when saved.
        /// </summary>
        protected void ShowProperties(ServerProperties properties)
        {
            m_Properties = properties.Copy();
            m_AliasBox.Text = properties.Alias;
            m_ServerNameBox.Text = properties.ServerName;
            m_PortBox.Text = properties.Port;
            m_ApplicationNameBox.Text = properties.ApplicationName;
            m_UseSSLCheck.Checked = properties.UseSSL;
            // Setting Checked raises the handler wired in the constructor, so the sign-in field is
            // enabled to match.
            m_UseSSOCheck.Checked = properties.UseSSOLogin;
            m_QMMNameBox.Text = properties.QMMName;
            m_UserNameBox.Text = properties.UserName;
        }

        /// <summary>
        /// The file the connection is written to.
        /// </summary>
        protected abstract string TargetFileName(ServerProperties properties);

        /// <summary>
        /// Called with the target path before anything is written. Returning false leaves the
        /// dialog open with nothing saved. The base version always allows the write.
        /// </summary>
        protected virtual bool ConfirmTarget(string fileName)
        {
            return true;
        }

        private void OkClicked(object sender, EventArgs e)
        {
            string alias = m_AliasBox.Text.Trim();
            if (alias.Length == 0 || m_ServerNameBox.Text.Trim().Length == 0)
            {
                MessageBox.Show(this, "Name and server must be given.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The name becomes the file name wherever the path is built from the alias, so
            // characters that Path rejects in file names are refused.
            if (alias.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                MessageBox.Show(this, "The name cannot contain " + new string(Path.GetInvalidFileNameChars()).Trim('\0'), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The properties to save start as a copy of the stored ones, so any fields the form
            // does not show are saved with their previous values.
            ServerProperties properties = m_Properties.Copy();
            properties.Alias = alias;
            properties.ServerName = m_ServerNameBox.Text.Trim();
            properties.Port = m_PortBox.Text.Trim();
            properties.ApplicationName = m_ApplicationNameBox.Text.Trim();
            properties.UseSSL = m_UseSSLCheck.Checked;
            properties.UseSSOLogin = m_UseSSOCheck.Checked;
            properties.QMMName = m_QMMNameBox.Text.Trim();
            properties.UserName = m_UserNameBox.Text.Trim();

            // Computed after the properties are filled, because the add form derives the path from
            // the trimmed name.
            string fileName = TargetFileName(properties);
            if (!ConfirmTarget(fileName))
            {
                return;
            }
            // Ensures the connections folder exists before saving, with no effect when it already
            // does.
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            Utilities.SaveServerPropertiesToFile(fileName, properties);
            // Reloaded after saving so the connection list reflects the file just written.
            ServerModelManager.Instance.LoadServerEntities();
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>
    /// A new server connection, written to "&lt;name&gt;.Server.xml" in the connections folder.
    /// </summary>
    public class AddEntityForm : ServerEntityFormBase
    {
        public AddEntityForm()
            : base("Add Connection")
        {
        }

        protected override string TargetFileName(ServerProperties properties)
        {
            return Path.Combine(Utilities.ServerPropertiesFolder, properties.Alias + ServerXml.Extension);
        }

        protected override bool ConfirmTarget(string fileName)
        {
            // With no existing file, the save goes ahead. Otherwise the user is asked to replace
            // it, and answering No leaves the dialog open so another name can be chosen.
            return !File.Exists(fileName) ||
                MessageBox.Show(this, "A connection with this name exists. Replace it?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }
    }

    /// <summary>
    /// Edits an existing connection in its own file.
    /// </summary>
    public class EditEntityForm : ServerEntityFormBase
    {
        private readonly ServerEntity m_Entity;

        public EditEntityForm(ServerEntity entity)
            : base("Edit Connection")
        {
            // With no properties there is nothing to show, so construction fails instead of
            // opening the form.
            if (entity == null || entity.ServerProperties == null)
            {
                throw new ArgumentException("The connection has no properties to edit.", "entity");
            }
            m_Entity = entity;
            ShowProperties(entity.ServerProperties);
        }

        protected override string TargetFileName(ServerProperties properties)
        {
            // An entity loaded from a file is saved back to that same file even if its name
            // changes, so renaming does not rename the file. Only an entity without a file name
            // gets a path built from the name, and the base ConfirmTarget then allows overwriting
            // without asking.
            return string.IsNullOrEmpty(m_Entity.ServerFileName)
                ? Path.Combine(Utilities.ServerPropertiesFolder, properties.Alias + ServerXml.Extension)
                : m_Entity.ServerFileName;
        }
    }
}
