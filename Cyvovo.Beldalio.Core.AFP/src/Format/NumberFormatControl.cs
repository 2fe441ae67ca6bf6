/*
 * Edits a fixed-digit numeric format as two spin counts, one for integral digits and one for
 * decimal digits, and converts between them and a pattern of zeros with an optional point. Parse
 * reads a pattern into the spins and reports whether it fits. Format rebuilds the pattern, and
 * Sample renders a fixed number with it. Spin edits raise FormatChanged through the base class.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP.Format
{
    public partial class NumberFormatControl : BaseFormatControl
    {
        private bool m_isInteger;

        public NumberFormatControl(bool isInteger)
        {
            m_isInteger = isInteger;
            InitializeComponent();

            m_numberOfDecimal.Enabled = !isInteger;
        }

        public override bool Parse(string format)
        {
            if (m_isInteger)
            {
                // Only null, empty or all-zero patterns are accepted. Null gives 4 integral digits
                // while an empty string gives 0, and the disabled decimal spin is set to 2.
                if (String.IsNullOrEmpty(format)
                    || !(from c in format where (c != '0') select c).Any())
                {
                    m_numberOfIntegral.Value = format == null ? 4 : format.Length;
                    m_numberOfDecimal.Value = 2;
                    return true;
                }
                return false;
            }
            else
            {
                if (String.IsNullOrEmpty(format)
                    || !(from c in format where (c != '0' && c != '.') select c).Any())
                {
                    int intVal = 4, decVal = 2;
                    if (!String.IsNullOrEmpty(format))
                    {
                        // Digits before the point are integral and those after it are decimal. For
                        // "000.00" the point is at index 3, giving 3 and 6 - 1 - 3 = 2. A pattern
                        // with no point, such as "00", gives 2 and 0.
                        int indexPos = format.IndexOf('.');
                        if (indexPos >= 0)
                        {
                            intVal = indexPos;
                            decVal = format.Length - 1 - indexPos;
                        }
                        else
                        {
                            intVal = format.Length;
                            decVal = 0;
                        }
                    }
                    m_numberOfIntegral.Value = intVal;
                    m_numberOfDecimal.Value = decVal;
                    return true;
                }
            }
            return false;
        }

        public override string Format
        {
            get {
                StringBuilder sb = new StringBuilder();
                sb.Append('0', (int)m_numberOfIntegral.Value);
                if (!m_isInteger) {
                    sb.Append('.');
                    sb.Append('0', (int)m_numberOfDecimal.Value);
                }
                return sb.ToString();
            }
        }
        
        public override string Sample()
        {
            if (m_isInteger)
            {
                // With the pattern "00000" this yields "00123". For decimals, "000.00" turns
                // 123.456 into 123.46 in the current culture's notation.
                return 123.ToString(this.Format);
            }
            return 123.456.ToString(this.Format);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            FireFormatChanged();
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            Control tb = sender as Control;
            if (tb != null)
            {
                this.Focus();
                tb.Focus();
            }
            FireFormatChanged();
        }
    }
}
