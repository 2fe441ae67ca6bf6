/*
 * Builds the tree nodes for a dialog that selects tasks to share, from task definitions and task
 * folders. The two object builders produce a node only for an item whose branch has changes, and
 * return null otherwise. The two child builders both register for ITaskFolder parents, one listing
 * definitions and one listing sub-folders. Each child builder lists a folder's live children and
 * then its saved deleted ones. Each child is passed to the factory, and null results are dropped.
 */
using System.Linq;
using Cyvovo.Core.UI.VisualNodes;

namespace Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog
{
    public class TaskDefinitionBuilder : NodeBuilderBase
    {
        /// <summary>
        /// Build checks CanBuildObject again, so a caller that skips the check gets null rather
        /// than a node for an unchanged item or a different type.
        /// </summary>
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                QuadriTaskDefinition taskDefinition = obj as QuadriTaskDefinition;
                return new TaskDefinitionNode(taskDefinition);
            }
            else
                return null;
        }

        public override bool CanBuildObject(object obj)
        {
            QuadriTaskDefinition quadriTaskDefinition = obj as QuadriTaskDefinition;
            if (quadriTaskDefinition != null)
            {
                // An item that is both new and deleted was created and removed without being
                // saved, so it is rejected before the change check runs. For example, IsNew true
                // and IsDeleted true returns false.
                if (quadriTaskDefinition.IsNew && quadriTaskDefinition.IsDeleted)
                {
                    return false; //Internal task type that have not been saved yet.
                }
                // Any other definition appears only if Utilities reports changes somewhere in its
                // branch.
                return Utilities.TaskTypeBranchHasChanges(quadriTaskDefinition);
            }
            else
            {
                return false;
            }
        }

        public override System.Type ObjectType
        {
            get
            {
                return typeof(QuadriTaskDefinition);
            }
        }
    }


    public class TaskFolderBuilder : NodeBuilderBase
    {
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                QuadriTaskFolder taskFolder = obj as QuadriTaskFolder;
                return new TaskFolderNode(taskFolder);
            }
            else
                return null;
        }

        public override bool CanBuildObject(object obj)
        {
            QuadriTaskFolder quadriTaskFolder = obj as QuadriTaskFolder;
            if (quadriTaskFolder != null)
            {
                // This applies the same rule as for definitions: a folder that was added and
                // removed without saving is hidden, and any other folder depends on whether its
                // branch has changes.
                if (quadriTaskFolder.IsNew && quadriTaskFolder.IsDeleted)
                {
                    return false; //Internal task type folders that have not been saved yet.
                }
                return Utilities.TaskTypeBranchHasChanges(quadriTaskFolder);
            }
            else
            {
                return false;
            }
        }

        public override System.Type ObjectType
        {
            get
            {
                return typeof(QuadriTaskFolder);
            }
        }
    }

    public class TaskFoldersTaskDefinitionBuilder : NodeChildBuilderBase
    {
        /// <summary>
        /// A parent that is not an ITaskFolder yields an empty list, not null. Live definitions are
        /// added in SubTaskTypes order, and deleted ones are appended after them.
        /// </summary>
        public override System.Collections.Generic.ICollection<NodeBase> BuildAll(object parent, NodeFactory factory)
        {
            var nodes = new System.Collections.Generic.List<NodeBase>();

            ITaskFolder taskFolder = parent as ITaskFolder;
            if (taskFolder == null)
            {
                return nodes;
            }

            var taskDefinitions = taskFolder.SubTaskTypes.OfType<QuadriTaskDefinition>();
            foreach (QuadriTaskDefinition taskDefinition in taskDefinitions)
            {
                // Deleted definitions are skipped here and are taken from DeletedTaskTypes below,
                // so an item found in both lists is not added twice.
                if (!taskDefinition.IsDeleted)
                {
                    var node = factory.Build(taskDefinition);
                    // The factory can return null, for example when the builder rejects a
                    // definition that has no changes, so only real nodes are kept.
                    if (node != null)
                    {
                        nodes.Add(node);
                    }
                }
            }

            var deletedTaskDefinitions = taskFolder.DeletedTaskTypes.OfType<QuadriTaskDefinition>();
            foreach (QuadriTaskDefinition taskDefinition in deletedTaskDefinitions)
            {
                // A deleted definition that is also new was never saved, so it is left out instead
                // of showing as a removal.
                if (!taskDefinition.IsNew)
                {
                    var node = factory.Build(taskDefinition);
                    if (node != null)
                    {
                        nodes.Add(node);
                    }
                }
            }

            return nodes;
        }

        public override System.Type ParentType
        {
            get
            {
                return typeof(ITaskFolder);
            }
        }

        /// <summary>
        /// This answers from the recursive change check on the folder's sub-items, without building
        /// any nodes.
        /// </summary>
        public override bool HasChildren(object parent, NodeFactory factory)
        {
            ITaskFolder taskFolder = parent as ITaskFolder;
            return taskFolder != null && Utilities.SubTaskTypesRecursiveHasChanges(taskFolder);
        }
    }

    /// <summary>
    /// This builder shares ITaskFolder as its ParentType with the definition builder above, and
    /// contributes only the sub-folders.
    /// </summary>
    public class TaskFoldersTaskFolderBuilder : NodeChildBuilderBase
    {
        public override System.Collections.Generic.ICollection<NodeBase> BuildAll(object parent, NodeFactory factory)
        {
            var nodes = new System.Collections.Generic.List<NodeBase>();

            ITaskFolder taskFolder = parent as ITaskFolder;
            if (taskFolder == null)
            {
                return nodes;
            }

            var taskFolders = taskFolder.SubTaskTypes.OfType<QuadriTaskFolder>();
            foreach (QuadriTaskFolder subTaskFolder in taskFolders)
            {
                // Live folders come first, and deleted folders are read from DeletedTaskTypes
                // below, which keeps the same ordering and no-duplicate rule as for definitions.
                if (!subTaskFolder.IsDeleted)
                {
                    var node = factory.Build(subTaskFolder);
                    if (node != null)
                    {
                        nodes.Add(node);
                    }
                }
            }

            var deletedTaskFolders = taskFolder.DeletedTaskTypes.OfType<QuadriTaskFolder>();
            foreach (QuadriTaskFolder subTaskFolder in deletedTaskFolders)
            {
                // Folders that are new and deleted are skipped because they were never saved.
                if (!subTaskFolder.IsNew)
                {
                    var node = factory.Build(subTaskFolder);
                    if (node != null)
                    {
                        nodes.Add(node);
                    }
                }
            }

            return nodes;
        }

        public override System.Type ParentType
        {
            get
            {
                return typeof(ITaskFolder);
            }
        }

        public override bool HasChildren(object parent, NodeFactory factory)
        {
            ITaskFolder taskFolder = parent as ITaskFolder;
            // The check is the same as in the definition builder, so both child builders give the
            // same answer for the same folder.
            return (taskFolder != null) && Utilities.SubTaskTypesRecursiveHasChanges(taskFolder);
        }
    }
}
