/*
 * Holds the current model and whether a text annotation can be added. CurrentModel notifies only
 * on a real change, while isTextAnnotationAddable notifies on every assignment.
 */
using Cyvovo.Core.Tools;
namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class TextAnnotationToolOptions : ToolOptions
    {
        public TextAnnotationToolOptions()
            : base( true )
        {
        }
		private QuadriModel m_CurrentModel;
		public QuadriModel CurrentModel
        {
            get { return m_CurrentModel; }
            set
            {
                if ( value != m_CurrentModel )
                {
                    m_CurrentModel = value;
                    NotifyChange();
                }
            }
        }

        private bool m_IsPresentationTaskAddable;

        public bool isTextAnnotationAddable
        {
            get { return m_IsPresentationTaskAddable; }
            set
            {
                m_IsPresentationTaskAddable = value;
                NotifyChange();
            }
        }

        public override void Reset()
        {
            // Writes the fields directly without NotifyChange, so listeners are not told of the
            // reset.
            m_CurrentModel = null;
            m_IsPresentationTaskAddable = false;
        }
    }
}
