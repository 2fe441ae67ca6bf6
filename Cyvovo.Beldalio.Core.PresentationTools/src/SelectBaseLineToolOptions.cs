/*
 * Holds the baseline feature the user picked. SelectedLine raises a change notice on every
 * assignment, even of the same item, and Reset only opens and closes an update without clearing
 * it.
 */
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class SelectBaseLineToolOptions : ToolOptions
    {
        public override void Reset()
        {
            BeginUpdate();
            EndUpdate();
        }

        private QuadriFeatureItem m_line;
        
        public QuadriFeatureItem SelectedLine
        {
            get { return m_line; }
            set
            {
                m_line = value;
                NotifyChange();
            }
        }
    }
}
