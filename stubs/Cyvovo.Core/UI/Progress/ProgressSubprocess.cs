// Stand-in for the host's progress (Cyvovo.Core): a sub-process of a progress item. Between
// StartSubprocess and EndSubprocess the percentages reported (0..100) fill only the stretch from
// where the item stood up to the sub-process's end mark.
namespace Cyvovo.Core.UI.Progress
{
    public partial class ProgressItem
    {
        private bool m_InSubprocess;
        private int m_SubprocessStart;
        private int m_SubprocessEnd;

        public void StartSubprocess(int endPercent)
        {
            m_InSubprocess = false;
            m_SubprocessStart = Percent;
            m_SubprocessEnd = System.Math.Max(m_SubprocessStart, System.Math.Min(100, endPercent));
            m_InSubprocess = true;
        }

        /// <summary>
        /// Ends the sub-process at its end mark. cancel is left as it is: this progress has no
        /// cancel button.
        /// </summary>
        public void EndSubprocess(ref bool cancel)
        {
            if (!m_InSubprocess)
                return;
            m_InSubprocess = false;
            Percent = m_SubprocessEnd;
        }

        private int MapToSubprocess(int percent)
        {
            if (!m_InSubprocess)
                return percent;
            return m_SubprocessStart + (m_SubprocessEnd - m_SubprocessStart) * percent / 100;
        }
    }
}
