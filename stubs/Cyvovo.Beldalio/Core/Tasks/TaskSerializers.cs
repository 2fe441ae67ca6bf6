// Stand-in for the model engine (Cyvovo.Beldalio.Core): task type definitions and task
// serializers. A task type definition names a kind of task (its tag) and the properties a task of
// that kind holds; a serializer reads and writes those properties on a task definition or on one
// of its executions. The values are kept in memory beside the task object (TaskPropertyStore).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Cyvovo.Beldalio.Core
{
    public enum TaskPropertyType
    {
        StringProperty,
        StringListProperty,
        IntegerProperty,
        EnumProperty,
        BooleanProperty,
        DateTimeProperty,
        SelectionProperty,
        Selection = SelectionProperty,
    }

    public class TaskPropertyDefinition
    {
        public TaskPropertyDefinition(string tag, string caption, string description, TaskPropertyType datatype)
        {
            Tag = tag;
            Caption = caption;
            Description = description;
            Datatype = datatype;
        }

        public string Tag { get; private set; }

        public string Caption { get; private set; }

        public string Description { get; private set; }

        public TaskPropertyType Datatype { get; private set; }

        public override string ToString()
        {
            return Caption;
        }
    }

    public class TaskTypeDefinition
    {
        public TaskTypeDefinition(string tag, string name, string description, string category, Image icon, IEnumerable<TaskPropertyDefinition> properties)
        {
            Tag = tag;
            Name = name;
            Description = description;
            Category = category;
            Icon = icon;
            Properties = (properties ?? Enumerable.Empty<TaskPropertyDefinition>()).ToList().AsReadOnly();
        }

        public string Tag { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        /// <summary>
        /// The group the task type is listed under; null for none.
        /// </summary>
        public string Category { get; private set; }

        public Image Icon { get; private set; }

        public IList<TaskPropertyDefinition> Properties { get; private set; }

        public TaskPropertyDefinition FindProperty(string tag)
        {
            return Properties.FirstOrDefault(p => p.Tag == tag);
        }
    }

    /// <summary>
    /// The property values of task definitions and executions, by property tag.
    /// </summary>
    public static class TaskPropertyStore
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, object>> s_Values =
            new ConditionalWeakTable<object, Dictionary<string, object>>();

        public static IDictionary<string, object> For(object task)
        {
            if (task == null)
                throw new ArgumentNullException("task");
            return s_Values.GetValue(task, t => new Dictionary<string, object>());
        }
    }

    public abstract class TaskSerializerBase
    {
        private TaskTypeDefinition m_Definition;
        private IDictionary<string, object> m_Values;

        protected TaskSerializerBase()
        {
        }

        protected TaskSerializerBase(TaskTypeDefinition definition)
        {
            m_Definition = definition;
        }

        /// <summary>
        /// Builds the definition when none was given to the constructor.
        /// </summary>
        protected abstract TaskTypeDefinition InitializeDefinition();

        public TaskTypeDefinition Definition
        {
            get
            {
                if (m_Definition == null)
                    m_Definition = InitializeDefinition();
                return m_Definition;
            }
        }

        /// <summary>
        /// The task definition (or the definition of the execution) being read or written.
        /// </summary>
        public QuadriTaskDefinition TaskDefinition { get; private set; }

        public QuadriTaskExecution TaskExecution { get; private set; }

        public bool IsInitialized
        {
            get { return m_Values != null; }
        }

        public void Initialize(QuadriTaskDefinition taskDefinition)
        {
            if (taskDefinition == null)
                throw new ArgumentNullException("taskDefinition");
            TaskDefinition = taskDefinition;
            TaskExecution = null;
            m_Values = TaskPropertyStore.For(taskDefinition);
        }

        public void Initialize(QuadriTaskExecution taskExecution)
        {
            if (taskExecution == null)
                throw new ArgumentNullException("taskExecution");
            TaskDefinition = taskExecution.Definition;
            TaskExecution = taskExecution;
            m_Values = TaskPropertyStore.For(taskExecution);
        }

        /// <summary>
        /// Reads a template task: its values are copied into a fresh property set that this
        /// serializer then works on. The template folder is where the template's attachments lie.
        /// </summary>
        public void InitializeWithTemplate(QuadriTaskDefinition template, string templateFolderPath)
        {
            if (template == null)
                throw new ArgumentNullException("template");
            TaskDefinition = null;
            TaskExecution = null;
            TemplateFolderPath = templateFolderPath;
            m_Values = new Dictionary<string, object>(TaskPropertyStore.For(template));
        }

        public string TemplateFolderPath { get; private set; }

        /// <summary>
        /// Starts on a property set of no task yet; AttachTo later moves it onto a task.
        /// </summary>
        public void InitializeDetached()
        {
            TaskDefinition = null;
            TaskExecution = null;
            m_Values = new Dictionary<string, object>();
        }

        /// <summary>
        /// Moves the values read or written so far onto the task and goes on working on it.
        /// </summary>
        public void AttachTo(QuadriTaskDefinition taskDefinition)
        {
            var values = m_Values;
            Initialize(taskDefinition);
            if (values != null && values != m_Values)
            {
                foreach (var pair in values)
                    m_Values[pair.Key] = pair.Value;
            }
        }

        public void Uninitialize()
        {
            TaskDefinition = null;
            TaskExecution = null;
            m_Values = null;
        }

        private IDictionary<string, object> Values
        {
            get
            {
                if (m_Values == null)
                    throw new InvalidOperationException("The task serializer is not initialized with a task.");
                return m_Values;
            }
        }

        public object GetPropertyValue(TaskPropertyDefinition property)
        {
            object value;
            return Values.TryGetValue(property.Tag, out value) ? value : null;
        }

        public void SetPropertyValue(TaskPropertyDefinition property, object value)
        {
            if (Definition.FindProperty(property.Tag) == null)
                throw new ArgumentException("The task type '" + Definition.Tag + "' has no property '" + property.Tag + "'.");
            if (value == null)
                Values.Remove(property.Tag);
            else
                Values[property.Tag] = value;
            TaskDefinition?.Model?.MarkModified();
        }

        protected string GetStringProperty(TaskPropertyDefinition property)
        {
            return GetPropertyValue(property) as string;
        }

        protected void SetStringProperty(TaskPropertyDefinition property, string value)
        {
            SetPropertyValue(property, value);
        }

        protected List<string> GetStringListProperty(TaskPropertyDefinition property)
        {
            var list = GetPropertyValue(property) as List<string>;
            return list == null ? null : new List<string>(list);
        }

        protected void SetStringListProperty(TaskPropertyDefinition property, List<string> value)
        {
            SetPropertyValue(property, value == null ? null : new List<string>(value));
        }

        protected int? GetIntegerProperty(TaskPropertyDefinition property)
        {
            return GetPropertyValue(property) as int?;
        }

        protected void SetIntegerProperty(TaskPropertyDefinition property, int value)
        {
            SetPropertyValue(property, value);
        }

        protected bool? GetBooleanProperty(TaskPropertyDefinition property)
        {
            return GetPropertyValue(property) as bool?;
        }

        protected void SetBooleanProperty(TaskPropertyDefinition property, bool value)
        {
            SetPropertyValue(property, value);
        }

        /// <summary>
        /// A date as the model stores it (a number); null when none is stored.
        /// </summary>
        protected long? GetDateProperty(TaskPropertyDefinition property)
        {
            return GetPropertyValue(property) as long?;
        }

        protected void SetDateProperty(TaskPropertyDefinition property, long value)
        {
            SetPropertyValue(property, value);
        }

        protected QuadriSelection GetSelection(TaskPropertyDefinition property)
        {
            return GetPropertyValue(property) as QuadriSelection;
        }

        protected void SetSelection(TaskPropertyDefinition property, QuadriSelection value)
        {
            SetPropertyValue(property, value);
        }
    }

    /// <summary>
    /// Reads the properties of any task type from its definition.
    /// </summary>
    public class GenericTaskSerializer : TaskSerializerBase
    {
        public GenericTaskSerializer(TaskTypeDefinition definition)
            : base(definition)
        {
            if (definition == null)
                throw new ArgumentNullException("definition");
        }

        protected override TaskTypeDefinition InitializeDefinition()
        {
            throw new InvalidOperationException("The definition is given to the constructor.");
        }
    }
}
