/*
 * Holds the line or polyline that a base-line drawing tool has produced, and which of the two
 * kinds it draws.
 */
using Cyvovo.Core.Interaction.Geometry;
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class DrawBaseLineToolOptions : ToolOptions
    {

        private PolylineResult m_polyline;
        private LineResult m_line;

        public enum Linetype
        {
            Line,
            PolyLine
        }

        public override void Reset()
        {
            // Both results are cleared between BeginUpdate and EndUpdate by writing the fields,
            // bypassing the notifying setters.
            BeginUpdate();
            m_line = null;
            m_polyline = null;
            EndUpdate();
        }
        public LineResult CreatedLine
        {
            get { return m_line; }
            // Notifies on every assignment, even when the same result is set again.
            set { m_line = value; NotifyChange();
            }
        }
        public PolylineResult CreatedPolyLine
        {
            get { return m_polyline; }
            set {
                m_polyline = value;
                NotifyChange();
            }
        }

        private Linetype m_lineType;

        public Linetype DrawLineType
        {
            get { return m_lineType; }
            set
            {
                // Stores the kind without any change notification.
                if (value != m_lineType)
                {
                    m_lineType = value;
                }

            }
        }

    }
}
