/*
 * Shows a split page with the server connections tree on one side and a property grid on the
 * other, and downloads the selected server project to local folders before opening it as a
 * workset. Tree selection drives the page: ExplorerSelectionChanged enables editing and removal
 * for ServerEntity selections and passes project selections to ShowPreview. ShowPreview builds the
 * preview object and decides whether download is allowed. m_Preview is the state shared between
 * preview and download, because the coordinate system picked in its grid is the one
 * DownloadSelectedProject uses. Download logs on to the project's model, prepares folders and
 * fetches through a progress process, then opens the result, marks the project active, refreshes
 * reservations and raises WorksetOpened.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer;

namespace Cyvovo.Beldalio.Core.Server.UI.Backstage
{
    /// <summary>
    /// The server projects page: the connections tree on the left, the selected project's
    /// properties (coordinate system, unit, description, location, feature catalogue) on the
    /// right, and buttons to manage connections and to download the project as a workset, which
    /// is then opened.
    /// </summary>
    public class CloudProjectsPanel : UserControl
    {
        /// <summary>
        /// One logger for the class, named after the declaring type.
        /// </summary>
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly QuadriAddExplorerControl m_Explorer;
        private readonly DevEx_PropertiesControl m_Properties;
        private readonly Button m_EditButton;
        private readonly Button m_RemoveButton;
        private readonly Button m_DownloadButton;
        /// <summary>
        /// The object shown in the grid for the current project selection. It is null when the
        /// selection is not a project, has no TaskType, or the preview could not be built.
        /// DownloadSelectedProject reads it for the chosen coordinate system.
        /// </summary>
        private QuadriCloudProjectPreviewProperties m_Preview;

        public CloudProjectsPanel()
        {
            var split = new SplitContainer { Dock = DockStyle.Fill };
            m_Explorer = new QuadriAddExplorerControl { Dock = DockStyle.Fill };
            m_Explorer.SelectionChanged += ExplorerSelectionChanged;
            split.Panel1.Controls.Add(m_Explorer);

            m_Properties = new DevEx_PropertiesControl { Dock = DockStyle.Fill };
            split.Panel2.Controls.Add(m_Properties);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, Padding = new Padding(4) };
            var addButton = new Button { Text = "Add connection...", AutoSize = true };
            addButton.Click += (sender, e) =>
            {
                // The modal dialog is disposed when it closes.
                using (var form = new AddEntityForm())
                {
                    form.ShowDialog(this);
                }
            };
            // Edit and remove start disabled and are enabled only while the selection is a
            // ServerEntity. Their handlers read the selection at click time.
            m_EditButton = new Button { Text = "Edit connection...", AutoSize = true, Enabled = false };
            m_EditButton.Click += (sender, e) => ServerActions.EditEntity(m_Explorer.SelectedObject);
            m_RemoveButton = new Button { Text = "Remove connection", AutoSize = true, Enabled = false };
            m_RemoveButton.Click += (sender, e) => ServerActions.RemoveEntity(m_Explorer.SelectedObject);
            // Only ShowPreview enables this button, and only for a non-local project whose preview
            // was built.
            m_DownloadButton = new Button { Text = "Download and open", AutoSize = true, Enabled = false };
            m_DownloadButton.Click += (sender, e) => DownloadSelectedProject();
            buttons.Controls.AddRange(new Control[] { addButton, m_EditButton, m_RemoveButton, m_DownloadButton });

            // The fill control is added before the bottom strip. WinForms docks the last-added
            // control first, so the button strip takes its 36 pixels and the split fills the rest.
            // Swapping the two Add calls would let the split run under the buttons.
            Controls.Add(split);
            Controls.Add(buttons);
            Size = new Size(1000, 600);
            split.SplitterDistance = 545;
        }

        /// <summary>
        /// Raised after a project was downloaded and opened.
        /// </summary>
        public event EventHandler WorksetOpened;

        /// <summary>
        /// Opens the server projects page (a dialog over the main window).
        /// </summary>
        public static void ShowCloudProjectsPanelInBackstage()
        {
            using (var form = new AddQuadriCloudProject())
            {
                form.ShowDialog(ApplicationBase.Instance.MainForm);
            }
        }

        /// <summary>
        /// Reads the connection files again and rebuilds the tree.
        /// </summary>
        public void InitExplorer()
        {
            // Entities are reloaded before BuildTree so the tree matches the connection files.
            // ShowPreview(null) then clears the grid and disables download, since the old
            // selection may be gone.
            ServerModelManager.Instance.LoadServerEntities();
            m_Explorer.BuildTree();
            ShowPreview(null);
        }

        private void ExplorerSelectionChanged(object sender, EventArgs e)
        {
            object selected = m_Explorer.SelectedObject;
            m_EditButton.Enabled = selected is ServerEntity;
            m_RemoveButton.Enabled = selected is ServerEntity;
            ShowPreview(selected as ServerProjectModel);
        }

        private void ShowPreview(ServerProjectModel project)
        {
            m_Preview = null;
            m_DownloadButton.Enabled = false;
            // A project without a TaskType gets an empty grid and no download.
            if (project != null && project.TaskType != null)
            {
                try
                {
                    m_Preview = new QuadriCloudProjectPreviewProperties(project.TaskType, FeatureCatalogueName(project));
                    // Local projects can be previewed but not downloaded.
                    m_DownloadButton.Enabled = !project.IsLocalProject;
                }
                catch (ServerAccessException ex)
                {
                    // A false result means the exception was not handled, so it is rethrown with
                    // its stack. When it is handled, m_Preview stays null and the grid is cleared.
                    if (!ServerOperations.HandleServerAccessException(ex))
                    {
                        throw;
                    }
                }
            }
            // Assigning null empties the grid.
            m_Properties.SelectedObject = m_Preview;
        }

        /// <summary>
        /// The readable name of the project's feature catalogue when the server names one in the
        /// project's properties, else the name of the model the project belongs to.
        /// </summary>
        private static string FeatureCatalogueName(ServerProjectModel project)
        {
            string featureCatalogueId = null;
            Dictionary<string, string> properties = project.TaskType.TaskTypeProperties;
            // Falls back to the model name when the properties are null, the key is absent, or its
            // value is empty. For example, {"FeatureCatalogueId": ""} yields ModelName.
            if (properties != null && properties.TryGetValue("FeatureCatalogueId", out featureCatalogueId) && !string.IsNullOrEmpty(featureCatalogueId))
            {
                try
                {
                    return QuadriConfigurationClient.GetFeatureCatalogFriendlyName(featureCatalogueId);
                }
                catch (TypeInitializationException ex)
                {
                    m_Log.Warn("The configuration service is not available", ex);
                    return featureCatalogueId;
                }
            }
            return project.ServerModel.ModelName;
        }

        /// <summary>
        /// Downloads the project into "&lt;download folder&gt;\&lt;server&gt;\Job\&lt;name&gt;_n\"
        /// in the chosen coordinate system, then opens the workset and shows its reservations.
        /// </summary>
        private void DownloadSelectedProject()
        {
            ServerProjectModel projectModel = m_Explorer.SelectedObject as ServerProjectModel;
            // The selection is checked again at click time rather than trusting the button state.
            if (projectModel == null || projectModel.IsLocalProject)
            {
                return;
            }

            ServerProject project = projectModel.Project;
            var operation = new Operation("DownloadProject");
            m_Log.Info($"Download project '{project.Name}'. Operation = {operation}");

            // Prefers the coordinate system picked in the preview grid. It falls back to the
            // project's own SelectionCrit when the preview or its CRS property is null. A null at
            // any step leaves crs null and shows the warning.
            CoordRefSystem crs = (m_Preview?.QuadriCloudProjectPreviewProperties_CRS?.SelectionCriteria ?? project.SelectionCrit)?.CoordRefSys;
            if (crs == null)
            {
                MessageBox.Show(this, "The project has no coordinate reference system.", System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Declared outside the try because both values are used after it, when the workset is
            // opened.
            string quadriModelFullName = null;
            List<LockWrapper> lockList = null;
            try
            {
                // The download is made for the model the project belongs to, so that model must be
                // the one logged on to.
                if (!projectModel.ServerModel.LogOn(operation))
                {
                    MessageBox.Show(this, string.Format(ResourceDialogStrings.CouldNotConnectToServer, projectModel.ServerModel.ServerName),
                        ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Builds the layout: the workset gets its own subfolder inside the project folder,
                // and the file is named after the workset. For example, worksetName "Road_2" gives
                // <projectFolder>\Road_2\Road_2, and ".QuadriModel" is added at open.
                string projectFolder = ServerUI.EnsureDownloadFolder(ServerUI.FindQuadriDownloadFolder(project));
                string worksetName = ServerUI.GetSuggestedQuadriModelName(project, projectFolder);
                string worksetFolder = ServerUI.EnsureDownloadFolder(Path.Combine(projectFolder, worksetName));
                quadriModelFullName = Path.Combine(worksetFolder, worksetName);

                // The delegate captures quadriModelFullName, so GetModelFromServer can change the
                // path through ref. The changed path is then the one opened below, and lockList is
                // filled through the out parameter.
                bool downloaded = ServerOperations.StartProcess(operation, "Download " + project.Name, Resource1.ProgressBarModelName + ": " + worksetName, 1,
                    ProgressDialogBox.OperationMode.Download,
                    delegate
                    {
                        return ServerUI.GetModelFromServer(project, ref quadriModelFullName, crs, false, operation, out lockList);
                    });
                // A failed download is only logged, and nothing is opened.
                if (!downloaded)
                {
                    m_Log.Warn($"Download of project '{project.Name}' failed");
                    return;
                }
            }
            catch (ServerAccessException ex)
            {
                // An exception that is handled ends the download quietly.
                if (!ServerOperations.HandleServerAccessException(ex))
                {
                    throw;
                }
                return;
            }

            // Opening happens outside the try, so server access errors raised while opening are
            // not caught by the handler above.
            QuadriModel model = WorksetOpener.Open(quadriModelFullName + ".QuadriModel");
            if (model != null)
            {
                // The project becomes the active one only when the workset opened.
                projectModel.ServerModel.ActiveProject = projectModel;
                // An empty list stands in when no lock list was produced.
                ServerUI.RefreshReservationStatus(model, operation, lockList ?? new List<LockWrapper>());
                WorksetOpened?.Invoke(this, EventArgs.Empty);
            }
        }

    }
}
