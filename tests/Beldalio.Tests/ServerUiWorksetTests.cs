/*
 * Runs worksets end to end through the start application's registered server actions, tools and
 * dialogs, against a ModelServer over a fresh server folder. That folder's Q_0 model is replaced
 * with three roads and a task tree: root 1, folder Design 20, tasks Survey 21 and Drain 22.
 * Helpers reach private ServerUI methods by reflection to download project North as the projects
 * page does, open it through the internal WorksetOpener, change a road's attribute 10 and save,
 * and read locks and transactions from server state. The Bob helper switches the session to a
 * second user to share and reserve from another workset, then logs back on as anna, so tests call
 * it between their own steps. ServerShareReceiveTests reuses an instance and these static helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.Server.UI;
using Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog;
using Cyvovo.Beldalio.Core.Server.UI.Tools;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using QuadriBIMClientAPI;
using QuadriBIMClientAPI.Model;
using QuadriServer;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// Worksets through the server UI (006) as the start joins it: download and open, share,
    /// reserve and release, receive, local changes. Anna works in a
    /// workset of project North; Bob changes things from a workset of his own.
    /// </summary>
    [Collection("Server")]
    public class ServerUiWorksetTests : IDisposable
    {
        /// <summary>
        /// Every task is read-only; Survey's result holds road 100 and Drain's holds road 101,
        /// while road 102 lies in no task; opening a workset upgrades it to stream version 4.120.
        /// </summary>
        private const string WorksetXml = @"<Model name='Roads' typeRegistry='7' streamVersion='4.120'>
  <Crs library='EPSG' projected='25832'/>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/></FeatureType>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value></Feature>
  <Feature id='101' type='1'><Value attribute='10'>3</Value></Feature>
  <Feature id='102' type='1'><Value attribute='10'>2</Value></Feature>
  <TaskRoot taskType='1' readOnly='true'/>
  <TaskFolder name='Design' taskType='20' readOnly='true'>
    <Task name='Survey' taskType='21' readOnly='true'><Execution name='Run'><Result types='1' features='100'/></Execution></Task>
  </TaskFolder>
  <Task name='Drain' taskType='22' readOnly='true'><Execution name='Run'><Result types='1' features='101'/></Execution></Task>
</Model>";

        private readonly string m_Folder;
        internal readonly ModelServer m_Server;

        public ServerUiWorksetTests()
        {
            Assert.NotNull(Start.Application);
            // An operation shows its progress dialog on a pool thread; it must come (and go) at
            // once, before the operation's next dialog, as it does on a machine at rest.
            System.Threading.ThreadPool.SetMinThreads(16, 16);
            m_Folder = Start.NewServer();
            File.WriteAllText(Path.Combine(m_Folder, "Main", "Q_0", "model.xml"), WorksetXml);
            // ModelServer reads the same Main folder the client writes, so tests check locks and
            // transactions straight from its state.
            m_Server = new ModelServer(Path.Combine(m_Folder, "Main"));
            // Downloads go under the test folder, which Dispose deletes.
            BeldalioConfiguration.DownloadFromServerCustomDownloadPath = Path.Combine(m_Folder, "Download");
            // Each test starts logged on as user anna.
            LogOn("anna", "secret");
        }

        public void Dispose()
        {
            // The text drawing of the runtime's forms is not safe on two threads at once: the
            // next test waits until the last progress dialog has gone.
            for (int i = 0; i < 100 && ServerOperations.CurrentProgressDialogBox?.Visible == true; i++)
                System.Threading.Thread.Sleep(20);
            // Deactivating tools, then removing and disposing every QuadriModel, leaves the next
            // test an empty data manager; ToList lets models be removed while iterating.
            Start.Application.ToolManager.Deactivate();
            foreach (QuadriModel model in ApplicationBase.DataManager.Models.OfType<QuadriModel>().ToList())
            {
                ApplicationBase.DataManager.Models.Remove(model);
                model.Dispose();
            }
            ApplicationBase.DataManager.ActiveModel = null;
            Directory.Delete(m_Folder, true);
        }

        internal static ServerManager Manager => ServerManagerFactory.Instance();

        private static void LogOn(string user, string password) =>
            Assert.True(Manager.connect(user, password, new ServerProperties { Alias = "Main", ServerName = "localhost", ApplicationName = "Main", ModelSchemaName = "Q_0" }, "op"));

        private static object Call(Type type, string method, params object[] args) =>
            type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);

        /// <summary>
        /// Runs a server action as the start registered it.
        /// </summary>
        internal static void Run(string action, object target) =>
            Start.Application.ActionManager.Find(typeof(ServerActions).FullName + ":" + action).Execute(target);

        /// <summary>
        /// Downloads project North as the projects page does; returns the workset's model name.
        /// </summary>
        internal static string Download()
        {
            // Project 10 is North.
            var project = (ServerProject)Manager.taskTypeGet(10, "op");
            Type ui = typeof(ServerUI);
            // Makes sure the project's download folder exists, then takes a model name not yet
            // used there; a second download gets North_2, as a fault test checks.
            string folder = (string)Call(ui, "EnsureDownloadFolder", Call(ui, "FindQuadriDownloadFolder", project));
            string name = (string)Call(ui, "GetSuggestedQuadriModelName", project, folder);
            // The workset path is folder/name/name; the args array is kept so the path at index 1
            // can be returned after the call.
            var args = new object[] { project, Path.Combine((string)Call(ui, "EnsureDownloadFolder", Path.Combine(folder, name)), name), project.SelectionCrit.CoordRefSys, false, new Operation("Download"), null };
            Assert.True((bool)Call(ui, "GetModelFromServer", args));
            return (string)args[1];
        }

        internal static QuadriModel Open(string name) =>
            (QuadriModel)Call(typeof(ServerUI).Assembly.GetType(typeof(ServerUI).Namespace + ".WorksetOpener"), "Open", name + ".QuadriModel");

        /// <summary>
        /// Opens the workset with road 100 (in Survey's result) made wider and saved.
        /// </summary>
        private static QuadriModel OpenChanged(string name)
        {
            QuadriModel model = Open(name);
            Change(model, 100, "7.25");
            return model;
        }

        internal static void Change(QuadriModel model, int feature, string width)
        {
            // Marking the feature Updated is what makes the new width count as a local change to
            // share.
            QuadriFeatureItem road = model.Project.GetCompleteFeatureSet().GetItemFromID(feature);
            road.Attributes.GetAttribute(10).Text = width;
            road.FeatureState = QuadriItemServerState.Updated;
            model.Save();
        }

        internal static string Width(QuadriModel model, int feature) => model.Project.GetCompleteFeatureSet().GetItemFromID(feature).Attributes.GetAttribute(10).Text;

        private static QuadriTaskType Task(QuadriModel model, string name) => model.TaskTree.TaskIndex.All.Single(t => t.Name == name);

        /// <summary>
        /// Task type ids the user's worksets lock on the server, sorted so tests can compare
        /// arrays.
        /// </summary>
        internal int[] Locks(string user) => m_Server.State("Q_0").Worksets.Where(w => w.User == user).SelectMany(w => w.TaskTypeLocks).OrderBy(id => id).ToArray();

        /// <summary>
        /// Each control followed by its descendants, to any depth.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Bob, in a workset of his own, shares a change of the model text and reserves a task
        /// type (0: none of ours).
        /// </summary>
        internal void Bob(string text, string change, int reserve = 0)
        {
            // Switches the session to bob; the method always ends by logging user anna on again.
            LogOn("bob", "pw");
            string bob = Path.Combine(m_Folder, "bob");
            ServerProperties workset = Manager.getSelectedServerProperties().Copy();
            List<LockWrapper> locks = null, conflicts = null;
            ServerUpdates updates = null;
            Manager.downloadQuadriModel(bob, workset, null, false, ref locks, "op");
            // Replaces text directly in bob's file, so text must occur there; equal text and
            // change still save a transaction with nothing changed.
            File.WriteAllText(bob + ".QuadriModel", File.ReadAllText(bob + ".QuadriModel").Replace(text, change));
            Manager.saveExistingQuadriModel(bob, workset, IntPtr.Zero, false, "bob's widths", null, null, "op");
            // The reserve runs even for 0, and its status is not checked.
            Manager.reserve(bob, workset, IntPtr.Zero, false, new List<int> { reserve }, ref updates, ref locks, ref conflicts, null, false, "op", false);
            LogOn("anna", "secret");
        }

        /// <summary>
        /// Answers the next dialog that is of the kind (a progress dialog of an operation may still
        /// be closing beside it); message boxes and plain forms have no public class of their own.
        /// </summary>
        internal static DialogDriver Answer(DialogDriver driver, Func<Form, bool> kind, Action<Form> answer)
        {
            return driver.Answer<Form>(any =>
            {
                // Takes a visible modal form of the wanted kind from all open forms, since the
                // dialog that fired the answer may be a progress dialog; when none is found the
                // answer registers itself again to wait for the next dialog.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && kind(f));
                if (form != null)
                    answer(form);
                else
                    Answer(driver, kind, answer);
            });
        }

        [Fact]
        public void DownloadWritesTheWorksetAndOpenWorksetMakesItTheActiveModel()
        {
            string name = Download();
            ServerProperties workset = Utilities.getWorksetProperties(name);
            Assert.True(File.Exists(name + ".QuadriModel"));
            // The workset carries project 10, user anna and the id of the only workset the server
            // knows.
            Assert.Equal(new object[] { 10, "anna", m_Server.State("Q_0").Worksets.Single().Id }, new object[] { workset.ProjectId, workset.UserName, workset.WorksetId });

            using (new DialogDriver().Answer<OpenServerWorksetForm>(form =>
            {
                // The open dialog's list items carry the workset path in Tag.
                form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => (string)i.Tag == name + ".QuadriModel").Selected = true;
                form.DialogResult = DialogResult.OK;
            }))
            {
                Run("OpenServerWorkset", null);
            }
            var model = (QuadriModel)ApplicationBase.DataManager.ActiveModel;
            Assert.Equal(name + ".QuadriModel", model.FileName);
            Assert.Equal(workset.WorksetId, Utilities.getWorksetProperties(model).WorksetId);
            Assert.Equal("Survey", model.TaskTree.TaskIndex.All.Single(t => t.TaskTypeID == 21).Name);

            // One of an older program (4.99), downloaded into UTM 33 (the archive's is UTM 32):
            // opening upgrades it, and a receive brings the area of interest into UTM 33.
            name = Download();
            // Stream version and projected CRS are changed in the file before opening.
            File.WriteAllText(name + ".QuadriModel", File.ReadAllText(name + ".QuadriModel").Replace("4.120", "4.99").Replace("25832", "25833"));
            // Opening this file shows a message box, matched by type name since its class is not
            // public.
            using (Answer(new DialogDriver(), f => f.GetType().Name == "MessageBoxForm", f => f.DialogResult = DialogResult.OK))
                model = Open(name);
            Assert.Equal("4.120", QuadriModel.Info.GetInternalStreamVersionFromFile(name + ".QuadriModel"));
            using (new DialogDriver().Answer<QuadriDCMMessageDialog>(f => f.DialogResult = DialogResult.OK))
                Run("QuadriDCMReceiveActionWithPreview", model);
            // X of the first area-of-interest point, compared to one decimal place.
            Assert.Equal(-673752.5, model.Information.AreaOfInterest[0].X, 1);
        }

        [Fact]
        public void ShareSelectedSendsTheSelectedTasksChangesAndShareAllTheRest()
        {
            QuadriModel model = OpenChanged(Download());
            // Road 102 lies in no task, so sharing Survey leaves it unshared.
            Change(model, 102, "4");
            using (new DialogDriver().Answer<ShareSelectedTasksDialog>(form =>
            {
                All(form).OfType<TextBox>().Single().Text = "survey";
                All(form).OfType<Button>().Single(b => b.Text == "Share").PerformClick();
            }))
            {
                Run("ShareSelectedAction", Task(model, "Survey"));
            }
            ServerTransaction shared = m_Server.State("Q_0").Transactions.Single();
            // The transaction lists task type 21 and only feature 100.
            Assert.Equal(new[] { 21, 100 }, new[] { shared.TaskTypeIds.First(), shared.Changes.Single().Id });
            // Survey is clean afterwards, but the model still has road 102 to share.
            Assert.Equal(new[] { false, true }, new[] { Utilities.TaskTypeHasChanges(Task(model, "Survey")), model.HasDataToShare });

            ToolManager tools = Start.Application.ToolManager;
            Assert.True(tools.Activate(tools.Tools.OfType<ShareToServerComprehensiveTool>().Single(), new ToolActivationArgs(model)));
            using (Answer(new DialogDriver(), f => f.GetType() == typeof(Form), form =>
            {
                form.Controls.OfType<TextBox>().Single().Text = "the rest";
                form.DialogResult = DialogResult.OK;
            }))
            {
                Assert.True(tools.Confirm());
            }
            shared = m_Server.State("Q_0").Transactions.Last();
            // The second share holds only road 102, with the typed description.
            Assert.Equal(new object[] { "the rest", 102 }, new object[] { shared.Description, shared.Changes.Single().Id });
            Assert.Contains(">4<", File.ReadAllText(m_Server.ModelFile("Q_0")));
            Assert.False(model.HasDataToShare);
        }

        [Fact]
        public void ReserveReleaseRefreshAndDeleteTheWorkset()
        {
            string name = Download();
            QuadriModel model = Open(name);
            // Reserving only the selected item locks folder 20 and not its child Survey.
            Run("ReserveSelectedItemsOnlyAction", Task(model, "Design"));
            Assert.Equal(new[] { 20 }, Locks("anna"));
            // ReserveAction on the root locks the whole tree: root 1, folder 20 and tasks 21 and
            // 22.
            Run("ReserveAction", model.TaskRoot);
            Assert.Equal(new[] { 1, 20, 21, 22 }, Locks("anna"));
            Assert.Equal("Anna Berg", Task(model, "Survey").LockedByUser);
            // With everything locked there is nothing more to reserve and something to release.
            Assert.Equal(new[] { false, true }, new[] { ServerActions.CanReserve(model.TaskRoot), ServerActions.CanRelease(model.TaskRoot) });
            Run("ReleaseSelectedItemsOnlyAction", Task(model, "Design"));
            // Releasing only Design frees 20 and keeps its child 21 and the root.
            Assert.Equal(new[] { 1, 21, 22 }, Locks("anna"));
            Run("ReleaseAction", model.TaskRoot);
            Assert.Empty(Locks("anna"));
            Assert.Equal(new[] { true, false }, new[] { ServerActions.CanReserve(model.TaskRoot), ServerActions.CanRelease(model.TaskRoot) });

            // The other user changes nothing but reserves Drain, 22.
            Bob(">5.5<", ">5.5<", 22);
            Run("RefreshLockedBy", model);
            // Lock owners are read back from the server: Survey none, Drain the other user's full
            // name.
            Assert.Equal(new[] { "", "Bob Lie" }, new[] { Task(model, "Survey").LockedByUser, Task(model, "Drain").LockedByUser });

            using (Answer(new DialogDriver(), f => f.GetType().Name == "MessageBoxForm", form => form.DialogResult = DialogResult.Yes))
            {
                // Deleting asks for confirmation, then removes the workset folder, the server's
                // workset record and the model, leaving only bob's workset.
                Run("DeleteWorkset", model);
            }
            Assert.False(Directory.Exists(Path.GetDirectoryName(name)));
            Assert.Equal(new[] { "bob" }, m_Server.State("Q_0").Worksets.Select(w => w.User));
            Assert.DoesNotContain(model, ApplicationBase.DataManager.Models);
        }

        [Fact]
        public void ReceiveWithPreviewAndSilentlyBringsAnotherWorksetsShares()
        {
            string name = Download();
            QuadriModel model = Open(name);
            Bob(">5.5<", ">9<");
            // Presses Receive in the preview dialog; Answered names each dialog that appeared.
            using (var driver = new DialogDriver().Answer<QuadriDCMReceiveDialog>(form => All(form).OfType<Button>().Single(b => b.Text == "Receive").PerformClick()))
            {
                Run("QuadriDCMReceiveActionWithPreview", model);
                Assert.Equal(new[] { "QuadriDCMReceiveDialog" }, driver.Answered);
            }
            Assert.Equal("9", Width(model, 100));
            // After receive, the workset's SynchronizationId equals the id of the server's only
            // transaction.
            Assert.Equal(m_Server.State("Q_0").Transactions.Single().Id, Utilities.getWorksetProperties(name).SynchronizationId);

            // The other user now changes road 101 from 3 to 2.
            Bob(">3<", ">2<");
            using (var driver = new DialogDriver())
            {
                Run("ReceiveSilentlyAction", model);
                Assert.Empty(driver.Answered);
            }
            Assert.Equal("2", Width(model, 101));
            // Received changes do not count as data to share.
            Assert.False(model.HasDataToShare);
        }

        [Fact]
        public void LocalChangesShowIn2DAnd3DWindowsAndInTheList()
        {
            QuadriModel model = OpenChanged(Download());
            ToolManager tools = Start.Application.ToolManager;
            var share = tools.Tools.OfType<ShareToServerComprehensiveTool>().Single();
            // Activating the share tool adds an options control whose ribbon buttons are clicked
            // through the protected OnClick by reflection.
            Assert.True(tools.Activate(share, new ToolActivationArgs(model)));
            var chunk = (UiRibbonChunk)tools.OptionsControls.OfType<ShareToolOptionsControl>().Single().RibbonChunkItem;
            foreach (UiRibbonButton button in chunk.RibbonChunkItems)
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(button.Control, new object[] { EventArgs.Empty });
            Assert.All(chunk.RibbonChunkItems, b => Assert.True(((UiRibbonButton)b).Checked));
            var windows = Start.Application.UI.WindowManager.Windows.OfType<GraphicalWindow>().ToList();
            // The buttons open a plan window and a scene window, each showing only this model and
            // titled with its name.
            Assert.Equal(new[] { WindowType.Plan, WindowType.Scene }, windows.Select(w => w.WindowType).ToArray());
            Assert.All(windows, w => Assert.Equal(new object[] { model }, w.ShownItems));
            Assert.All(windows, w => Assert.EndsWith(" " + model.Name, w.Text));

            string[] listed = null;
            using (new DialogDriver().Answer<TasksSelectionForm>(form =>
            {
                // Each row is read as task name and second column.
                listed = form.Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text + ": " + i.SubItems[1].Text).ToArray();
                form.DialogResult = DialogResult.OK;
            }))
            {
                // The sub-tool shows the list form while it activates.
                Assert.True(tools.Activate(share.SubTools.OfType<ShowLocalChangesInListTool>().Single(), null));
            }
            // Only Survey appears, since road 100 is the one change and lies in its result.
            Assert.Equal(new[] { "Survey: Results edited" }, listed);
            tools.Deactivate();
            // Deactivating the tool closes the windows it opened.
            Assert.Empty(Start.Application.UI.WindowManager.Windows);
        }

        [Fact]
        public void Faults_AShareCutOffBeforeItsCommitIsRolledBackWhenTheWorksetIsOpenedAgain()
        {
            string name = Download();
            QuadriModel model = OpenChanged(name);
            // Records a local share transaction as begun, with true where the reserve case passes
            // false; the save then commits one server transaction, and the model is dropped
            // without finishing the local step.
            Utilities.CreateTransaction(model, ServerOperationEnum.SaveExisting, new Operation("Share"), true, "Share", "cut off");
            Manager.saveExistingQuadriModel(name, Utilities.getWorksetProperties(name), model.TaskTree.TaskManagerPtr, false, "cut off", null, null, "op");
            Assert.Single(m_Server.State("Q_0").Transactions);
            ApplicationBase.DataManager.Models.Remove(model);
            model.Dispose();

            using (var driver = new DialogDriver().Answer<QuadriDCMMessageDialog>(form => form.DialogResult = DialogResult.OK))
            {
                // Reopening shows a message dialog and keeps the local 7.25, while the server
                // rolls the transaction back to 5.5 and the InTransaction file is removed.
                Assert.Equal("7.25", Width(Open(name), 100));
                Assert.Equal(new[] { "QuadriDCMMessageDialog" }, driver.Answered);
            }
            Assert.Empty(m_Server.State("Q_0").Transactions);
            Assert.Contains(">5.5<", File.ReadAllText(m_Server.ModelFile("Q_0")));
            Assert.False(File.Exists(name + ".InTransaction"));
        }

        [Fact]
        public void Faults_ASecondDownloadGetsAFolderOfItsOwnAndAReserveOthersHoldTakesNothing()
        {
            string name = Download();
            // A second download of North gets its own North_2 folder and file.
            Assert.EndsWith(Path.Combine("North_2", "North_2"), Download());
            QuadriModel model = Open(name);
            Bob(">5.5<", ">5.5<", 22);
            // The other user holds 22, so reserving Drain locks nothing and Drain stays read-only.
            Run("ReserveAction", Task(model, "Drain"));
            Assert.Empty(Locks("anna"));
            Assert.True(Task(model, "Drain").ReadOnly);
            // The refused reserve leaves no InTransaction file and no folder under the server's
            // schema folder.
            Assert.False(File.Exists(name + ".InTransaction"));
            Assert.Empty(Directory.GetDirectories(Path.Combine(m_Folder, "Main", "Q_0")));
        }
    }
}
