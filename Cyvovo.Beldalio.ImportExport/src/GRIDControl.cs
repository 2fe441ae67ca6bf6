using System;
using System.Windows.Forms;

using Cyvovo.Core.UnitTransformationWrapper;

namespace Cyvovo.Beldalio.ImportExport
{
    public partial class GRIDControl : UserControl
    {
        private Units m_units;
        GRIDSettingsOptions m_options;

        public GRIDControl(GRIDSettingsOptions options)
        {
            m_units = new Units();

            // The designer sets Checked values before it attaches the handlers, so no handler runs
            // here while m_options is still null.
            InitializeComponent();

            m_options = options;
            // Runs only after m_options is set, since it reads the grid size.
            UpdatetoUI();
        }

        /// <summary>Set the variables to options.</summary>
        public void UpdateToOptions()
        {
            // No need for function atm, checkboxes update directly
        }

        /// <summary>First initalization.</summary>
        public void InitializeSettings()
        {
            // No need for function atm, checkboxes update directly
        }

        /// <summary>Returns the options. Should be removed from when all tabs are in use.</summary>
        public GRIDSettingsOptions Options
        {
            get { return m_options; }
        }

        /// <summary>Set the UI to what is described in the options file.</summary>
        private void UpdatetoUI()
        {
            m_Calcluate_Elevation_CheckBox.Checked = m_options.IsInterpolated;
            // A grid size of zero or less means the optimal size, and the designer default with
            // optimal checked is kept.
            if (m_options.GridSize > 0)
            {
                // Checking this button unchecks the optimal one, whose handler ignores the
                // unchecked state, so GridSize is not reset to zero.
                m_selectedSize_RadioButton.Checked = true;
                m_GridSizeTextBox.Enabled = m_selectedSize_RadioButton.Checked;
                // Setting Text fires TextChanged, which converts the shown value back to meters
                // and stores it again.
                m_GridSizeTextBox.Text = m_units.Distance.Convert(DistanceType.Meter, m_options.GridSize, DistanceType.ApplicationUnit).ToString();
            }
        }

        /// <summary>Fired up when the top radio button is changed.</summary>
        private void m_OptimalSize_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_OptimalSize_radioButton.Checked == true)
            {
                m_selectedSize_RadioButton.Checked = false;
                m_GridSizeTextBox.Enabled = false;
                // Zero marks the optimal size in the options.
                m_options.GridSize = 0;
            }
        }

        /// <summary>Fired up when the lower radio button is changed.</summary>
        private void m_selectedSize_RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (m_selectedSize_RadioButton.Checked == true)
            {
                m_OptimalSize_radioButton.Checked = false;
                // GridSize takes the value shown in the text box.
                m_GridSizeTextBox.Enabled = true;
                m_GridSizeTextBox_TextChanged(sender, e);
            }
        }

        /// <summary>Only takes what happens in the lower right box when it is inside the lower radio button that is checked from before.</summary>
        private void m_GridSizeTextBox_TextChanged(object sender, EventArgs e)
        {
            // The text in the box is formatted accoring to the UI - needs to be formatted before it goes into to the .xml
            double outputDouble = 0;
            // Text that does not parse leaves GridSize unchanged.
            if (double.TryParse(m_GridSizeTextBox.Text, out outputDouble))
            {
                // Needs to be submitted in meter
                m_options.GridSize = m_units.Distance.Convert(DistanceType.ApplicationUnit, outputDouble, DistanceType.Meter);
            }
        }

        /// <summary>Fired up when the calculate elevation checkbox is changed.</summary>
        private void m_Calcluate_Elevation_CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // The box shows IsInterpolated from the start, and IsInterpolated follows each toggle.
            m_options.IsInterpolated = m_Calcluate_Elevation_CheckBox.Checked;
        }
    }
}
