/*
 * Lets the user type a raw .NET numeric format string, which Format returns unchanged and Sample
 * applies to a fixed number chosen by the attribute's value type.
 */
using System;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP.Format
{
	public partial class CustomFormatControl : BaseFormatControl
	{
		/// <summary>
		/// Only Sample reads it, to pick Int or Decimal.
		/// </summary>
		QuadriAttributeType m_at;

		public CustomFormatControl(QuadriAttributeType at)
		{
			m_at = at;
			InitializeComponent();
		}
		public override bool Parse(string format)
		{
			// Assigning Text raises TextChanged when the text differs, so a Parse also fires
			// FormatChanged.
			m_txtFormat.Text = format;
			return true;
		}

		public override string Format
		{
			get	{	return m_txtFormat.Text;	}
		}

		public override string Sample()
		{
			// With the format "0000", Int gives "0123". A specifier the type rejects, such as D
			// for Decimal, throws FormatException.
			switch (m_at.ValueType)
			{
				case QuadriAttributeValueType.Int:
					return 123.ToString(Format);
				case QuadriAttributeValueType.Decimal:
					return 123.456.ToString(Format);
                default:
                    return string.Empty;
			}
		}
		private void OnValueChanged(object sender, EventArgs e)
		{
			FireFormatChanged();
		}
	}
}
