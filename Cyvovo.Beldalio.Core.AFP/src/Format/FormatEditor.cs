/*
 * A dialog that picks a number format for an attribute. It lists format controls by category,
 * loads the given format string into the first control that accepts it, and shows a live sample of
 * the active control's output. The list's data source holds pairs of control and caption.
 * m_formatCtrl is the one control docked in m_editorPanel, and a category change swaps it and
 * moves the FormatChanged subscription so the sample follows the active control. Callers read
 * Format after the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP.Format
{
    public partial class FormatEditor : Form
    {
        private QuadriAttributeType m_at;
        private BaseFormatControl m_formatCtrl;

        public FormatEditor(QuadriAttributeType at, string format)
        {
            m_at = at;
            InitializeComponent();
            InitFormatCategories(format);
            PhaseFormat(format);
        }

        protected void InitFormatCategories(string format)
        {
            m_lstFormatCats.DisplayMember = "Value";
            m_lstFormatCats.ValueMember = "Key";
            List<KeyValuePair<BaseFormatControl, String>> items = new List<KeyValuePair<BaseFormatControl,String>>();
            // Only Decimal and Integer attributes get categories, the same two types
            // IsSupportedType accepts. For any other type the list stays empty, no control parses
            // the format, and OK leaves the dialog open.
            switch (m_at.ValueType)
            {
                case QuadriAttributeValueType.Decimal:
                case QuadriAttributeValueType.Integer:
                    items.Add(new KeyValuePair<BaseFormatControl, string>(new NumberFormatControl(m_at.ValueType == QuadriAttributeValueType.Integer), Resources.NF_Number));
                    items.Add(new KeyValuePair<BaseFormatControl, string>(new CustomFormatControl(m_at), Resources.NF_Custom));
                    break;
                default:
                    break;
            }
            m_lstFormatCats.DataSource = items;
            // The handler is subscribed after DataSource is set, so the initial binding cannot
            // trigger a control swap before PhaseFormat runs.
            m_lstFormatCats.SelectedIndexChanged += OnFormatCategoryChanged;
        }

        protected void PhaseFormat(string format)
        {
            m_formatCtrl = null;
            foreach (KeyValuePair<BaseFormatControl, String> pair in (List<KeyValuePair<BaseFormatControl, String>>)m_lstFormatCats.DataSource)
            {
                BaseFormatControl ctrl = pair.Key;
                // Parse is called on every control, not just until the first match, so each
                // control is loaded with the format. The first control that accepts it becomes
                // active.
                if (ctrl.Parse(format) && m_formatCtrl == null)
                {
                    m_formatCtrl = ctrl;
                }
            }
            if (m_formatCtrl != null)
            {
                m_formatCtrl.FormatChanged += OnFormatChanged;
                m_formatCtrl.Dock = DockStyle.Fill;
                m_editorPanel.Controls.Add(m_formatCtrl);
                m_lblSample.Text = m_formatCtrl.Sample();
                m_lstFormatCats.SelectedValue = m_formatCtrl;
            }
        }

        private void OnFormatChanged(object sender, EventArgs e)
        {
            m_lblSample.Text = m_formatCtrl.Sample();
        }

        public static bool IsSupportedType(QuadriAttributeType at)
        {
            return (at.ValueType == QuadriAttributeValueType.Integer
                || at.ValueType == QuadriAttributeValueType.Decimal);
        }

        private void OnFormatCategoryChanged(object sender, EventArgs e)
        {
            BaseFormatControl ctrl = (BaseFormatControl)m_lstFormatCats.SelectedValue;
            // If PhaseFormat's assignment of SelectedValue raises this event, the selected control
            // is already m_formatCtrl. This return then keeps it from being added to the panel
            // twice.
            if (ctrl == m_formatCtrl) { return; }
            if (m_formatCtrl != null)
            {
                m_formatCtrl.FormatChanged -= OnFormatChanged;
                m_editorPanel.Controls.Clear();
            }
            m_formatCtrl = ctrl;
            m_formatCtrl.FormatChanged += OnFormatChanged;
            m_formatCtrl.Dock = DockStyle.Fill;
            m_lblSample.Text = m_formatCtrl.Sample();
            m_editorPanel.Controls.Add(m_formatCtrl);
        }

        public String Format
        {
            get { return m_formatCtrl.Format; }
        }

        private void m_btnOk_Click(object sender, EventArgs e)
        {
            // With no active control there is no format to read, so the dialog stays open.
            if(m_formatCtrl == null) { return; }

            this.DialogResult = DialogResult.OK;
        }
    }
}
