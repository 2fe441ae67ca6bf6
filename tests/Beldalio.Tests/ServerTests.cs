/*
 * Tests the server client API directly, without the UI. Each test instance writes a server
 * description and a one-feature model into its own temporary folder, points QUADRI_SERVER_FOLDER
 * at it, and logs out the ServerManager instance from the factory. Tests then log on and download
 * worksets for two users through the Download helper. They exercise listing, failed log-on,
 * reserve conflicts, share, receive, rollback and background receive, checking status codes, lock
 * lists and model files on disk. The Server collection keeps these tests from running alongside
 * others that use the same factory instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using log4net.Appender;
using QuadriBIMClientAPI;
using QuadriBIMClientAPI.Model;
using QuadriBIMClientAPI.Utils;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// The server client against the model-server stand-in, in a folder of its own per test.
    /// </summary>
    [Collection("Server")]
    public class ServerTests
    {
        /// <summary>
        /// Two users, one archive with schema Q_0, project 10 open to both users and project 11
        /// open only to bob; {0} is filled with a new Guid per test.
        /// </summary>
        private const string ServerXml = @"<Server About='Test server' Build='1'>
  <User Id='anna' Name='Anna Berg' Password='secret'/>
  <User Id='bob' Name='Bob Lie' Password='pw'/>
  <Archive Schema='Q_0' Name='Roads' Guid='{0}' CoordSys='25832'/>
  <Project Archive='Q_0' Id='10' Name='North' Users='anna bob' AreaOfInterest='1,2 3,4 5,6'/>
  <Project Archive='Q_0' Id='11' Name='South' Users='bob'/>
</Server>";

        /// <summary>
        /// One Road feature, 100, whose attribute 10 holds 5.5; tests replace that text to make
        /// their changes.
        /// </summary>
        private const string ModelXml = @"<Model name='Roads' typeRegistry='7'>
  <FeatureType id='1' name='Road'/>
  <Feature id='100' type='1'><Value attribute='10'>5.5</Value></Feature>
</Model>";

        private readonly string m_Folder;
        private readonly string m_EntityFile;

        public ServerTests()
        {
            // A Guid-named folder per instance keeps tests from seeing each other's server state.
            m_Folder = Path.Combine(Path.GetTempPath(), "ServerTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_Folder, "Main", "Q_0"));
            // The folder layout Main/server.xml and Main/Q_0/model.xml matches the ApplicationName
            // and ModelSchemaName saved in the entity file below.
            File.WriteAllText(Path.Combine(m_Folder, "Main", "server.xml"), string.Format(ServerXml, Guid.NewGuid()));
            File.WriteAllText(Path.Combine(m_Folder, "Main", "Q_0", "model.xml"), ModelXml);
            m_EntityFile = Path.Combine(m_Folder, "Main.Server.xml");
            Utilities.SaveServerPropertiesToFile(m_EntityFile, new ServerProperties { Alias = "Main", ServerName = "localhost", ApplicationName = "Main", ModelSchemaName = "Q_0" });
            // Set before any connect so the client reads this folder; the logout clears a session
            // that an earlier test left on the factory's instance.
            Environment.SetEnvironmentVariable("QUADRI_SERVER_FOLDER", m_Folder);
            ServerManagerFactory.Instance().logout();
        }

        private static ServerManager Manager
        {
            get { return ServerManagerFactory.Instance(); }
        }

        /// <summary>
        /// Downloads a workset for the user, as the download action does: the model name is the
        /// workset's path without ".QuadriModel".
        /// </summary>
        private ServerProperties Download(string user, string password, string file)
        {
            ServerProperties properties = Utilities.ReadServerPropertiesFromFile(m_EntityFile);
            Assert.True(Manager.connect(user, password, properties, "op"));
            // Copies the selected connection properties so that what the download fills in, such
            // as WorksetId, goes into this workset's object and not the connection's own.
            ServerProperties workset = Manager.getSelectedServerProperties().Copy();
            List<LockWrapper> locks = null;
            Assert.Equal(ServerOperationStatusCodeEnum.OK, Manager.downloadQuadriModel(file, workset, null, false, ref locks, "op"));
            Utilities.SaveWorksetServerPropertiesToFile(file + ".Server.xml", workset);
            return workset;
        }

        [Fact]
        public void StartLogsOnListsModelsAndProjectsAndRaisesConnectionChanged()
        {
            var changes = new List<ServerProperties>();
            // Records the after-state of each ConnectionChanged event; logout is expected to raise
            // it with null.
            ConnectionChangedDelegate handler = (before, after) => changes.Add(after);
            Manager.ConnectionChanged += handler;
            try
            {
                // One line per model and one per model: project the user may see, so South, open
                // only to bob, is left out.
                List<string> lines = Program.ListServer(m_EntityFile, "anna", "secret");

                Assert.Equal(new[] { "Roads", "Roads: North" }, lines);
                Assert.Equal("anna", Manager.loggedInUser());
                Assert.Equal("Main", changes.Last().ApplicationName);
                // Project 11 can still be fetched by id, but the permission check refuses the
                // logged-on user.
                var south = (ServerProject)Manager.taskTypeGet(11, "op");
                Assert.False(Manager.loggedInUserAllowedInProject(south));

                Manager.logout();
                Assert.Null(changes.Last());
            }
            finally
            {
                // Unsubscribing in finally keeps this handler off the shared manager for later
                // tests.
                Manager.ConnectionChanged -= handler;
            }
        }

        [Fact]
        public void LogOnRefusesAWrongPasswordAndAServerElsewhere()
        {
            // A wrong password makes ListServer return a single failure line naming the entity
            // file rather than throw.
            Assert.Equal(new[] { "Log on failed: " + m_EntityFile }, Program.ListServer(m_EntityFile, "anna", "wrong"));
            Assert.False(Manager.isConnected(Utilities.ReadServerPropertiesFromFile(m_EntityFile), "op"));

            var elsewhere = new ServerProperties { ServerName = "server.example", ApplicationName = "Main" };
            // A server name other than localhost throws ServerAccessException, whose Data carries
            // the operation id that connect was given.
            var e = Assert.Throws<ServerAccessException>(() => Manager.connect("anna", "secret", elsewhere, "op-1"));
            Assert.Equal(NvdbExceptionType.COULD_NOT_CONNECT_TO_SERVER, e.nvdbExceptionType);
            Assert.Equal("op-1", e.Data[ServerAccessException.Operation_ID]);
            // A properties file that does not exist reads as null rather than throwing.
            Assert.Null(Utilities.ReadServerPropertiesFromFile(Path.Combine(m_Folder, "missing.Server.xml")));
        }

        [Fact]
        public void ReserveRefusesATaskTypeAnotherWorksetHoldsUntilItIsReleased()
        {
            string fileA = Path.Combine(m_Folder, "a"), fileB = Path.Combine(m_Folder, "b");
            ServerProperties a = Download("anna", "secret", fileA);
            // Each download gets its own WorksetId, used below to tell the two worksets' locks and
            // conflicts apart.
            ServerProperties b = Download("bob", "pw", fileB);
            ServerUpdates updates = null;
            List<LockWrapper> locks = null, conflicts = null;

            Assert.Equal(ServerOperationStatusCodeEnum.OK, Manager.reserve(fileA, a, IntPtr.Zero, false, new List<int> { 10 }, ref updates, ref locks, ref conflicts, null, false, "op", false));
            // Asking for 10 and 11 while workset a holds 10 locks 11 only: PartialLockSuccess,
            // with the one conflict naming workset a.
            Assert.Equal(ServerOperationStatusCodeEnum.PartialLockSuccess, Manager.reserve(fileB, b, IntPtr.Zero, false, new List<int> { 10, 11 }, ref updates, ref locks, ref conflicts, null, false, "op", false));
            Assert.Equal(a.WorksetId, conflicts.Single().LockId);
            // Asking only for the held type locks nothing: LockConflict.
            Assert.Equal(ServerOperationStatusCodeEnum.LockConflict, Manager.reserve(fileB, b, IntPtr.Zero, false, new List<int> { 10 }, ref updates, ref locks, ref conflicts, null, false, "op", false));

            // The true argument releases type 10 for workset a, after which b's request succeeds
            // and b holds both 10 and 11.
            Manager.reserve(fileA, a, IntPtr.Zero, true, new List<int> { 10 }, ref updates, ref locks, ref conflicts, null, false, "op", false);
            Assert.Equal(ServerOperationStatusCodeEnum.OK, Manager.reserve(fileB, b, IntPtr.Zero, false, new List<int> { 10 }, ref updates, ref locks, ref conflicts, null, false, "op", false));
            Assert.Equal(new[] { 10, 11 }, locks.Single(l => l.LockId == b.WorksetId).FeatureTypes.Select(f => f.Id).OrderBy(i => i));
        }

        [Fact]
        public void ShareRecordsATransactionThatReceiveBringsAndRollbackUndoes()
        {
            string fileA = Path.Combine(m_Folder, "a"), fileB = Path.Combine(m_Folder, "b");
            ServerProperties a = Download("anna", "secret", fileA);
            ServerProperties b = Download("bob", "pw", fileB);
            // Workset b's file changes 5.5 to 7.25 and adds feature 101, then is saved to the
            // server as one transaction.
            File.WriteAllText(fileB + ".QuadriModel", ModelXml.Replace("5.5", "7.25").Replace("</Model>", "<Feature id='101' type='1'/></Model>"));
            Manager.saveExistingQuadriModel(fileB, b, IntPtr.Zero, false, "widen", null, new Dictionary<int, int>(), "op");

            ServerUpdates updates = new ServerUpdates();
            // The log for workset a holds that one transaction, its features in file order: 100
            // updated, then 101 added.
            Manager.getTransactionLog(fileA, a, ref updates, "op");
            Transaction shared = updates.TransactionList.Single();
            Assert.Equal("Bob Lie", shared.UserName);
            Assert.Equal(new[] { ChangeTypeEnum.UPDATED, ChangeTypeEnum.ADDED }, shared.FeatureTypeList.Single().FeatureList.Select(f => f.ChangeType).ToArray());

            List<LockWrapper> locks = null;
            // Receive writes the transaction into a's file, after which the log for a has nothing
            // left.
            Assert.Equal(ServerOperationStatusCodeEnum.OK, Manager.receive(fileA, a, IntPtr.Zero, ref updates, ref locks, null, "op", true));
            Assert.Contains("7.25", File.ReadAllText(fileA + ".QuadriModel"));
            Assert.Contains("id=\"101\"", File.ReadAllText(fileA + ".QuadriModel"));
            Manager.getTransactionLog(fileA, a, ref updates, "op");
            Assert.True(updates.IsEmpty());

            int before = 0, transaction = 0;
            // beginTransaction fills in a transaction id; the save made inside it is undone by
            // rollbackTransaction, so the server model keeps 7.25 rather than going back to 5.5.
            Manager.beginTransaction(ServerOperationEnum.SHARE, ref before, ref transaction, "op");
            File.WriteAllText(fileB + ".QuadriModel", ModelXml);
            Manager.saveExistingQuadriModel(fileB, b, IntPtr.Zero, false, "undo", null, null, "op");
            Manager.rollbackTransaction(transaction, "op");
            Assert.Contains("7.25", File.ReadAllText(Path.Combine(m_Folder, "Main", "Q_0", "model.xml")));
        }

        [Fact]
        public void BackgroundReceiveCachesAPackageThatReceiveUsesWhileItIsCurrent()
        {
            var memory = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(memory);
            string fileA = Path.Combine(m_Folder, "a"), fileB = Path.Combine(m_Folder, "b");
            ServerProperties a = Download("anna", "secret", fileA);
            ServerProperties b = Download("bob", "pw", fileB);
            File.WriteAllText(fileB + ".QuadriModel", ModelXml.Replace("5.5", "9"));
            Manager.saveExistingQuadriModel(fileB, b, IntPtr.Zero, false, "w", null, null, "op");

            // Starts a background fetch whose cache folder in temp is named by model Guid and
            // workset id; the loop waits up to about 10 seconds for its info file to reach three
            // lines.
            Manager.backgroundReceive(fileA, a, 60, "op");
            string cache = Path.Combine(Path.GetTempPath(), a.ModelGuid + @"\" + a.WorksetId);
            string info = Path.Combine(cache, "LastReceiveInfo.txt");
            for (int i = 0; i < 100 && (!File.Exists(info) || File.ReadAllLines(info).Length < 3); i++)
                Thread.Sleep(100);
            Assert.True(File.Exists(Path.Combine(cache, "ReceivePackage.dat")));
            // One shared transaction is pending, so the info file records NumTransactions=1.
            Assert.Contains("NumTransactions=1", File.ReadAllLines(info));

            ServerUpdates updates = null;
            List<LockWrapper> locks = null;
            // The first receive uses the cached package, logged as valid, and applies width 9.
            Manager.receive(fileA, a, IntPtr.Zero, ref updates, ref locks, null, "op", true);
            Assert.Contains(memory.GetEvents(), e => e.RenderedMessage.StartsWith("The last receive package is valid."));
            Assert.Contains(">9<", File.ReadAllText(fileA + ".QuadriModel"));

            memory.Clear();
            // A second receive against the same cache logs the package as outdated.
            Manager.receive(fileA, a, IntPtr.Zero, ref updates, ref locks, null, "op", true);
            Assert.Contains(memory.GetEvents(), e => e.RenderedMessage.StartsWith("The last receive package is outdated."));
        }
    }
}
