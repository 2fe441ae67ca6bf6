// Stand-in for the model engine (Cyvovo.Beldalio.Core): the task tree of a model. A root folder
// holds task folders, task definitions and composite task definitions; each task type has a
// server task type id (0 or less: not on the server), a guid, a read-only flag, the user that has
// reserved it, and its local change state (new, updated, deleted). Definitions hold executions
// whose result queries name the features and net elements the task produced.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Cyvovo.Beldalio.Core
{
    public enum ChildPermission
    {
        Reserve
    }

    public interface ITaskType
    {
        string Name { get; }

        int TaskTypeID { get; }

        bool ReadOnly { get; set; }

        QuadriModel Model { get; }

        QuadriTaskIndex TaskIndex { get; }
    }

    public interface ITaskFolder : ITaskType
    {
        string LockedByUser { get; set; }

        /// <summary>
        /// The live children, in order.
        /// </summary>
        IEnumerable<ITaskType> SubTaskTypes { get; }

        /// <summary>
        /// Children deleted locally whose deletion is not shared yet.
        /// </summary>
        IEnumerable<ITaskType> DeletedTaskTypes { get; }

        /// <summary>
        /// Whether the folder lets a child (of the given task type tag; null for any) be handled
        /// on its own.
        /// </summary>
        bool IsChildAllowTo(string taskTypeTag, ChildPermission permission);
    }

    public abstract partial class QuadriTaskType : ITaskType
    {
        private string m_Name;

        internal QuadriTaskType(QuadriModel model, string name)
        {
            Model = model;
            m_Name = name;
            Guid = Guid.NewGuid();
        }

        public QuadriModel Model { get; private set; }

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name == value)
                    return;
                m_Name = value;
                MarkUpdated();
            }
        }

        /// <summary>
        /// The server's task type id; 0 or less for a task type that is not on the server.
        /// </summary>
        public int TaskTypeID { get; internal set; }

        public Guid Guid { get; internal set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// The user that has reserved the task type on the server; empty when none has.
        /// </summary>
        public string LockedByUser { get; set; } = "";

        public ITaskFolder ParentFolder { get; internal set; }

        public bool IsNew { get; internal set; }

        public bool IsUpdated { get; internal set; }

        public bool IsDeleted { get; internal set; }

        internal void MarkUpdated()
        {
            IsUpdated = true;
            Model?.MarkModified();
        }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The children of a folder or composite task: the live ones, the locally deleted ones, and
    /// the permissions the container denies them.
    /// </summary>
    internal class QuadriTaskChildren
    {
        private readonly ITaskFolder m_Owner;

        internal QuadriTaskChildren(ITaskFolder owner)
        {
            m_Owner = owner;
        }

        internal List<QuadriTaskType> Live { get; } = new List<QuadriTaskType>();

        internal List<QuadriTaskType> Deleted { get; } = new List<QuadriTaskType>();

        internal HashSet<ChildPermission> DeniedPermissions { get; } = new HashSet<ChildPermission>();

        internal void Add(QuadriTaskType child)
        {
            child.ParentFolder = m_Owner;
            (child.IsDeleted ? Deleted : Live).Add(child);
        }

        internal void ForEach(Action<ITaskType> action)
        {
            foreach (QuadriTaskType child in Live.ToList())
            {
                action(child);
                (child as QuadriTaskFolder)?.ForEachSubTaskType(action);
                (child as QuadriCompositeTaskDefinition)?.ForEachSubTaskType(action);
            }
        }
    }

    /// <summary>
    /// A folder of task types. The root of the task tree is a folder too.
    /// </summary>
    public class QuadriTaskFolder : QuadriTaskType, ITaskFolder
    {
        internal QuadriTaskFolder(QuadriModel model, string name)
            : base(model, name)
        {
            Children = new QuadriTaskChildren(this);
        }

        internal QuadriTaskChildren Children { get; private set; }

        public IEnumerable<ITaskType> SubTaskTypes
        {
            get { return Children.Live.ToList(); }
        }

        public IEnumerable<ITaskType> DeletedTaskTypes
        {
            get { return Children.Deleted.ToList(); }
        }

        /// <summary>
        /// A folder denies a permission to all its children alike; the tag is not looked at.
        /// </summary>
        public bool IsChildAllowTo(string taskTypeTag, ChildPermission permission)
        {
            return !Children.DeniedPermissions.Contains(permission);
        }

        /// <summary>
        /// Visits every live task type below this folder, depth first.
        /// </summary>
        public void ForEachSubTaskType(Action<ITaskType> action)
        {
            Children.ForEach(action);
        }
    }

    public partial class QuadriTaskRoot : QuadriTaskFolder
    {
        internal QuadriTaskRoot(QuadriModel model)
            : base(model, model?.Name ?? "")
        {
        }

        public int CountDefinitions()
        {
            int count = 0;
            ForEachTaskDefinition(d => count++);
            return count;
        }

        /// <summary>
        /// Visits every live task definition (composite ones included) in the tree.
        /// </summary>
        public void ForEachTaskDefinition(Action<QuadriTaskDefinition> action)
        {
            ForEachSubTaskType(t =>
            {
                if (t is QuadriTaskDefinition definition)
                    action(definition);
            });
        }

        /// <summary>
        /// Visits every live task folder below the root.
        /// </summary>
        public void ForEachSubFolder(Action<ITaskFolder> action)
        {
            ForEachSubTaskType(t =>
            {
                if (t is QuadriTaskFolder folder)
                    action(folder);
            });
        }
    }

    public partial class QuadriTaskDefinition : QuadriTaskType
    {
        internal QuadriTaskDefinition(QuadriModel model, string name)
            : base(model, name)
        {
        }

        /// <summary>
        /// The kind of task (the tag of the tool or performer that made it); null for a plain task.
        /// </summary>
        public string TaskTypeTag { get; set; }

        public IList<QuadriTaskExecution> Executions { get; } = new List<QuadriTaskExecution>();

        public QuadriTaskExecution LastExecution
        {
            get { return Executions.Count == 0 ? null : Executions[Executions.Count - 1]; }
        }

        /// <summary>
        /// Files attached to the task, as the model file names them (relative to its folder).
        /// </summary>
        internal List<string> Attachments { get; } = new List<string>();

        /// <summary>
        /// Sets the read-only flag of this task and, for a composite task with alsoToSubFolders,
        /// of every task below it.
        /// </summary>
        public void DebugSetReadOnly(bool readOnly, bool alsoToSubFolders)
        {
            ReadOnly = readOnly;
            if (alsoToSubFolders && this is QuadriCompositeTaskDefinition composite)
                composite.ForEachSubTaskType(t => t.ReadOnly = readOnly);
        }

        /// <summary>
        /// True when one of the attachment files is open in another program.
        /// </summary>
        internal bool HasOpenAttachment()
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(Model.FileName ?? "."));
            foreach (string attachment in Attachments)
            {
                string file = Path.Combine(folder, attachment);
                if (!File.Exists(file))
                    continue;
                try
                {
                    using (File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                    }
                }
                catch (IOException)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A task definition that holds task types of its own.
    /// </summary>
    public partial class QuadriCompositeTaskDefinition : QuadriTaskDefinition, ITaskFolder
    {
        internal QuadriCompositeTaskDefinition(QuadriModel model, string name)
            : base(model, name)
        {
            Children = new QuadriTaskChildren(this);
        }

        internal QuadriTaskChildren Children { get; private set; }

        public IEnumerable<ITaskType> SubTaskTypes
        {
            get { return Children.Live.ToList(); }
        }

        public IEnumerable<ITaskType> DeletedTaskTypes
        {
            get { return Children.Deleted.ToList(); }
        }

        public bool IsChildAllowTo(string taskTypeTag, ChildPermission permission)
        {
            return !Children.DeniedPermissions.Contains(permission);
        }

        public void ForEachSubTaskType(Action<ITaskType> action)
        {
            Children.ForEach(action);
        }
    }

    public partial class QuadriTaskExecution
    {
        internal QuadriTaskExecution(QuadriTaskDefinition definition, string name)
        {
            Definition = definition;
            Name = name;
        }

        public string Name { get; private set; }

        public QuadriTaskDefinition Definition { get; private set; }

        /// <summary>
        /// The features the execution produced; null when it produced none.
        /// </summary>
        public QuadriFeatureQuery ResultQuery { get; set; }

        /// <summary>
        /// The net elements the execution produced; null when it produced none.
        /// </summary>
        public QuadriNetElementQuery NetElementResultQuery { get; internal set; }
    }

    public partial class QuadriTaskIndex
    {
        private readonly QuadriTaskTree m_Tree;

        internal QuadriTaskIndex(QuadriTaskTree tree)
        {
            m_Tree = tree;
        }

        /// <summary>
        /// Every live task type below the root.
        /// </summary>
        public IEnumerable<QuadriTaskType> All
        {
            get
            {
                var all = new List<QuadriTaskType>();
                m_Tree.Root.ForEachSubTaskType(t => all.Add((QuadriTaskType)t));
                return all;
            }
        }

        public QuadriTaskDefinition FindTaskDefinition(Guid guid)
        {
            return All.OfType<QuadriTaskDefinition>().FirstOrDefault(d => d.Guid == guid);
        }
    }

    /// <summary>
    /// The task tree of a model and the checks that run on it before a share.
    /// </summary>
    public class QuadriTaskTree
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(QuadriTaskTree));
        private static readonly HashSet<string> s_KnownTaskTypeTags = new HashSet<string>();
        private GCHandle m_Handle;

        internal QuadriTaskTree(QuadriModel model)
        {
            Model = model;
            TaskIndex = new QuadriTaskIndex(this);
        }

        public QuadriModel Model { get; private set; }

        internal QuadriTaskRoot Root
        {
            get { return Model.TaskRoot; }
        }

        public QuadriTaskIndex TaskIndex { get; private set; }

        /// <summary>
        /// Whether a local save writes only what changed; the model file is always written whole,
        /// so this is only kept.
        /// </summary>
        public bool UseIncrementalSave { get; set; } = true;

        /// <summary>
        /// The native handle of the task manager that the server client works on; the tree is
        /// found again from it with FromTaskManagerPtr. Freed when the model is disposed.
        /// </summary>
        public IntPtr TaskManagerPtr
        {
            get
            {
                if (!m_Handle.IsAllocated)
                    m_Handle = GCHandle.Alloc(this);
                return GCHandle.ToIntPtr(m_Handle);
            }
        }

        public static QuadriTaskTree FromTaskManagerPtr(IntPtr taskManager)
        {
            return taskManager == IntPtr.Zero ? null : GCHandle.FromIntPtr(taskManager).Target as QuadriTaskTree;
        }

        internal void Release()
        {
            if (m_Handle.IsAllocated)
                m_Handle.Free();
        }

        /// <summary>
        /// Registers the tag of a kind of task that this application knows.
        /// </summary>
        public static void RegisterTaskTypeTag(string taskTypeTag)
        {
            lock (s_KnownTaskTypeTags)
                s_KnownTaskTypeTags.Add(taskTypeTag);
        }

        /// <summary>
        /// True when every task definition is a plain task or one of a registered kind.
        /// </summary>
        public bool ValidateAllTaskTypeTags()
        {
            bool valid = true;
            Root.ForEachTaskDefinition(d =>
            {
                if (string.IsNullOrEmpty(d.TaskTypeTag))
                    return;
                lock (s_KnownTaskTypeTags)
                {
                    if (s_KnownTaskTypeTags.Contains(d.TaskTypeTag))
                        return;
                }
                m_Log.ErrorFormat("Task '{0}' is of the unknown kind '{1}'.", d.Name, d.TaskTypeTag);
                valid = false;
            });
            return valid;
        }

        /// <summary>
        /// The task definitions that have an attachment open in another program.
        /// </summary>
        public IEnumerable<QuadriTaskDefinition> OpenAttachments()
        {
            var open = new List<QuadriTaskDefinition>();
            Root.ForEachTaskDefinition(d =>
            {
                if (d.HasOpenAttachment())
                    open.Add(d);
            });
            return open;
        }

        /// <summary>
        /// A result query that names feature types but an empty list of feature instances selects
        /// nothing; its feature types are removed and its task is marked updated.
        /// </summary>
        public void RepairQueriesWithEmptyFeatureRequestSets()
        {
            Root.ForEachTaskDefinition(d =>
            {
                foreach (QuadriTaskExecution execution in d.Executions)
                {
                    QuadriFeatureQuery query = execution.ResultQuery;
                    if (query == null || query.SelectedFeatureTypes.Count == 0)
                        continue;
                    List<int> instances = query.GetFeatureInstances();
                    if (instances == null || instances.Count > 0)
                        continue;
                    query.SelectedFeatureTypes.Clear();
                    d.MarkUpdated();
                    m_Log.InfoFormat("Repaired the result query of '{0}' / '{1}'.", d.Name, execution.Name);
                }
            });
        }

        /// <summary>
        /// Throws ModelDoubleParentException when a task type is in the tree twice (the same guid,
        /// or the same server task type id).
        /// </summary>
        public void CheckForDuplicates()
        {
            var guids = new HashSet<Guid>();
            var ids = new HashSet<int>();
            foreach (QuadriTaskType taskType in TaskIndex.All)
            {
                if (!guids.Add(taskType.Guid) || (taskType.TaskTypeID > 0 && !ids.Add(taskType.TaskTypeID)))
                    throw new QuadriModel.ModelDoubleParentException(string.Format("The task '{0}' (id {1}) is in the task tree more than once.", taskType.Name, taskType.TaskTypeID));
            }
        }

        /// <summary>
        /// Checks the result queries of the task definitions (those with the given task type ids,
        /// or all for null): false when a query names feature instances of feature types it does
        /// not select. withTypesButNoInstances is set when a query selects feature types but no
        /// instance.
        /// </summary>
        public bool ValidateResultQueryTypesAndInstances(bool logErrors, List<int> taskTypeIds, ref bool withTypesButNoInstances)
        {
            bool valid = true;
            bool empty = false;
            Root.ForEachTaskDefinition(d =>
            {
                if (taskTypeIds != null && !taskTypeIds.Contains(d.TaskTypeID))
                    return;
                foreach (QuadriTaskExecution execution in d.Executions)
                {
                    QuadriFeatureQuery query = execution.ResultQuery;
                    if (query == null || query.SelectAll || query.SelectedFeatureTypes.Count == 0)
                        continue;
                    List<int> instances = query.GetFeatureInstances();
                    if (instances == null || instances.Count == 0)
                    {
                        empty = true;
                        continue;
                    }
                    foreach (int id in instances)
                    {
                        QuadriFeatureItem feature = Model.FeatureList.Find(f => f.FeatureId == id);
                        if (feature == null || query.SelectsType(feature.FeatureTypeId))
                            continue;
                        valid = false;
                        if (logErrors)
                            m_Log.ErrorFormat("Task '{0}': feature {1} is of feature type {2}, which the result query does not select.", d.Name, id, feature.FeatureTypeId);
                    }
                }
            });
            if (empty)
                withTypesButNoInstances = true;
            return valid;
        }
    }

    public class TaskLock
    {
        internal TaskLock(Guid guid)
        {
            Guid = guid;
        }

        /// <summary>
        /// The guid of the locked task definition.
        /// </summary>
        public Guid Guid { get; private set; }
    }

    /// <summary>
    /// The lock an operation takes on the task definitions of a model while it changes them.
    /// Locks are held per process: another holder (another open copy of the model, say) makes
    /// TryLock fail.
    /// </summary>
    public class QuadriTaskLocks
    {
        private static readonly Dictionary<Guid, QuadriTaskLocks> s_Holders = new Dictionary<Guid, QuadriTaskLocks>();
        private readonly QuadriModel m_Model;

        internal QuadriTaskLocks(QuadriModel model)
        {
            m_Model = model;
        }

        /// <summary>
        /// Locks every task definition of the model, or none: false with the locks held by others
        /// in conflicting.
        /// </summary>
        public bool TryLock(out TaskLock[] conflicting)
        {
            var guids = new List<Guid>();
            m_Model.TaskRoot.ForEachTaskDefinition(d => guids.Add(d.Guid));
            lock (s_Holders)
            {
                conflicting = guids.Where(g => s_Holders.TryGetValue(g, out QuadriTaskLocks holder) && holder != this).Select(g => new TaskLock(g)).ToArray();
                if (conflicting.Length > 0)
                    return false;
                foreach (Guid guid in guids)
                    s_Holders[guid] = this;
                return true;
            }
        }

        public void Unlock()
        {
            lock (s_Holders)
            {
                foreach (Guid guid in s_Holders.Where(h => h.Value == this).Select(h => h.Key).ToList())
                    s_Holders.Remove(guid);
            }
        }
    }
}
