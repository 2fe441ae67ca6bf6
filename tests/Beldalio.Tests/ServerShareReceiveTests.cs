/*
 * Drives an opened workset through the start application's server actions, against the local model
 * server that ServerUiWorksetTests sets up. It reuses an instance of that class for set-up and
 * teardown, and its static helpers under the alias W. Each test downloads project North and lets
 * the Bob helper share a change from a second workset. It then opens the downloaded workset and
 * checks the server's model file, the server's lock table, or attribute 10 of a feature.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.Server.UI;
using Cyvovo.Beldalio.Core.Server.UI.Tools;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using log4net.Appender;
using QuadriBIMClientAPI.Model;
using Xunit;
using W = Beldalio.Tests.ServerUiWorksetTests;

namespace Beldalio.Tests
{
    /// <summary>
    /// Anna's workset among Bob's shares, through the server UI (006) as the start joins it (the
    /// set-up of ServerUiWorksetTests): background receive, a reserve cut off, a share
    /// of all.
    /// </summary>
    [Collection("Server")]
    public class ServerShareReceiveTests : IDisposable
    {
        /// <summary>
        /// A new fixture instance per test means the constructor logs on as user anna over a fresh
        /// server folder, and Dispose closes every model and deletes that folder.
        /// </summary>
        private readonly W m_Workset = new W();

        public void Dispose() => m_Workset.Dispose();

        [Fact]
        public void WithBackgroundReceiveTheWorksetOpensAndReceiveTakesTheShareFromTheCache()
        {
            var memory = new MemoryAppender();
            // Sends log4net output to memory so the test can wait for, and assert on, rendered
            // messages; messages are matched by their opening text only.
            log4net.Config.BasicConfigurator.Configure(memory);
            var settings = Cyvovo.Beldalio.Properties.Settings.Default;
            // These are shared default settings, so the finally block resets them whatever the
            // asserts do, keeping other tests in the collection unaffected.
            settings.BackgroundReceiveEnable = true;
            settings.BackgroundReceiveIntervalMinutes = 60;
            try
            {
                // A project of the cloud: its worksets receive in the background.
                Assert.True(W.Manager.connect("anna", "secret", new ServerProperties { Alias = "Main", ServerName = "localhost", ApplicationName = "Main", ModelSchemaName = "Q_0", TcpsProjectId = "p1" }, "op"));
                string name = W.Download();
                // The second workset shares road 100's width as 9 before user anna's workset
                // opens, so the background fetch has a transaction to cache.
                m_Workset.Bob(">5.5<", ">9<");
                QuadriModel model = W.Open(name);
                // Polls up to 100 times at 100 ms, about 10 seconds, for the fetch to be logged;
                // if it never is, the loop ends quietly and the later asserts fail instead.
                for (int i = 0; i < 100 && !memory.GetEvents().Any(e => e.RenderedMessage.StartsWith("Background receive fetched.")); i++)
                    Thread.Sleep(100);
                // Receive must find the cached package still valid and apply it, which turns road
                // 100's width to 9.
                W.Run("ReceiveSilentlyAction", model);
                Assert.Contains(memory.GetEvents(), e => e.RenderedMessage.StartsWith("The last receive package is valid."));
                Assert.Equal("9", W.Width(model, 100));
            }
            finally
            {
                settings.BackgroundReceiveEnable = false;
                settings.BackgroundReceiveIntervalMinutes = 10;
            }
        }

        [Fact]
        public void AReserveCutOffBeforeItsCommitIsNotRolledBackWhenTheWorksetOpensAgain()
        {
            string name = W.Download();
            QuadriModel model = W.Open(name);
            // Records a local reserve transaction as begun before the server call, then the model
            // is dropped without finishing it, as an interrupted reserve would leave things.
            Utilities.CreateTransaction(model, ServerOperationEnum.Reserve, new Operation("Reserve"), false, "Reserve", "");
            List<LockWrapper> locks = null, conflicts = null;
            ServerUpdates updates = null;
            // Locks task type 21 on the server for this workset.
            W.Manager.reserve(name, Utilities.getWorksetProperties(name), model.TaskTree.TaskManagerPtr, false, new List<int> { 21 }, ref updates, ref locks, ref conflicts, null, false, "op", false);
            // Removing the model from the data manager before Dispose keeps no disposed model
            // registered, the same order the fixture's Dispose uses.
            ApplicationBase.DataManager.Models.Remove(model);
            model.Dispose();

            // A driver with no answers registered just records dialogs, so an empty Answered list
            // shows the reopen asked nothing.
            using (var driver = new DialogDriver())
            {
                W.Open(name);
                Assert.Empty(driver.Answered);
            }
            // The server lock for 21 survives the reopen.
            Assert.Equal(new[] { 21 }, m_Workset.Locks("anna"));
        }

        [Fact]
        public void AShareOfAllCarriesOnlyTheWorksetsOwnChangesAndReceiveBringsTheOthers()
        {
            string name = W.Download();
            // The other user shares road 101 as 8; user anna then changes road 102 to 4 locally,
            // so each side has a change the other lacks.
            m_Workset.Bob(">3<", ">8<");
            QuadriModel model = W.Open(name);
            W.Change(model, 102, "4");
            ToolManager tools = Start.Application.ToolManager;
            // Activating the comprehensive share tool and confirming it shares all local changes
            // of the workset.
            Assert.True(tools.Activate(tools.Tools.OfType<ShareToServerComprehensiveTool>().Single(), new ToolActivationArgs(model)));
            // The description prompt is a plain Form, matched by exact type; the Answer helper
            // skips any progress dialog still open beside it.
            using (W.Answer(new DialogDriver(), f => f.GetType() == typeof(Form), form =>
            {
                form.Controls.OfType<TextBox>().Single().Text = "road 102";
                form.DialogResult = DialogResult.OK;
            }))
            {
                Assert.True(tools.Confirm());
            }
            string stored = File.ReadAllText(m_Workset.m_Server.ModelFile("Q_0"));
            // The server model holds both the other user's 8 and user anna's 4, so sharing 102 did
            // not undo 101.
            Assert.Equal(new[] { true, true }, new[] { stored.Contains(">8<"), stored.Contains(">4<") });

            // Until receive, the local model still shows road 101's old width; receive brings 8
            // and keeps the shared 4.
            W.Run("ReceiveSilentlyAction", model);
            Assert.Equal(new[] { "8", "4" }, new[] { W.Width(model, 101), W.Width(model, 102) });
        }
    }
}
