// Stand-in for the host's numeric text box (Cyvovo.Core): a text box that takes only what can
// make a number (digits, the separators of this machine's culture, a sign, an exponent).
using System.Globalization;
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public class NumericTextBox : TextBox
    {
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string key = e.KeyChar.ToString();
            bool allowed = char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || key == format.NumberDecimalSeparator
                || key == format.NegativeSign || key == format.PositiveSign || e.KeyChar == 'e' || e.KeyChar == 'E';
            e.Handled = !allowed;
            base.OnKeyPress(e);
        }
    }
}
