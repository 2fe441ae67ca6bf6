// Stand-in for the Windows API code pack's taskbar (Microsoft.WindowsAPICodePack.Taskbar): the
// shell's taskbar progress is not there, so the manager keeps the progress state it is given.
namespace Microsoft.WindowsAPICodePack.Taskbar
{
    public enum TaskbarProgressBarState
    {
        NoProgress,
        Indeterminate
    }

    public class TaskbarManager
    {
        private static readonly TaskbarManager s_Instance = new TaskbarManager();

        private TaskbarManager()
        {
        }

        public static TaskbarManager Instance
        {
            get { return s_Instance; }
        }

        public static bool IsPlatformSupported
        {
            get { return true; }
        }

        /// <summary>The state last set, NoProgress at the start.</summary>
        public TaskbarProgressBarState ProgressState { get; private set; }

        public void SetProgressState(TaskbarProgressBarState state)
        {
            ProgressState = state;
        }
    }
}
