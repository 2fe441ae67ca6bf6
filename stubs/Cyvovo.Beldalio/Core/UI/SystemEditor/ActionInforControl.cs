// Stand-in for the model engine's graphical query (Cyvovo.Beldalio.Core.UI.SystemEditor.
// GraphicalQuery): the control on the action form where the user names the action and says what
// it does (the rule an action diagram makes: its name and description).
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery
{
    public class ActionInforControl : UserControl
    {
        private readonly TextBox m_Name = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox m_Description = new TextBox { Dock = DockStyle.Fill, Multiline = true };

        public ActionInforControl()
        {
            Controls.Add(m_Description);
            Controls.Add(m_Name);
        }

        public string RuleName
        {
            get { return m_Name.Text; }
            set { m_Name.Text = value; }
        }

        public string RuleDesc
        {
            get { return m_Description.Text; }
            set { m_Description.Text = value; }
        }
    }
}
