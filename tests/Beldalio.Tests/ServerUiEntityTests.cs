/*
 * Exercises the server UI entity layer by answering its dialogs with DialogDriver. It covers
 * adding, editing, logging on and off and removing server entities saved as .Server.xml files,
 * plus the cloud explorer tree and project preview grid. It also builds and parses project URLs
 * and looks up feature-catalogue names from a configuration service. A static field starts that
 * service once, on a free loopback port, before the client reads its URL. Each instance uses a
 * random alias so Dispose can find and delete its entity files; Dispose also logs out, removes the
 * entity folder if the test created it, and reloads the entity list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.Server.UI;
using Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer;
using Cyvovo.Core.UI.VisualNodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using QuadriBIMClientAPI.Model;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// The server UI (006): server entities, cloud explorer and project preview, project URLs,
    /// feature-catalogue names.
    /// </summary>
    [Collection("Server")]
    public class ServerUiEntityTests : IDisposable
    {
        /// <summary>
        /// Static initialisation runs before the first constructor, so the environment variable is
        /// set before any client code reads it.
        /// </summary>
        private static readonly string s_ConfigurationUrl = StartConfigurationService();
        /// <summary>
        /// Dialog answers shared by several tests; each only sets DialogResult, which closes the
        /// modal form.
        /// </summary>
        private static readonly Action<Form> Yes = f => f.DialogResult = DialogResult.Yes, Cancel = f => f.DialogResult = DialogResult.Cancel;
        /// <summary>
        /// Eight hex digits of a Guid keep the alias distinct, so Dispose's file pattern matches
        /// only this test's files, the -2 entity included.
        /// </summary>
        private readonly string m_Alias = "UiTest-" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string m_Folder;
        /// <summary>
        /// Taken before the constructor creates the folder, so Dispose deletes the folder only if
        /// it did not exist before and is now empty.
        /// </summary>
        private readonly bool m_HadEntityFolder = Directory.Exists(Utilities.ServerPropertiesFolder);

        public ServerUiEntityTests()
        {
            Assert.NotNull(Start.Application);
            Assert.NotNull(s_ConfigurationUrl);
            // m_Folder holds Main/server.xml, which tests edit, and the configuration folder that
            // Catalogue writes to.
            m_Folder = Start.NewServer();
            Directory.CreateDirectory(Utilities.ServerPropertiesFolder);
        }

        public void Dispose()
        {
            ServerManagerFactory.Instance().logout();
            foreach (string file in Directory.GetFiles(Utilities.ServerPropertiesFolder, m_Alias + "*.Server.xml"))
                File.Delete(file);
            if (!m_HadEntityFolder && !Directory.EnumerateFileSystemEntries(Utilities.ServerPropertiesFolder).Any())
                Directory.Delete(Utilities.ServerPropertiesFolder);
            // Reloading after the files are gone drops this test's entities from the shared
            // manager.
            ServerModelManager.Instance.LoadServerEntities();
        }

        // The configuration service on a free port, named by the setting before the client reads it.
        private static string StartConfigurationService()
        {
            // Port 0 lets the system pick a free port; the listener is stopped so the
            // configuration service can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            Environment.SetEnvironmentVariable("QUADRI_CONFIGURATION_URL", url);
            new QuadriServer.ConfigurationService(url);
            return url;
        }

        /// <summary>
        /// Null when no entity has this test's alias, which the removal asserts rely on.
        /// </summary>
        private ServerEntity Entity() => ServerModelManager.Instance.ServerEntities.SingleOrDefault(e => e.Name == m_Alias);

        private ServerEntity NewEntity(string alias = null, string application = "Main", bool sso = false)
        {
            // Every entity points at localhost port 80 with user bob; sso true lets log-on proceed
            // without a dialog.
            Utilities.SaveServerPropertiesToFile(Path.Combine(Utilities.ServerPropertiesFolder, (alias ?? m_Alias) + ".Server.xml"),
                new ServerProperties { Alias = alias ?? m_Alias, ServerName = "localhost", Port = "80", ApplicationName = application, UseSSOLogin = sso, UserName = "bob" });
            ServerModelManager.Instance.LoadServerEntities();
            return Entity();
        }

        private string Catalogue(string kind, string name, string date, string id = null)
        {
            id = id ?? Guid.NewGuid().ToString("N");
            // Joins the JSON by strings; a null date leaves Date out, which the name lookup treats
            // as a failed look-up.
            string json = "{'PersistentId':'P','Name':'" + name + "','Version':'2'" + (date == null ? "}" : ",'Date':'" + date + "'}");
            // Writes configuration/kind/id.json; CreateDirectory returns the folder whether or not
            // it existed, so a second call with the same id overwrites the file.
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(m_Folder, "configuration", kind)).FullName, id + ".json"), json);
            return id;
        }

        /// <summary>
        /// Walks the whole control tree depth-first, each control before its children.
        /// </summary>
        private static IEnumerable<T> All<T>(Control root) => root.Controls.Cast<Control>().SelectMany(c => All<Control>(c).Prepend(c)).OfType<T>();

        // Fills the entity form's text boxes (null keeps one) and presses OK.
        private static Action<Form> Fill(params string[] values) => form =>
        {
            // Zip pairs text boxes, in control order, with values; surplus boxes or values are
            // ignored and a null value leaves its box alone.
            foreach (var box in All<TextBox>(form).Zip(values, (b, v) => new { b, v }).Where(p => p.v != null))
                box.b.Text = box.v;
            All<Button>(form).Single(b => b.Text == "OK").PerformClick();
        };

        private static Action<BeldalioLoginForm> LogIn(string password) => form =>
        {
            form.UserName = "anna";
            // The password box is found as the one text box with UseSystemPasswordChar set.
            All<TextBox>(form).Single(b => b.UseSystemPasswordChar).Text = password;
            form.DialogResult = DialogResult.OK;
        };

        private static string Text(TreeListNode node) => node.GetDisplayText(node.TreeList.Columns[0]);

        private static TreeListNode Focus(TreeList tree, TreeListNode node)
        {
            // The tests focus a node before reading its Nodes, since the explorer fills children
            // on selection; the assert confirms the tree took the focus.
            tree.FocusedNode = node;
            Assert.Same(node, tree.FocusedNode);
            return node;
        }

        [Fact]
        public void AddEditLogOnLogOffAndRemoveAServerEntity()
        {
            // Fill sets alias, server, port and application in field order.
            using (new DialogDriver().Answer<AddEntityForm>(Fill(m_Alias, "localhost", "8080", "Main")))
                ServerActions.AddEntity(new ServerEntity(new ServerProperties()));
            Assert.Equal("8080", Entity().ServerProperties.Port);

            // Only the third field, the port, changes; nulls keep alias and server.
            using (new DialogDriver().Answer<EditEntityForm>(Fill(null, null, "80")))
                ServerActions.EditEntity(Entity());
            ServerEntity entity = Entity();
            Assert.Equal("80", entity.ServerProperties.Port);

            // A wrong password brings the log-on dialog back.
            var driver = new DialogDriver().Answer(LogIn("wrong")).Answer(LogIn("secret"));
            using (driver)
                ServerActions.LogOnEntity(entity);
            // Two answers were used: the dialog after the wrong password and the retry.
            Assert.Equal(2, driver.Answered.Count);
            Assert.True(entity.IsConnected);
            Assert.Equal("Test server", entity.QuadriAboutText);
            // Model name and schema come from the Archive element of server.xml.
            Assert.Equal(new[] { "Roads/Q_0" }, entity.ServerModels.Select(m => m.ModelName + "/" + m.SchemaName));

            // Log-off and removal each ask for confirmation, answered Yes.
            using (new DialogDriver().Answer(Yes))
                ServerActions.LogOffEntity(entity);
            Assert.False(entity.IsConnected);
            Assert.Empty(entity.ServerModels);
            // Logging off clears the client's selected server properties.
            Assert.Null(ServerManagerFactory.Instance().getSelectedServerProperties());

            using (new DialogDriver().Answer(Yes))
                ServerActions.RemoveEntity(entity);
            // Removal deletes the entity's .Server.xml file and drops it from the list.
            Assert.Empty(Directory.GetFiles(Utilities.ServerPropertiesFolder, m_Alias + "*"));
            Assert.Null(Entity());
        }

        [Fact]
        public void SingleSignOnNeedsNoDialogAndRemovingAConnectedEntityLogsItOff()
        {
            // Single sign-on uses the user name saved in the entity file, so the client reports
            // bob.
            ServerEntity entity = NewEntity(sso: true);
            var driver = new DialogDriver();
            using (driver)
                ServerActions.LogOnEntity(entity);
            Assert.Empty(driver.Answered);
            Assert.Equal("bob", ServerManagerFactory.Instance().loggedInUser());

            // Reading the files again keeps an unchanged entity with its connection.
            NewEntity(m_Alias + "-2");
            // The very same instance comes back, not a reloaded copy.
            Assert.Same(entity, Entity());
            Assert.True(entity.IsConnected);

            using (new DialogDriver().Answer(Yes))
                ServerActions.RemoveEntity(entity);
            // Removing a connected entity logs it off as well.
            Assert.False(entity.IsConnected);
            Assert.Null(ServerManagerFactory.Instance().getSelectedServerProperties());
        }

        [Fact]
        public void CloudExplorerShowsEntityModelsAndProjectsAndPreviewsTheProject()
        {
            // The catalogue id goes into project North's Properties, so the preview's TypeRegistry
            // names that catalogue; an unavailable archive Q_1 is inserted before the first
            // TaskType.
            string catalogue = Catalogue("featurecatalogs", "Roads", "2024-03-03");
            string serverXml = Path.Combine(m_Folder, "Main", "server.xml");
            File.WriteAllText(serverXml, File.ReadAllText(serverXml).Replace("Name='North'", "Name='North' Description='Widening' Properties='UnitSystem=US;FeatureCatalogueId=" + catalogue + "'")
                .Replace("<TaskType ", "<Archive Schema='Q_1' Name='Old' Available='false'/><TaskType "));
            NewEntity();
            using (var form = new AddQuadriCloudProject())
            using (new DialogDriver().Answer(LogIn("secret")))
            {
                form.Show();
                TreeList tree = All<TreeList>(form).Single();
                TreeListNode entityNode = Focus(tree, tree.Nodes.Single(n => Text(n) == m_Alias));
                Assert.Equal(SystemColors.WindowText, ((NodeBase)entityNode.Tag).ForeColor);
                Assert.Equal(new[] { "Roads", "Old" }, entityNode.Nodes.Select(Text));
                // Focusing the unavailable archive lists no projects.
                Assert.Empty(Focus(tree, entityNode.Nodes[1]).Nodes);
                // Focusing Roads lists its one project, which is focused in turn to fill the
                // preview grid.
                Assert.Equal("North", Text(Focus(tree, Focus(tree, entityNode.Nodes[0]).Nodes.Single())));

                var p = (QuadriCloudProjectPreviewProperties)All<PropertyGridControl>(form).Single().SelectedObject;
                // Preview values are read by reflection through their prefixed property names;
                // TypeRegistry joins catalogue name, version, date and persistent id, and Location
                // lists the area of interest's points separated by tabs.
                Assert.Equal(new[] { "EPSG:25832 - EPSG:0", "Meter", "Unknown", "Widening", "1 2\t3 4\t5 6\t", "Roads 2 - " + new DateTime(2024, 3, 3).ToShortDateString() + " [P]" },
                    new[] { "CRS", "CRS_Unit", "UnitSystem", "Description", "Location", "TypeRegistry" }.Select(n => p.GetType().GetProperty("QuadriCloudProjectPreviewProperties_" + n).GetValue(p).ToString()));
                Assert.Equal(new[] { "Anna Berg", "Bob Lie" }, p.UserList.Select(u => u.Name));
            }
        }

        [Fact]
        public void ExplorerShowsWhyAConnectionFailedAndTriesAgainOnTheNextSelection()
        {
            NewEntity();
            string serverXml = Path.Combine(m_Folder, "Main", "server.xml"), good = File.ReadAllText(serverXml);
            // The first log-on is cancelled, so the entity shows no models; the second answer
            // serves a later selection.
            var driver = new DialogDriver().Answer<BeldalioLoginForm>(Cancel).Answer(LogIn("secret"));
            using (var form = new AddQuadriCloudProject())
            using (driver)
            {
                form.Show();
                TreeList tree = All<TreeList>(form).Single();
                TreeListNode entityNode = tree.Nodes.Single(n => Text(n) == m_Alias);
                Assert.Empty(Focus(tree, entityNode).Nodes);

                // A server listing one model schema twice cannot give its models.
                File.WriteAllText(serverXml, good.Replace("<TaskType ", "<Archive Schema='Q_0' Name='Copy'/><TaskType "));
                // Clearing focus first makes the next Focus a fresh selection, which tries the
                // connection again.
                Focus(tree, null);
                Assert.Empty(Focus(tree, entityNode).Nodes);
                // The failure's message appears in a label; a repeated dictionary key gives the
                // "same key" text.
                Assert.Contains(All<Label>(form), l => l.Text.Contains("same key"));

                File.WriteAllText(serverXml, good);
                Focus(tree, null);
                Assert.Equal("Roads", Text(Focus(tree, entityNode).Nodes.Single()));
            }
            // Only two log-on dialogs appeared over the three selections.
            Assert.Equal(2, driver.Answered.Count);
        }

        [Fact]
        public void ProjectUrlIsBuiltFromAProjectAndParsedBack()
        {
            // TcpsProjectId becomes the projectID query value.
            var model = new ServerModel(new ServerProperties { Alias = m_Alias, ServerName = "localhost", Port = "8080", ApplicationName = "Main", TcpsProjectId = "p7" }) { ModelName = "Roads" };
            var project = new ServerProject { Id = 10, Name = "E6 North" };
            project.SelectionCrit.CoordRefSys = new CoordRefSystem { Library = "EPSG", CompoundCRS = 5972 };
            // The URL takes the compound CRS from the project; parsing returns the passed CoordSys
            // and VerticalCRS together with the compound CRS from the URL, as checked below.
            var url = new QuadriProjectURL(new ServerProjectModel(model, project, new Operation("t")), new CoordRefSystem { Library = "EPSG", CoordSys = 25832, VerticalCRS = 5941 });
            Assert.Equal("http://localhost:8080/Main/Roads/E6 North?compoundCRS=EPSG:5972&projectID=p7", url.URL);
            // AsSingleString is the project name in asterisks, the alias and the URL, separated by
            // bars; the one-string constructor parses it back to an equal value.
            Assert.Equal("*E6 North*|" + m_Alias + "|" + url.URL, url.AsSingleString);

            var parsed = new QuadriProjectURL(url.AsSingleString);
            Assert.Equal(url, parsed);
            Assert.True(parsed.GetInfo(out bool ssl, out string server, out string port, out string app, out string modelName, out string projectName, out CoordRefSystem crs, out string tcpsProject, out string tcpsOrganization));
            Assert.Equal(new object[] { false, "localhost", "8080", "Main", "Roads", "E6 North", "p7", null }, new object[] { ssl, server, port, app, modelName, projectName, tcpsProject, tcpsOrganization });
            Assert.Equal(new[] { 25832, 5941, 5972 }, new[] { crs.CoordSys, crs.VerticalCRS, crs.CompoundCRS });

            // With SSL on port 443 the scheme becomes https and the port is left out of the URL.
            parsed.SetSSL(true, "443");
            Assert.Equal("https://localhost/Main/Roads/E6 North?compoundCRS=EPSG:5972&projectID=p7", parsed.URL);
            // This URL, with only application and model in its path, makes GetInfo return false.
            Assert.False(new QuadriProjectURL("http://localhost/Main/Roads?projectedCRS=EPSG:25832", null, null).GetInfo(out _, out _, out _, out _, out _, out _, out _, out _, out _));
        }

        [Fact]
        public void FeatureCatalogueNameComesFromTheConfigurationServiceOrFallsBackToTheId()
        {
            string custom = Catalogue("customfeaturecatalogs", "Own", "2023-12-24");
            // Custom catalogues are looked up too; an unknown id comes back unchanged.
            Assert.Equal("Own 2 - " + new DateTime(2023, 12, 24).ToShortDateString() + " [P]", QuadriConfigurationClient.GetFeatureCatalogFriendlyName(custom));
            Assert.Equal("unknown-7", QuadriConfigurationClient.GetFeatureCatalogFriendlyName("unknown-7"));

            // A look-up that failed (no date) is tried again; one that worked is kept.
            string id = Catalogue("featurecatalogs", "Roads", null);
            // Without a date the look-up counts as failed and returns the id.
            Assert.Equal(id, QuadriConfigurationClient.GetFeatureCatalogFriendlyName(id));
            Catalogue("featurecatalogs", "Roads", "2024-01-02", id);
            string name = QuadriConfigurationClient.GetFeatureCatalogFriendlyName(id);
            Assert.Equal("Roads 2 - " + new DateTime(2024, 1, 2).ToShortDateString() + " [P]", name);
            Directory.Delete(Path.Combine(m_Folder, "configuration"), true);
            // With the configuration folder deleted the same name still comes back, so a
            // successful look-up is cached.
            Assert.Equal(name, QuadriConfigurationClient.GetFeatureCatalogFriendlyName(id));
        }
    }
}
