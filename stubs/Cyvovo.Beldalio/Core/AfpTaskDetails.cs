// Stand-in for the model engine (Cyvovo.Beldalio.Core): the description of a task definition and
// when it was last changed, the result query a tool sets on an execution, and the serializer of a
// field code set task (the task that holds the code of a classification), as the AFP part (001)
// uses them.
using System;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriTaskDefinition
    {
        private string m_Description = "";

        public string Description
        {
            get { return m_Description; }
            set
            {
                m_Description = value ?? "";
                LastModified = DateTime.Now;
            }
        }

        /// <summary>When the task was made or its description last set.</summary>
        public DateTime LastModified { get; set; } = DateTime.Now;
    }
}

namespace Cyvovo.Beldalio.Core.IO
{
    public class FieldCodeTaskSerializer : TaskSerializerBase
    {
        public const string TAG = "FieldCodeSet";

        private static readonly TaskPropertyDefinition m_Code = new TaskPropertyDefinition(
            "CODE", "Code", "The code of the field code set", TaskPropertyType.StringProperty);

        protected override TaskTypeDefinition InitializeDefinition()
        {
            return new TaskTypeDefinition(TAG, "Field code set", "Holds the code of a classification", null, null, new[] { m_Code });
        }

        /// <summary>The task's code; null when the serializer reads no task.</summary>
        public string Code
        {
            get { return IsInitialized ? GetStringProperty(m_Code) : null; }
            set { SetStringProperty(m_Code, value); }
        }
    }
}
