using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.Application;
using Cyvovo.Core.Log;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The server client's helpers (server-properties files, workset properties, sign-on, status
    /// codes) together with the workset helpers that need the model: local changes, the objects a
    /// share sends, the existence check after log-on and transactions. Every file of this assembly
    /// reaches both halves through this one name.
    /// </summary>
    public class Utilities : QuadriBIMClientAPI.Utils.Utilities
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Transactions

        public static TransactionControl CreateTransaction(QuadriModel model, ServerOperationEnum serverOperationType, Operation operation,
            bool shareAll, string title, string description)
        {
            return CreateTransaction(model, serverOperationType, operation, shareAll, title, description, false);
        }

        /// <summary>
        /// Returns null when the user cancels while tasks still have attachments open, since the
        /// model files cannot be saved then. Otherwise the server transaction and its task are
        /// begun and the transaction file is written.
        /// </summary>
        public static TransactionControl CreateTransaction(QuadriModel model, ServerOperationEnum serverOperationType, Operation operation,
            bool shareAll, string title, string description, bool implicitOperation)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            Func<List<QuadriTaskDefinition>, DialogResult> showOpenAttachments = delegate (List<QuadriTaskDefinition> openAttachments)
            {
                using (var dlg = new ShowTasksWithOpenAttachmentsForm(openAttachments))
                {
                    return dlg.ShowDialog();
                }
            };

            List<QuadriTaskDefinition> open = model.TaskTree.OpenAttachments().ToList();
            while (open.Count > 0)
            {
                m_Log.DebugFormat("{0} tasks have open attachments", open.Count);
                if (showOpenAttachments(open) == DialogResult.Cancel)
                {
                    m_Log.Info("Transaction not created: the user cancelled while attachments were open.");
                    return null;
                }
                open = model.TaskTree.OpenAttachments().ToList();
            }

            return new TransactionControl(model, serverOperationType, shareAll, title, operation, showOpenAttachments, description ?? string.Empty, implicitOperation);
        }

        #endregion

        #region Local changes

        /// <summary>
        /// True when anything in the workset has not been shared: a task type that was added,
        /// changed or deleted, or a feature or net element that was inserted, updated or deleted.
        /// </summary>
        public static bool IsLocallyChanged(QuadriModel model)
        {
            if (model == null)
            {
                return false;
            }

            foreach (QuadriTaskType taskType in model.TaskTree.TaskIndex.All)
            {
                if (IsChangedItself(taskType))
                {
                    return true;
                }
            }

            if (HasDeletedTaskTypes(model))
            {
                return true;
            }

            return ChangedFeatureIds(model).Count > 0 || ChangedNetElementIds(model).Count > 0;
        }

        /// <summary>
        /// True when a read-only task type, feature or net element has local changes; such changes
        /// cannot be shared.
        /// </summary>
        public static bool ChangesToReadOnlyObjects(QuadriModel model)
        {
            if (model == null)
            {
                return false;
            }

            foreach (QuadriTaskType taskType in model.TaskTree.TaskIndex.All)
            {
                if (taskType.ReadOnly && taskType.IsUpdated && !taskType.IsNew)
                {
                    m_Log.WarnFormat("Read-only task type '{0}' ({1}) is changed locally", taskType.Name, taskType.TaskTypeID);
                    return true;
                }
            }

            var readOnlyFeatures = new List<int>();
            var readOnlyNetElements = new List<int>();
            model.GetAllReadOnlyObjects(readOnlyFeatures, readOnlyNetElements);

            List<int> changedReadOnlyFeatures = readOnlyFeatures.Intersect(ChangedFeatureIds(model)).ToList();
            List<int> changedReadOnlyNetElements = readOnlyNetElements.Intersect(ChangedNetElementIds(model)).ToList();
            foreach (int featureId in changedReadOnlyFeatures)
            {
                m_Log.WarnFormat("Read-only feature {0} is changed locally", featureId);
            }
            foreach (int netElementId in changedReadOnlyNetElements)
            {
                m_Log.WarnFormat("Read-only net element {0} is changed locally", netElementId);
            }

            return changedReadOnlyFeatures.Count > 0 || changedReadOnlyNetElements.Count > 0;
        }

        /// <summary>
        /// True when the task type itself was added, changed or deleted since the last share, or,
        /// for a task definition, when a feature or net element in the result of its last
        /// execution was inserted, updated or deleted.
        /// </summary>
        public static bool TaskTypeHasChanges(QuadriTaskType taskType)
        {
            if (taskType == null)
            {
                return false;
            }

            if (IsChangedItself(taskType))
            {
                return true;
            }

            QuadriTaskDefinition taskDefinition = taskType as QuadriTaskDefinition;
            return taskDefinition != null && ResultHasChanges(taskDefinition);
        }

        /// <summary>
        /// True when the task type or anything below it has changes to share.
        /// </summary>
        public static bool TaskTypeBranchHasChanges(QuadriTaskType taskType)
        {
            if (TaskTypeHasChanges(taskType))
            {
                return true;
            }

            ITaskFolder folder = taskType as ITaskFolder;
            return folder != null && SubTaskTypesRecursiveHasChanges(folder);
        }

        /// <summary>
        /// True when a task type below the folder, at any depth, has changes, including a
        /// deleted one that had been shared before.
        /// </summary>
        public static bool SubTaskTypesRecursiveHasChanges(ITaskFolder taskFolder)
        {
            if (taskFolder == null)
            {
                return false;
            }

            if (taskFolder.DeletedTaskTypes.OfType<QuadriTaskType>().Any(deleted => !deleted.IsNew))
            {
                return true;
            }

            foreach (QuadriTaskType subTaskType in taskFolder.SubTaskTypes.OfType<QuadriTaskType>())
            {
                if (!subTaskType.IsDeleted && TaskTypeBranchHasChanges(subTaskType))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A task type counts as changed when it is new (and not deleted again before being
        /// shared), changed, or a shared one that was deleted.
        /// </summary>
        private static bool IsChangedItself(QuadriTaskType taskType)
        {
            if (taskType.IsNew)
            {
                return !taskType.IsDeleted;
            }
            return taskType.IsUpdated || taskType.IsDeleted;
        }

        private static bool HasDeletedTaskTypes(QuadriModel model)
        {
            bool found = false;
            ITaskFolder root = (object)model.TaskRoot as ITaskFolder;
            if (root != null && root.DeletedTaskTypes.OfType<QuadriTaskType>().Any(deleted => !deleted.IsNew))
            {
                return true;
            }

            model.TaskRoot.ForEachSubFolder(delegate (ITaskFolder folder)
            {
                if (!found && folder.DeletedTaskTypes.OfType<QuadriTaskType>().Any(deleted => !deleted.IsNew))
                {
                    found = true;
                }
            });
            return found;
        }

        private static bool ResultHasChanges(QuadriTaskDefinition taskDefinition)
        {
            var lastExecution = taskDefinition.LastExecution;
            QuadriModel model = taskDefinition.Model;
            if (lastExecution == null || model == null)
            {
                return false;
            }

            QuadriFeatureQuery featureQuery = lastExecution.ResultQuery;
            if (featureQuery != null)
            {
                QuadriFeatureSet features = model.Project.GetFeatures(featureQuery, true);
                for (int index = 0; index < features.Count; index++)
                {
                    QuadriItemServerState state = features.GetItem(index).FeatureState;
                    if (state == QuadriItemServerState.Updated || state == QuadriItemServerState.Inserted)
                    {
                        return true;
                    }
                }

                var resultFeatureIds = featureQuery.GetFeatureInstances();
                List<int> deletedFeatureIds = model.Project.GetDeletedFeatureSet().GetFeaturesIdList();
                if (resultFeatureIds != null && deletedFeatureIds != null && resultFeatureIds.Intersect(deletedFeatureIds).Any())
                {
                    return true;
                }
            }

            QuadriNetElementQuery netElementQuery = lastExecution.NetElementResultQuery;
            if (netElementQuery != null)
            {
                QuadriNetElementSet netElements = model.Project.GetNetElements(netElementQuery, true);
                for (int index = 0; index < netElements.Count; index++)
                {
                    QuadriItemServerState state = netElements.GetItem(index).NetElementState;
                    if (state == QuadriItemServerState.Updated || state == QuadriItemServerState.Inserted)
                    {
                        return true;
                    }
                }

                var resultNetElementIds = netElementQuery.GetNetElementInstancesFromRefLinkSections();
                List<int> deletedNetElementIds = model.Project.GetDeletedNetElementSet().GetNetElementIds();
                if (resultNetElementIds != null && deletedNetElementIds != null && resultNetElementIds.Intersect(deletedNetElementIds).Any())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ids of the features inserted, updated or deleted locally.
        /// </summary>
        private static List<int> ChangedFeatureIds(QuadriModel model)
        {
            var ids = new List<int>();
            QuadriFeatureSet features = model.Project.GetCompleteFeatureSet();
            for (int index = 0; index < features.Count; index++)
            {
                QuadriFeatureItem feature = features.GetItem(index);
                if (feature.FeatureState == QuadriItemServerState.Updated || feature.FeatureState == QuadriItemServerState.Inserted)
                {
                    ids.Add(feature.FeatureId);
                }
            }

            List<int> deleted = model.Project.GetDeletedFeatureSet().GetFeaturesIdList();
            if (deleted != null)
            {
                ids.AddRange(deleted);
            }
            return ids;
        }

        /// <summary>
        /// Ids of the net elements inserted, updated or deleted locally.
        /// </summary>
        private static List<int> ChangedNetElementIds(QuadriModel model)
        {
            var ids = new List<int>();
            QuadriNetElementSet netElements = model.Project.GetCompleteNetElementSet();
            for (int index = 0; index < netElements.Count; index++)
            {
                QuadriNetElementItem netElement = netElements.GetItem(index);
                if (netElement.NetElementState == QuadriItemServerState.Updated || netElement.NetElementState == QuadriItemServerState.Inserted)
                {
                    ids.Add(netElement.NetElementId);
                }
            }

            List<int> deleted = model.Project.GetDeletedNetElementSet().GetNetElementIds();
            if (deleted != null)
            {
                ids.AddRange(deleted);
            }
            return ids;
        }

        #endregion

        #region Share

        /// <summary>
        /// What a window of the local changes shows: the whole model when everything is shared
        /// (itemsToShare null), else the selected task types and a query for the features to share.
        /// </summary>
        public static List<object> GetObjectsToShare(QuadriModel target, ItemsToShare itemsToShare)
        {
            var objects = new List<object>();
            if (target == null)
            {
                return objects;
            }

            if (itemsToShare == null)
            {
                objects.Add(target);
                return objects;
            }

            foreach (QuadriTaskType taskType in target.TaskTree.TaskIndex.All)
            {
                if (itemsToShare.TaskTypeIDs.Contains(taskType.TaskTypeID))
                {
                    objects.Add(taskType);
                }
            }

            if (itemsToShare.FeatureIDs.Count > 0)
            {
                QuadriFeatureQuery query = new QuadriFeatureQuery(target.ModelId)
                {
                    SelectAll = false
                };
                query.SetFeatureInstances(itemsToShare.FeatureIDs);
                objects.Add(query);
            }

            return objects;
        }

        #endregion

        #region Server checks

        /// <summary>
        /// Called after a successful log-on for a workset: the workset's model (its schema) must
        /// still be available on the server and its project must still exist. What is missing is
        /// reported in the user log and the result is false.
        /// </summary>
        public static bool CheckProjectAndModelExistence(string quadriModelName, QuadriModel activeModel, Operation operation)
        {
            ServerProperties worksetProperties = getWorksetProperties(quadriModelName);
            if (worksetProperties == null)
            {
                m_Log.WarnFormat("No workset properties for '{0}'", quadriModelName);
                return false;
            }

            string worksetName = activeModel != null ? activeModel.Name : System.IO.Path.GetFileName(quadriModelName);
            IUserLog userLog = ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType);
            var serverManager = ServerManagerFactory.Instance();

            if (!string.IsNullOrEmpty(worksetProperties.ModelSchemaName))
            {
                Dictionary<string, ModelSchemaInfo> schemas = serverManager.getModelSchemaInfos(operation.ToString());
                ModelSchemaInfo schemaInfo;
                if (!schemas.TryGetValue(worksetProperties.ModelSchemaName, out schemaInfo) || !schemaInfo.IsAvailable)
                {
                    string message = string.Format(Resource1.ModelNotFoundOnServer, worksetProperties.ModelSchemaName, worksetProperties.ServerName, worksetName);
                    m_Log.Warn(message);
                    userLog.Error(message);
                    return false;
                }
            }

            if (worksetProperties.ProjectId != 0 && serverManager.taskTypeGet(worksetProperties.ProjectId, operation.ToString()) == null)
            {
                string message = string.Format(Resource1.ProjectNotFoundOnServer, worksetProperties.ProjectId, worksetProperties.ServerName, worksetName);
                m_Log.Warn(message);
                userLog.Error(message);
                return false;
            }

            return true;
        }

        #endregion
    }
}
