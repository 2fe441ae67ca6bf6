// Stand-in for the host's progress (Cyvovo.Core): a progress item a long job reports to; it keeps
// the last text and percentage.

namespace Cyvovo.Core.UI.Progress
{
    public interface IProgressItem
    {
        void Report(string text, int percent);
    }

    public partial class ProgressItem : IProgressItem
    {
        public string Text { get; private set; } = "";

        public int Percent { get; private set; }

        public void Report(string text, int percent)
        {
            Text = text ?? "";
            Percent = MapToSubprocess(System.Math.Max(0, System.Math.Min(100, percent)));
        }
    }
}
