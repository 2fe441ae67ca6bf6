/*
 * Static helpers that run the desktop side of server work on Quadri models. They log in to the
 * server, check feature catalogue and internal stream versions, receive updates, and refresh lock
 * and reservation state. They also delete or detach worksets, download models, and move areas of
 * interest between coordinate systems. Most server-facing methods first call QuadriDCMConnect,
 * which reuses an open connection or runs single sign-on, a silent login or a login dialog, and
 * they go on only when it returns true; failures turn into message boxes or log entries. Two
 * dictionaries keyed by model, each with one shared tick-count timestamp, cache the "locally
 * changed" and "has lock" answers for a few seconds. Progress steps are reported in pairs of
 * ServerOperations.NextSubOperationStarted and CurrentSubOperationCompleted.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using QuadriBIMClientAPI.Model;
using System.Device.Location;

using Cyvovo.Core;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Collections;
using Cyvovo.Core.Application;

using Cyvovo.Core.UI.Forms;
using Cyvovo.Core.UI.Utils;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.QuadriDCM;
using Cyvovo.Beldalio.Core.QuadriDCM;
using Cyvovo.Beldalio.Core.Toolkits;

using Cyvovo.Beldalio.Forms;
using Cyvovo.Beldalio.Tools.UI;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.AccessManagement;
using QuadriBIMClientAPI.Utils;
using Polygon2D = Cyvovo.Core.Math.Polygon2D;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Holds only static members. Callers pass in the model and an Operation, and most server
    /// manager calls receive that Operation's ToString() value.
    /// </summary>
    public class ServerUI
    {
        /// <summary>
        /// Last result of Utilities.IsLocallyChanged per model. IsLocallyChangedUseCache reads it,
        /// and RefreshLocallyChangedFlag removes a model's entry. A true entry is never re-checked,
        /// so it stays true until that entry is removed.
        /// </summary>
        private static Dictionary<QuadriModel, bool> m_IsModelLocallyChanged = new Dictionary<QuadriModel, bool>();
        /// <summary>
        /// Whether each model's workset had a WorksetId above zero when HasLock last looked;
        /// HasLock refreshes it.
        /// </summary>
        private static Dictionary<QuadriModel, bool> m_HasLock = new Dictionary<QuadriModel, bool>();

        /// <summary>
        /// Millisecond Environment.TickCount stamps shared by all models, so a check made for one
        /// model also delays the next check for every other model. TickCount turns negative after
        /// about 24.9 days of uptime; the readers reset a stamp that is larger than the current
        /// count.
        /// </summary>
        private static int m_LastCheckForLocallyChanged = Environment.TickCount;
        private static int m_LastCheckForHasLock = Environment.TickCount;

        /// <summary>
        /// Class-wide log4net logger, named after the declaring type, for diagnostic messages.
        /// </summary>
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Uses the application's main form as the owner of any login dialog.
        /// </summary>
        internal static bool QuadriDCMConnect(string quadriModelName, QuadriModel activeModel, Operation operation, out bool loginCancelled, out bool serverAccessExceptionHandled)
        {
            return QuadriDCMConnect(quadriModelName, activeModel, operation, Cyvovo.Core.Application.ApplicationBase.Instance.MainForm, out loginCancelled, out serverAccessExceptionHandled);
        }

        /// <summary>
        /// Returns true only when a connection exists and Utilities.CheckProjectAndModelExistence
        /// then passes. It tries, in order: an already open connection, single sign-on, a silent
        /// login when Beldalio.ShowForm is false, and finally a login dialog loop. loginCancelled
        /// is set when the dialog ends with Cancel or single sign-on reports a cancel.
        /// serverAccessExceptionHandled is set when ServerOperations.HandleServerAccessException
        /// accepted a ServerAccessException; exceptions it does not accept are rethrown after the
        /// cursor is restored.
        /// </summary>
        private static bool QuadriDCMConnect(string quadriModelName, QuadriModel activeModel, Operation operation, Form parentForm, out bool loginCancelled, out bool serverAccessExceptionHandled)
        {
            // Both out flags start false, so a plain failure such as missing workset properties
            // leaves callers free to show their own "could not connect" message.
            loginCancelled = false;
            serverAccessExceptionHandled = false;

            // No stored server properties for this model name means there is nothing to connect
            // to, so the method returns false before touching the cursor.
            ServerProperties ws = Utilities.getWorksetProperties(quadriModelName);
            if (ws == null)
            {
                return false;
            }

            string userName = string.Empty;
            string serverQMMWeb = string.Empty;
            string serverName = string.Empty;
            string port = string.Empty;
            bool ssl = false;

            // The proxy setup is copied from the current configuration onto the properties before
            // any connect attempt, so each attempt uses the current proxy settings.
            ws.ProxySetting = (ProxyState)BeldalioConfiguration.ProxySetting;
            ws.ProxyName = BeldalioConfiguration.ProxyName;
            ws.ProxyPort = BeldalioConfiguration.ProxyPort.ToString();

            // Saved so the wait cursor can be undone in both catch blocks and in the finally
            // block.
            Cursor currentCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // With a live connection for these properties no login is needed; only the project
                // and model still have to be found on the server.
                if (ServerManagerFactory.Instance().isConnected(ws, operation.ToString()))
                {
                    return Utilities.CheckProjectAndModelExistence(quadriModelName, activeModel, operation);
                }

                // In the single sign-on path, a failed login or a failed existence check falls
                // through to the final return false, and loginCancelled is whatever
                // DoSingleSignOnLogin reported.
                if (ws != null && ws.UseSSOLogin)
                {
                    if (Utilities.DoSingleSignOnLogin(ws, operation, out loginCancelled, true) && Utilities.CheckProjectAndModelExistence(quadriModelName, activeModel, operation))
                    {
                        return true;
                    }
                }
                else
                {
                    if (ws != null)
                    {
                        // Stored workset values prefill the login form; they stay empty strings
                        // and false when nothing is stored.
                        userName = ws.UserName;
                        serverName = ws.ServerName;
                        serverQMMWeb = ws.QMMName;
                        port = ws.Port;
                        ssl = ws.UseSSL;
                    }

                    // Login form for the credentials path, with the auto-login option hidden.
                    BeldalioLoginForm nlf = new BeldalioLoginForm
                    {
                        UserName = userName,
                        ServerName = serverName,
                        ServerQMMWeb = serverQMMWeb,
                        ServerPort = port,
                        ServerUseSSL = ssl,
                        ShowAutoLogin = false
                    };

                    // A stored user name disables the user name box, so the login uses the
                    // workset's user.
                    if (userName != string.Empty)
                    {
                        nlf.UserNameTextBoxEnabled = false;
                    }

                    // With ShowForm false, one silent attempt is made using the credentials that
                    // InitUidAndPwd loads into the form. If that attempt fails, control falls
                    // through to the dialog loop below.
                    if (Beldalio.ShowForm == false)
                    {
                        nlf.InitUidAndPwd();

                        var uid = nlf.UserName;
                        var pwd = nlf.Password;
                        if (ServerManagerFactory.Instance().connect(uid, pwd, ws, operation.ToString()))
                        {
                            return Utilities.CheckProjectAndModelExistence(quadriModelName, activeModel, operation);
                        }
                    }

                    // Each OK press makes one connect attempt, and a failed attempt shows the
                    // dialog again. The loop ends when the dialog returns anything but OK, when a
                    // connection succeeds (which returns at once), or on a handled "could not
                    // connect to server" error.
                    while (DialogResult.OK == nlf.ShowDialog(parentForm))
                    {
                        try
                        {
                            var uid2 = nlf.UserName;
                            var pwd2 = nlf.Password;

                            // Low-space warnings raised by the server manager during the attempt
                            // are shown to the user; the finally block removes this handler.
                            ServerManagerFactory.Instance().QuadriLowSpaceWarning += new QuadriLowSpaceWarningDelegate(ServerUI_QuadriLowSpaceWarning);

                            bool success = false;
                            // Reset per attempt so a cancel reported by an earlier single sign-on
                            // try does not carry over.
                            loginCancelled = false;

                            if (ws != null && ws.UseSSOLogin)
                            {
                                success = Utilities.DoSingleSignOnLogin(ws, operation, out loginCancelled, true);
                            }
                            else
                            {
                                success = ServerManagerFactory.Instance().connect(uid2, pwd2, ws, operation.ToString());
                            }

                            if (success)
                            {
                                // A successful connect still returns false if the project or model
                                // cannot be found on the server.
                                return Utilities.CheckProjectAndModelExistence(quadriModelName, activeModel, operation);
                            }
                        }
                        catch (ServerAccessException ex)
                        {
                            // The cursor is restored before HandleServerAccessException, which may
                            // show messages to the user.
                            Cursor.Current = currentCursor;
                            // Log error and give the user new attempts if the log was not successful.
                            if (!ServerOperations.HandleServerAccessException(ex)) throw; // Show error tot the user if we do not know how to handle the exception

                            // The exception was handled, so callers know not to show a second
                            // connection error.
                            serverAccessExceptionHandled = true;
                            // An unreachable server ends the loop rather than asking for
                            // credentials again; other handled errors show the dialog once more.
                            if (ex.nvdbExceptionType == NvdbExceptionType.COULD_NOT_CONNECT_TO_SERVER) break;
                        }
                    }

                    // Only a Cancel result counts as a cancelled login. After the break above the
                    // dialog's last result is OK, so loginCancelled stays false.
                    if (DialogResult.Cancel == nlf.DialogResult) loginCancelled = true;
                }
            }
            catch (ServerAccessException ex)
            {
                // Catches ServerAccessExceptions from the connection check, single sign-on, the
                // silent login or the existence checks outside the dialog loop.
                Cursor.Current = currentCursor;
                // Log error
                if (!ServerOperations.HandleServerAccessException(ex)) throw; // Show error tot the user if we do not know how to handle the exception
                serverAccessExceptionHandled = true;
            }
            finally
            {
                // Runs on every exit, including the early returns on success.
                Cursor.Current = currentCursor;
                // Removing a new delegate instance works because delegates compare equal when they
                // point at the same static method.
                ServerManagerFactory.Instance().QuadriLowSpaceWarning -= new QuadriLowSpaceWarningDelegate(ServerUI_QuadriLowSpaceWarning);
            }
            return false;
        }

        /// <summary>
        /// Shows the server manager's low-space text as a warning box owned by the main form.
        /// </summary>
        private static void ServerUI_QuadriLowSpaceWarning(string msg)
        {
            MessageBox.Show(Cyvovo.Core.Application.ApplicationBase.Instance.MainForm, msg, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Brings the model's feature catalogue in line with the server's type registry. It returns
        /// true when the server reports no upgraded registry, when the versions already match, or
        /// after the model has been patched and reloaded. It returns false, after an error box,
        /// when the server version is invalid or the catalogues are incompatible.
        /// </summary>
        internal static bool EnsureFeatureCatalogVersion(QuadriModel quadriModel, Operation operation)
        {
            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            FeatureCatalogueInfo modelFcInfo = quadriModel.Project.FeatureCatalogue;

            var quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(quadriModel);
            var tregFileName = "";
            // tregFileName is filled through ref and is used later as the registry file for
            // patching; a null result means there is nothing newer on the server.
            var serverTypeReg = ServerManagerFactory.Instance().getTypeRegistryInfoIfUpgraded(quadriModelName, ref tregFileName, operation.ToString());

            if (serverTypeReg == null) return true;

            // Server catalogue info is built from the type registry, with owner and producer taken
            // from the model's current catalogue.
            FeatureCatalogueInfo serverFcInfo = new FeatureCatalogueInfo(serverTypeReg.Id, serverTypeReg.Name, serverTypeReg.Standard,
                    serverTypeReg.Version, serverTypeReg.Date, modelFcInfo.Owner, modelFcInfo.Producer);

            // A server version equal to new Version() (0.0) is reported as an invalid version
            // string, and the method stops.
            if (serverFcInfo.Ver == new Version())
            {
                MessageBox.Show(string.Format(Resource1.FeatureCatalogueVersionStringIsInvalid, serverTypeReg.Version), System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The model side is compared with CheckHigherOrEqual and the server side with None.
            // The first test decides whether the model can take the server catalogue at all; the
            // second decides whether the model already matches it.
            var modelVer = new ModelInfo(modelFcInfo.Standard, modelFcInfo.Ver, ModelInfo.CompatibilityFlags.CheckHigherOrEqual);
            var serverVer = new ModelInfo(serverFcInfo.Standard, serverFcInfo.Ver, ModelInfo.CompatibilityFlags.None);

            if (modelVer.IsCompatible(serverFcInfo.AllStandards))
            {
                if (serverVer.IsCompatible(modelVer)) return true; // versions match

                // Upgrade model FC and update the model
                quadriModel.PatchTypeRegistryIdAndReloadModel(serverTypeReg.Id, tregFileName);

                // Reselect everything (forcing possibly locked objects to refresh from disk after FC upgrade)
                var selectedItems = new List<SelectedItemBase>();
                // The selected items are copied into a new list before clearing, so the same items
                // can be chosen again once the selection is empty.
                foreach (IObjectBase item in SelectManager.Instance.CurrentSelection.AllObjectItems)
                {
                    selectedItems.Add(new SelectedItemBase(item));
                }

                SelectManager.Instance.ClearCurrentSelection();
                // Replace makes the copied items the whole new selection.
                SelectManager.Instance.MultipleItemsChosen(selectedItems, ItemCombinationMethod.Replace);
                // The user log records the old and new catalogue versions.
                userLog.Info(string.Format(Resource1.FeatureCatalogueWasUpgradedMessage, modelVer, serverVer));
                return true;
            }
            else
            {
                // Incompatible catalogues leave the model untouched and make the caller's
                // operation stop.
                MessageBox.Show(string.Format(Resource1.FeatureCataloguesAreIncompatible, modelVer, serverVer), System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        /// Rewrites LockedByUser on the model's task tree from server locks. With lockList null the
        /// method connects and fetches the lock list itself; a list passed in is used as is and no
        /// connection is made. Every task definition, subfolder and the task root are first cleared
        /// to "", and then nodes whose TaskTypeID matches a TASK_LOCK feature type receive that
        /// lock's user name.
        /// </summary>
        internal static void RefreshReservationStatus(QuadriModel quadriModel, Operation operation, List<LockWrapper> lockList = null)
        {
            var quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(quadriModel);

            // Short-circuit evaluation means QuadriDCMConnect runs only when no lock list was
            // supplied.
            if (lockList == null && !QuadriDCMConnect(quadriModelName, quadriModel, operation, out bool loginCancelled, out bool serverAccessExceptionHandled))
            {
                // An error box appears only when the user did not cancel, no server exception was
                // already handled, and the properties still report no connection.
                if (!loginCancelled && !serverAccessExceptionHandled)
                {
                    var ws = Utilities.getWorksetProperties(quadriModelName);
                    if (!ServerManagerFactory.Instance().isConnected(ws, operation.ToString()))
                    {
                        m_Log.Error("Could not connect to server '" + ws.ServerName + "'.");
                        var error = string.Format(ResourceDialogStrings.CouldNotConnectToServer, ws.ServerName);
                        MessageBox.Show(error, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // Returning before BeginUpdate leaves the model's reservation display unchanged
                // when no connection could be made.
                return;
            }

            // BeginUpdate is paired with EndUpdate in the finally block so the model leaves update
            // mode even if fetching locks throws.
            quadriModel.BeginUpdate();
            try
            {
                ServerOperations.NextSubOperationStarted(Resource1.SubOperation_RefreshReservationStatus, "ServerUI.cs / RefreshReservationStatus(): Refresh reservation status.");

                // Everything is cleared first so that locks released on the server no longer show
                // as held.
                quadriModel.TaskRoot.ForEachTaskDefinition(delegate (QuadriTaskDefinition taskDef)
                {
                    taskDef.LockedByUser = "";
                });

                quadriModel.TaskRoot.ForEachSubFolder(delegate (ITaskFolder taskDef)
                {
                    taskDef.LockedByUser = "";
                });

                quadriModel.TaskRoot.LockedByUser = "";

                if (lockList == null)
                {
                    // Fetched only when no lock list was given; the connection from the check
                    // above is used.
                    lockList = ServerManagerFactory.Instance().getListOfLocksIDsOnly(operation.ToString());
                }

                // When two locks cover the same task type id, the one later in the list wins. For
                // example, locks by users A then B on id 7 leave B on every node with id 7.
                foreach (LockWrapper oneLock in lockList)
                {
                    foreach (FeatureType taskType in oneLock.FeatureTypes.Where(X => X.LockType == LockTypeEnum.TASK_LOCK))
                    {
                        // Copied into locals that the anonymous delegates below capture.
                        int taskTypeId = taskType.Id;
                        string userName = oneLock.UserName;

                        quadriModel.TaskRoot.ForEachTaskDefinition(delegate (QuadriTaskDefinition taskDef)
                        {
                            if (taskDef.TaskTypeID == taskTypeId)
                            {
                                taskDef.LockedByUser = userName;
                            }
                        });

                        quadriModel.TaskRoot.ForEachSubFolder(delegate (ITaskFolder taskDef)
                        {
                            if (taskDef.TaskTypeID == taskTypeId)
                            {
                                taskDef.LockedByUser = userName;
                            }
                        });

                        // The task root is not visited by the two traversals, so it is matched
                        // separately.
                        if (quadriModel.TaskRoot.TaskTypeID == taskTypeId)
                        {
                            quadriModel.TaskRoot.LockedByUser = userName;
                        }
                    }
                }
            }
            finally
            {
                // Completes the sub-operation started inside the try; this runs even when the lock
                // fetch fails.
                quadriModel.EndUpdate();
                ServerOperations.CurrentSubOperationCompleted();
            }
        }

        /// <summary>
        /// Maps each task definition's TaskTypeID to its name. Dictionary.Add throws an
        /// ArgumentException if two definitions share a TaskTypeID.
        /// </summary>
        internal static Dictionary<int, string> GetTaskDefinitionMap(QuadriModel quadriModel)
        {
            var taskDefinitionMap = new Dictionary<int, string>();
            quadriModel.TaskRoot.ForEachTaskDefinition(delegate(QuadriTaskDefinition taskDef)
            {
                taskDefinitionMap.Add(taskDef.TaskTypeID, taskDef.Name);
            });

            return taskDefinitionMap;
        }

        /// <summary>
        /// Writes one user-log warning per lost task–predecessor pair. lostPredecessors maps a task
        /// type id to the ids of predecessors it lost, and taskDefinitionMap supplies readable
        /// names. The messages are built inside a reported sub-operation and logged after that
        /// sub-operation is completed.
        /// </summary>
        internal static void LogLostPredecessors(Dictionary<int, List<int>> lostPredecessors, Dictionary<int, string> taskDefinitionMap)
        {
            ServerOperations.NextSubOperationStarted(Resource1.SubOperation_WarnAboutLostPredecessors, "ServerUI.cs / LogLostPredecessors(): Find predecessors that have been lost during a receive operation.");

            var messages = new List<string>();
            foreach (int taskTypeIdTask in lostPredecessors.Keys)
            {
                foreach (int taskTypeIdPred in lostPredecessors[taskTypeIdTask])
                {
                    // Ids missing from the map fall back to their numbers. For example, map {5:
                    // "Roads"} and lost {5: [9]} give one warning naming "Roads" and "9".
                    var taskDescriptionTask = taskDefinitionMap.ContainsKey(taskTypeIdTask) ? taskDefinitionMap[taskTypeIdTask] : taskTypeIdTask.ToString();
                    var taskDescriptionPred = taskDefinitionMap.ContainsKey(taskTypeIdPred) ? taskDefinitionMap[taskTypeIdPred] : taskTypeIdPred.ToString();

                    var message = string.Format(Resource1.TaskHasLostPredecessorWarning, taskDescriptionTask, taskDescriptionPred);
                    messages.Add(message);
                }
            }
            // The sub-operation ends before logging, so only message building is counted as its
            // work.
            ServerOperations.CurrentSubOperationCompleted();

            // Log each message
            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            // One warning per collected pair, in the order the keys and lists were enumerated.
            foreach (string message in messages)
            {
                userLog.WarnFormat(message);
            }
        }

        /// <summary>
        /// Deletes a workset after a chain of checks. A model with local changes needs a first Yes,
        /// every model needs a second Yes, and open attachments must be closed or the user can
        /// cancel. The user log is then cleared, any lock is released on the server, and the model
        /// is removed from the binder and from disk. A null model throws ArgumentNullException.
        /// </summary>
        internal static void DeleteWorkset(QuadriModel model, Operation operation)
        {
            if (model == null) throw new ArgumentNullException("model");

            // Ask if the user want's to delete a workset with local changes
            if (Utilities.IsLocallyChanged(model))
            {
                // A No here stops the deletion before anything has changed.
                if (DeleteLocallyChangedQuestion(model) == false) return;
            }

            // Second question
            if (RemoveModelQuestion(model) == false) return;

            // Third step. Get access to files
            if (HasOpenAttachments(model)) return;

            // Finally delete the workset

            // Clear user log
            ClearUserLog();

            // Set only when logging in for the lock release failed; a lock already gone on the
            // server does not count as a problem.
            bool foundProblem = false;
            // HasLock may answer from a cache up to two seconds old.
            if (HasLock(model))
            {
                bool loginOk;
                ReleaseLock(model, operation, out loginOk);
                if (!loginOk) foundProblem = true;
            }

            // A failed login keeps the model and its files so the lock can still be released
            // later.
            if (!foundProblem)
            {
                //Remove model
                RemoveModel(model, true);
            }
        }

        /// <summary>
        /// Turns a model into a local, writable copy without deleting it. It needs no open
        /// attachments, releases any lock, deletes the workset file named by
        /// ServerXml.CreateFileName, clears read-only on every task type, and sets a "ReadOnly"
        /// flag of "False" on every feature and net element. All of this runs between BeginUpdate
        /// and EndUpdate.
        /// </summary>
        internal static void DebugDisconnectWorkset(QuadriModel model, Operation operation)
        {
            if (model == null) throw new ArgumentNullException("model");

            // Get access to files
            if (HasOpenAttachments(model)) return;

            // Cleared before the lock release so the log shows only messages from this operation.
            ClearUserLog();

            if (HasLock(model))
            {
                bool loginOk;
                ReleaseLock(model, operation, out loginOk);
                // When the login for releasing the lock fails, the model is left exactly as it
                // was.
                if (!loginOk) return;
            }

            model.BeginUpdate();

            // delete workset file
            string workSetFileName = ServerXml.CreateFileName(model);

            // An IOException, such as the file being in use, shows a message and the remaining
            // steps still run.
            try
            {
                File.Delete(workSetFileName);
            }
            catch (IOException)
            {
                MessageBox.Show("The file " + workSetFileName + " is in use and cannot be deleted.");
            }

            // The same dictionary object is assigned to every feature and net element below.
            var flags = new Dictionary<string, string> { { "ReadOnly", "False" } };
            const bool alsoToSubFolders = true;

            // Task definitions use DebugSetReadOnly so their subfolders are also cleared; other
            // task types only get their own ReadOnly property set.
            foreach (QuadriTaskType task in model.TaskTree.TaskIndex.All)
            {
                var taskDef = task as QuadriTaskDefinition;
                if (taskDef != null)
                {
                    taskDef.DebugSetReadOnly(false, alsoToSubFolders);
                }
                else
                {
                    task.ReadOnly = false;
                }
            }

            // Handle all modifications to the FeatureCompleteSet and NetElementCompleteSet
            QuadriFeatureSet featureSet = model.Project.GetCompleteFeatureSet();
            // Index-based loop over the complete feature set returned by the project.
            for (int index = 0; index < featureSet.Count; index++)
            {
                QuadriFeatureItem feature = featureSet.GetItem(index);
                feature.Flags = flags;
            }

            // Same treatment for every net element in the project's complete net element set.
            QuadriNetElementSet netElementSet = model.Project.GetCompleteNetElementSet();
            for (int index = 0; index < netElementSet.Count; index++)
            {
                QuadriNetElementItem netElement = netElementSet.GetItem(index);
                netElement.Flags = flags;
            }

            // Ends the update begun above, after all flags and read-only states are changed.
            model.EndUpdate();
        }

        // Returns true if it is ok to continue with deletion of local model
        static bool DeleteLocallyChangedQuestion(QuadriModel model)
        {
            // File is set, signal to the user that the file has local changes
            var message = string.Format(Resource1.ServerUI_DeleteActiveWorkset_LocalChangesWarning, model.Name);
            // Only a Yes answer lets the deletion go on.
            return MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        // Returns true if it is ok to continue with deletion of local model
        static bool RemoveModelQuestion(IModel model)
        {
            // Asks for a confirmation that every deletion needs, whether or not the model has
            // local changes.
            var message = string.Format(Resource1.ServerUI_DeleteActiveWorkset_RemoveModelWarning, model.Name);
            return MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        // Release lock and show error message if there were any problems with login or release.
        static void ReleaseLock(QuadriModel model, Operation operation, out bool loginOk)
        {
            // loginOk becomes true as soon as the connection succeeds, even if no unlock is then
            // needed.
            loginOk = false;
            // Read before connecting because its WorksetId and ServerName are used in both
            // outcomes.
            ServerProperties serverProperties = Utilities.getWorksetProperties(model);
            var quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(model);

            if (QuadriDCMConnect(quadriModelName, model, operation, out bool loginCancelled, out bool serverAccessExceptionHandled))
            {
                loginOk = true;
                // The lock is released only when the workset's WorksetId is among the lock ids the
                // server returns; otherwise the user is told it is already gone.
                var lockIds = ServerManagerFactory.Instance().getListOfLockIds(operation.ToString());
                var serverWorkset = lockIds.Exists(x => x == serverProperties.WorksetId);

                // Release workset
                if (serverWorkset) ServerManagerFactory.Instance().unlockModel(quadriModelName, serverProperties, operation.ToString());
                else MessageBox.Show(Resource1.ServerUI_DeleteWorkset_Lock_has_already_been_deleted_on_server, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK);
            }
            else if (!loginCancelled && !ServerManagerFactory.Instance().isConnected(serverProperties, operation.ToString()))
            {
                // Reached when the connection failed, the login was not cancelled, and the
                // properties still report no connection. A handled server exception does not
                // suppress this message here.
                m_Log.Error("Could not connect to server '" + serverProperties.ServerName + "'.");
                var error = string.Format(ResourceDialogStrings.CouldNotConnectToServer, serverProperties.ServerName);
                MessageBox.Show(error, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Empties the user log found through the declaring type of this method.
        /// </summary>
        private static void ClearUserLog()
        {
            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            userLog.Clear();
        }

        /// <summary>
        /// Returns true when the user cancelled out of the open-attachments dialog, meaning the
        /// caller must stop. It returns false when no open attachments remain.
        /// </summary>
        static bool HasOpenAttachments(QuadriModel model)
        {
            // Shows the attachment dialog owned by the main form and hands its result to
            // CheckAttachments, which decides whether to retry or cancel.
            Func<List<QuadriTaskDefinition>, DialogResult> showOpenAttachments = delegate(List<QuadriTaskDefinition> openAttachments)
            {
                var dlg = new ShowTasksWithOpenAttachmentsForm(openAttachments);
                return dlg.ShowDialog(ApplicationBase.Instance.MainForm);
            };

            try
            {
                CheckAttachments(model, showOpenAttachments);
            }
            catch (OperationCanceledException)
            {
                // The cancel is turned into a true result instead of letting the exception reach
                // the caller.
                m_Log.Warn("User canceled transaction");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Receives server changes into qm. A low-disk-space warning that the user declines stops
        /// everything. With preview, the updates are fetched first and either an "up to date"
        /// message or the receive dialog is shown. Without preview, the receive dialog runs without
        /// showing itself, and on success its transaction log goes to the user log.
        /// </summary>
        internal static void QuadriDCMReceive(QuadriModel qm, bool usePreview, Operation operation)
        {
            m_Log.DebugFormat("Receiving from server. Use preview = {0}. Operation = {1}", usePreview, operation);
            if (FileHandlingPolicies.WarnUserIfDriveFreeSpaceTooLow(qm.GetModelPath()) == false)
            {
                m_Log.Debug("Aborting receive after showing disk space warning.");
                return;
            }

            if (usePreview)
            {
                // Null means the connection, the catalogue check or the transaction log fetch
                // failed, and that step has already told the user.
                ServerUpdates serverUpdates = GetServerUpdates(qm, operation);

                if (serverUpdates != null)
                {
                    // Blocks the calling thread for one second before either dialog appears.
                    System.Threading.Thread.Sleep(1000);
                    if (serverUpdates.IsEmpty())
                    {
                        var dlg = new QuadriDCMMessageDialog(qm.Name + " " + Resource1.QuadriDCMReceive_IsUpToDate + ".") { MessageState = QuadriDCMMessageDialog.QuadriDCMMesage.Information };
                        dlg.ShowDialog(ApplicationBase.Instance.MainForm);
                    }
                    else
                    {
                        // The dialog receives the name of the logged-in server user along with the
                        // fetched updates.
                        var dlg = new QuadriDCMReceiveDialog(qm, serverUpdates, ServerManagerFactory.Instance().loggedInUserName(), operation);
                        dlg.ShowDialog(ApplicationBase.Instance.MainForm);
                    }
                }
            }
            else
            {
                var quadriDCMReceiveDialog = new QuadriDCMReceiveDialog(qm);
                // The transaction log is written only when the receive reports success.
                if (quadriDCMReceiveDialog.RunReceiveWithoutPreview(operation))
                {
                    ServerUI.SendTransactionLogToUserLog(qm, quadriDCMReceiveDialog.CurrentServerUpdates);
                }
            }
        }

        /// <summary>
        /// Writes a readable summary of received server transactions to the user log. Non-empty
        /// transactions each get a header with description, local long date, local long time and
        /// user name. The task, feature and net element sections appear only when the transaction's
        /// TaskTypeList is non-empty.
        /// </summary>
        internal static void SendTransactionLogToUserLog(QuadriModel qm, ServerUpdates serverUpdates)
        {
            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            // No transactions at all gives a single "up to date" line for the model.
            if (serverUpdates.IsEmpty())
            {
                userLog.InfoFormat(qm.Name + " " + Resource1.QuadriDCMReceive_IsUpToDate + ".");
            }
            else
            {
                foreach (Transaction transaction in serverUpdates.TransactionList)
                {
                    // The stored transaction date is shifted to local time before being split into
                    // the long date and long time strings of the current culture.
                    var transactionDate = Convert.ToDateTime(transaction.TransactionDate);
                    transactionDate = transactionDate.ToLocalTime();
                    var date = transactionDate.ToLongDateString();
                    transactionDate = Convert.ToDateTime(transaction.TransactionDate);
                    transactionDate = transactionDate.ToLocalTime();
                    var timeOfDay = transactionDate.ToLongTimeString();
                    var user = transaction.UserName;
                    var message = transaction.TaskDescription;
                    // Empty transactions produce no lines at all, not even a header.
                    if (!transaction.IsEmpty())
                    {
                        userLog.InfoFormat(Resource1.ReceiveToUserLog_TransactionHeader, message, date, timeOfDay, user);

                        if (transaction.TaskTypeList.Count != 0)
                        {
                            // Log task changes
                            userLog.InfoFormat("   " + Resource1.ReceiveToUserLog_TaskChangesReceivedHeader);
                            // One line per changed task type; change types other than added,
                            // updated or deleted leave the change text empty.
                            foreach (TaskType taskType in transaction.TaskTypeList)
                            {
                                var taskName = taskType.Name;
                                var change = "";
                                switch (taskType.ChangeType)
                                {
                                    case ChangeTypeEnum.ADDED:
                                        change = Resource1.ReceiveToUserLog_Added;
                                        break;
                                    case ChangeTypeEnum.UPDATED:
                                        change = Resource1.ReceiveToUserLog_Updated;
                                        break;
                                    case ChangeTypeEnum.DELETED:
                                        change = Resource1.ReceiveToUserLog_Deleted;
                                        break;
                                }
                                userLog.InfoFormat("      '{0}' {1}", taskName, change);
                            }

                            // Log feature changes
                            userLog.InfoFormat("   " + Resource1.ReceiveToUserLog_FeatureChangesReceivedHeader);
                            // Counts the changes per feature type. For example, 2 added, 0 updated
                            // and 1 deleted gives "'Name': 2 <added>; 1 <deleted>", with the
                            // resource words in place of the brackets.
                            foreach (FeatureType featureType in transaction.FeatureTypeList)
                            {
                                List<Feature> addedFeatures = new List<Feature>();
                                List<Feature> updatedFeatures = new List<Feature>();
                                List<Feature> deletedFeatures = new List<Feature>();
                                // Changes with any other type are not counted.
                                foreach (Feature feature in featureType.FeatureList)
                                {
                                    switch (feature.ChangeType)
                                    {
                                        case ChangeTypeEnum.ADDED:
                                            addedFeatures.Add(feature);
                                            break;
                                        case ChangeTypeEnum.UPDATED:
                                            updatedFeatures.Add(feature);
                                            break;
                                        case ChangeTypeEnum.DELETED:
                                            deletedFeatures.Add(feature);
                                            break;
                                    }
                                }
                                var addedFeaturesReceived = addedFeatures.Count > 0 ? string.Format("{0} {1}", addedFeatures.Count, Resource1.ReceiveToUserLog_Added) : "";
                                var updatedFeaturesReceived = updatedFeatures.Count > 0 ? string.Format("{0} {1}", updatedFeatures.Count, Resource1.ReceiveToUserLog_Updated) : "";
                                var deletedFeaturesReceived = deletedFeatures.Count > 0 ? string.Format("{0} {1}", deletedFeatures.Count, Resource1.ReceiveToUserLog_Deleted) : "";

                                // Feature types with no counted change get no line.
                                if (addedFeatures.Count > 0 || updatedFeatures.Count > 0 || deletedFeatures.Count > 0)
                                {
                                    var msg = addedFeaturesReceived;
                                    if (updatedFeaturesReceived != "")
                                    {
                                        msg += "; " + updatedFeaturesReceived;
                                    }
                                    if (deletedFeaturesReceived != "")
                                    {
                                        msg += "; " + deletedFeaturesReceived;
                                    }
                                    userLog.InfoFormat("      '{0}': {1}", featureType.Name, msg);
                                }
                            }

                            // Log network element changes
                            userLog.InfoFormat("   " + Resource1.ReceiveToUserLog_NetElementChangesReceivedHeader);

                            // Same counting and line format as for feature types, applied to net
                            // element types.
                            foreach (NetElementType netElementType in transaction.NetElementTypeList)
                            {
                                List<NetElement> addedElements = new List<NetElement>();
                                List<NetElement> updatedElements = new List<NetElement>();
                                List<NetElement> deletedElements = new List<NetElement>();

                                foreach (NetElement netElement in netElementType.NetElementList)
                                {
                                    switch (netElement.ChangeType)
                                    {
                                        case ChangeTypeEnum.ADDED:
                                            addedElements.Add(netElement);
                                            break;
                                        case ChangeTypeEnum.UPDATED:
                                            updatedElements.Add(netElement);
                                            break;
                                        case ChangeTypeEnum.DELETED:
                                            deletedElements.Add(netElement);
                                            break;
                                    }
                                }

                                var addedElementsReceived = addedElements.Count > 0 ? string.Format("{0} {1}", addedElements.Count, Resource1.ReceiveToUserLog_Added) : "";
                                var updatedElementsReceived = updatedElements.Count > 0 ? string.Format("{0} {1}", updatedElements.Count, Resource1.ReceiveToUserLog_Updated) : "";
                                var deletedElementsReceived = deletedElements.Count > 0 ? string.Format("{0} {1}", deletedElements.Count, Resource1.ReceiveToUserLog_Deleted) : "";

                                // Net element types with no counted change get no line.
                                if (addedElements.Count > 0 || updatedElements.Count > 0 || deletedElements.Count > 0)
                                {
                                    var msg = addedElementsReceived;
                                    if (updatedElementsReceived != "")
                                    {
                                        msg += "; " + updatedElementsReceived;
                                    }
                                    if (deletedElementsReceived != "")
                                    {
                                        msg += "; " + deletedElementsReceived;
                                    }
                                    userLog.InfoFormat("      '{0}': {1}", netElementType.Name, msg);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the server's pending updates for the model, or null when the model is null, the
        /// connection fails, the catalogue check fails, or fetching the transaction log fails. On
        /// success it also refreshes the model's area of interest, which may save the model.
        /// </summary>
        private static ServerUpdates GetServerUpdates(QuadriModel quadriModel, Operation operation)
        {
            if (quadriModel == null)
                return null;

            ServerProperties worksetProperties = Utilities.getWorksetProperties(quadriModel);
            // Starts empty and is filled through ref by getTransactionLog inside the process
            // delegate.
            ServerUpdates serverUpdates = new ServerUpdates();

            var quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(quadriModel);

            if (!QuadriDCMConnect(quadriModelName, quadriModel, operation, out bool loginCancelled, out bool serverAccessExceptionHandled))
            {
                // The error box is shown only when neither a cancel nor an already handled
                // exception explains the failure.
                if (!loginCancelled && !serverAccessExceptionHandled && !ServerManagerFactory.Instance().isConnected(worksetProperties, operation.ToString()))
                {
                    m_Log.Error("Could not connect to server '" + worksetProperties.ServerName + "'.");
                    var error = string.Format(ResourceDialogStrings.CouldNotConnectToServer, worksetProperties.ServerName);
                    MessageBox.Show(error, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return null;
            }

            // A catalogue mismatch or an invalid server version has already shown its own error
            // box.
            if (!EnsureFeatureCatalogVersion(quadriModel, operation)) return null;

            // Captured by the delegate; it stays OK if the delegate never sets it, leaving the
            // outcome to StartProcess's result.
            var statusCode = ServerOperationStatusCodeEnum.OK;

            // The delegate's result is true only when Utilities.CheckErrorCode accepts the status
            // code; its finally block completes the sub-operation in every case.
            bool success = ServerOperations.StartProcess(operation,
                    Resource1.QuadriDCMReceive_CheckingForUpdates + " " + quadriModel.Name,
                    Resource1.QuadriDCMReceive_CheckingOperationDescription,
                    1, ProgressDialogBox.OperationMode.Receive, delegate
                {
                    ServerOperations.NextSubOperationStarted(Resource1.SubOperation_GetTransactionLog, "ServerUI.cs / GetServerUpdates(): Get transaction log.");
                    try
                    {
                        statusCode = ServerManagerFactory.Instance().getTransactionLog(quadriModelName, worksetProperties, ref serverUpdates, operation.ToString());
                        if (Utilities.CheckErrorCode(statusCode, quadriModelName))
                        {
                            return true;
                        }
                        return false;
                    }
                    finally
                    {
                        ServerOperations.CurrentSubOperationCompleted();
                    }
                });

            // Both the captured status code and the process result must be good before the updates
            // are returned.
            if ((statusCode == ServerOperationStatusCodeEnum.OK) && success)
            {
                // Runs before returning so the model's area of interest matches the server before
                // the receive dialog uses it.
                UpdateAOI(quadriModel, operation);
                return serverUpdates;
            }
            return null;
        }

        /// <summary>
        /// Shows the conflicting-locks dialog only when the list has entries. A null list throws
        /// NullReferenceException.
        /// </summary>
        internal static void ShowConflictingLocks(QuadriModel quadriModel, List<LockWrapper> conflictingLocks)
        {
            if (conflictingLocks.Count > 0)
            {
                var showConflictingLocksDialog = new ShowConflictingLocksDialog();
                showConflictingLocksDialog.Init(quadriModel, conflictingLocks);
                showConflictingLocksDialog.ShowDialog(ApplicationBase.Instance.MainForm);
            }
        }

        /// <summary>
        /// Removes the model from the current model set and the data manager, then disposes it.
        /// With removeFromDisk it also deletes the model's directory and saves the binder. A null
        /// model throws ArgumentNullException.
        /// </summary>
        static void RemoveModel(QuadriModel model, bool removeFromDisk)
        {
            if (model == null) throw new ArgumentNullException("model");

            // Read before Dispose, which is called before the files are deleted.
            var modelDirectory = Path.GetDirectoryName(model.FileName);

            if (ApplicationBase.DataManager.CurrentModelSet != null)
            {
                ApplicationBase.DataManager.CurrentModelSet.Models.Remove(model);
            }

            ApplicationBase.DataManager.Models.Remove(model);
            model.Dispose();

            if (modelDirectory != null && Directory.Exists(modelDirectory) && removeFromDisk)
            {
                // The working directory is moved to the parent of the model folder during
                // deletion, because Windows cannot delete a directory that is the process's
                // current directory; the old directory is restored afterwards.
                var callingDirectory = Directory.GetCurrentDirectory();
                Directory.SetCurrentDirectory(modelDirectory);
                Directory.SetCurrentDirectory("..");
                // The empty list is the second argument of
                // Utilities.DeletePathRecursiveWithCallback.
                Utilities.DeletePathRecursiveWithCallback(modelDirectory, new List<string>());
                m_Log.DebugFormat("Directory '{0}' deleted", modelDirectory);
                Directory.SetCurrentDirectory(callingDirectory);
            }

            // The binder is saved only when files were removed from disk.
            if (removeFromDisk)
                BinderActions.Save();
        }

        /// <summary>
        /// Keeps asking while the model has open attachments. Cancel throws
        /// OperationCanceledException, which HasOpenAttachments catches. Retry re-reads the list of
        /// open attachments. Any other result shows the dialog again with the unchanged list.
        /// </summary>
        static void CheckAttachments(QuadriModel model, Func<List<QuadriTaskDefinition>, DialogResult> showOpenAttachments)
        {
            List<QuadriTaskDefinition> openAttachments = GetOpenAttachments(model);

            //stay in loop while there are open attachments in localDcm-model
            while (openAttachments.Any())
            {
                m_Log.DebugFormat("Current model has {0} open attachments", openAttachments.Count);
                var result = showOpenAttachments(openAttachments);

                if (result == DialogResult.Cancel)
                {
                    throw new OperationCanceledException("User Canceled transaction!");
                }

                if (result == DialogResult.Retry)
                {
                    m_Log.Debug("User clicked retry button.. get list of open attachments again..");
                    openAttachments = GetOpenAttachments(model);
                }
            }
        }


        static List<QuadriTaskDefinition> GetOpenAttachments(QuadriModel model)
        {
            // ToList gives the caller a snapshot rather than a lazily evaluated sequence.
            return model.TaskTree.OpenAttachments().ToList();
        }


        /// <summary>
        /// Shows the full exception text, stack trace included, in a plain message box; the two
        /// string arguments are ignored.
        /// </summary>
        static void BinderSavingFailed(string s1, string s2, Exception e)
        {
            MessageBox.Show(e.ToString());
        }

        /// <summary>
        /// Drops the cached flag for the model and resets the shared timestamp. The next
        /// IsLocallyChangedUseCache call then stores false and waits another 5000 ms before asking
        /// Utilities.IsLocallyChanged again.
        /// </summary>
        internal static void RefreshLocallyChangedFlag(QuadriModel quadriModel)
        {
            if (m_IsModelLocallyChanged.ContainsKey(quadriModel))
            {
                m_IsModelLocallyChanged.Remove(quadriModel);
                m_LastCheckForLocallyChanged = Environment.TickCount;
            }
        }

        /// <summary>
        /// Answers "locally changed" from the cache. A cached true is returned at once. A cached
        /// false is re-checked only when more than 5000 ms have passed since the last check for any
        /// model. For example, with the last check at tick 10000, a call at 14000 returns false
        /// from the cache, and a call at 15001 asks Utilities.IsLocallyChanged.
        /// </summary>
        static bool IsLocallyChangedUseCache(QuadriModel quadriModel)
        {
            if (m_IsModelLocallyChanged.ContainsKey(quadriModel) == false)
            {
                // A model seen for the first time starts as false, so it is checked only after the
                // shared 5000 ms interval has passed.
                m_IsModelLocallyChanged.Add(quadriModel, false);
            }

            if (m_IsModelLocallyChanged[quadriModel] == false)
            {
                // A tick count smaller than the stamp, after the counter wraps, restarts the
                // interval rather than blocking checks for a long time.
                if (Environment.TickCount < m_LastCheckForLocallyChanged)
                {
                    m_LastCheckForLocallyChanged = Environment.TickCount;
                }

                if (Environment.TickCount > (m_LastCheckForLocallyChanged + 5000))
                {
                    var result = Utilities.IsLocallyChanged(quadriModel);
                    m_IsModelLocallyChanged[quadriModel] = result;
                    m_LastCheckForLocallyChanged = Environment.TickCount;
                }
            }
            return m_IsModelLocallyChanged[quadriModel];
        }

        /// <summary>
        /// A model counts as locked when its workset properties carry a WorksetId above zero. The
        /// answer is recomputed for a model not yet cached, or when more than 2000 ms have passed
        /// since the last refresh of any model. Missing workset properties make ws null, and
        /// reading WorksetId then throws.
        /// </summary>
        static bool HasLock(QuadriModel quadriModel)   // Uses cached value..
        {
            var ws = Utilities.getWorksetProperties(quadriModel);

            // Same wrap handling as in IsLocallyChangedUseCache.
            if (Environment.TickCount < m_LastCheckForHasLock)
            {
                m_LastCheckForHasLock = Environment.TickCount;
            }

            if ((Environment.TickCount > (m_LastCheckForHasLock + 2000)) || (m_HasLock.ContainsKey(quadriModel) == false))
            {
                if (m_HasLock.ContainsKey(quadriModel) == false)
                {
                    m_HasLock.Add(quadriModel, false);
                }

                m_HasLock[quadriModel] = ws.WorksetId > 0;
                m_LastCheckForHasLock = Environment.TickCount;
            }

            return m_HasLock[quadriModel];
        }

        /// <summary>
        /// Compares the program's internal stream version with the file's version part by part as
        /// numbers. A missing file version counts as "0". An older file is upgraded only after a
        /// successful server login.
        /// </summary>
        internal static bool IsInternalStreamVersionOK(string quadriModelFilename, Operation operation)
        {
            // Logger for user-facing messages about the upgrade.
            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
            // Removing the extension gives the workset directory path, and its last segment is the
            // name shown in messages. For example, "ws\Road.QuadriModel" gives "ws\Road" and
            // "Road".
            var workingSetDirectoryPath = Path.ChangeExtension(quadriModelFilename, null);
            var workingSetDirectoryName = Path.GetFileName(workingSetDirectoryPath);

            // The version this program was compiled with, compared against the version written in
            // the model file.
            var beldalioVersion = QuadriModel.Info.GetCompiledInternalStreamVersion();
            var modelVersion = QuadriModel.Info.GetInternalStreamVersionFromFile(quadriModelFilename);
            if (string.IsNullOrEmpty(modelVersion))
                modelVersion = "0"; // Default to version 0

            // Compare internal stream versions
            int compareResult = CompareVersionStrings(beldalioVersion, modelVersion);

            // Equal versions need no action.
            if (compareResult == 0)
                return true;  // versions are OK

            if (compareResult < 0)
            {
                // The internal stream version of the model is newer than the program version.
                // Upgrade is not possible
                string msg = string.Format(Resource1.MsgBeldalioIsOlderThanWorkset, workingSetDirectoryName);
                MessageBox.Show(Cyvovo.Core.Application.ApplicationBase.Instance.MainForm, msg, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // A model newer than the program cannot be opened, and there is no upgrade path
                // for it.
                return false;
            }
                

            // If both program and internal stream version are of type 4.x where x > 109, no upgrade needed.
            bool compareS = (beldalioVersion[0] == '4') && (modelVersion[0] == '4');
            bool compareI = compareS && !(Convert.ToInt32(modelVersion.Substring(2)) < 110);

            // For example, program "4.120" and model "4.115": the comparison is positive, both
            // start with '4', and 115 is at least 110, so the model is accepted without an
            // upgrade. A model "4.105" would go on to the upgrade.
            if (compareS && compareI)
                return true;
            
            // Attempt to upgrade worksetfile
            string msg1 = string.Format(Resource1.MsgBeldalioIsDifferentFromModel, workingSetDirectoryName);
            // The user is told about the version difference before the login that the upgrade
            // needs.
            MessageBox.Show(Cyvovo.Core.Application.ApplicationBase.Instance.MainForm, msg1, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The directory path serves as the model name for looking up workset properties, and
            // no model object exists yet. A failed or cancelled login returns false without
            // writing the file.
            bool loginSucceeded = QuadriDCMConnect(workingSetDirectoryPath, null, operation, out bool loginCancelled, out bool serverAccessExceptionHandled);
            if (loginSucceeded)
            {
                // Overwrite the version of the workset on disk
                QuadriModel.Info.SetInternalStreamVersionInFile(quadriModelFilename, beldalioVersion);
                var message = string.Format(Resource1.InternalStreamVersionHasBeenUpgradedForModelX, workingSetDirectoryName, beldalioVersion);
                userLog.Info(message);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares dot-separated version strings part by part as numbers and returns a negative,
        /// zero or positive value. For example, "4.10" against "4.9" is positive because 10 &gt; 9,
        /// and "4.0" against "4" is zero because a missing part counts as 0. If any part fails to
        /// parse as a long, the whole strings are compared with string.CompareTo instead.
        /// </summary>
        private static int CompareVersionStrings(string a, string b)
        {
            var pa = a.Split('.');
            var pb = b.Split('.');
            for (int i = 0; i < Math.Max(pa.Length, pb.Length); i++)
            {
                long na = 0, nb = 0;
                bool okA = i >= pa.Length || long.TryParse(pa[i], out na);
                bool okB = i >= pb.Length || long.TryParse(pb[i], out nb);
                if (!okA || !okB) return a.CompareTo(b);
                if (na != nb) return na.CompareTo(nb);
            }
            return 0;
        }

        /// <summary>
        /// Lets the user pick a .QuadriModel file found by ServerWorksetHelper and opens it as the
        /// active model. The file is opened only after a disk-space check and only when a binder
        /// exists or a default one can be created. Closing the picker without OK, declining the
        /// space warning, or failing to create a binder ends without opening anything.
        /// </summary>
        internal static void OpenServerWorkset()
        {
            var fileHandling = new FileHandlingPolicies(ServiceManager.Instance);

            var fileNames = ServerWorksetHelper.GetAllFilesRecursive(".QuadriModel");
            var dlg = new OpenServerWorksetForm { Filenames = fileNames };
            // The picker gets the same start position as the main form.
            dlg.StartPosition = ApplicationBase.Instance.MainForm.StartPosition;
            if (dlg.ShowDialog() != DialogResult.OK) return;

            string fileName = null;
            using (new WaitCursor())
            {
                fileName = dlg.SelectedFile;

                // The wait cursor is shown while the free space of the chosen file's drive is
                // checked.
                if (FileHandlingPolicies.WarnUserIfDriveFreeSpaceTooLow(fileName) == false)
                {
                    m_Log.Debug("Aborting open workset after showing disk space warning.");
                    return;
                }
            }

            bool proceedWithOpenAfterBinderHandling = false;
            if (BinderActions.HasCurrentBinder)
            {
                proceedWithOpenAfterBinderHandling = true;
            }
            else
            {
                // Without a current binder a default one is created; the file is opened only if
                // that succeeds.
                if (BinderActions.NewDefaultBinder())
                {
                    proceedWithOpenAfterBinderHandling = true;
                }
            }

            if(proceedWithOpenAfterBinderHandling)
            {
                using (new WaitCursor())
                {
                    // The opened model is added to the binder and then made the active model.
                    QuadriModel newModel = fileHandling.OpenQuadriModelFileAndAddToBinder(fileName);
                    Beldalio.CurrentBinder.ActiveModel = newModel;
                }
            }
        }

        /// <summary>
        /// Logs off the server model, clears the manager's active server model and marks the
        /// operation successful. Returns false without doing anything if either argument is null.
        /// </summary>
        internal static bool LogOffFromServer(ServerModelManager serverManager, ServerModel serverModel)
        {
            if (serverManager == null || serverModel == null)
            {
                return false;
            }

            // Logoff from server
            serverModel.LogOff(false);
            serverManager.ActiveServerModelModel = null;
            serverModel.ServerOperationSuccessful();
            return true;
        }

        /// <summary>
        /// Adds the logged-in user to the project's user list on the server when no user with the
        /// same Id is listed. An incomplete project is first fetched in full by its Id, and that
        /// fetched copy is the one updated, so the passed-in object stays unchanged in that case.
        /// </summary>
        internal static void AddAdminUser(ServerProject serverProject, Operation operation)
        {
            User activeUser = ServerManagerFactory.Instance().createLoggedInUser();
            // The membership test uses the passed project's own list, even when the project is
            // incomplete.
            if (serverProject.UserList.Where(X => X.Id == activeUser.Id).Count() == 0) // User not already in list.
            {
                ServerProject project;
                if (serverProject.Incomplete)
                {
                    project = (ServerProject)ServerManagerFactory.Instance().taskTypeGet(serverProject.Id, operation.ToString());
                }
                else
                {
                    project = serverProject;
                }
                project.UserList.Add(activeUser);
                // Sends the whole updated project back to the server.
                ServerManagerFactory.Instance().taskTypeUpdate(project, operation.ToString());
            }
        }

        /// <summary>
        /// Downloads a server project into a new local model file. The workset properties are built
        /// from the selected server, the logged-in user, the project Id and the archive GUID.
        /// Downloads for a project with a TcpsProjectId are wrapped in a server transaction. A
        /// ServerAccessException that HandleServerAccessException accepts rolls back, removes the
        /// downloaded folder and returns false; other exceptions roll back and are rethrown.
        /// Otherwise the properties are saved beside the model and the result is whether the status
        /// is OK.
        /// </summary>
        internal static bool GetModelFromServer(ServerProject serverProject, ref string quadriModelFullName, CoordRefSystem worksetCRS, bool sqLiteTaskStorage, Operation operation, out List<LockWrapper> lockList)
        {
            lockList = null;
            // A missing project or coordinate system returns false with lockList still null.
            if (serverProject == null || worksetCRS == null)
            {
                return false;
            }

            ServerProperties worksetProperties = null;

            worksetProperties = ServerManagerFactory.Instance().getSelectedServerProperties();
            // The stored user name is the one currently logged in to the server.
            worksetProperties.UserName = ServerManagerFactory.Instance().loggedInUser();

            worksetProperties.ProjectId = serverProject.Id;

            // Links the workset to the server archive through its GUID.
            worksetProperties.ModelGuid = ServerManagerFactory.Instance().getArchive(operation.ToString()).GUID;

            ServerOperationStatusCodeEnum statusCode;
            // Filled by beginTransaction. Without a begun transaction they stay 0, and the catch
            // blocks still pass TransCount to rollbackTransaction.
            int OpCount = 0;
            int TransCount = 0;

            try
            {
                if (string.IsNullOrEmpty(worksetProperties.TcpsProjectId))
                {
                    statusCode = ServerManagerFactory.Instance().downloadQuadriModel(quadriModelFullName, worksetProperties, worksetCRS, sqLiteTaskStorage, ref lockList, operation.ToString());
                // The bool returned by CheckErrorCode is not used here; the final result comes
                // from statusCode.
                Utilities.CheckErrorCode(statusCode, quadriModelFullName);
                }
                else
                {
                    // Only this branch begins and commits a server transaction around the
                    // download.
                    ServerManagerFactory.Instance().beginTransaction(ServerOperationEnum.DOWNLOAD_QUADRI_MODEL, ref OpCount, ref TransCount, operation.ToString());

                    statusCode = ServerManagerFactory.Instance().downloadQuadriModel(quadriModelFullName, worksetProperties, worksetCRS, sqLiteTaskStorage, ref lockList, operation.ToString());
                    Utilities.CheckErrorCode(statusCode, quadriModelFullName);

                    ServerManagerFactory.Instance().commitTransaction(operation.ToString());
                }
            }
            catch (ServerAccessException ex)
            {
                ServerManagerFactory.Instance().rollbackTransaction(TransCount, operation.ToString());

                m_Log.Warn("Got ServerAccessException when calling downloadQuadriModel(..)", ex);
                // Log error
                if (!ServerOperations.HandleServerAccessException(ex)) throw; // Show error tot the user if we do not know how to handle the exception

                // Cleanup - If the model cannot be opened on disk it should also be removed from disk (#9438)
                RemoveDownloadedModel(quadriModelFullName);
                return false;
            }
            catch (Exception)
            {
                ServerManagerFactory.Instance().rollbackTransaction(TransCount, operation.ToString());
                throw;
            }

            // The properties are saved as "<model full name>.Server.xml" whenever no exception
            // occurred, including when the status is not OK.
            Utilities.SaveWorksetServerPropertiesToFile(quadriModelFullName + ".Server.xml", worksetProperties);
            return (statusCode == ServerOperationStatusCodeEnum.OK);
        }

        /// <summary>
        /// Deletes the folder that holds the model file. The process's working directory is first
        /// moved to that folder's parent and is left there afterwards.
        /// </summary>
        internal static void RemoveDownloadedModel(string quadriModelFullName)
        {
            var directory = Path.GetDirectoryName(quadriModelFullName);
            if (directory != null && Directory.Exists(directory))
            {
                Directory.SetCurrentDirectory(directory);
                Directory.SetCurrentDirectory("..");
                Utilities.DeletePathRecursiveWithCallback(directory, new List<string>());
                m_Log.WarnFormat("Folder '{0}' removed", directory);
            }
        }

        /// <summary>
        /// Turns a selection target into a flat list of task types. The target is either a
        /// List&lt;object&gt; or a single object. Composite task definitions and task folders are
        /// added, followed by their sub task types when includeSubtasks is true; plain task
        /// definitions are added alone. Other objects, including lists of any other element type,
        /// add nothing.
        /// </summary>
        internal static List<QuadriTaskType> ConvertToTaskTypeList(object target, bool includeSubtasks)
        {
            List<object> targetList;
            if (target is List<object>)
            {
                targetList = target as List<object>;
            }
            else
            {
                targetList = new List<object>();
                targetList.Add(target);
            }

            List<QuadriTaskType> selectedQuadriTaskTypes = new List<QuadriTaskType>();
            foreach (object item in targetList)
            {
                // The composite type is tested first, so an object passing both the composite and
                // the definition test is handled as composite.
                if (item is QuadriCompositeTaskDefinition)
                {
                    QuadriCompositeTaskDefinition taskDef = item as QuadriCompositeTaskDefinition;
                    selectedQuadriTaskTypes.Add(taskDef);
                    if (includeSubtasks)
                    {
                        taskDef.ForEachSubTaskType(delegate(ITaskType x)
                        {
                          selectedQuadriTaskTypes.Add(x as QuadriTaskType);
                        });
                    }
                }
                else if (item is QuadriTaskDefinition)
                {
                    selectedQuadriTaskTypes.Add(item as QuadriTaskType);
                }
                else if (item is QuadriTaskFolder)
                {
                    QuadriTaskFolder taskFolder = item as QuadriTaskFolder;
                    selectedQuadriTaskTypes.Add(taskFolder);
                    if (includeSubtasks)
                    {
                        taskFolder.ForEachSubTaskType(delegate(ITaskType taskDef)
                        {
                            selectedQuadriTaskTypes.Add(taskDef as QuadriTaskType);
                        });
                    }
                }
            }
            return selectedQuadriTaskTypes;
        }

        /// <summary>
        /// Returns the target itself when it is a QuadriModel, or the model of a task definition or
        /// task folder. Any other target, null included, falls back to the active model, which
        /// gives null when the active model is not a QuadriModel.
        /// </summary>
        public static QuadriModel FindModelFromTarget(object target)
        {
            QuadriModel targetModel = target as QuadriModel;
            if (targetModel == null)
            {
                if (target is QuadriTaskDefinition)
                {
                    QuadriTaskDefinition taskDefinition = target as QuadriTaskDefinition;
                    targetModel = taskDefinition.Model;
                }
                else if (target is QuadriTaskFolder)
                {
                    QuadriTaskFolder taskFolder = target as QuadriTaskFolder;
                    targetModel = taskFolder.Model;
                }
                else // Default to active model
                {
                    targetModel = ApplicationBase.DataManager.ActiveModel as QuadriModel;
                }
            }
            return targetModel;

        }

        /// <summary>
        /// Builds "&lt;root&gt;&lt;ServerGuid&gt;/Job" (/ the platform's directory separator). The
        /// root always ends with a directory separator, so no separator is added before the guid.
        /// </summary>
        internal static string FindQuadriDownloadFolder(ServerProject project)
        {
            string folder = FindQuadriDownloadFolderRoot();
            // A null project returns the root alone, without the guid and Job parts.
            if (folder != null && project != null)
            {
                folder = folder + project.ServerGuid + Path.DirectorySeparatorChar + JobFolderName;
            }
            return folder;
        }

        internal static string FindQuadriDownloadFolderRoot()
        {
            // Trim throws if the configured path is null. An empty path becomes the bare directory
            // separator.
            string folder = BeldalioConfiguration.DownloadFromServerCustomDownloadPath.Trim();
            // For example, "D:\Dl" (after trimming) becomes "D:\Dl\" on Windows, and a path
            // already ending in the separator is left as is.
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder = folder + Path.DirectorySeparatorChar;
            }
            return folder;
        }

        /// <summary>
        /// Creates the folder when it is missing, along with any missing parent folders, and
        /// returns the same path so calls can be chained.
        /// </summary>
        internal static string EnsureDownloadFolder(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        #region Create local model from server model
        




        /// <summary>
        /// Replaces the model attached to a server project model with a fresh local one. Any
        /// previous model is removed from the data manager and disposed. A model info file named
        /// "&lt;quadriFileName&gt;.QuadriModel" is written with the archive's internal stream
        /// version, and the model is created from that file. Its area of interest is then set from
        /// the project's selection criteria, and the new model is attached and returned. A null
        /// serverProjectModel returns null.
        /// </summary>
        internal static QuadriModel CreateDownloadedModel(ServerProjectModel serverProjectModel, CoordRefSystem coordRefSystem, string quadriFileName, Operation operation)
        {
            if (serverProjectModel == null)
            {
                return null;
            }
            // For example, "Road_1" becomes "Road_1.QuadriModel".
            var fileName = string.Format("{0}.QuadriModel", quadriFileName);
            QuadriModel quadriModel = serverProjectModel.Model;
            if (quadriModel != null)
            {
                if (ApplicationBase.DataManager.Models.Contains(quadriModel))
                {
                    ApplicationBase.DataManager.Models.Remove(quadriModel);
                }
                // The old model is disposed and removed before the new file is written.
                quadriModel.Dispose();
                quadriModel = null;
            }

            Archive archive = ServerManagerFactory.Instance().getArchive(operation.ToString());

            using (var modelInfo = QuadriModel.Info.CreateNew(fileName, QuadriModelCategory.DownloadedFromServer, ApplicationBase.ApplicationVersion, QuadriModel.CurrentModelVersion, true))
            {
                // An archive with no internal stream version falls back to the compiled one, so
                // the later version check finds the two equal.
                var internalStreamVersion = archive.NCoreVersion;
                if (string.IsNullOrEmpty(internalStreamVersion))
                    internalStreamVersion = QuadriModel.Info.GetCompiledInternalStreamVersion(); // We do not know the internal stream version - use the compiled version

                modelInfo.InternalStreamVersion = internalStreamVersion;
                // Saved before the using block disposes the info object, so that
                // CreateFromExisting can read the file.
                modelInfo.Save();
            }

            quadriModel = QuadriModel.CreateFromExisting(fileName);
            if (quadriModel != null)
            {
                // A selection area that is not a point-list polygon gives null, and UpdateModelAOI
                // then leaves the area unset.
                var aoi = serverProjectModel.TaskType.SelectionCrit.AreaOfInterest as Polygon2DListOfPoints;
                UpdateModelAOI(quadriModel, coordRefSystem, archive, aoi);
            }
            // Assigned even when creation returned null, so a failed creation clears the link.
            serverProjectModel.Model = quadriModel;

            return quadriModel;
        }

        /// <summary>
        /// Moves the server area of interest into the model. The points are first transformed from
        /// the archive's coordinate system into the target system, and this changes the passed aoi
        /// object in place. They are then copied into a Polygon2D, which is assigned only when the
        /// model has none or differs point for point. Returns true only when something was
        /// assigned.
        /// </summary>
        private static bool UpdateModelAOI(QuadriModel model, CoordRefSystem coordRefSystem, Archive archive, Polygon2DListOfPoints aoi)
        {
            if (aoi != null && aoi.PointList != null)
            {
                TransformAOI(archive.CRS, coordRefSystem, aoi);

                Polygon2D localAoi = new Polygon2D();
                // An empty point list gives an empty polygon, which still replaces an area that
                // differs from it.
                if (aoi.PointList.Count > 0)
                {
                    localAoi.AddRange(aoi.PointList.Select(gp => new Point2D(gp.X, gp.Y)));
                }

                if (model.Information.AreaOfInterest == null || !AreEqual(model.Information.AreaOfInterest, localAoi))
                {
                    model.Information.AreaOfInterest = localAoi;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Equal only when both polygons have the same number of points and Geometry.AreEqual
        /// accepts each pair at the same index. The same points starting at another vertex count as
        /// different. A null first polygon gives false.
        /// </summary>
        private static bool AreEqual(Polygon2D localAoi, Polygon2D qmAoi)
        {
            if (localAoi == null) return false;
            if (localAoi.Count != qmAoi.Count) return false;
            for (int i = 0; i < localAoi.Count; i++)
            {
                if (!Geometry.AreEqual(localAoi[i], qmAoi[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Refreshes the model's area of interest from the server project named by the workset's
        /// ProjectId, and saves the model when it changed. Returns false for a null model, missing
        /// workset properties, a missing task type, or an unchanged area.
        /// </summary>
        public static bool UpdateAOI(QuadriModel quadriModel, Operation operation)
        {
            if (quadriModel == null)
            {
                return false;
            }

            ServerProperties worksetProperties = Utilities.getWorksetProperties(quadriModel);
            if (worksetProperties == null)
            {
                return false;
            }

            // Both are read from the server on each call, before the null check on the task type.
            TaskType taskType = ServerManagerFactory.Instance().taskTypeGet(worksetProperties.ProjectId, operation.ToString());
            Archive archive = ServerManagerFactory.Instance().getArchive(operation.ToString());
            if (taskType == null)
            {
                return false;
            }

            ICrsData modelCRS = quadriModel.Project.CRS;

            var modelEpsgCrs = modelCRS.GetEpsgCrs();

            // Uses the EPSG form of the model's coordinate system when GetEpsgCrs returns
            // ICrsData; a null or differently typed result falls back to the model's own.
            CoordRefSystem localCrs = CreateCoordRefSystem(modelEpsgCrs as ICrsData ?? modelCRS);

            var aoi = taskType.SelectionCrit.AreaOfInterest as Polygon2DListOfPoints;
            bool updated = UpdateModelAOI(quadriModel, localCrs, archive, aoi);

            if (updated)
            {
                // Saved only on change, so an unchanged area does not write the model file.
                quadriModel.Save();
            }

            return updated;
        }

        /// <summary>
        /// Copies the library and the projected, vertical and compound ids of an ICrsData into a
        /// CoordRefSystem. CRS packages are copied one by one, and each blob array is cloned. When
        /// the source has no packages, CrsPackages is not assigned.
        /// </summary>
        private static CoordRefSystem CreateCoordRefSystem(ICrsData srcCRS)
        {
            CoordRefSystem result = new CoordRefSystem();
            result.Library = srcCRS.Library;
            result.CoordSys = srcCRS.ProjectedCrsId;
            result.VerticalCRS = srcCRS.VerticalCrsId;
            result.CompoundCRS = srcCRS.CompoundCrsId;
            if (srcCRS.CrsPackages != null)
            {
                result.CrsPackages = new List<QuadriBIMClientAPI.Model.CrsPackage>();
                foreach (var srcPackage in srcCRS.CrsPackages)
                {
                    var dstPackage = new QuadriBIMClientAPI.Model.CrsPackage();
                    dstPackage.TypeOfBlob = srcPackage.TypeOfBlob;
                    if (srcPackage.Blob != null)
                    {
                        // Clone makes the new package hold its own byte array.
                        dstPackage.Blob = srcPackage.Blob.Clone() as byte[];
                    }
                    result.CrsPackages.Add(dstPackage);
                }
            }
            return result;
        }

        /// <summary>
        /// A null CrsPackages, which CreateCoordRefSystem leaves when the source has no packages,
        /// gives an empty package list.
        /// </summary>
        static WorldReferenceSystem ToWorldReferenceSystem(CoordRefSystem crs)
        {
            // Each package is rebuilt in the coordinate operations library's own type.
            var packages = new List<Cyvovo.Core.CoordinateOperations.CrsPackage>();
            foreach (var bimPackage in crs.CrsPackages ?? new List<QuadriBIMClientAPI.Model.CrsPackage>())
            {
                // The blob array is passed on as it is; it is not cloned here.
                packages.Add(new Cyvovo.Core.CoordinateOperations.CrsPackage { TypeOfBlob = bimPackage.TypeOfBlob, Blob = bimPackage.Blob });
            }

            return new WorldReferenceSystem
            {
                ProjectedCrsId = crs.CoordSys,
                VerticalCrsId = crs.VerticalCRS,
                CompoundCrsId = crs.CompoundCRS,
                Library = crs.Library,
                CrsPackages = packages
            };
        }

        /// <summary>
        /// Transforms the area-of-interest points in place when the projected ids differ. The first
        /// coordinate operation found is used, with a height of 0, and the resulting height is
        /// ignored. If no operation is found, or the projected ids are equal (vertical and compound
        /// ids are not compared), the points stay as they are.
        /// </summary>
        private static void TransformAOI(CoordRefSystem fromCRS, CoordRefSystem toCRS, Polygon2DListOfPoints aoi)
        {
            if (fromCRS.CoordSys == toCRS.CoordSys || aoi?.PointList == null) return;
            var coordinateOperationsManager = Cyvovo.Core.CoordinateOperations.CoordinateOperationsManager.Instance();
            var srcCrs = ToWorldReferenceSystem(fromCRS);
            var dstCrs = ToWorldReferenceSystem(toCRS);
            var coordinateOperations = coordinateOperationsManager.FindCoordinateOperations(srcCrs, dstCrs);
            if (coordinateOperations.Count == 0) return;
            // Reused for each point; each point's X and Y are overwritten with the result.
            double dstX = 0, dstY = 0, dstH = 0;
            foreach (var p in aoi.PointList)
            {
                coordinateOperations[0].Transform(p.X, p.Y, 0, ref dstX, ref dstY, ref dstH);
                p.X = dstX;
                p.Y = dstY;
            }
        }
        #endregion

        /// <summary>
        /// Suggests "&lt;project name&gt;_&lt;n&gt;" for the smallest n from 1 to 9999 whose folder
        /// does not yet exist under dirServerProject. The project name is shortened so the whole
        /// name fits WorkSetNameMaxLength. If every candidate exists, the "_9999" name is returned
        /// anyway.
        /// </summary>
        internal static string GetSuggestedQuadriModelName(ServerProject serverProject, string dirServerProject)
        {
            string suggestedName = "";
            for (int number = 1; number < 10000; number++)
            {
                string projectName = serverProject.Name;

                string addition = "_" + number;
                // For example, "HighwayReconstruction" (21 characters) with n = 1 leaves 20 - 2 =
                // 18 characters and gives "HighwayReconstruct_1". From n = 10 one more character
                // is cut.
                int maxLength = WorkSetNameMaxLength - addition.Length;
                if (maxLength < projectName.Length)
                {
                    projectName = projectName.Remove(maxLength);
                }

                suggestedName = projectName + "_" + number;
                string dirWorkset = Path.Combine(dirServerProject, suggestedName);
                // The first free folder name ends the search.
                if (!Directory.Exists(dirWorkset))
                {
                    break;
                }
            }
            return suggestedName;
        }

        /// <summary>
        /// Copies the X and Y of each point of a point-list polygon into a local Polygon2D. Any
        /// other polygon type, or null, gives an empty polygon.
        /// </summary>
        internal static Polygon2D ConvertPolygon(QuadriBIMClientAPI.Model.Polygon2D polygonBim)
        {
            Polygon2D polygon = new Polygon2D();
            if (polygonBim is Polygon2DListOfPoints)
            {
                Polygon2DListOfPoints polygonBim2 = polygonBim as Polygon2DListOfPoints;
                foreach (GeoPoint geoPoint in polygonBim2.PointList)
                {
                    polygon.Add(new Point2D(geoPoint.X, geoPoint.Y));
                }
            }
            return polygon;
        }

        /// <summary>
        /// Same conversion from a bare point list; a null list throws.
        /// </summary>
        internal static Polygon2D ConvertPolygon(List<GeoPoint> geoPointList)
        {
            Polygon2D polygon = new Polygon2D();
            foreach (GeoPoint geoPoint in geoPointList)
            {
                polygon.Add(new Point2D(geoPoint.X, geoPoint.Y));
            }
            return polygon;
        }

        /// <summary>
        /// Marks temporary lock objects in the model that conflict with each other. All are reset
        /// first. Then each lock with updateable features is checked once against every later lock
        /// that also has updateable features, and both are marked when CheckIfInConflict is true.
        /// For example, four such locks give at most six checks.
        /// </summary>
        internal static void UpdateLockConflictStatus(QuadriModel model)
        {
            var temporaryLocks = FindLocksInModel(model);

            foreach (TemporaryLockObject lockObject in temporaryLocks)
            {
                lockObject.InConflict = false;
            }

            int index = 0;
            int length = temporaryLocks.Count;
            foreach (TemporaryLockObject lockObject in temporaryLocks)
            {
                // Incremented before the inner loop, so the inner loop starts at the element after
                // the current one.
                index++;
                if (lockObject.HasUpdateableFeatures)
                {
                    for (int i = index; i < length; i++)
                    {
                        var otherLockObject = temporaryLocks[i];
                        if (otherLockObject.HasUpdateableFeatures)
                        {
                            if (lockObject.CheckIfInConflict(otherLockObject))
                            {
                                lockObject.InConflict = true;
                                otherLockObject.InConflict = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True as soon as any feature type in the lock is updateable; a lock with no feature types
        /// gives false.
        /// </summary>
        internal static bool HasUpdateableFeatures(LockWrapper lockWrapper)
        {
            bool hasUpdateableFeatures = false;
            foreach (FeatureType featureType in lockWrapper.FeatureTypes)
            {
                if (featureType.Updateable)
                {
                    hasUpdateableFeatures = true;
                    break;
                }
            }
            return hasUpdateableFeatures;
        }

        /// <summary>
        /// Runs a default TemporaryModelQuery over the model's temporary objects and keeps only the
        /// TemporaryLockObject items. A null model gives an empty list.
        /// </summary>
        internal static List<TemporaryLockObject> FindLocksInModel(QuadriModel model)
        {
            var result = new List<TemporaryLockObject>();
            if (model == null)
            {
                return result;
            }

            var query = new TemporaryModelQuery();
            var objects = model.TemporaryObjects.RunTemporaryModelQuery(query);
            int length = objects.Count;
            for (int index = 0; index < length; index++)
            {
                var objectBase = objects.GetItem(index);
                var temporaryLockObject = objectBase as TemporaryLockObject;
                if (temporaryLockObject != null)
                {
                    result.Add(temporaryLockObject);
                }
            }
            return result;
        }

        /// <summary>
        /// Tests whether the model's task locks can be taken, without keeping them. Unlock runs in
        /// the finally block whether or not TryLock succeeded. On failure a fatal user-log entry
        /// lists each conflicting lock, shown as its task definition or, when none is found, as its
        /// Guid.
        /// </summary>
        internal static bool CanTaskLockBeAcquired(QuadriModel quadriModel)
        {
            var userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

            try
            {
                TaskLock[] conflictingLocks;
                if (!quadriModel.TaskLocks.TryLock(out conflictingLocks))
                {
                    // Each conflicting lock goes on its own line.
                    userLog.Fatal(string.Format(Resource1.TryLockFailedFeedbackText, Environment.NewLine,
                        string.Join(Environment.NewLine, conflictingLocks.Select(item => quadriModel.TaskTree.TaskIndex.FindTaskDefinition(item.Guid) ?? (object)item.Guid))));
                    return false;
                }
            }
            finally
            {
                quadriModel.TaskLocks.Unlock();
            }

            return true;
        }

        /// <summary>
        /// Set by WindowManager_WindowsChanged while OpenWindowWithTargetAndDrawingRules runs, and
        /// read right after the window action executes.
        /// </summary>
        static UiWindowBase m_RecentlyCreatedWindow;

        /// <summary>
        /// Opens a 2D or 3D window for the target through the registered create-window action. The
        /// new window is caught through a temporary WindowsChanged subscription, and the named
        /// drawing rule is applied when one exists and the window is a GraphicalWindow. Returns
        /// null when no window was added while the action ran, for example when the action is not
        /// found.
        /// </summary>
        internal static UiWindowBase OpenWindowWithTargetAndDrawingRules(object target, string drawingRuleName, WindowType windowType)
        {
            // Cleared first so that a window from an earlier call is not returned.
            m_RecentlyCreatedWindow = null;
            Beldalio.Instance.UI.WindowManager.WindowsChanged += WindowManager_WindowsChanged;

            var createWindowAction = "Cyvovo.Beldalio.Core.UI.CreateWindowGroupAction:Cyvovo.Beldalio.Core.UI.OSG.Window2D";
            // The 2D action and 2D plan rules are the default; 3D switches both.
            var drawingRuleType = DrawingRuleType._2DPlan;
            if (WindowType._3D == windowType)
            {
                createWindowAction = "Cyvovo.Beldalio.Core.UI.CreateWindowGroupAction:Cyvovo.Beldalio.Core.UI.OSG.Window3D";
                drawingRuleType = DrawingRuleType._3D;
            }
            var action = Cyvovo.Core.Application.ApplicationBase.Instance.ActionManager.Find(createWindowAction);
            if (action != null)
            {
                action.Execute(target);
            }
            // When the action adds several windows, the last one added is kept.
            var createdWindow = m_RecentlyCreatedWindow;
            if (createdWindow != null)
            {
                // The drawing rule is looked up by the window's rule type and the given name; when
                // none is found the window keeps its current rule.
                var windowDrawingRule = BeldalioConfiguration.FindDrawingRule(drawingRuleType, drawingRuleName);
                if (windowDrawingRule != null)
                {
                    if (createdWindow is Cyvovo.Core.UI.GraphicalWindow)
                    {
                        ((Cyvovo.Core.UI.GraphicalWindow)(object)createdWindow).CurrentDrawingRule = windowDrawingRule;
                    }
                }
            }
            // Unsubscribed so that later window changes do not overwrite the field.
            Beldalio.Instance.UI.WindowManager.WindowsChanged -= WindowManager_WindowsChanged;
            return createdWindow;
        }

        private static void WindowManager_WindowsChanged(object sender, Cyvovo.Core.Collections.ObservableCollectionEventArgs<Cyvovo.Core.UI.Forms.UiWindowBase> e)
        {
            // Only additions are recorded; removals and other changes are ignored.
            if (e.ChangeType == Cyvovo.Core.Collections.CollectionChangeType.Add)
            {
                m_RecentlyCreatedWindow = e.ChangedItem;
            }
        }

        /// <summary>
        /// Upper limit used by GetSuggestedQuadriModelName for the full name, suffix included.
        /// </summary>
        internal static int WorkSetNameMaxLength
        {
            get { return 20; }
        }

        /// <summary>
        /// Last segment of the path built by FindQuadriDownloadFolder.
        /// </summary>
        static public readonly string JobFolderName = "Job";
        static public readonly string CloudFolderName = "Cloud";
    }
}
