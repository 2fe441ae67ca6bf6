/*
 * A sub-tool that, on entry, shows a modal task selection form for the current model and keeps the
 * selection the user made. That selection is passed to the form again the next time the tool is
 * entered.
 */
using System.Windows.Forms;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.Server.UI.Tools
{
    public class ShowLocalChangesInListTool : ShareSubToolBase
    {
        private QuadriSelection m_Selection;

        /// <summary>
        /// Built with its own ShareToolOptions; the parent share tool sets the model on it through
        /// CurrentModel.
        /// </summary>
        public ShowLocalChangesInListTool()
            : base(true, new ShareToolOptions())
        {
        }

        public override bool CanActivate(ToolActivationArgs args)
        {
            // Can only be activated once a model has been set.
            return CurrentModel != null;
        }

        public override string ToolID
        {
            get
            {
                return "ShowLocalChangesInListTool";
            }
        }

        protected override void Enter()
        {
            base.Enter();

            TasksSelectionForm form = new TasksSelectionForm();
            QuadriModel model = this.CurrentModel;
            // An empty selection is created on the first entry so the form always receives one.
            if (m_Selection == null)
                m_Selection = new QuadriSelection();
            form.InitializeSelection(model, m_Selection);
            form.ShowDialog(ApplicationBase.Instance.UI.MainForm);

            // Whatever the form returns replaces the stored selection.
            m_Selection = form.TaskSelection;
        }

        public QuadriSelection Selection
        {
            get { return m_Selection; }
            set 
            { 
                m_Selection = value; 
            }
        }
    }
}
