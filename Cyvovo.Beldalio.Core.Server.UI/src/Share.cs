/*
 * Shares a model's local changes to the server and can then release the reservations on the shared
 * tasks. Run first does checks on the calling thread: task lock availability, repair of empty
 * result queries, duplicate IDs, under-construction objects, the description dialog, the server
 * connection and the feature catalog version. It then passes a delegate to
 * ServerOperations.StartProcess that takes the task locks, checks for read-only changes, opens a
 * transaction, validates, saves and commits, and can release in a second transaction. The private
 * helpers log what they find, show message boxes and tell the delegate whether to stop. A null
 * itemsToShare means a whole-model share throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;

using QuadriBIMClientAPI.Model;
using Cyvovo.Core.Selection;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Has only static members, so the methods share data through their parameters and through
    /// locals that the StartProcess delegate captures.
    /// </summary>
    public class Share 
    {
        /// <summary>
        /// Developer diagnostics log keyed to this type; user-facing messages go through separate
        /// IUserLog instances fetched where needed.
        /// </summary>
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns commitOk from StartProcess, or false when an earlier check, the dialog, the
        /// connection or the catalog check stops the share. A supplied description skips the
        /// change-set dialog, while null makes the user enter one. shareAll overrides any
        /// itemsToShare passed in.
        /// </summary>
        internal static bool Run(QuadriModel model, bool releaseReservations, bool shareAll, ItemsToShare itemsToShare, Operation operation, string description = null)
        {
            IUserLog userLog;
            bool changesToReadOnlyObjects;
            bool testRun = false;
            // The modifier keys are read once, at the moment Run is entered, so Shift must be held
            // when the share starts.
            Keys ctm = Control.ModifierKeys;

            // With developer info shown and Shift held, the share becomes a dry run: every check
            // and the transaction setup run, but the delegate returns false before anything is
            // sent to the server.
            if (Beldalio.ShowDeveloperInfo && ctm.HasFlag(Keys.Shift))
            {
                testRun = true;
            }
            // Nulling itemsToShare makes every later itemsToShare?.X pass null for a full share,
            // and ReleaseReservations derives its own shareAll from this null.
            if (shareAll) itemsToShare = null;

            // Checked before the user logger is fetched and before model.Name is logged, so a null
            // model only writes this error and returns false.
            if (model == null)
            {
                m_Log.Error("Share: model is null. Aborting share.");
                return false;
            }

            userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
            m_Log.Debug($"Run Share [storeToDisk: always false nowadays, shareAll: {shareAll}, Operation = {operation}] for model {model.Name}");

            if (testRun)
            {
                string st = "Shift is held => share test run. Will abort share before data is sent to server.";
                m_Log.Info(st);
                userLog.Info(st);
            }

            Stopwatch sw, subSw;
            // The selection is cleared before any model work starts; the delegate clears it again
            // just before creating the transaction.
            SelectManager.Instance.ClearCurrentSelection();
            // Stops before any timing, repair or dialog work when the task lock is unavailable;
            // this method adds no user message of its own for that case.
            if (!ServerUI.CanTaskLockBeAcquired(model))
            {
                m_Log.Debug("CanTaskLockBeAcquired == false. Aborting share.");
                return false;
            }
            // sw measures total time from here and subSw measures each step, so each debug line
            // shows both, for example "350 ms [lap: 40 ms]" for a 40 ms step.
            sw = Stopwatch.StartNew();

            subSw = Stopwatch.StartNew();
            string quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(model);
            // sw and subSw start almost together, so on this first line the total and the lap are
            // nearly equal.
            m_Log.DebugFormat("GetQuadriModelNameFromQuadriModel {0} ms [lap: {1} ms]. Model name:{2}", sw.ElapsedMilliseconds, subSw.ElapsedMilliseconds, quadriModelName);

            m_Log.Debug("Scan task tree and repair task execution queries with selected feature types but empty lists of instances...");
            subSw.Restart();
            // Testing show that attempting to share a model containing result queries with an empty list with result instances results in a server error for a multiclient model.
            // As a workaround, before the share operation, this code will find and repair all such queries, if any, and set Changed=true for QuadriTaskQueryType.
            model.TaskTree.RepairQueriesWithEmptyFeatureRequestSets();
            // The log uses both stopwatches; subSw was restarted just before the repair, so its
            // lap covers only RepairQueriesWithEmptyFeatureRequestSets.
            m_Log.DebugFormat($"Completed scanning the task tree and repairing task execution queries with selected feature types but empty lists of instances. {sw.ElapsedMilliseconds} ms [lap: {subSw.ElapsedMilliseconds} ms]");

            // Check for duplicate IDs
            m_Log.Debug("Check for duplicate IDs...");
            subSw.Restart();
            try
            {
                // Only ModelDoubleParentException is caught here; it shows the exception text and
                // stops the share, and any other exception type leaves Run uncaught.
                model.TaskTree.CheckForDuplicates(); // Raises an exception if any duplicate ID's are found.
            }
            catch (QuadriModel.ModelDoubleParentException exc)
            {
                MessageBox.Show(exc.Message, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            m_Log.Debug($"Validated no duplicate IDs {sw.ElapsedMilliseconds} ms [lap: {subSw.ElapsedMilliseconds} ms]");

            // Runs before the description dialog, so a share that is blocked by under-construction
            // objects never asks the user for a description.
            if (HasUnderConstructionPersistableObjects(model, shareAll, itemsToShare))
            {
                MessageBox.Show(ServerOperations.ParentForm, Resource1.HasUnderConstructionObjectsThatCannotBeShared,
                    System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Do the dialog if no strings has been supplied to the function
            if (description == null)
            {
                // The controller gets itemsToShare, which is null for a full share; Show returning
                // false means the dialog was dismissed, and Run stops with nothing sent.
                ChangeSetDialogController controller = new ChangeSetDialogController(model, itemsToShare);
                if (!controller.Show())
                {
                    return false;
                }
                description = controller.Description;
            }

            subSw.Restart();
            // Any failed connect returns false. The "could not connect" message appears only when
            // neither out flag is set and the server manager also reports no connection; in the
            // two flagged cases this method shows nothing.
            if (!ServerUI.QuadriDCMConnect(quadriModelName, model, operation, out bool attemptedToOpenNonExistingMuxModel, out bool attemptedToCreateAlreadyExistingModel))
            {
                if (!attemptedToOpenNonExistingMuxModel && !attemptedToCreateAlreadyExistingModel)
                {
                    // The workset properties are fetched here only to get the server name for the
                    // connection check and for the error text.
                    ServerProperties props = Utilities.getWorksetProperties(quadriModelName);
                    if (!ServerManagerFactory.Instance().isConnected(props, operation.ToString()))
                    {
                        m_Log.Error($"Could not connect to server '{props.ServerName}'.");
                        String msg = String.Format(ResourceDialogStrings.CouldNotConnectToServer, props.ServerName);
                        MessageBox.Show(msg, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                return false;
            }
            m_Log.Debug($"QuadriDCMConnect {sw.ElapsedMilliseconds} ms [lap: {subSw.ElapsedMilliseconds} ms]");

            subSw.Restart();
            // A false result stops the share; this method shows no message of its own for it.
            if (!ServerUI.EnsureFeatureCatalogVersion(model, operation))
                return false;
            m_Log.DebugFormat("EnsureFeatureCatalogVersion {0} ms [lap: {1} ms]", sw.ElapsedMilliseconds, subSw.ElapsedMilliseconds);

            // Both stopwatches stop here; inside the delegate sw is restarted to time only the
            // result-query validation.
            sw.Stop();
            subSw.Stop();

            // These start empty and are set only by the save catch for the SAVE_FATAL exception
            // types; CheckLogFile reads them after StartProcess returns.
            string FailedLogfileName = System.String.Empty;
            string FailedLogMessage = System.String.Empty;

            // Progress step count, for example 12 for a save only, 12 + 9 = 21 when reservations
            // are released, 21 - 3 = 18 when the server also shares asynchronously, and 12 - 3 = 9
            // for an asynchronous save only.
            int nrOfSteps = 12;
            if (releaseReservations)
                nrOfSteps += 9;
            string ProgressBarModelInfo = Resource1.ProgressBarModelName + ": " + model.Name;
            if (ServerManagerFactory.Instance().isShareAsync()) // 2016-11-28: if server returns shares asynchronously then the task status progress data based on returned events is not calculated.
            {
                nrOfSteps -= 3;
            }

            // Set inside the delegate only when the release after a committed save fails; Run
            // reads it after StartProcess to warn that the share itself went through.
            bool releaseFailed = false;
            changesToReadOnlyObjects = false;
            // The progress mode matches releaseReservations: ByLockSaveRelease when a release
            // follows the save, ByLockSaveOnly otherwise. Whatever StartProcess returns becomes
            // the value of Run.
            bool commitOk = ServerOperations.StartProcess(operation, Resource1.ProgressBarTitleShare, ProgressBarModelInfo, nrOfSteps,
                                releaseReservations ? ProgressDialogBox.OperationMode.ByLockSaveRelease : ProgressDialogBox.OperationMode.ByLockSaveOnly,
                              delegate ()
                              {
                                  try
                                  {
                                      // The static sharing flag stays set for the whole delegate;
                                      // the finally block clears it on every exit, including early
                                      // returns and rethrown exceptions.
                                      QuadriModel.IsSharingToServer = true;
                                      // On lock failure each item in result is shown as its task
                                      // definition when the task index finds one, otherwise as its
                                      // Guid, one per line in a single fatal user log entry.
                                      if (!model.TaskLocks.TryLock(out var result))
                                      {
                                          userLog.Fatal(string.Format(Resource1.TryLockFailedFeedbackText, Environment.NewLine, string.Join(Environment.NewLine, result.Select(item => model.TaskTree.TaskIndex.FindTaskDefinition(item.Guid) ?? (object)item.Guid))));
                                          return false;
                                      }
                                      m_Log.InfoFormat("Share operation set task lock @ {0}", DateTime.Now);

                                      ServerOperations.NextSubOperationStarted(Resource1.SubOperation_CheckForChangesToReadonlyObjects, "Share.cs / Run(): Check for changes to read-only tasks / features / net elements.");
                                      // The result goes into the captured flag, so after
                                      // StartProcess Run can write MsgReadonlyFeaturesAreUpdated.
                                      // On the abort path CurrentSubOperationCompleted is not
                                      // called.
                                      changesToReadOnlyObjects = Utilities.ChangesToReadOnlyObjects(model);

                                      if (changesToReadOnlyObjects)
                                      {
                                          m_Log.Info("Changes to read only objects - share aborted");
                                          return false;
                                      }
                                      ServerOperations.CurrentSubOperationCompleted();

                                      SelectManager.Instance.ClearCurrentSelection();
                                      TransactionControl Tr;
                                      try
                                      {
                                          // Opens the save transaction; null means it could not be
                                          // started and the delegate returns false. Tr is later
                                          // reassigned for the release.
                                          Tr = Utilities.CreateTransaction(model, ServerOperationEnum.SaveExisting, operation, shareAll, Resource1.ProgressBarTitleShare, description);
                                          if (Tr == null)
                                          {
                                              return false;
                                          }
                                          // This helper returns true when the share must stop;
                                          // ValidateObjects below uses the opposite sense and
                                          // returns false to stop.
                                          if (FeaturesConnectedToDeletedNetElements(model, shareAll, itemsToShare))
                                          {
                                              return false;
                                          }
                                          if (!ValidateObjects(model, shareAll, itemsToShare))
                                          {
                                              return false;
                                          }

                                          // Check for errors in all task executions with result query on one or more feature types but no feature instances.
                                          // Whether such task executions were found is returned in previouslyValidTexesWithResultQueryWithoutFeatureInstances.
                                          sw.Restart();
                                          // The task type filter is null for a full share. The
                                          // method returns overall validity and sets the ref flag
                                          // when it finds result queries with feature types but no
                                          // instances; each condition stops the share only when
                                          // StopShareOnValidationError is set.
                                          m_Log.Debug("Validate task execution result queries with selected feature types but without feature instances...");
                                          bool previouslyValidTexesWithResultQueryWithoutFeatureInstances = false;
                                          bool validFeatureIDsForTExes = model.TaskTree.ValidateResultQueryTypesAndInstances(true, itemsToShare?.TaskTypeIDs, ref previouslyValidTexesWithResultQueryWithoutFeatureInstances);
                                          m_Log.DebugFormat($"Validated task execution result queries with selected feature types but without feature instances in {sw.ElapsedMilliseconds} ms.");
                                          if (!validFeatureIDsForTExes && Beldalio.StopShareOnValidationError)
                                          {
                                              MessageBox.Show(ServerOperations.ParentForm, Resource1.ResultQueriesWithFeatureTypeWithoutFeatureIDsPreventShare,
                                                  System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                              return false;
                                          }
                                          if (previouslyValidTexesWithResultQueryWithoutFeatureInstances && Beldalio.StopShareOnValidationError)
                                          {
                                              // Tasks executions with result queries without any feature instances were found.
                                              // When sharing this will trigger either a feature validation error ("No instance found in Feature Table) or
                                              // "features deleted by different user" (if reserved). Make this validation error UI equivalent to the server response.
                                              MessageBox.Show(ServerOperations.ParentForm, Resource1.ResultQueriesWithFeatureTypeNotMatchingFeaturesType,
                                                  System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                              return false;
                                          }
                                          sw.Stop();

                                          // Temporary solution to handle non-result objects.
                                          // Put all non-result objects in a specific task, update the server while all the non-result objects are still sequentially grouped, then toss the temp task.
                                          HandleNonResultObjects(model, description, itemsToShare);

                                          // Cleanup for model shares only
                                          ((QuadriProjectBase)model.Project).Cleanup(QuadriProjectBase.QuadriProjectCleanupFlag.DeletedNetElements, false, itemsToShare?.FeatureIDs, itemsToShare?.NetElementIDs);
                                      }
                                      catch (QuadriBIMClientAPI.Model.ServerAccessException e)
                                      {
                                          // A handled server access exception ends the delegate
                                          // with false; an unhandled one is rethrown out of the
                                          // delegate, and the finally block still unlocks and
                                          // resets state.
                                          if (!ServerOperations.HandleServerAccessException(e))
                                          {
                                              throw;
                                          }
                                          else
                                          {
                                              return false;
                                          }
                                      }
                                      catch (System.Exception e)
                                      {
                                          // Any other exception while the transaction is being
                                          // prepared or the checks are running is logged, shown to
                                          // the user as a fatal entry with the exception message,
                                          // and ends the delegate with false.
                                          m_Log.Warn("Got Exception in Share.Run inside CreateTransaction", e);
                                          userLog.Fatal(Resource1.Unable_to_start_Share_transaction + Environment.NewLine + Environment.NewLine + Resource1.ExceptionDetailsText + e.Message, e);
                                          return false;
                                      }

                                      // The dry run ends here, after the transaction and every
                                      // check but before the save; the finally block still unlocks
                                      // and reloads the changes to share.
                                      if (testRun)
                                      {
                                          m_Log.Info("Share test run done. Aborting share.");
                                          userLog.Info("Share test run done. Aborting share.");

                                          return false;
                                      }

                                      // The save call receives this dictionary, and
                                      // ReleaseReservations adds its keys to the task type IDs it
                                      // releases.
                                      var taskTypeIdChangeDictionary = new Dictionary<int, int>(); // Needed for proper release lock below
                                      try
                                      {
                                          var taskTreeManagerPtr = model.TaskTree.TaskManagerPtr;

                                          // The save runs against the workset properties of the
                                          // open transaction; itemsToShare limits the saved set
                                          // and is null for a full share.
                                          ServerManagerFactory.Instance().saveExistingQuadriModel(quadriModelName, Tr.WorksetProperties, taskTreeManagerPtr, Beldalio.ServerOperationLogInstances, description, itemsToShare, taskTypeIdChangeDictionary, operation.ToString());
                                          // An interruption noticed after the save returns is
                                          // turned into ServerOperationCanceled, so it takes the
                                          // rollback path below instead of reaching Commit.
                                          if (ServerOperations.Interrupted)
                                          {
                                              throw new ServerOperationCanceled();
                                          }
                                          // Called before Commit, so any exception it throws is
                                          // handled by the same rollback catches as a failed save.
                                          Tr.CheckForDebugExceptions();
                                      }
                                      catch (ServerOperationCanceled e)
                                      {
                                          m_Log.Warn("Exception in Share => operation canceled", e);
                                          // A cancelled save rolls back without an exception and
                                          // the delegate returns false.
                                          Tr.Rollback(null);
                                          return false;
                                      }
                                      catch (QuadriBIMClientAPI.Model.ServerAccessException exc)
                                      {
                                          m_Log.Error("Exception in Share", exc);
                                          // The transaction is rolled back with the exception in
                                          // every case. For the four SAVE_FATAL types the log file
                                          // name and message are kept for CheckLogFile instead of
                                          // being passed to HandleServerAccessException.
                                          Tr.Rollback(exc);
                                          if (exc.nvdbExceptionType == QuadriBIMClientAPI.Model.NvdbExceptionType.SAVE_FATAL || exc.nvdbExceptionType == QuadriBIMClientAPI.Model.NvdbExceptionType.SAVE_FATAL_WITH_LOGFILE ||
                                              exc.nvdbExceptionType == QuadriBIMClientAPI.Model.NvdbExceptionType.SAVE_FATAL_ATTRIBUTES ||
                                              exc.nvdbExceptionType == QuadriBIMClientAPI.Model.NvdbExceptionType.SAVE_FATAL_LOG_INFINITY)
                                          {
                                              // Avoid failing silently because the exception attributes will be lost by next try-catch.
                                              FailedLogfileName = exc.logfileName;
                                              FailedLogMessage = exc.Message;
                                          }
                                          else
                                          {
                                              // Other server access exception types are handled by
                                              // HandleServerAccessException; if it returns false
                                              // the exception is rethrown, otherwise the delegate
                                              // returns false.
                                              if (!ServerOperations.HandleServerAccessException(exc))
                                              {
                                                  throw;
                                              }
                                          }
                                          return false;
                                      }
                                      catch (System.Exception e)
                                      {
                                          m_Log.Error("Exception in Share", e);
                                          // An unexpected exception during the save is rolled back
                                          // and then rethrown out of the delegate.
                                          Tr.Rollback(null);
                                          throw;
                                      }
                                      // Reached only when the save returned, no interruption was
                                      // flagged and the debug check passed.
                                      Tr.Commit();

                                      if (releaseReservations)
                                      {
                                          try
                                          {
                                              releaseFailed = false;
                                              // The release uses its own transaction of type
                                              // Release, with an extra true argument; if it cannot
                                              // be created the delegate returns false even though
                                              // the save has been committed.
                                              Tr = Utilities.CreateTransaction(model, ServerOperationEnum.Release, operation, shareAll, Resource1.ProgressBarTitleRelease, description, true);
                                              if (Tr == null)
                                              {
                                                  return false;
                                              }
                                              // The dictionary filled by the save is passed on, so
                                              // task types it lists are released together with
                                              // those chosen from the tree.
                                              ReleaseReservations(model, Tr.WorksetProperties, quadriModelName, taskTypeIdChangeDictionary, itemsToShare, operation);
                                              if (ServerOperations.Interrupted)
                                              {
                                                  throw new ServerOperationCanceled();
                                              }
                                              Tr.CheckForDebugExceptions();
                                              // Commits the release transaction, with true passed
                                              // where the save commit passed nothing.
                                              Tr.Commit(true);
                                          }
                                          catch (ServerOperationCanceled)
                                          {
                                              releaseFailed = true;
                                              Tr.Rollback(null);
                                              return true; // The server has already saved changes. Don't remove the flag NotSynchronizedForServer.
                                          }
                                          catch (QuadriBIMClientAPI.Model.ServerAccessException e)
                                          {
                                              releaseFailed = true;
                                              Tr.Rollback(e);
                                              // If HandleServerAccessException does not handle the
                                              // release error, it is rethrown with releaseFailed
                                              // already set.
                                              if (!ServerOperations.HandleServerAccessException(e))
                                              {
                                                  throw;
                                              }
                                              return true; // The server has already saved changes. Don't remove the flag NotSynchronizedForServer.
                                          }
                                          catch
                                          {
                                              // Any other release failure marks releaseFailed,
                                              // rolls back and rethrows.
                                              releaseFailed = true;
                                              Tr.Rollback(null);
                                              throw;
                                          }
                                      }
                                      return true;
                                  }
                                  finally
                                  {
                                      // Runs on every exit of the delegate, including a failed
                                      // TryLock: it unlocks task locks, refreshes reservation
                                      // status, clears the sharing flag and reloads the changes to
                                      // share, in that order.
                                      model.TaskLocks.Unlock();
                                      ServerUI.RefreshReservationStatus(model, operation);
                                      QuadriModel.IsSharingToServer = false;
                                      model.ReloadChangesToShare();
                                  }
                              });

            if (changesToReadOnlyObjects)
            {
                // Blocks the calling thread for one second before the fatal read-only message is
                // written to the user log.
                Thread.Sleep(1000);
                userLog.Fatal(string.Format(Resource1.MsgReadonlyFeaturesAreUpdated, model.Name));
            }

            // Runs on every path that reaches here, but shows a dialog only when a SAVE_FATAL
            // exception recorded a log file name.
            CheckLogFile(FailedLogfileName, FailedLogMessage);
            // The warning and the exclamation box appear only after a committed save whose release
            // step failed.
            if (releaseFailed)
            {
                m_Log.Warn("Share was completed successfully, but the subsequent release failed.");
                MessageBox.Show(Resource1.Release_After_Share_Failed, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            m_Log.Debug($"Share to server returned {commitOk}");
            return commitOk;
        }

        /// <summary>
        /// Returns the TaskTypeID of each task type in the current selection, in selection order,
        /// and logs each one; other selected objects are skipped, and the list is empty when no
        /// task type is selected.
        /// </summary>
        private static List<int> GetSelectedTaskTypeIDs()
        {
            List<int> selectedTaskIDs = new List<int>();

            IEnumerable<Cyvovo.Core.Model.IObjectBase> selectedTasks = Cyvovo.Core.Selection.SelectManager.Instance.CurrentSelection.AllObjectItems;

            IEnumerable<QuadriTaskType> taskTypes = selectedTasks.OfType<QuadriTaskType>();
            m_Log.DebugFormat("Selected {0} task types to share:", taskTypes.Count());
            foreach (QuadriTaskType taskType in taskTypes)
            {
                selectedTaskIDs.Add(taskType.TaskTypeID);
                m_Log.DebugFormat("  {0} (ID: {1}).", taskType.Name, taskType.TaskTypeID);
            }
            return selectedTaskIDs;
        }

        /// <summary>
        /// Returns true when the share must stop. With no matches it returns false at once. A full
        /// share stops on any match. A partial share stops only when a matched feature is in
        /// itemsToShare.FeatureIDs or a deleted net element is in itemsToShare.NetElementIDs. For
        /// example, features 7 and 9 point to deleted net element 12, and the share holds feature
        /// 9: the share stops. If it holds neither 7, 9 nor 12, it continues. This path relies on
        /// itemsToShare being non-null when shareAll is false.
        /// </summary>
        private static bool FeaturesConnectedToDeletedNetElements(QuadriModel model, bool shareAll, ItemsToShare itemsToShare)
        {
            m_Log.DebugFormat("Check if there are non-deleted features pointing to deleted net elements...");
            var sw = Stopwatch.StartNew();
            QuadriFeatureSet featuresConnectedToDeletedNetElements = ((QuadriProjectBase)model.Project).GetFeaturesConnectedToDeletedNetElements(out List<int> deletedNetElementIDs);
            m_Log.DebugFormat($"Checked if there are non-deleted features pointing to deleted net elements in {sw.ElapsedMilliseconds} ms.");

            // The deleted net element IDs come back through the out list from the same project
            // call that finds the features.
            if (featuresConnectedToDeletedNetElements.Count == 0)
                return false;

            if (shareAll)
            {
                m_Log.Warn("Found these non-deleted features pointing to deleted net elements:");
                for (int featureIndex = 0; featureIndex < featuresConnectedToDeletedNetElements.Count; featureIndex++)
                {
                    QuadriFeatureItem fi = featuresConnectedToDeletedNetElements.GetItem(featureIndex);
                    m_Log.WarnFormat("   '{0}' (feature ID: {1})", fi.ToString(), fi.FeatureId);

                    IUserLog userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
                    // int.MaxValue is the level passed to UserLogItem, so each match is logged at
                    // that value with the feature attached as Item.
                    const int fatal = int.MaxValue;
                    userLog.Fatal(new UserLogItem(fatal, Resource1.NonDeletedFeaturePointingToDeletedNetElement) { Item = fi });
                }
                m_Log.Warn("Found these deleted net element IDs pointed to:");
                foreach (int deletedNetElementID in deletedNetElementIDs)
                {
                    m_Log.WarnFormat("   Net element ID: {0}", deletedNetElementID);
                }

                m_Log.Warn("Aborting share because there are non-deleted features pointing to deleted net elements.");
                MessageBox.Show(ServerOperations.ParentForm, Resource1.NonDeletedFeaturePointingToDeletedNetElementPreventShare,
                    System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return true;
            }

            // shareAll is false
            bool abortShareBecauseOfObjectsToShare = false;
            // This header line is logged even when none of the matches belong to the share, in
            // which case no entries follow it.
            m_Log.Warn("Found these non-deleted features pointing to deleted net elements:");
            for (int featureIndex = 0; featureIndex < featuresConnectedToDeletedNetElements.Count; featureIndex++)
            {
                var fi = featuresConnectedToDeletedNetElements.GetItem(featureIndex);
                // A matched feature outside the share is neither logged nor reported here; it is
                // only counted in the info line below.
                if (itemsToShare.FeatureIDs.Contains(fi.FeatureId))
                {
                    m_Log.WarnFormat("   '{0}' (feature ID: {1})", fi.ToString(), fi.FeatureId);

                    IUserLog userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
                    const int fatal = int.MaxValue;
                    userLog.Fatal(new UserLogItem(fatal, Resource1.NonDeletedFeaturePointingToDeletedNetElement) { Item = fi });

                    abortShareBecauseOfObjectsToShare = true;
                }
            }
            m_Log.Warn("Found these deleted net element IDs pointed to:");
            foreach (int deletedNetElementID in deletedNetElementIDs)
            {
                // A deleted net element that is in the share stops the share even when none of the
                // features pointing to it are being shared.
                if (itemsToShare.NetElementIDs.Contains(deletedNetElementID))
                {
                    m_Log.WarnFormat("   Net element ID: {0}", deletedNetElementID);
                    abortShareBecauseOfObjectsToShare = true;
                }
            }

            if (abortShareBecauseOfObjectsToShare)
            {
                m_Log.Warn("Aborting share because there are non-deleted features pointing to deleted net elements.");
                MessageBox.Show(ServerOperations.ParentForm, Resource1.NonDeletedFeaturePointingToDeletedNetElementPreventShare,
                    System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return true;
            }
            else
            {
                m_Log.InfoFormat($"Found {featuresConnectedToDeletedNetElements.Count} non-deleted features pointing to deleted net elements, but share will continue since these features/net elements are not part of objects to share.");
            }
            return false;
        }

        // Only workset properties needed here + we don't save the results, so we don't need a progressbar here.
        private static bool ValidateObjects(QuadriModel model, bool shareAll, ItemsToShare itemsToShare)
        {
            // Returns false only when fatal errors were found and StopShareOnValidationError is
            // set; in every other case it returns true, after logging whatever fatal results were
            // found.
            bool foundFatalErrors;

            // We need to validate all layers for every operation
            bool validateAllLayers = true;
            // Topology is always skipped and client IDs are always checked; the three flags are
            // passed unchanged to every validation call below.
            bool ignoreTopology = true;
            bool ignoreClientID = false;
            if (shareAll)
            {
                m_Log.DebugFormat("Validating data set...");
                var sw = Stopwatch.StartNew();
                model.Project.ValidateDataSet(validateAllLayers, ignoreTopology, ignoreClientID, out foundFatalErrors);
                m_Log.DebugFormat("Validated data set in {0} ms", sw.ElapsedMilliseconds);
                // PresentValidationErrors writes only to the developer log; the user sees just the
                // message box below when the share is stopped.
                PresentValidationErrors(model.Project);
            }
            else
            {
                m_Log.DebugFormat("Validating features to share...");
                var sw = Stopwatch.StartNew();
                // With SelectAll off, the query returns only the feature IDs set on it, so only
                // features being shared are validated.
                QuadriFeatureQuery query = new QuadriFeatureQuery(model.ModelId)
                {
                    SelectAll = false
                };
                query.SetFeatureInstances(itemsToShare.FeatureIDs);
                QuadriFeatureSet toBeValidated = model.Project.GetFeatures(query, true);
                toBeValidated.ValidateFeatures(validateAllLayers, ignoreTopology, ignoreClientID, out bool foundFatalErrorsInFeatures);
                m_Log.DebugFormat("Validated features in {0} ms", sw.ElapsedMilliseconds);
                PresentValidationErrors(toBeValidated);

                m_Log.DebugFormat($"Validating net elements to share...");
                sw.Restart();
                QuadriNetElementSet netElements = model.Project.GetNetElementSetFromIds(model, itemsToShare.NetElementIDs);
                netElements.ValidateNetElements(validateAllLayers, ignoreTopology, ignoreClientID, out bool foundFatalErrorsInNetElements);
                m_Log.DebugFormat("Validated net elements in {0} ms", sw.ElapsedMilliseconds);
                PresentValidationErrors(netElements);

                // The two results are combined with OR, so a clean feature set with one fatal net
                // element still counts as fatal.
                foundFatalErrors = foundFatalErrorsInFeatures || foundFatalErrorsInNetElements;
            }
            if (!foundFatalErrors)
            {
                m_Log.Debug("No fatal validation errors found.");
            }
            else
            {
                if (Beldalio.StopShareOnValidationError)
                {
                    MessageBox.Show(ServerOperations.ParentForm, Resource1.FatalValidationErrorsPreventShare,
                         System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_Log.Warn("Aborting share due to fatal object validation errors.");
                    return false;
                }
                else
                {
                    // When the setting is off, fatal errors are only logged and the method still
                    // returns true.
                    m_Log.Warn("Share is continued despite fatal object validation errors because Beldalio was started with arg -stopshareonvalidationerror:False.");
                }
            }
            return true;
        }

        /// <summary>
        /// Reads LastValidationResults from the last validation run, keeps only Fatal entries and
        /// formats each with a feature ID, a net element ID, or the item's ToString for other
        /// kinds. Logs nothing when no entry is fatal.
        /// </summary>
        private static void PresentValidationErrors(QuadriBase objectToValidate)
        {
            List<string> fatalValidationResults = new List<string>();
            foreach (ValidationResult vr in objectToValidate.LastValidationResults)
            {
                if (vr.MessageLevel == ValidationResult.MessageLevelEnum.Fatal)
                {
                    if (vr.Item is QuadriFeatureItem)
                        fatalValidationResults.Add($"   {vr.ToString()} ({vr.DetailedText}). Feature ID: {vr.Feature.FeatureId}");
                    else if (vr.Item is QuadriNetElementItem)
                        fatalValidationResults.Add($"   {vr.ToString()} ({vr.DetailedText}). Net element ID: {vr.NetElement.NetElementId}");
                    else
                        fatalValidationResults.Add($"   {vr.ToString()} ({vr.DetailedText}). Unknown object: {vr.Item.ToString()}");
                }
            }

            if (fatalValidationResults.Count > 0)
            {
                m_Log.Warn($"Found the following fatal validation errors:");
                foreach (string s in fatalValidationResults)
                {
                    m_Log.Warn(s);
                }
            }
        }

        /// <summary>
        /// Shows the invalid-attributes dialog, owned by the operations parent form, only when Run
        /// recorded a log file name from a fatal save exception.
        /// </summary>
        private static void CheckLogFile(string FailedLogfileName, string FailedLogMessage)
        {
            if (FailedLogfileName != System.String.Empty)
            {
                InvalidAttributesDialog aDlg = new InvalidAttributesDialog();
                aDlg.Init(FailedLogfileName, FailedLogMessage);
                aDlg.ShowDialog(ServerOperations.ParentForm);
            }
        }

        /// <summary>
        /// Builds the list of task type IDs to release and passes it to the server manager's
        /// reserve call; the ref lists, the locked object map and the status code are gathered into
        /// locals. For a partial share with TaskTypeIDs {4, 10}, definitions 4 and 5, folder 10,
        /// root 1 and dictionary key 20, the list is [4, 10, 20].
        /// </summary>
        private static void ReleaseReservations(QuadriModel model, ServerProperties worksetProperties, string quadriModelName, Dictionary<int, int> taskTypeIdChangeDictionary, ItemsToShare itemsToShare, Operation operation)
        {
            ServerUpdates updated_udg = null;
            List<LockWrapper> freed_obj = null;
            List<LockWrapper> failed_obj = null;
            ServerOperationStatusCodeEnum relStatusCode = ServerOperationStatusCodeEnum.NOT_INITIATED;

            var lockedObjectMap = new Dictionary<int, List<int>>();
            // This matches Run, which nulls itemsToShare for a full share, so a null here means
            // that every definition, folder and the root are released.
            bool shareAll = itemsToShare == null;

            // Sharing a model => use share lock functionality since the task tree is always shared in full.
            // The server returns lock status and locked objects the same way as ordinary locks. 
            List<int> taskTypeIdsToRelease = new List<int>();
            model.TaskRoot.ForEachTaskDefinition(delegate (QuadriTaskDefinition taskDef)
            {
                bool accept = shareAll || itemsToShare.TaskTypeIDs.Contains(taskDef.TaskTypeID);
                if (accept)
                {
                    taskTypeIdsToRelease.Add(taskDef.TaskTypeID);
                }
            });
            // Subfolders are checked against the same TaskTypeIDs as definitions, so a folder is
            // released only when its own ID was selected.
            model.TaskRoot.ForEachSubFolder(delegate (ITaskFolder taskDef)
            {
                bool accept = shareAll || itemsToShare.TaskTypeIDs.Contains(taskDef.TaskTypeID);
                if (accept)
                {
                    taskTypeIdsToRelease.Add(taskDef.TaskTypeID);
                }
            });
            bool acceptRoot = shareAll || itemsToShare.TaskTypeIDs.Contains(model.TaskRoot.TaskTypeID);
            if (acceptRoot)
            {
                taskTypeIdsToRelease.Add(model.TaskRoot.TaskTypeID);
            }
            // The keys from the save are added without filtering, even for a partial share.
            taskTypeIdsToRelease.AddRange(taskTypeIdChangeDictionary.Keys);
            var taskTreeManagerPtr = model.TaskTree.TaskManagerPtr;

            relStatusCode = ServerManagerFactory.Instance().reserve(quadriModelName, worksetProperties, taskTreeManagerPtr, true, taskTypeIdsToRelease, ref updated_udg, ref failed_obj, ref freed_obj, lockedObjectMap, false, operation.ToString(), true);
        }

        /// <summary>
        /// Groups the model's non-result features and net elements under one new task named from
        /// the logged-in user and the share description. For a partial share it adds that task's
        /// type ID to itemsToShare so the save includes it.
        /// </summary>
        private static void HandleNonResultObjects(QuadriModel model, string shareDescription, ItemsToShare itemsToShare)
        {
            m_Log.DebugFormat("HandleNonResultObjects...");
            var sw = Stopwatch.StartNew();

            // Temporary(?) workaround: Put all non-result objects in a specific task, update the server while all the non-result objects are still sequentially grouped
            string LoggedInUser = ServerManagerFactory.Instance().loggedInUserName();
            // Only the first 50 characters of the description are used, so an 80-character
            // description is cut to 50 and a 50-character one is kept whole. The description must
            // be non-null, which Run makes sure of by this point.
            string NonResultFeaturesTaskName = string.Format(Resource1.NonResultFeaturesTaskName, LoggedInUser, shareDescription.Length > 50 ? shareDescription.Substring(0, 50) : shareDescription);
            int nonResultFeaturesCount;
            int nonResultNetElementsCount;
            QuadriTaskDefinition newTaskForNonResultObjects;
            // The list of ID's are only used for non result objects and can be ignored as we are working on the full model
            List<int> featureIDsToProcess = null;
            List<int> netElementIDsToProcess = null;
            // Both ID lists are null, so the grouping scans the whole model; the true argument is
            // passed through unchanged.
            QuadriModelActions.MakeGroupTaskOfNonResultObjects(
              model, NonResultFeaturesTaskName,
              out nonResultFeaturesCount, out nonResultNetElementsCount, out newTaskForNonResultObjects,
              true, featureIDsToProcess, netElementIDsToProcess);
            // Only the feature count decides this step: if only net elements were grouped, the
            // task ID is not added and no user message is written.
            if (nonResultFeaturesCount > 0)
            {
                if (itemsToShare != null)
                {
                    itemsToShare.TaskTypeIDs.Add(newTaskForNonResultObjects.TaskTypeID);
                }
                string msg = string.Format(Resource1.NonResultFeaturesMessageToUserLog, NonResultFeaturesTaskName, nonResultFeaturesCount);
                IUserLog userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
                userLog.Info(msg);
            }
            m_Log.DebugFormat($"HandleNonResultObjects done in {sw.ElapsedMilliseconds} ms ({nonResultFeaturesCount} non result objects added).");
        }

        /// <summary>
        /// Returns true when any changed object flagged UnderConstructionPersistable is part of the
        /// share. A full share takes the lists from the project as they are; a partial share keeps
        /// only the IDs that are in itemsToShare. For example, flagged features {3, 8} with shared
        /// features {8} gives one match and true.
        /// </summary>
        private static bool HasUnderConstructionPersistableObjects(QuadriModel model, bool shareAll, ItemsToShare itemsToShare)
        {
            m_Log.Info("Check for features and net elements flagged UnderConstructionPersistable...");
            model.Project.GetChangedUnderConstructionPersistableObjects(out List<int> changedUnderConstructionPersistableFeatures, out List<int> changedUnderConstructionPersistableNetElements);

            List<int> changedFeatures;
            List<int> changedNetElements;

            if (shareAll)
            {
                changedFeatures = changedUnderConstructionPersistableFeatures;
                changedNetElements = changedUnderConstructionPersistableNetElements;
            }
            else
            {
                changedFeatures = new List<int>();
                changedNetElements = new List<int>();

                // Requires itemsToShare to be non-null when shareAll is false, because both loops
                // look up its ID lists.
                foreach (int featureId in changedUnderConstructionPersistableFeatures)
                {
                    if (itemsToShare.FeatureIDs.Contains(featureId))
                    {
                        changedFeatures.Add(featureId);
                    }
                }

                foreach (int netElementId in changedUnderConstructionPersistableNetElements)
                {
                    if (itemsToShare.NetElementIDs.Contains(netElementId))
                    {
                        changedNetElements.Add(netElementId);
                    }
                }
            }

            // The summary is always logged at Info, including a "Found 0 features and 0 net
            // elements" line when nothing matches.
            StringBuilder message = new StringBuilder();
            message.AppendLine($"Found {changedFeatures.Count} features and " +
                                 $"{changedNetElements.Count} net elements that are flagged UnderConstructionPersistable:");

            foreach (int featureId in changedFeatures)
            {
                message.AppendLine($"   Feature ID {featureId}");
            }

            foreach (int netElementId in changedNetElements)
            {
                message.AppendLine($"   Net Element ID {netElementId}");
            }

            m_Log.Info(message.ToString());

            return changedFeatures.Count > 0 || changedNetElements.Count > 0;
        }
    }
}
