/*
 * Holds the settings of a breakdown-structure tool: a breakdown type, a selected task number and
 * the current model. Each setter raises NotifyChange only when the new value differs. The
 * breakdown type and the selected task live in static fields, so all instances share them, while
 * the model belongs to each instance. The constructor passes true to the base and then runs Reset
 * to load the defaults.
 */
using Cyvovo.Core;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.IO;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public sealed class BreakdownStructureToolOptions : ToolOptions
    {
        #region Constructors (1)

        public BreakdownStructureToolOptions()
            : base(true)
        {
            // Reset writes the static fields, so constructing any instance also resets the
            // breakdown type and selected task that every existing instance reads.
            Reset();
        }

        #endregion Constructors

        #region Properties (3)
        private static BreakdownStructureTaskSerializer.BreakdownTypes m_BreakdownType;
        private static int m_SelectedTask;
        private QuadriModel m_CurrentModel;

        public QuadriModel CurrentModel
        {
            get { return m_CurrentModel; }
            set
            {
                if (value != m_CurrentModel)
                {
                    m_CurrentModel = value;
                    NotifyChange();
                }
            }
        }

        public BreakdownStructureTaskSerializer.BreakdownTypes BreakdownType
        {
            get { return m_BreakdownType; }
            set
            {
                if (value != m_BreakdownType)
                {
                    m_BreakdownType = value;
                    NotifyChange();
                }
            }
        }

        public int SelectedTask
        {
            get { return m_SelectedTask; }
            set
            {
                if (value != m_SelectedTask)
                {
                    m_SelectedTask = value;
                    NotifyChange();
                }
            }
        }

        #endregion Properties

        #region Methods (2)


        #region Public Methods (2)

        public void UpdateUI()
        {
            NotifyChange();
        }

        /// <summary>
        /// Resets all of the properties to the default values.
        /// </summary>
        public override void Reset()
        {
            BreakdownType = BreakdownStructureTaskSerializer.BreakdownTypes.Task;
            SelectedTask = 0;
            CurrentModel = null;
            // Raised every time, so listeners refresh even when every value already held its
            // default and no setter notified.
            NotifyChange();
        }

        #endregion Public Methods

        #endregion Methods
    }
}
