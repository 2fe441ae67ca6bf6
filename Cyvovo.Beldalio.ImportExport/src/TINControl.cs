/*
 * Edits the maximum TIN edge length of a TINSettingsOptions object held by reference, so each
 * change goes directly into the caller's options. The value is stored in metric units and shown in
 * the topocentric distance unit, with m_units converting both ways. A length of -1 means no limit,
 * and the check box switches between that and the typed value.
 */
using System;
using System.Text;
using System.Windows.Forms;

using Cyvovo.Core.UnitTransformationWrapper;
using Cyvovo.Core.Tracing;

namespace Cyvovo.Beldalio.ImportExport
{
    public partial class TINControl : UserControl
    {
        private TINSettingsOptions   m_options;

        private Units m_units = new Units();

        public TINControl(TINSettingsOptions options)
        {
            InitializeComponent();

            this.m_options = options;

            UpdateUnitText();
            UpdatetoUI();
        }

        public void InitializeSettings()
        {
        }

        public TINSettingsOptions Options
        {
            get { return m_options; }
        }

        private void UpdatetoUI()
        {
            // The -1 value unchecks the box, which raises CheckedChanged; that handler disables
            // the text box and writes -1 again.
            if(m_options.MaxEdgeLength == -1)
            {
                m_UseLongEdge_CheckBox.Checked = false;
            }

            m_MaxtLengthOfEdgeTextBox.Enabled = m_UseLongEdge_CheckBox.Checked;

            if (m_UseLongEdge_CheckBox.Checked)
            {
                // Assigning Text raises TextChanged, which parses the shown value and converts it
                // back into MaxEdgeLength.
                m_MaxtLengthOfEdgeTextBox.Text = m_units.Distance.Convert(DistanceType.Metric, m_options.MaxEdgeLength, DistanceType.Topocentric).ToString();
            }
        }

        private void UpdateUnitText()
        {
            string unit = m_units.Distance.GetUnitText(DistanceType.Topocentric);

            // Appends to the label's current text, so it runs once, from the constructor.
            m_label1.Text = String.Format("{0} ({1}):",m_label1.Text,unit);
        }

        private void m_MaxtLengthOfEdgeTextBox_TextChanged(object sender, EventArgs e)
        {
            double data = 0d;

            // Text that doesn't parse leaves MaxEdgeLength unchanged.
            if(Double.TryParse(m_MaxtLengthOfEdgeTextBox.Text,out data))
            {
                m_options.MaxEdgeLength = m_units.Distance.Convert(DistanceType.Topocentric, data, DistanceType.Metric);
            }
        }

        private void m_UseLongEdge_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            m_MaxtLengthOfEdgeTextBox.Enabled = m_UseLongEdge_CheckBox.Checked;

            if (m_UseLongEdge_CheckBox.Checked)
            {
                double data = 0d;

                // Checking the box again takes the value already in the text box; if that text
                // doesn't parse, MaxEdgeLength stays -1.
                if (Double.TryParse(m_MaxtLengthOfEdgeTextBox.Text, out data))
                {
                    m_options.MaxEdgeLength = m_units.Distance.Convert(DistanceType.Topocentric, data, DistanceType.Metric);
                }
            }
            else
            {
                m_options.MaxEdgeLength = -1;
            }
        }
    }
}
