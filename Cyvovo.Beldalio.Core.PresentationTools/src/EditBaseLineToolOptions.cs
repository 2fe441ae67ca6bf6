/*
 * Carries the baseline item to edit and a flag for whether editing is allowed. Reset only opens
 * and closes an update and leaves both values as they are.
 */
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class EditBaseLineToolOptions : ToolOptions
    {
        public override void Reset()
        {
            BeginUpdate();
            EndUpdate();
        }

        private bool m_CanEditBaseline;
        public bool CanEditBaseline
        {
            get { return m_CanEditBaseline; }
            set
            {
                if ( value != m_CanEditBaseline )
                {
                    m_CanEditBaseline = value;
                    NotifyChange();
                }
            }
        }

        private BaseLineObjectItem m_line;

        public BaseLineObjectItem LineToEdit
        {
            get { return m_line; }
            set
            {
                // There is no equality check, so every assignment, the same item included, raises
                // a change notice.
                m_line = value;
                NotifyChange();
            }
        }

    }
}
