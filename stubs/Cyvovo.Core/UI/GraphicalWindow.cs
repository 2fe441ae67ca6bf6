// Stand-in for the host's graphical (plan, scene, section) window (Cyvovo.Core): a plain form that
// lists what it shows - its target objects, or the display data it was refreshed with - under
// the name of its drawing rule, which it keeps. Choosing rows selects the objects among them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI.Collections;
using Cyvovo.Core.UI.Forms;

namespace Cyvovo.Core.UI
{
    public partial class GraphicalWindow : UiWindowBase
    {
        private readonly Label m_DrawingRuleLabel = new Label();
        private readonly ListBox m_Shown = new ListBox();
        private object m_CurrentDrawingRule;
        private string m_DrawingRuleName;
        private List<object> m_Items;

        public GraphicalWindow(WindowType windowType, object target)
        {
            WindowType = windowType;
            Target = target;
            m_DrawingRuleLabel.Dock = DockStyle.Top;
            m_Shown.Dock = DockStyle.Fill;
            m_Shown.SelectionMode = SelectionMode.MultiExtended;
            m_Shown.SelectedIndexChanged += (s, e) => SelectChosen();
            Controls.Add(m_Shown);
            Controls.Add(m_DrawingRuleLabel);

            // A list target shows each of its objects.
            IEnumerable list = target as IEnumerable;
            m_Items = target is string || list == null ? new List<object> { target } : list.Cast<object>().ToList();
            Text = windowType + ": " + (m_Items.Count == 1 ? m_Items[0] : m_Items.Count + " objects");
            ShowContent();
        }

        public WindowType WindowType { get; private set; }

        public object Target { get; private set; }

        /// <summary>The drawing rule the window shows (the one of its name, see FindDrawingRule).</summary>
        public dynamic CurrentDrawingRule
        {
            get { return m_CurrentDrawingRule ?? FindDrawingRule(m_DrawingRuleName); }
            set
            {
                m_CurrentDrawingRule = value;
                m_DrawingRuleName = value == null ? null : value.ToString();
                ShowContent();
            }
        }

        /// <summary>
        /// The drawing rule of the name for this kind of window; none here (the model engine's
        /// windows find their rules).
        /// </summary>
        protected virtual object FindDrawingRule(string name)
        {
            return null;
        }

        /// <summary>
        /// The objects listed.
        /// </summary>
        public IList<object> ShownItems
        {
            get { return m_Items.AsReadOnly(); }
        }

        /// <summary>
        /// Shows the display data instead of what was shown before, under the named drawing rule;
        /// an open window is brought up (made the active one).
        /// </summary>
        public void RefreshView(List<SourceDisplayDataPair> displayData, string drawingRuleName)
        {
            m_DrawingRuleName = drawingRuleName;
            m_CurrentDrawingRule = null;
            m_Items = displayData.Cast<object>().ToList();
            ShowContent();
            if (IsOpen)
                Open(true);
        }

        private void ShowContent()
        {
            m_DrawingRuleLabel.Text = "Drawing rule: " + (m_DrawingRuleName ?? "(default)");
            m_Shown.BeginUpdate();
            m_Shown.Items.Clear();
            foreach (object item in m_Items)
                m_Shown.Items.Add(item ?? "(nothing)");
            m_Shown.EndUpdate();
        }

        private void SelectChosen()
        {
            List<SelectedItemBase> chosen = m_Shown.SelectedItems.OfType<IObjectBase>().Select(o => new SelectedItemBase(o)).ToList();
            if (chosen.Count > 0)
                SelectManager.Instance.MultipleItemsChosen(chosen, ItemCombinationMethod.Replace);
        }
    }
}
