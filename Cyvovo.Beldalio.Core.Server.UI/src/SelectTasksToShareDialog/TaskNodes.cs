/*
 * Two NodeBase wrappers, one for a task definition and one for a task folder, built around the
 * object they show. Both take their text from TaskNodeText, which adds a suffix for deleted or new
 * tasks, use the plain name as tooltip, and have no image or render hint. Text has an empty
 * setter, so the displayed text always follows the task's current state.
 */
using Cyvovo.Core.UI.VisualNodes;

namespace Cyvovo.Beldalio.Core.Server.UI.SelectTasksToShareDialog
{
    /// <summary>
    /// A task definition with changes to share; the text tells a new or deleted one apart.
    /// </summary>
    public class TaskDefinitionNode : NodeBase
    {
        public TaskDefinitionNode(QuadriTaskDefinition taskDefinition)
            : base(taskDefinition)
        {
            TaskDefinition = taskDefinition;
        }

        public QuadriTaskDefinition TaskDefinition { get; private set; }

        public override string Text
        {
            get { return TaskNodeText.For(TaskDefinition); }
            // Assigned values are dropped; reading Text always recomputes it from the task
            // definition.
            set { }
        }

        public override string ToolTip
        {
            get { return TaskDefinition.Name; }
        }

        public override RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        /// <summary>
        /// Registers nothing, which matches the empty ImageKey below.
        /// </summary>
        public override void RegisterImages()
        {
        }

        public override string ImageKey
        {
            get { return string.Empty; }
        }
    }

    /// <summary>
    /// A task folder whose branch has changes to share.
    /// </summary>
    public class TaskFolderNode : NodeBase
    {
        public TaskFolderNode(QuadriTaskFolder taskFolder)
            : base(taskFolder)
        {
            TaskFolder = taskFolder;
        }

        public QuadriTaskFolder TaskFolder { get; private set; }

        public override string Text
        {
            get { return TaskNodeText.For(TaskFolder); }
            set { }
        }

        public override string ToolTip
        {
            get { return TaskFolder.Name; }
        }

        public override RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        public override void RegisterImages()
        {
        }

        public override string ImageKey
        {
            get { return string.Empty; }
        }
    }

    internal static class TaskNodeText
    {
        public static string For(QuadriTaskType taskType)
        {
            // Deleted is tested first, so a task that is both deleted and new reads "Name
            // (deleted)".
            if (taskType.IsDeleted)
            {
                return taskType.Name + " (deleted)";
            }
            // For example, a new task named "Survey" reads "Survey (new)", and a task that is
            // neither new nor deleted shows just its name.
            return taskType.IsNew ? taskType.Name + " (new)" : taskType.Name;
        }
    }
}
