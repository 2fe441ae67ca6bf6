using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Asks for the road number to give roads that have none, its increment, and the main section
  /// (hovedparsell) number with its increment.
  /// </summary>
  internal class VegNumberDialog : Form
  {
    private readonly NumericUpDown m_VegNumber = new NumericUpDown { Minimum = 0, Maximum = 99999, Value = 1 };
    private readonly NumericUpDown m_VegNumberInc = new NumericUpDown { Minimum = -9999, Maximum = 9999, Value = 1 };
    private readonly NumericUpDown m_Hovedparsell = new NumericUpDown { Minimum = 0, Maximum = 999, Value = 1 };
    private readonly NumericUpDown m_HovedparsellInc = new NumericUpDown { Minimum = -999, Maximum = 999, Value = 0 };

    public VegNumberDialog()
    {
      TableLayoutPanel table = AFPFormLayout.Setup(this, "Road number", () => true, 320, 170);
      AFPFormLayout.AddRow(table, "Vegnummer", m_VegNumber);
      AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_Increment, m_VegNumberInc);
      AFPFormLayout.AddRow(table, "Hovedparsell", m_Hovedparsell);
      AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_Increment, m_HovedparsellInc);
    }

    /// <summary>
    /// Hands out the entered numbers; false when the dialog was not closed with OK.
    /// </summary>
    public bool GetValues(ref int vegNumber, ref int vegNumberInc, ref int hovedparsell, ref int hovedparsellInc)
    {
      if (DialogResult != DialogResult.OK)
        return false;
      vegNumber = (int)m_VegNumber.Value;
      vegNumberInc = (int)m_VegNumberInc.Value;
      hovedparsell = (int)m_Hovedparsell.Value;
      hovedparsellInc = (int)m_HovedparsellInc.Value;
      return true;
    }
  }
}
