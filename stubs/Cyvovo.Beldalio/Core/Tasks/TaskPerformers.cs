// Stand-in for the model engine (Cyvovo.Beldalio.Core): task performers and their registry, task
// creators, and the comprehensive tool that performs a task. A performer runs (or opens) the tasks
// of one task type; the registry finds the performer and the type definition of a task type tag.
// A task-performing tool works on the current task of the active model: on confirm it records a
// new execution and stores its settings through the tool's task serializer.
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core
{
    public enum TaskPerformerVerb
    {
        Create,
        Edit,
        Open,
        Run,
        Present,
    }

    public enum TaskPerformerPrepareMode
    {
        Perform,
        Edit,
    }

    public interface ITaskPerformer
    {
        string Tag { get; }

        TaskTypeDefinition Definition { get; }

        TaskPerformerVerb Verb { get; }

        QuadriTaskDefinition TaskBeingPerformed { get; }

        bool CanPerformTask(QuadriTaskDefinition taskDefinition);

        /// <summary>
        /// Gets ready to perform the task; false when the performer needs no preparing.
        /// </summary>
        bool Prepare(TaskPerformerPrepareMode mode, QuadriTaskDefinition taskDefinition);

        void PerformTask(QuadriTaskDefinition taskDefinition);
    }

    public interface ITaskPerformerRegistry : Cyvovo.Core.Model.ITaskPerformerRegistry
    {
        void Register(ITaskPerformer performer);

        void Unregister(ITaskPerformer performer);

        ITaskPerformer FindTaskPerformer(QuadriTaskDefinition taskDefinition);

        TaskTypeDefinition FindTaskTypeDefinition(string taskTypeTag);
    }

    public class TaskPerformerRegistry : ITaskPerformerRegistry
    {
        private readonly List<ITaskPerformer> m_Performers = new List<ITaskPerformer>();

        public IList<ITaskPerformer> Performers
        {
            get { lock (m_Performers) return m_Performers.ToList(); }
        }

        public void Register(ITaskPerformer performer)
        {
            if (performer == null)
                throw new ArgumentNullException("performer");
            lock (m_Performers)
            {
                if (!m_Performers.Contains(performer))
                    m_Performers.Add(performer);
            }
            QuadriTaskTree.RegisterTaskTypeTag(performer.Tag);
        }

        public void Unregister(ITaskPerformer performer)
        {
            lock (m_Performers)
                m_Performers.Remove(performer);
        }

        public ITaskPerformer FindTaskPerformer(QuadriTaskDefinition taskDefinition)
        {
            return Performers.FirstOrDefault(p => p.CanPerformTask(taskDefinition));
        }

        public TaskTypeDefinition FindTaskTypeDefinition(string taskTypeTag)
        {
            if (string.IsNullOrEmpty(taskTypeTag))
                return null;
            return Performers.Where(p => p.Tag == taskTypeTag).Select(p => p.Definition).FirstOrDefault(d => d != null);
        }
    }

    /// <summary>
    /// The files attached to a task that is being created.
    /// </summary>
    public class TaskAttachmentFileList : List<string>
    {
    }

    /// <summary>
    /// A tool that creates tasks of one task type, also from templates.
    /// </summary>
    public interface ITaskCreator
    {
        QuadriModel Model { get; }

        TaskTypeDefinition TaskTypeDefinition { get; }

        QuadriTaskTree TemplateTaskTree { get; set; }

        string TemplateName { get; set; }

        QuadriTaskDefinition TemplateTaskDefinition { get; set; }

        string ParentTaskFolder { get; set; }

        TaskAttachmentFileList TaskAttachmentsFiles { get; set; }

        string TaskDescription { get; set; }

        string TaskName { get; set; }

        void SuggestTaskName(string taskName);

        void SuggestParentTaskFolder(string parentTaskFolder);

        bool CreatorIsActive();

        void ApplyTemplate(string templateFolderPath);

        event EventHandler TaskNameChanged;
    }

    /// <summary>
    /// A comprehensive tool that performs a task: while it is active it works on the current task
    /// of the active model (a new one when none is current); confirming records an execution.
    /// </summary>
    public abstract partial class TaskPerformerComprehensiveTool : ComprehensiveTool
    {
        protected TaskPerformerComprehensiveTool(ToolOptions options)
            : base(false, options)
        {
            Helper = new TaskPerformerToolHelper(this);
        }

        public TaskPerformerToolHelper Helper { get; private set; }

        public abstract TaskPerformerVerb Verb { get; }

        protected abstract TaskSerializerBase CreateTaskSerializer();

        /// <summary>
        /// Fills the options from the current task's stored settings.
        /// </summary>
        protected abstract void InitializeOptions(TaskSerializerBase taskSerializer);

        protected override void Enter()
        {
            base.Enter();
            Helper.CurrentTaskDefinition = TaskToEdit();
            Helper.Begin();
            InitializeOptions(Helper.TaskSerializer);
        }

        protected override void Exit()
        {
            Helper.End();
            base.Exit();
        }

        protected override void Confirm(ref bool doConfirm)
        {
            Confirm();
        }

        /// <summary>
        /// Does the tool's work and stores its settings in the current task.
        /// </summary>
        protected virtual void Confirm()
        {
        }

        internal TaskSerializerBase NewTaskSerializer()
        {
            return CreateTaskSerializer();
        }
    }

    /// <summary>
    /// The current model, task and task serializer of a task-performing tool.
    /// </summary>
    public partial class TaskPerformerToolHelper
    {
        private readonly TaskPerformerComprehensiveTool m_Tool;
        private TaskSerializerBase m_TaskSerializer;

        internal TaskPerformerToolHelper(TaskPerformerComprehensiveTool tool)
        {
            m_Tool = tool;
        }

        /// <summary>
        /// The task the tool works on; a new task of the tool's type is made when none is set.
        /// </summary>
        public QuadriTaskDefinition CurrentTaskDefinition { get; set; }

        public QuadriTaskExecution CurrentTaskExecution
        {
            get { return CurrentTaskDefinition?.LastExecution; }
        }

        public QuadriFeatureQuery CurrentTaskResultQuery
        {
            get { return CurrentTaskExecution?.ResultQuery; }
        }

        public TaskSerializerBase TaskSerializer
        {
            get
            {
                if (m_TaskSerializer == null)
                    m_TaskSerializer = m_Tool.NewTaskSerializer();
                if (!m_TaskSerializer.IsInitialized)
                {
                    if (CurrentTaskDefinition != null)
                        m_TaskSerializer.Initialize(CurrentTaskDefinition);
                    else
                        m_TaskSerializer.InitializeDetached();
                }
                return m_TaskSerializer;
            }
        }

        /// <summary>
        /// The host's active model; throws when there is none.
        /// </summary>
        public QuadriModel EnsureCurrentModel()
        {
            var model = ApplicationBase.DataManager.ActiveModel as QuadriModel;
            if (model == null)
                throw new InvalidOperationException("There is no active model.");
            return model;
        }

        public QuadriTaskDefinition EnsureCurrentTaskDefinition()
        {
            var model = EnsureCurrentModel();
            if (CurrentTaskDefinition == null || CurrentTaskDefinition.Model != model)
            {
                var serializer = m_TaskSerializer ?? m_Tool.NewTaskSerializer();
                var definition = m_Tool.UseCompositeTaskDefinitions
                    ? new QuadriCompositeTaskDefinition(model, serializer.Definition.Name)
                    : new QuadriTaskDefinition(model, serializer.Definition.Name);
                definition.TaskTypeID = model.NewLocalTaskTypeId();
                definition.IsNew = true;
                definition.TaskTypeTag = serializer.Definition.Tag;
                model.TaskRoot.Children.Add(definition);
                model.MarkModified();
                CurrentTaskDefinition = definition;
                if (m_TaskSerializer != null && m_TaskSerializer.IsInitialized && m_TaskSerializer.TaskDefinition == null)
                    m_TaskSerializer.AttachTo(definition);
            }
            return CurrentTaskDefinition;
        }

        /// <summary>
        /// The execution the confirm writes to: a new one when newExecution is true or the task
        /// has none yet, otherwise the last one.
        /// </summary>
        public QuadriTaskExecution EnsureTaskExecution(bool newExecution)
        {
            var definition = EnsureCurrentTaskDefinition();
            if (newExecution || definition.LastExecution == null)
            {
                definition.Executions.Add(new QuadriTaskExecution(definition, definition.Name + " " + (definition.Executions.Count + 1)));
                definition.IsUpdated = true;
                definition.Model.MarkModified();
            }
            return definition.LastExecution;
        }

        internal void Begin()
        {
            m_TaskSerializer = null;
        }

        internal void End()
        {
            m_TaskSerializer?.Uninitialize();
            m_TaskSerializer = null;
        }
    }
}
