// Stand-in for the host's older progress dialog (Cyvovo.Core.UI.Progress.Obsolete): progress items
// that record their steps; the view is a flag (no dialog is shown).
using System.Collections.Generic;

namespace Cyvovo.Core.UI.Progress.Obsolete
{
    public enum ProgressDialogType
    {
        PROGRESS_MODAL_DIALOG_BAR
    }

    public interface IProgressItem
    {
        bool Done { get; set; }
        int StepSize { get; set; }
        string Name { get; set; }
        int Minimum { get; set; }
        int Maximum { get; set; }
        void PerformStep(string text);
    }

    public class ProgressManager
    {
        private static readonly ProgressManager s_Instance = new ProgressManager();

        public static ProgressManager Instance()
        {
            return s_Instance;
        }

        public bool IsViewOpen { get; private set; }

        public List<string> Steps { get; } = new List<string>();

        public IProgressItem CreateProgressItem()
        {
            return new Item(this);
        }

        public void OpenView(ProgressDialogType type)
        {
            IsViewOpen = true;
        }

        public void CloseView()
        {
            IsViewOpen = false;
        }

        private class Item : IProgressItem
        {
            private readonly ProgressManager m_Manager;
            public Item(ProgressManager manager) { m_Manager = manager; }
            public bool Done { get; set; }
            public int StepSize { get; set; }
            public string Name { get; set; }
            public int Minimum { get; set; }
            public int Maximum { get; set; }
            public void PerformStep(string text) { m_Manager.Steps.Add(text); }
        }
    }
}
