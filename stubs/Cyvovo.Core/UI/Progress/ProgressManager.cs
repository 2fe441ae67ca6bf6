// Stand-in for the host's progress manager (Cyvovo.Core): runs work with a progress item, on a
// worker thread (StartProgress, waited for while the UI keeps pumping) or on the calling thread;
// the flags say how the progress is shown.
using System;
using System.Threading;

namespace Cyvovo.Core.UI.Progress
{
    [Flags]
    public enum ProgressFlags
    {
        None = 0,
        Window = 1,
        CanCancel = 2,
        CancelButton = CanCancel,
        VerticalSubLevel = 4
    }

    public partial class ProgressItem
    {
        public string Message { get; private set; } = "";

        public void SetMessage(string message)
        {
            Message = message;
            Report(message, Percent);
        }
    }

    public class ProgressManager
    {
        public void StartProgress(ProgressFlags flags, Action<ProgressItem> work)
        {
            var item = new ProgressItem();
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { work(item); }
                catch (Exception e) { error = e; }
            });
            thread.Start();
            while (!thread.Join(50))
                System.Windows.Forms.Application.DoEvents();
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
        }

        public void StartProgressInCurrentThread(ProgressFlags flags, Action<ProgressItem> work)
        {
            work(new ProgressItem());
        }

        /// <summary>Runs work that answers whether it succeeded; returns that answer.</summary>
        public bool StartProgress(ProgressFlags flags, Func<ProgressItem, bool> work)
        {
            bool result = false;
            StartProgress(flags, item => { result = work(item); });
            return result;
        }

        public bool StartProgressInCurrentThread(ProgressFlags flags, Func<ProgressItem, bool> work)
        {
            return work(new ProgressItem());
        }
    }
}
