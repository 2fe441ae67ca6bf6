/*
 * Both routes end in RunReceive: the preview constructor lists the non-empty pending transactions
 * and calls RunReceive from the Receive button, while RunReceiveWithoutPreview first connects and
 * checks the feature catalogue. RunReceive takes the task lock, runs the server receive inside a
 * seven-step ServerOperations process, then either rolls back or reloads and commits, and always
 * unlocks and reloads the changes to share. On success the received updates replace
 * CurrentServerUpdates, and any lost predecessors are logged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio.Core.Toolkits;
using Cyvovo.Core.Log;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Receive: brings the changes other users shared into the workset. With a preview the
    /// dialog lists the pending transactions and receives when the user presses Receive; without
    /// one (RunReceiveWithoutPreview) it connects and receives at once. The received changes are
    /// then in CurrentServerUpdates.
    /// </summary>
    public class QuadriDCMReceiveDialog : Form
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly QuadriModel m_Model;
        /// <summary>
        /// Null when built with the one-argument constructor; RunReceiveWithoutPreview takes the
        /// operation as a parameter instead.
        /// </summary>
        private readonly Operation m_Operation;

        /// <summary>
        /// For a receive without preview.
        /// </summary>
        public QuadriDCMReceiveDialog(QuadriModel qm)
        {
            // Builds no controls, so this form has no content of its own.
            m_Model = qm;
        }

        public QuadriDCMReceiveDialog(QuadriModel qm, ServerUpdates serverUpdates, string loggedInUserName, Operation operation)
            : this(qm)
        {
            m_Operation = operation;
            // Holds the updates shown in the list until a successful receive replaces them.
            CurrentServerUpdates = serverUpdates;

            Text = "Receive - " + qm.Name;
            FormBorderStyle = FormBorderStyle.Sizable;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = SystemFonts.MessageBoxFont;
            ClientSize = new Size(640, 360);

            var header = new Label
            {
                Text = string.Format("Changes shared by others since the last receive (signed in as {0}):", loggedInUserName),
                Dock = DockStyle.Top,
                Height = 28,
                Padding = new Padding(6, 8, 6, 0)
            };
            var list = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
            list.Columns.Add("Date", 130);
            list.Columns.Add("User", 110);
            list.Columns.Add("Description", 220);
            list.Columns.Add("Changes", 160);
            // Empty transactions are skipped, so the list can have fewer rows than
            // TransactionList.
            foreach (Transaction transaction in serverUpdates.TransactionList.Where(t => !t.IsEmpty()))
            {
                DateTime date;
                // Parsed with the invariant culture and round-trip kind, so a value marked as UTC
                // is converted to local time correctly; an unparsable value is shown as it is.
                string dateText = DateTime.TryParse(transaction.TransactionDate, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out date)
                    ? date.ToLocalTime().ToString("g")
                    : transaction.TransactionDate;
                var item = new ListViewItem(dateText);
                item.SubItems.Add(transaction.UserName);
                item.SubItems.Add(transaction.TaskDescription);
                // Features and net elements are summed over their type groups: two feature types
                // holding 3 and 4 features show "7 feature(s)".
                item.SubItems.Add(string.Format("{0} task(s), {1} feature(s), {2} net element(s)",
                    transaction.TaskTypeList.Count,
                    transaction.FeatureTypeList.Sum(f => f.FeatureList.Count),
                    transaction.NetElementTypeList.Sum(n => n.NetElementList.Count)));
                list.Items.Add(item);
            }

            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, Height = 36 };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var receiveButton = new Button { Text = "Receive" };
            // The receive runs synchronously inside the click, and the dialog closes with OK or
            // Abort depending on its result.
            receiveButton.Click += (sender, e) =>
            {
                bool received;
                try
                {
                    received = RunReceive(m_Operation);
                }
                catch (ServerAccessException ex)
                {
                    // HandleServerAccessException reports whether it dealt with the exception; if
                    // not, it is rethrown out of the click handler with its stack kept.
                    if (!ServerOperations.HandleServerAccessException(ex))
                    {
                        throw;
                    }
                    received = false;
                }

                if (received)
                {
                    // Logs the updates that RunReceive has just stored in CurrentServerUpdates.
                    ServerUI.SendTransactionLogToUserLog(m_Model, CurrentServerUpdates);
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // Abort tells a failed receive apart from Cancel.
                    DialogResult = DialogResult.Abort;
                }
            };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(receiveButton);
            Controls.Add(list);
            Controls.Add(header);
            Controls.Add(buttons);
            // Enter starts the receive.
            AcceptButton = receiveButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// The changes brought in by the last receive (before it: the ones shown).
        /// </summary>
        public ServerUpdates CurrentServerUpdates { get; private set; }

        /// <summary>
        /// Connects for the workset, checks the feature catalogue and receives. False when
        /// connecting or the receive failed or was cancelled.
        /// </summary>
        public bool RunReceiveWithoutPreview(Operation operation)
        {
            // Returns false before any connection when no model was given.
            if (m_Model == null)
            {
                return false;
            }

            string quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(m_Model);
            bool loginCancelled;
            bool serverAccessExceptionHandled;
            // When no connection is made, the log records whether the log-on was cancelled.
            if (!ServerUI.QuadriDCMConnect(quadriModelName, m_Model, operation, out loginCancelled, out serverAccessExceptionHandled))
            {
                m_Log.InfoFormat("Receive for '{0}' not done: no connection (cancelled: {1})", m_Model.Name, loginCancelled);
                return false;
            }

            // A failed catalogue check stops the receive before anything is changed.
            if (!ServerUI.EnsureFeatureCatalogVersion(m_Model, operation))
            {
                return false;
            }

            return RunReceive(operation);
        }

        /// <summary>
        /// Receives in a transaction, as a reserve does: the workset is saved, the server's
        /// changes are written into the model file, the model is read again from that file so it
        /// holds them, and the transaction (local save, server commit, backup) is committed. The
        /// synchronization id the receive moved on is saved with the workset properties.
        /// </summary>
        private bool RunReceive(Operation operation)
        {
            string quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(m_Model);
            // Returns before any server work when the task lock cannot be taken.
            if (!ServerUI.CanTaskLockBeAcquired(m_Model))
            {
                return false;
            }

            ServerOperationStatusCodeEnum statusCode = ServerOperationStatusCodeEnum.NOT_INITIATED;
            // These locals are filled by the delegate that StartProcess runs and are read after it
            // returns; they carry the results out of the delegate.
            var lostPredecessors = new Dictionary<int, List<int>>();
            // Taken before the model is reloaded, and used only to log lost predecessors
            // afterwards.
            Dictionary<int, string> taskDefinitionMap = ServerUI.GetTaskDefinitionMap(m_Model);
            List<LockWrapper> lockList = null;
            ServerUpdates received = null;
            IUserLog userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);

            // Runs the delegate as a seven-step process with a Receive-mode progress dialog; a
            // false result from the delegate makes StartProcess return false.
            bool success = ServerOperations.StartProcess(operation, Resource1.ProgressBarTitleReceive,
                Resource1.ProgressBarModelName + ": " + m_Model.Name, 7, ProgressDialogBox.OperationMode.Receive,
                delegate
                {
                    // On failure, TryLock lists the task trees locked elsewhere; each is logged by
                    // its task definition, or by its Guid when no definition is found, and no
                    // transaction is started.
                    if (!m_Model.TaskLocks.TryLock(out TaskLock[] lockedTaskTrees))
                    {
                        userLog.Fatal(string.Format(Resource1.TryLockFailedFeedbackText, Environment.NewLine,
                            string.Join(Environment.NewLine, lockedTaskTrees.Select(item => m_Model.TaskTree.TaskIndex.FindTaskDefinition(item.Guid) ?? (object)item.Guid))));
                        return false;
                    }

                    try
                    {
                        TransactionControl transaction;
                        try
                        {
                            // The transaction is created with ServerOperationEnum.Reserve; a null
                            // result ends the receive with false, and the finally below still
                            // unlocks.
                            transaction = Utilities.CreateTransaction(m_Model, ServerOperationEnum.Reserve, operation, false, Resource1.ProgressBarTitleReceive, string.Empty, true);
                            if (transaction == null)
                            {
                                return false;
                            }
                        }
                        catch (Exception e) when (!(e is ServerAccessException))
                        {
                            m_Log.Warn("Could not start the receive transaction", e);
                            userLog.Fatal(Resource1.Unable_to_start_Receive_transaction + Environment.NewLine + Environment.NewLine + Resource1.ExceptionDetailsText + e.Message, e);
                            return false;
                        }

                        try
                        {
                            ServerOperations.NextSubOperationStarted(Resource1.SubOperation_Receive, "QuadriDCMReceiveDialog.cs / RunReceive(): Receive the shared transactions.");
                            // Fills received and lockList through ref and adds entries to
                            // lostPredecessors.
                            statusCode = ServerManagerFactory.Instance().receive(quadriModelName, transaction.WorksetProperties, m_Model.TaskTree.TaskManagerPtr,
                                ref received, ref lockList, lostPredecessors, operation.ToString(), false);
                            ServerOperations.CurrentSubOperationCompleted();
                            if (!Utilities.CheckErrorCode(statusCode, quadriModelName))
                            {
                                // A failing status code is rolled back before anything is
                                // reloaded.
                                transaction.Rollback();
                                return false;
                            }
                            // Abort is checked only after the receive has finished; the
                            // ServerOperationCanceled thrown here is caught below and rolled back.
                            if (ServerOperations.Interrupted)
                            {
                                throw new ServerOperationCanceled();
                            }

                            // The transaction saved the model before the receive, so reading the
                            // file again loses nothing and brings in what was received.
                            m_Model.RollbackAndReload(FileHandlingPolicies.LockedFileMessageBox);
                            // Anything thrown here is covered by the rollback catches below.
                            transaction.CheckForDebugExceptions();
                        }
                        catch (ServerOperationCanceled)
                        {
                            transaction.Rollback();
                            // A cancel ends with false, not an exception.
                            return false;
                        }
                        catch (ServerAccessException ex)
                        {
                            // The exception is passed to the rollback and then rethrown, so the
                            // caller's handler still sees it.
                            transaction.Rollback(ex);
                            throw;
                        }
                        catch
                        {
                            // Any other failure is rolled back and rethrown.
                            transaction.Rollback();
                            throw;
                        }

                        // Commits only after the reload succeeded.
                        transaction.Commit(true);
                        // Refreshes the reservations from the lock list the receive returned.
                        ServerUI.RefreshReservationStatus(m_Model, operation, lockList);
                        return true;
                    }
                    finally
                    {
                        // Runs on every exit once the lock was taken, so the task locks are
                        // released even after a failure or rethrow.
                        m_Model.TaskLocks.Unlock();
                        m_Model.ReloadChangesToShare();
                    }
                });

            // On failure CurrentServerUpdates keeps its previous value.
            if (!success)
            {
                return false;
            }

            // A null result becomes an empty ServerUpdates, so after success CurrentServerUpdates
            // is never null.
            CurrentServerUpdates = received ?? new ServerUpdates();
            // Logged only when at least one task lost predecessors, with names from the map taken
            // before the reload.
            if (lostPredecessors.Keys.Count > 0)
            {
                ServerUI.LogLostPredecessors(lostPredecessors, taskDefinitionMap);
            }
            // Runs after the reload, so the flag reflects the model as received.
            ServerUI.RefreshLocallyChangedFlag(m_Model);
            m_Log.InfoFormat("Received {0} transaction(s) into '{1}'", CurrentServerUpdates.TransactionList.Count, m_Model.Name);
            return true;
        }
    }
}
