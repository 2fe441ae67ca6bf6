using log4net;
using QuadriBIMClientAPI.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;
using Cyvovo.Beldalio;
using Cyvovo.Beldalio.Core.Server.UI.Properties;
using Cyvovo.Beldalio.Core.Toolkits;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class TransactionControl
    {
        private readonly QuadriModel m_Model;
        private readonly string m_QuadriModelFileName;
        private readonly string m_TransactionTitle;

        private TransactionMetaData m_TransactionMetaData;
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private bool m_ShareAll;
        private Operation m_Operation;
        private const string Z_BACKUP_EXTENSION = "zQuadriModelBackup";

        #region Constructor

        /// <summary>
        /// Constructor - Creates transaction metadata object and task on server
        /// </summary>
        public TransactionControl(QuadriModel model, ServerOperationEnum serverOperationType, 
            bool shareAll, string transactionTitle, Operation operation,
            Func<List<QuadriTaskDefinition>, System.Windows.Forms.DialogResult> showOpenAttachments, 
            String description = "", Boolean implicitOperation = false)
        {
            if (model == null)
            {
                throw new Exception("Invalid parameter: Model == null. Cannot create transaction");
            }

            m_Model = model;

            WorksetProperties = Utilities.getWorksetProperties(model);

            m_TransactionTitle = transactionTitle;

            m_Operation = operation;

            m_Log.DebugFormat("TransactionControl constructor called for model '{0}' [2mem=always true nowadays]", ModelName);

            m_ShareAll = shareAll;

            //Operation progress 
            ServerOperations.NextSubOperationStarted(Resource1.SubOperation_CreateTransaction, "TransactionControl.cs / TransactionControl(): Save QuadriModel if changed + setup server & client transaction.");
            // Abort stays disabled while the model is saved and the server transaction and task
            // are set up, and is enabled again only when that setup has finished.
            ServerOperations.AbortEnabled = false;
            ServerOperations.ThrowDebugExceptionEnabled = true;

            IUserLog userLog = ApplicationBase.GetUserLogger(GetType());
            userLog.Clear();

            // Save model if in server state (after crash)
            if (m_Model.Modified)
            {
                m_Model.Save();
            }
            else
            {
                // The task-type tags are checked only when no save is needed; an unknown task
                // aborts before any server transaction is opened.
                if (!m_Model.TaskTree.ValidateAllTaskTypeTags())
                {
                    m_Log.FatalFormat("TaskTypeTag validation failed for model '{0}'.", ModelName);
                    throw new Exception("One or more unknown tasks found in task tree. Share aborted");
                }
                m_Log.DebugFormat("Model is not modified, skip Save()");
            }

            int revisionIdBefore = 0;
            int revisionIdAfter = 0;
            // The server fills in both revision ids through these refs, and they are stored in the
            // transaction metadata below.
            ServerManagerFactory.Instance().beginTransaction(serverOperationType, ref revisionIdBefore, ref revisionIdAfter, operation.ToString());
            String title = "TransactionTask";
            // The task description is a semicolon-separated list of key=value pairs, so none of
            // the values should contain ';' or '='.
            String description2 = String.Format("ServerOperation={0};LockId={1};UserName={2};Description={3};Implicit={4}",
                serverOperationType, WorksetProperties.WorksetId, ServerManagerFactory.Instance().loggedInUser(), description, implicitOperation ? "true" : "false");

            int backgroundTaskId = ServerManagerFactory.Instance().newTask(WorksetProperties.ProjectId, title, description2, operation.ToString());
            var fileName = Utilities.GetQuadriModelNameFromQuadriModel(m_Model);

            //On constructing the TransactionMetadata a few verifications of inputs are done
            m_TransactionMetaData = new TransactionMetaData(fileName, serverOperationType, backgroundTaskId, revisionIdBefore, revisionIdAfter);

            // Retain current state of transaction even if something goes wrong before commit
            m_TransactionMetaData.CreateTransactionFile(TransactionMetaData.TransactionStageEnum.CommitNotStarted);

            //Operation progress
            ServerOperations.AbortEnabled = true;
            ServerOperations.CurrentSubOperationCompleted();

            m_Log.Debug("TransactionControl constructor completed");
        }
        #endregion

        /// <summary>
        /// Constructos used for the Commit or Rollback of imported model with QuadriModel
        /// </summary>
        public TransactionControl(string quadriModelFileName, Operation operation)
        {
            m_QuadriModelFileName = quadriModelFileName;
            m_Operation = operation;

            // Passing null to ChangeExtension removes the extension, so the metadata is keyed on
            // the model path without it, for example "C:\\Cache\\Site.qm" becomes
            // "C:\\Cache\\Site".
            string quadriModelNameFromEnelPath = Path.ChangeExtension(quadriModelFileName, null);

            //On constructing the TransactionMetadata a few verifications of inputs are done
            m_TransactionMetaData = new TransactionMetaData(quadriModelNameFromEnelPath);
        }

        public void CheckForDebugExceptions()
        {

            // Debug exceptions are raised only when developer info is shown and the current stage
            // matches the debug stage chosen in ServerOperations.
            if (!Beldalio.ShowDeveloperInfo)
            {
                return;
            }
            if (m_TransactionMetaData.TransactionStage == ServerOperations.DebugTransactionStage)
            {
                ServerOperations.CheckForDebugExceptions();
            }
        }

        #region Commit
        public void Commit()
        {
            Commit(false);
        }

        public void Commit(bool useIncrementalSave)
        {
            m_Log.Debug("Commit started");

            ServerOperations.AbortEnabled = false;

            // When the check finds a corrupted database it has already rolled back, so Commit
            // returns without saving or committing anything.
            bool isDatabaseCorrupted = IsDatabaseCorrupted();
            if (isDatabaseCorrupted)
            {
                return;
            }

            CommitPart1_LocalSave(useIncrementalSave);

            CheckForDebugExceptions();

            bool commitOk = CommitPart2_ServerCommit();
            if (!commitOk)
            {
                return;
            }

            CheckForDebugExceptions();

            ValidateTaskTree();

            CommitPart3_CreateBackup(false);

            m_Log.Debug("Commit completed");
            
        }
        #endregion Commit

        #region Rollback
        public bool Rollback(ServerAccessException e = null)
        {
            m_Log.Debug("Rollback started [" + ((e != null) ? e.Message : "is null") + "]");
            bool success = false;
            ServerOperations.NextSubOperationStarted(Resource1.SubOperation_RollbackStarted, "TransactionControl.cs / Rollback().");
            try
            {
                switch (m_TransactionMetaData.TransactionStage)
                {
                    case TransactionMetaData.TransactionStageEnum.CommitNotStarted:
                        success = RollbackIfCommitNotStarted(e);
                        break;
                    case TransactionMetaData.TransactionStageEnum.LocalSaveCompleted:
                        success = RollbackIfLocalSaveCompleted(e);
                        break;
                    case TransactionMetaData.TransactionStageEnum.ServerCommitCompleted:
                        // After a server commit only the backup step is left, so recovery finishes
                        // the commit instead of undoing it, and it reloads the task list from
                        // file.
                        success = CommitPart3_CreateBackup(true);
                        break;
                    // Any other stage means no transaction is pending, so there is nothing to undo
                    // and the rollback counts as a success.
                    default:
                        success = true;
                        break;
                }
                // Remove transaction files
                m_TransactionMetaData.DeleteTransactionFiles();
                m_Log.Debug("Rollback completed");
            }
            finally
            {
                ServerOperations.CurrentSubOperationCompleted();
            }
            return success;
        }
        #endregion Rollback

        /// <summary>
        /// Local Part of Online Commit Transaction
        /// </summary>
        private bool CommitPart1_LocalSave(bool useIncrementalSave)
        {
            // NB. Note that RollbackIfLocalSaveCompleted() calls this method. Make sure any changes made are compatible with that
            m_Log.Debug($"CommitPart1_LocalSave started [{m_Model.FileName}/{m_Model.Modified}]");

            //Operation progress
            ServerOperations.NextSubOperationStarted(Resource1.SubOperation_LocalSave, "TransactionControl.cs / CommitPart1_LocalSave(): Save QuadriModel.");

            // Save model locally
            bool useIncrementalSaveModel = m_Model.TaskTree.UseIncrementalSave;
            if (useIncrementalSave == false)
            {
                m_Model.TaskTree.UseIncrementalSave = false;
            }
            // This save must finish before the LocalSaveCompleted stage is written; if the stage
            // were recorded first, a crash in between would make recovery treat an unsaved model
            // as saved.
            m_Model.QuadriDCMTransactionControlSave();

            if (useIncrementalSave == false)
            {
                m_Model.TaskTree.UseIncrementalSave = useIncrementalSaveModel;
            }

            // Update the property file with undo task counters
            Utilities.SaveWorksetServerPropertiesToFile(m_Model, WorksetProperties);

            // In case of crash after this, Rollback() corrects the local model
            m_TransactionMetaData.CreateTransactionFile(TransactionMetaData.TransactionStageEnum.LocalSaveCompleted);

            //Operation progress
            ServerOperations.CurrentSubOperationCompleted();

            m_Log.Debug($"CommitPart1_LocalSave completed [{m_Model.FileName}/{m_Model.Modified}]");
            return true;
        }

        /// <summary>
        /// Server Part of Online Commit Transaction
        /// </summary>
        private bool CommitPart2_ServerCommit()
        {
            try
            {
                m_Log.Debug("CommitPart2_ServerCommit started");
                // Add revision count  and commit transaction
                //No db changes done after here
                //Operation progress
                ServerOperations.NextSubOperationStarted(Resource1.SubOperation_CommitServerTransaction, "TransactionControl.cs / CommitPart2_ServerCommit(): Notify server that transaction is complete.");
                // The ServerCommitCompleted stage is written only after this call returns, so a
                // crash during the call is recovered as LocalSaveCompleted and resolved by asking
                // the server for the task.
                ServerManagerFactory.Instance().commitTransaction(m_Operation.ToString());

                // In case of crash after this, create backup is enough
                m_TransactionMetaData.CreateTransactionFile(TransactionMetaData.TransactionStageEnum.ServerCommitCompleted);

                //Operation progress
                ServerOperations.CurrentSubOperationCompleted();

                m_Log.Debug("CommitPart2_ServerCommit completed");
                return true;
            }
            catch (ServerAccessException e)
            {
                // The ServerAccessException is rethrown as a plain Exception carrying only its
                // message, so callers cannot catch it by its server type or read its timeout
                // details.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Component Transaction Control part 3 
        /// Make a local copy of the QuadriModel
        /// </summary>
        private bool CommitPart3_CreateBackup(bool loadTaskListFromFile)
        {
            m_Log.Debug("CommitPart3_CreateBackup started, loadTaskListFromFile = " + loadTaskListFromFile);
            //Operation progress
            ServerOperations.NextSubOperationStarted(Resource1.CreateBackupOfLocalCacheFiles, "TransactionControl.cs / CommitPart3_CreateBackup(): Create backup of QuadriModel.");

            if (m_Model != null)
            {
                try
                {
                    m_Model.MakeBackup(loadTaskListFromFile);
                    // A share marks changes as shared only when everything is shared or no local
                    // change is left; other operations just clear the modified flag after the
                    // backup.
                    if (ServerOperationEnum.SHARE == m_TransactionMetaData.ServerOperationType)
                    {
                        // QBMC-5227 - Do what was done in AcceptMergeFiles() in order to shared the item as a locked item
                        if (m_ShareAll)
                        {
                            m_Model.SetAllChangesShared();
                        }
                        else
                        {
                            if (Utilities.IsLocallyChanged(m_Model) == false)
                            {
                                m_Model.SetAllChangesShared();
                            }
                        }
                    }
                    else
                    {
                        // Clearing the modified flag inside a Begin/EndUpdate pair keeps the reset
                        // part of a single update.
                        m_Model.BeginUpdate();
                        m_Model.ResetModifiedFlagAfterEndUpdate();
                        m_Model.EndUpdate();
                    }
                }
                catch (System.IO.IOException e)
                {
                    m_Log.Error("Make Backup failed!", e);
                    IUserLog userLog = ApplicationBase.GetUserLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
                    userLog.Fatal(string.Format(Resource1.CreateBackup_Failed, e.Message));
                    return false;
                }
            }
            else
            {
                // Transaction was rolled back after crash -> no model open
                // Remove backupfile in directory to make sure that no old backup exists
                string fileNameNoExt = System.IO.Path.ChangeExtension(m_QuadriModelFileName, null);
                DeleteBackupFile(fileNameNoExt);
            }
            
            m_TransactionMetaData.DeleteTransactionFiles();

            //Operation progress
            ServerOperations.CurrentSubOperationCompleted();

            m_Log.Debug($"CommitPart3_CreateBackup completed [{(m_Model != null ? m_Model.FileName : "Null")}/{(m_Model != null ? m_Model.Modified.ToString() : "Null")}]");
            return true;
        }

        /// <summary>
        /// Rollback if phase 1 of transaction has not been commited
        /// </summary>
        private bool RollbackIfCommitNotStarted(ServerAccessException e = null)
        {
            m_Log.Debug("RollbackIfCommitNotStarted started");

            if (m_Model != null)
            {
                // The open model is reloaded from disk before the server transaction is rolled
                // back, which throws away the in-memory changes.
                m_Model.RollbackAndReload(FileHandlingPolicies.LockedFileMessageBox);
                ServerRollback(e);
            }
            else
            {
                // New project, model has not been created 
                LocalRollbackAfterRestart();

                string filename = Path.GetFileNameWithoutExtension(m_QuadriModelFileName);
                string folderPath = Path.GetDirectoryName(m_QuadriModelFileName);
                // The fieldset name is the model path without its extension.
                string fieldsetName = Path.Combine(folderPath, filename);
                bool pwChanged;
                bool fsChanged;
                // The server rollback is done only if connecting succeeds; this method still
                // returns true after a failed connect.
                if (ServerUI.QuadriDCMConnect(fieldsetName, null, m_Operation, out pwChanged, out fsChanged))
                {
                    ServerRollback();
                }
            }

            m_Log.Debug("RollbackIfCommitNotStarted completed");

            return true;
        }

        /// <summary>
        /// Rollback if local commit has been made but not commited to server
        /// </summary>
        private bool RollbackIfLocalSaveCompleted(ServerAccessException e = null)
        {
            m_Log.Debug($"RollbackIfLocalSaveCompleted started [{((e != null) ? e.Message : "is null")}]");

            if (m_Model != null)
            {
                // An unshare is finished with a backup whether or not the server task still
                // exists.
                if (m_TransactionMetaData.ServerOperationType == ServerOperationEnum.UNSHARE) // if Unshare then do commit anyway even if task rolled back -> success
                {
                    CommitPart3_CreateBackup(true);
                }
                else
                {
                    Task task = null;
                    try
                    {
                        task = ServerManagerFactory.Instance().getTask(m_TransactionMetaData.TransactionTaskId, m_Operation.ToString());
                    }
                    catch
                    {
                        task = null; ;
                    }

                    // A missing task means the server never committed, so the locally saved model
                    // is reloaded and the server transaction rolled back.
                    if (task == null)
                    {
                        // Server task crashed or has been closed vithout commit but modell is not saved....
                        m_Model.RollbackAndReload(FileHandlingPolicies.LockedFileMessageBox);
                        ServerRollback(e);
                    }
                    else
                    {
                        // Model saved but not commited 
                        CommitPart3_CreateBackup(true);
                    }
                }
            }
            else
            {
                if (m_TransactionMetaData.ServerOperationType == ServerOperationEnum.UNSHARE) // if Unshare then do commit anyway even if task rolled back -> success
                {
                    CommitPart3_CreateBackup(true);
                }
                else
                {
                    // Model has not been created, -> model has not been opened and Save has been called
                    // Modified/saved project file is on local cache 
                    // Show warning
                    QuadriDCMMessageDialog msg = new QuadriDCMMessageDialog(Resource1.RollbackAfterRestart_Msg)
                    {
                        MessageState = QuadriDCMMessageDialog.QuadriDCMMesage.Warning,
                        ButtonText = Resource1.RollbackAfterRestart_ButtonText
                    };
                    msg.ShowDialog(ApplicationBase.Instance.MainForm);

                    // Connect to server (if not already connected) and see if transaction has been commited 
                    //Check server
                    string fieldsetName = Path.ChangeExtension(m_QuadriModelFileName, null);
                    bool passwordChanged;
                    bool fieldsetChanged;
                    if (ServerUI.QuadriDCMConnect(fieldsetName, null, m_Operation, out passwordChanged, out fieldsetChanged))
                    {
                        Task task = null;
                        try
                        {
                            task = ServerManagerFactory.Instance().getTask(m_TransactionMetaData.TransactionTaskId, m_Operation.ToString());
                        }
                        catch
                        {
                            task = null; ;
                        }


                        // we need to check if the transaction has been commited on the server
                        if (task == null)
                        {
                            // Server task crashed or has been closed vithout commit but modell is not saved....
                            // Probably because model has not existed
                            LocalRollbackAfterRestart(); // Remove workset from disc
                        }
                        else
                        {
                            // Local save is done but no commit, we ave task and can do commit anyway sine commit has been called.
                            CommitPart3_CreateBackup(true);

                            // Show warning that transaction is not rolled back
                            QuadriDCMMessageDialog msg2 = new QuadriDCMMessageDialog(Resource1.RollbackAfterRestart_CommitMessage)
                            {
                                MessageState = QuadriDCMMessageDialog.QuadriDCMMesage.Warning,
                                ButtonText = Resource1.RollbackAfterRestart_OK
                            };
                            msg2.ShowDialog(ApplicationBase.Instance.MainForm);
                        }
                    }
                    else
                    {
                        // Failed to connect to server
                        return false;
                    }

                }
            }
            m_Log.Debug("RollbackIfLocalSaveCompleted completed");
            return true;
        }

        /// <summary>
        /// QBMC-4851: Do local rollback. This is called when commit is set but the client is restarted (modifications and reserves is not found on server).
        /// </summary>
        private bool LocalRollbackAfterRestart()
        {
            m_Log.Debug("LocalRollbackAfterRestart started");
            // This works only from the file name, so it can run when no model is open.
            QuadriModel.RollBack(m_QuadriModelFileName);
            QuadriDCMMessageDialog msg = new QuadriDCMMessageDialog(Resource1.RollbackAfterRestart_RollbackMessage)
            {
                MessageState = QuadriDCMMessageDialog.QuadriDCMMesage.Warning,
                ButtonText = Resource1.RollbackAfterRestart_OK
            };
            msg.ShowDialog(ApplicationBase.Instance.MainForm);

            m_Log.Debug("LocalRollbackAfterRestart completed");
            return true;
        }

        /// <summary>
        /// Rollback transaction on the server
        /// If e contains a server-timeout exception, reset workset server properties to give the operation a better chance to succeed at the next attempt.
        /// (this is controversial since it circumvents concurrency limits, but with the overhead-hard-limit and adaptive timeout in the concurrency servant and the undo-progress-bar triggered for undo of large operations that will no longer be cached server side, it hopefully works fine)
        /// </summary>
        private void ServerRollback(ServerAccessException e = null)
        {
            m_Log.Debug("ServerRollback started");
            // By closing model the modifications are discarded, but the 
            // server transaction must also be rolled back (considering short transaction)
            ServerOperations.SetProgress(100.0);
            // The pause gives the full progress bar time to show before a message box may cover
            // it.
            System.Threading.Thread.Sleep(1500); // Let progress display before the message box
            // On a server timeout the longer timeout is offered instead of the server rollback
            // call, so rollbackTransaction is not made on that path.
            if (e != null && e.nvdbExceptionType == NvdbExceptionType.TimeoutException)
                SetNewTimeout(e);
            else
                ServerManagerFactory.Instance().rollbackTransaction(m_TransactionMetaData.TransactionId, m_Operation.ToString());
            m_Log.Debug("ServerRollback completed");
        }


        private string ModelName
        {
            get
            {
                string name = "Model Name Unknown";
                if (m_Model != null)
                {
                    name = m_Model.Name;
                }
                return name;
            }
        }

        /// <summary>
        /// Check if quadri model is corrupt after commit in edit land
        /// </summary>
        private bool IsDatabaseCorrupted()
        {
            try
            {
                String fileName = Utilities.GetQuadriModelNameFromQuadriModel(m_Model);
                ServerManagerFactory.Instance().checkIfDatabaseIsCorrupted(fileName);
                return false;
            }
            catch (ServerAccessException e)
            {
                // Rollback the transaction
                Rollback();

                // Exceptions the shared handler cannot deal with are rethrown; handled ones mean
                // the workset is closing and Commit has to stop.
                if (!ServerOperations.HandleServerAccessException(e))
                {
                    throw;
                }
                // Changing Workset or Project, Workset is closed so cannot continue
            }
            return true;
        }

        /// <returns>Number of executions found</returns>
        private static int ValidateTaskType(ITaskType taskType, ref int hash)
        {
            int count = 0;

            string text = taskType.Name;
            int h = hash;

            // The hash XORs the string hash codes of the task-type name and of each execution
            // name; String.GetHashCode in .NET Framework is not guaranteed to stay the same across
            // runtime versions, so these values are only compared inside one log line.
            h ^= text.GetHashCode();


            // For each execution
            QuadriTaskDefinition quadriTaskDefinition = taskType as QuadriTaskDefinition;
            if (quadriTaskDefinition != null)
            {
                foreach (QuadriTaskExecution execution in quadriTaskDefinition.Executions)
                {
                    text = execution.Name;
                    h ^= text.GetHashCode();

                    count++;
                }
            }
            hash = h;

            return count;
        }

        private void ValidateTaskTree()
        {
            int validateHash1 = 0;
            int validateHash2 = 0;

            // Quick validate to compute hash
            foreach (QuadriTaskType task in m_Model.TaskTree.TaskIndex.All)
            {
                ValidateTaskType(task, ref validateHash1);
            }

            // Thorough final check
            int execCount = 0;
            // The count starts at 1 because the root is validated separately, before the
            // sub-task-type walk.
            int ttCount = 1;

            ValidateTaskType(m_Model.TaskRoot, ref validateHash2);
            // The two hashes come from different walks, the task index and the tree from the root,
            // so a gap between them shows up in the log; no exception is ever thrown here.
            m_Model.TaskRoot.ForEachSubTaskType(tt =>
            {
                execCount += ValidateTaskType(tt, ref validateHash2);
                ttCount++;
            });

            m_Log.DebugFormat("Task tree validated ok [hashcode:{0:X}/{1:X}, TaskTypeCount:{2}, TaskExecutionCount:{3}]", validateHash1, validateHash2, ttCount, execCount);
        }

        /// <summary>
        /// QBMC-6502, try to allow Workset Settings in Edit Land for timed.out Workset Checkin.
        /// modify and restore
        /// </summary>
        private bool SetNewTimeout(ServerAccessException e)
        {
            int timeout = 0;
            // The server's detailed message is expected to hold the old timeout as an integer;
            // when it does not parse, or is zero or less, nothing changes and false is returned.
            int.TryParse(e.detailedMessage, out timeout);
            if (timeout > 0)
            {
                // The new timeout is 1.5 times the old one, truncated, so a timeout of 7 becomes
                // 10.
                int newTimeout = (int)(timeout * 1.5);

                ServerProperties workSetSettings = Utilities.getWorksetProperties(m_Model);              
                String message = String.Format(Resource1.TransactionControl_TimeoutExceededMsg, m_TransactionTitle, "\n\n");
                DialogResult res = System.Windows.Forms.MessageBox.Show(message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                if (res == DialogResult.OK)
                {
                    // Properties are read again after the dialog so the latest saved settings are
                    // the ones modified.
                    workSetSettings = Utilities.getWorksetProperties(m_Model);//all changes done so far, if any, are saved first
                    if (workSetSettings != null)
                    {
                        // Only share and reserve-checkin store a timeout; other operation types
                        // save the properties unchanged.
                        switch (m_TransactionMetaData.ServerOperationType)
                        {
                            case ServerOperationEnum.SHARE:
                                {
                                    workSetSettings.TimeoutShare = newTimeout;
                                }
                                break;
                            case ServerOperationEnum.RESERVE_CHECKIN:
                                {
                                    workSetSettings.TimeoutReserve = newTimeout;
                                }
                                break;
                        }
                        //save changes to file
                        Utilities.SaveWorksetServerPropertiesToFile(m_Model, workSetSettings);
                    }
                }

                // True is returned once a timeout is parsed, even if the user cancels the dialog.
                return true;
            }

            return false;
        }


        private void DeleteBackupFile(string quadriModelFilename)
        {
            // The backup sits next to the model path with only its extension changed to the backup
            // extension.
            string f2 = Path.ChangeExtension(quadriModelFilename, Z_BACKUP_EXTENSION);
            if (File.Exists(f2))
            {
                File.Delete(f2);
            }
        }


        /// <summary>
        /// Called by ChangeWorkset
        /// </summary>
        internal bool CanOpenWorkset()
        {
            m_TransactionMetaData.ReadTransactionFile();
            // A RESERVE stage in the transaction file is taken to mean that no transaction is
            // pending, so no rollback is done.
            if (m_TransactionMetaData.ServerOperationType == ServerOperationEnum.RESERVE) {
                return true; // No pending transactions
            }
            else
            {
                return Rollback(); // rollback if transaction is not completed
            }
        }

        internal ServerProperties WorksetProperties { get; set; }
    }
}
