using System;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using log4net;
using System.Linq;
using Cyvovo.Core.Log;
using Cyvovo.Core.Utility;
using Cyvovo.Beldalio.Core.Server;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Application;
using QuadriBIMClientAPI.Model;
using QBC = QuadriBIMClientAPI.Model;

using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public class Reserve
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        internal static bool RunReserve(Object target, bool includeSubtasks, QuadriBIMClientAPI.Model.Operation operation)
        {
            m_Log.Debug(string.Format("Run Reserve. Operation = {0}", operation));
          
            bool retVal = Run(target, true, includeSubtasks, operation);

            m_Log.DebugFormat(string.Format("Exit reserve operation [{0}]", retVal));

            return retVal;
        }

        internal static bool RunRelease(Object target, bool includeSubtasks, QuadriBIMClientAPI.Model.Operation operation)
        {
            m_Log.Debug(string.Format("Run Release. Operation = {0}", operation));
          
            bool retVal = Run(target, false, includeSubtasks, operation);
            
            m_Log.DebugFormat(string.Format("Exit release operation [{0}]", retVal));

            return retVal;
        }

        private static string ValidateReservedTasks(QuadriModel currentModel, IEnumerable<QuadriTaskType> selectedQuadriTaskTypes)
        {
            var userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);  

            var readOnlyFeatures = new List<int>();
            var readOnlyNetElements = new List<int>();
            currentModel.GetAllReadOnlyObjects(readOnlyFeatures, readOnlyNetElements);
            List<QuadriTaskDefinition> tasks = new List<QuadriTaskDefinition>();

            foreach (QuadriTaskType taskType in selectedQuadriTaskTypes)
            {
                var taskDef = taskType as QuadriTaskDefinition;
                var lastExecution = taskDef?.LastExecution;

                if (lastExecution != null && !lastExecution.Definition.ReadOnly)
                {
                    if (lastExecution.ResultQuery != null)
                    {
                        QuadriFeatureSet taskFeatureSet = currentModel.Project.GetFeatures(lastExecution.ResultQuery, true);
                        var taskFeatureList = taskFeatureSet.GetFeaturesIdList();
                        if (taskFeatureList != null)
                        {
                            var intersectingFeatureIds = readOnlyFeatures.Intersect(taskFeatureList);

                            if (intersectingFeatureIds.Count() > 0)
                            {
                                tasks.Add(taskDef);

                                foreach(var featureId in intersectingFeatureIds)
                                {
                                    userLog.ErrorFormat(Resource1.ErrorFeatureIsReadOnly, featureId, taskDef);
                                }
                            }
                        }
                    }

                    if (lastExecution.NetElementResultQuery != null)
                    {
                        var taskNetElementList = lastExecution.NetElementResultQuery.GetNetElementInstancesFromRefLinkSections();
                        if (taskNetElementList != null)
                        {
                            var intersectingNetElementIds = readOnlyNetElements.Intersect(taskNetElementList);

                            if (intersectingNetElementIds.Count() > 0)
                            {
                                tasks.Add(taskDef);

                                foreach (var elementId in intersectingNetElementIds)
                                {
                                    userLog.ErrorFormat(Resource1.ErrorNetElementIsReadOnly, elementId, taskDef);
                                }
                            }
                        }                        
                    }
                }
            }

            if (tasks.Count == 0)
            {
                return string.Empty;
            }
            
            var taskString = string.Join(", ", tasks);
            return taskString;
        }

        private static bool Run(Object target, bool doReserve, bool includeSubtasks, QuadriBIMClientAPI.Model.Operation operation)
        {
            IUserLog userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
            
            QuadriModel activeModel = ServerUI.FindModelFromTarget(target);
            if (!ServerUI.CanTaskLockBeAcquired(activeModel))
                return false;

            bool selectionModified = false;

            List<QuadriTaskType> selectedQuadriTaskTypes = ServerUI.ConvertToTaskTypeList(target, includeSubtasks);

            List<int> taskTypeIdsToReserve = GetUpdatedSelectionCriteria(activeModel, selectedQuadriTaskTypes, doReserve, ref selectionModified);

            if (!selectionModified)
            {
                var msgText = Resource1.MsgNoReservationChanges;
                QuadriDCMMessageDialog msg = new QuadriDCMMessageDialog(msgText);
                msg.MessageState = QuadriDCMMessageDialog.QuadriDCMMesage.Information;
                msg.ShowDialog(ApplicationBase.Instance.MainForm);
                m_Log.Debug("Return after showing msgbox to user. No changes to the current reservation status.");
                return true;
            }
                
            string quadriModelName = Utilities.GetQuadriModelNameFromQuadriModel(activeModel);

            bool aborted, wrongMode;
            if (!ServerUI.QuadriDCMConnect(quadriModelName, activeModel, operation, out aborted, out wrongMode))
            {
                if (!aborted && !wrongMode)
                {
                    var wsProperties = Utilities.getWorksetProperties(quadriModelName);
                    if (!ServerManagerFactory.Instance().isConnected(wsProperties, operation.ToString()))
                    {
                        m_Log.Error("Could not connect to server '" + wsProperties.ServerName + "'.");
                        string msg = string.Format(ResourceDialogStrings.CouldNotConnectToServer, wsProperties.ServerName);
                        MessageBox.Show(msg, ResourceDialogStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    return false;
                }
                return false;
            }

            if (!ServerUI.EnsureFeatureCatalogVersion(activeModel, operation))
            { 
                m_Log.Debug("Return after getting false from EnsureFeatureCatalogVersion(..)");
                return false;
            }

            QBC.ServerUpdates serverUpdates = null;
            List<QBC.LockWrapper> lockList = null, conflictingLocks = null;
            QBC.ServerOperationStatusCodeEnum statusCode = QBC.ServerOperationStatusCodeEnum.Ok;
            var lostPredecessors = new Dictionary<int, List<int>>();
            var taskDefinitionMap = ServerUI.GetTaskDefinitionMap(activeModel);

            string progressBarTitle = doReserve ? Resource1.ProgressBarTitleReserve : Resource1.ProgressBarTitleRelease;
            ProgressDialogBox.OperationMode qbcOperationMode =
                doReserve
                    ? ProgressDialogBox.OperationMode.Reserve
                    : ProgressDialogBox.OperationMode.Release;

            bool operationSucceeded = false;

            int numStepsBefore = 12;
            int numReceiveSteps = 6;
            int numSteps = numStepsBefore;
            bool localChangesToReleasedTaskTypes = false;
            string listOfTaskTypesWithReservationError = string.Empty;
            if (doReserve)
                numSteps += numReceiveSteps;

            //---Start server operation
            operationSucceeded = ServerOperations.StartProcess(
                operation,
                progressBarTitle,
                string.Empty, 
                numSteps,
                qbcOperationMode,
                () =>
                    {
                        try
                        {
                            //-------- Create GLOBAL task collection lock --------
                            if (!activeModel.TaskLocks.TryLock(out TaskLock[] lockedTaskTrees))
                            {
                                userLog.Fatal(string.Format(Resource1.TryLockFailedFeedbackText,
                                    Environment.NewLine,
                                    string.Join(Environment.NewLine,
                                    lockedTaskTrees.Select(item => activeModel.TaskTree.TaskIndex.FindTaskDefinition(item.Guid) ?? item.Guid as object))));
                                return false;
                            }
                            m_Log.InfoFormat("Reserve operation set task lock @ {0}", DateTime.Now);

                            if (doReserve)
                            {
                                ServerOperations.NextSubOperationStarted(Resource1.SubOperation_CheckForLockConflicts, "Reserve.cpp / Run(): Check for lock conflicts.");

                                var workset = Utilities.getWorksetProperties(activeModel);

                                List<int> intersectFeatureTypes = new List<int>();
                                List<QuadriBIMClientAPI.Model.LockWrapper> lockWrapperList = QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().getListOfLocksIDsOnly(operation.ToString());
                                foreach (QuadriBIMClientAPI.Model.LockWrapper enumerator in lockWrapperList)
                                {
                                    if (workset.WorksetId != enumerator.LockId)
                                    {
                                        foreach (FeatureType lit in enumerator.FeatureTypes)
                                        {
                                            if (lit.LockType == QuadriBIMClientAPI.Model.LockTypeEnum.Reserve)
                                            {
                                                intersectFeatureTypes.Add(lit.Id);
                                            }
                                        }
                                    }
                                }


                                var intersectInReadOnlyTasks = taskTypeIdsToReserve.Intersect(intersectFeatureTypes);

                                if (intersectInReadOnlyTasks != null && intersectInReadOnlyTasks.Count() > 0)
                                {
                                    statusCode = ServerManagerFactory.Instance().reserve(quadriModelName, workset, activeModel.TaskTree.TaskManagerPtr, false,
                                                                                                                                taskTypeIdsToReserve,
                                                                                                                                ref serverUpdates, ref lockList, ref conflictingLocks,
                                                                                                                                lostPredecessors,
                                                                                                                                true, // == checkConflictingLocksOnly
                                                                                                                                operation.ToString(),
                                                                                                                                false
                                                                                                                               );
                                    if (statusCode != QBC.ServerOperationStatusCodeEnum.Ok &&
                                        statusCode != QBC.ServerOperationStatusCodeEnum.UpdatesArrivedButNoLoss &&
                                        statusCode != QBC.ServerOperationStatusCodeEnum.PartialLockSuccess)
                                    {
                                        m_Log.InfoFormat("Reserve status is not OK [{0}]", statusCode);
                                        return false;
                                    }
                                }

                                ServerOperations.CurrentSubOperationCompleted();
                            }
                            else //doRelease
                            {
                                //-------- Check for changes in released task types -------                               
                                ServerOperations.NextSubOperationStarted(Resource1.SubOperation_CheckForChangesInReleasedTaskTypes, "Reserve.cs / Run(): Check for changes in released task types.");
                                if (AnyLocalChangesInReleasedTaskTypes(activeModel, selectedQuadriTaskTypes))
                                {
                                    localChangesToReleasedTaskTypes = true;
                                    m_Log.Info("There are local changes in tasks selected for release");
                                    return false;
                                }
                                ServerOperations.CurrentSubOperationCompleted();
                            }

                            //Reserve and release still work even if the transmittal selection is ignored, but there is no point in confusing the user with one selection binding here and another there
                            SelectManager.Instance.ClearCurrentSelection();

                            //-------- Create transaction --------
                            TransactionControl tSet;
                            try
                            {                                
                                QBC.ServerOperationEnum serverOperationEnum = doReserve ? ServerOperationEnum.Reserve : ServerOperationEnum.Release;

                                string transactionDesc = doReserve ? Resource1.ProgressBarTitleReserve : Resource1.ProgressBarTitleRelease;
                                tSet = Utilities.CreateTransaction(activeModel, serverOperationEnum, operation, false, transactionDesc, string.Empty, false);
                                if (tSet == null)
                                {
                                    m_Log.Info("Transaction is null");
                                    return false;
                                }
                            }
                            catch (Exception exc)
                            {
                                m_Log.Error("Got Exception in Reserve.Run inside CreateTransaction", exc);
                                userLog.Fatal(Resource1.Unable_to_start_Reserve_transaction + Environment.NewLine + Environment.NewLine + Resource1.ExceptionDetailsText + exc.Message, exc);
                                return false;
                            }

                            //-------- Do server operation --------
                            try
                            {
                                bool updatesFromServer = false;
                                if (doReserve)
                                {
                                    ServerOperations.NextSubOperationStarted(Resource1.SubOperation_CheckIfReceiveIsNeeded, "Reserve.cs / Run(): Check transaction log if receive is needed.");
                                    statusCode = ServerManagerFactory.Instance().getTransactionLog(quadriModelName, tSet.WorksetProperties,
                                                                                                     ref serverUpdates, ref lockList, operation.ToString());
                                    updatesFromServer = statusCode == QBC.ServerOperationStatusCodeEnum.Ok && !serverUpdates.IsEmpty();
                                    ServerOperations.CurrentSubOperationCompleted();
                                }

                                do
                                {
                                    if (updatesFromServer)
                                    {
                                        lostPredecessors.Clear();
                                        statusCode = ServerManagerFactory.Instance().receive(quadriModelName, tSet.WorksetProperties,
                                                                                                        activeModel.TaskTree.TaskManagerPtr,
                                                                                                        ref serverUpdates, ref lockList, lostPredecessors,
                                                                                                        operation.ToString(),
                                                                                                        true
                                                                                                     );

                                        if (Utilities.CheckErrorCode(statusCode, quadriModelName))
                                        {
                                            ServerUI.SendTransactionLogToUserLog(activeModel, serverUpdates);
                                            if (ServerOperations.Interrupted)
                                                throw new ServerOperationCanceled();
                                            tSet.CheckForDebugExceptions();
                                        }
                                        else
                                        {
                                            tSet.Rollback();
                                            return false;
                                        }
                                    }
                                    else
                                    {
                                        if (doReserve) //dummy steps needed to match with original numbers of steps
                                            for (int i = 0; i < numReceiveSteps-1; i++)
                                            {
                                                ServerOperations.NextSubOperationStarted(Resource1.SubOperation_ReceiveBeforeReserve, "Reserve.cs / Run(): Dummy step (to match sub operations count) since receive is not needed.");
                                                ServerOperations.CurrentSubOperationCompleted();
                                            }
                                    }

                                    if (updatesFromServer) // Need to update the selection in case of checkin of duplicate reqId
                                    {
                                        selectedQuadriTaskTypes =
                                            ServerUI.ConvertToTaskTypeList(target, includeSubtasks);
                                        taskTypeIdsToReserve = GetUpdatedSelectionCriteria(activeModel, selectedQuadriTaskTypes, doReserve, ref selectionModified);
                                    }

                                    lostPredecessors.Clear();
                                    statusCode = ServerManagerFactory.Instance().reserve(quadriModelName, tSet.WorksetProperties,
                                                                                                 activeModel.TaskTree.TaskManagerPtr,
                                                                                                 !doReserve,
                                                                                                 taskTypeIdsToReserve,
                                                                                                 ref serverUpdates, ref lockList, ref conflictingLocks,
                                                                                                 lostPredecessors,
                                                                                                 false, // == !checkConflictingLocksOnly
                                                                                                 operation.ToString(),
                                                                                                 false
                                                                                                );

                                    if (Utilities.CheckErrorCode(statusCode, quadriModelName))
                                    {
                                        if (ServerOperations.Interrupted)
                                            throw new ServerOperationCanceled();
                                        tSet.CheckForDebugExceptions();
                                    }
                                    else
                                    {
                                        tSet.Rollback();
                                        return false;
                                    }

                                    updatesFromServer = statusCode == QBC.ServerOperationStatusCodeEnum.UpdatesArrivedButNoLoss;
                                }
                                while (updatesFromServer);
                            }
                            catch (ServerOperationCanceled)
                            {
                                tSet.Rollback();
                                return false;
                            }
                            catch (ServerAccessException ex)
                            {
                                tSet.Rollback(ex);
                                if (!ServerOperations.HandleServerAccessException(ex))
                                    throw;
                                return false;
                            }
                            catch
                            {
                                tSet.Rollback();
                                throw;
                            }

                            if (doReserve)
                                LogReservedTasksHaveBeenDeleted(selectedQuadriTaskTypes, serverUpdates, taskDefinitionMap);

                            if (lostPredecessors.Keys.Count > 0)
                            {
                                ServerUI.LogLostPredecessors(lostPredecessors, taskDefinitionMap);
                            }

                            if (doReserve)
                            {
                                ServerOperations.NextSubOperationStarted(Resource1.ProgressBarValidateReservations,
                                    "Reserve.cs / Run(): Validate reserved tasks (check if features / net elements in non-read-only tasks' result queries are editable).");
                                listOfTaskTypesWithReservationError = ValidateReservedTasks(activeModel, selectedQuadriTaskTypes);
                                ServerOperations.CurrentSubOperationCompleted();
                                if (listOfTaskTypesWithReservationError != string.Empty)
                                {
                                    tSet.Rollback();
                                    return false;
                                }
                            }

                            tSet.Commit(true);

                            ServerUI.RefreshReservationStatus(activeModel, operation, lockList);

                            return true;
                        }
                        finally
                        {
                            m_Log.DebugFormat("Enter finally [statusCode:{0}]", statusCode);

                            //-------- Release task lock
                            activeModel.TaskLocks.Unlock();
                            activeModel.ReloadChangesToShare();

                            m_Log.DebugFormat("Exit finally [statusCode:{0}]", statusCode);
                        }
                    });
            //---End server operation

            if (statusCode == QBC.ServerOperationStatusCodeEnum.OkWithChangesLost)
            {
                ServerUI.RefreshReservationStatus(activeModel, operation, lockList); //Refresh reservation status, including now outdated task type
                ServerUI.ShowConflictingLocks(activeModel, conflictingLocks);
            }

            if (localChangesToReleasedTaskTypes)
            {
                Thread.Sleep(1500); // Make sure the DCM framework is done showing the progress bar.
                
                string msg = Resource1.ReleaseErrorLocalModifications + Environment.NewLine + Environment.NewLine + Resource1.ReleaseErrorTasksHaveToBeShared;
                MessageBox.Show(msg, System.Windows.Forms.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (listOfTaskTypesWithReservationError != string.Empty)
            {
                var time = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
                QuadriDCMMessageDialog msg = new QuadriDCMMessageDialog(Resource1.Error_SomethingWentWrong, time, Resource1.ValidateReservedTasksWithReadOnlyObjects, listOfTaskTypesWithReservationError, false, false);
                msg.MessageState = QuadriDCMMessageDialog.QuadriDCMMesage.Error;
                msg.ShowDialog(ApplicationBase.Instance.MainForm);
            }

            return operationSucceeded;
        }

        private static List<int> GetUpdatedSelectionCriteria(QuadriModel quadriModel, List<QuadriTaskType> selectedQuadriTaskTypes, bool doReserve, ref bool selectionModified)
        {
            List<int> taskTypeIds = new List<int>();
            var userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);

            selectionModified = false;

            foreach (QuadriTaskType taskType in selectedQuadriTaskTypes)
            {
                if (taskType.TaskTypeID >= 0 && !taskTypeIds.Contains(taskType.TaskTypeID))
                {
                    taskTypeIds.Add(taskType.TaskTypeID);
                    selectionModified = true;
                }
            }
            return taskTypeIds;
        }

        internal static bool AnyLocalChangesInReleasedTaskTypes(QuadriModel quadriModel, List<QuadriTaskType> selectedQuadriTaskTypes)
        {
            var updatedFeatures = quadriModel.Project.GetDeletedFeatureSet();
            List<int> updatedFeaturesInstances = updatedFeatures.GetFeaturesIdList();

            var updatedNetElements = quadriModel.Project.GetDeletedNetElementSet();
            List<int> updatedNetElementInstances = updatedNetElements.GetNetElementIds();

            bool retVal = false;
            foreach (QuadriTaskType taskType in selectedQuadriTaskTypes)
            {
                bool resultFound = taskType.IsUpdated && !taskType.IsNew;

                if (!resultFound && taskType is QuadriTaskDefinition)
                {        
                    QuadriTaskDefinition taskDef = taskType as QuadriTaskDefinition;
                    QuadriFeatureQuery featureQuery = taskDef.LastExecution?.ResultQuery;
                    if (featureQuery != null)
                    {
                        QuadriFeatureSet taskFeatureSet = quadriModel.Project.GetFeatures(featureQuery, true);
                        for (int ii = 0; ii < taskFeatureSet.Count; ii++)
                        {
                            var feature = taskFeatureSet.GetItem(ii);
                            QuadriItemServerState state = feature.FeatureState;

                            if (QuadriItemServerState.Updated == state || QuadriItemServerState.Inserted == state)
                            {
                                resultFound = true;
                                break;
                            }
                        }
                        if (!resultFound && updatedFeaturesInstances.Count > 0)
                        {
                            var taskFeatureList = featureQuery.GetFeatureInstances();
                            bool inUpdatedFeatureList = taskFeatureList != null && taskFeatureList.Intersect(updatedFeaturesInstances).Any();

                            if (inUpdatedFeatureList)
                            {
                                resultFound = true;
                            }
                        }
                    }

                    if (!resultFound)
                    {
                        QuadriNetElementQuery netElementQuery = taskDef.LastExecution?.NetElementResultQuery;
                        if (netElementQuery != null)
                        {
                            QuadriNetElementSet taskNetElementSet = quadriModel.Project.GetNetElements(netElementQuery, true);
                            for (int ii = 0; ii < taskNetElementSet.Count; ii++)
                            {
                                var netElement = taskNetElementSet.GetItem(ii);
                                QuadriItemServerState state = netElement.NetElementState;

                                if (QuadriItemServerState.Updated == state || QuadriItemServerState.Inserted == state)
                                {
                                    resultFound = true;
                                    break;
                                }
                            }
                            if (!resultFound && updatedNetElementInstances.Count > 0)
                            {
                                var taskNetElementList = netElementQuery.GetNetElementInstancesFromRefLinkSections();
                                bool inUpdatedNetElementList = taskNetElementList != null && taskNetElementList.Intersect(updatedNetElementInstances).Any();

                                if (inUpdatedNetElementList)
                                {
                                    resultFound = true;
                                }
                            }
                        }
                    }
                }

                if(resultFound)
                {                    
                    retVal = true;
                    
                    var userLogger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);               
                    userLogger.Info(string.Format(Resource1.ReleaseErrorTaskXHasLocalModifications, taskType));
                }
            }
            return retVal;
        }

        internal static void LogReservedTasksHaveBeenDeleted(
            List<QuadriTaskType> reservedTaskTypes,
            ServerUpdates serverUpdates,
            Dictionary<int, string> taskDefinitionMap
            )
        {
            List<string> reservedAndDeletedTaskTypes = new List<string>();

            foreach (Transaction transaction in serverUpdates.TransactionList)
            {
                foreach (TaskType taskType in transaction.TaskTypeList)
                {
                    if (taskType.ChangeType == ChangeTypeEnum.Delete)
                    {
                        foreach (QuadriTaskType reservedTaskType in reservedTaskTypes)
                        {
                            if (reservedTaskType.TaskTypeID == taskType.Id)
                            {
                                string taskName = taskDefinitionMap.ContainsKey(taskType.Id)
                                    ? taskDefinitionMap[taskType.Id]
                                    : taskType.Id.ToString();

                                reservedAndDeletedTaskTypes.Add(taskName);
                                break;
                            }
                        }
                    }
                }
            }

            if (reservedAndDeletedTaskTypes.Count > 0)
            {
                var userLogger = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);

                foreach (string taskName in reservedAndDeletedTaskTypes)
                {
                    string deleteMessage = string.Format(Resource1.TaskXHasBeenDeletedByAnotherUser, taskName);
                    userLogger.WarnFormat(deleteMessage);
                }
            }
        }
    }
}
