// Stand-in for the DevExpress layout control (DevExpress.XtraLayout) over WinForms panels: the
// layout control is a panel and each group a group box that Visibility shows or hides.
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel
    {
    }

    public class LayoutControlGroup : GroupBox
    {
        private LayoutVisibility m_Visibility = LayoutVisibility.Always;

        public LayoutVisibility Visibility
        {
            get { return m_Visibility; }
            set
            {
                m_Visibility = value;
                Visible = value != LayoutVisibility.Never;
            }
        }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum LayoutVisibility
    {
        Always,
        Never
    }
}
