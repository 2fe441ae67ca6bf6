using System.Globalization;

namespace Cyvovo.Beldalio.Core.AFP
{
	internal partial class FeatureUtils
	{
		/// <summary>
		/// Writes a running number to the attribute: with a prefix as the text prefix + number,
		/// otherwise as the number (the attribute converts it to its own value type).
		/// </summary>
		public static void SetValue(QuadriBaseAttribute attr, double number, string prefix)
		{
			if (string.IsNullOrEmpty(prefix))
			{
				attr.SetValue(number);
			}
			else
			{
				attr.SetValue(prefix + number.ToString(CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Like SetIntAttributeFromString for a decimal number (invariant culture); text that is no
		/// number is ignored.
		/// </summary>
		public static void SetDoubleAttributeFromString(QuadriFeatureItem feature, int attId, string szValue)
		{
			if (string.IsNullOrEmpty(szValue))
			{
				return;
			}

			if (!double.TryParse(szValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
			{
				return;
			}

			try
			{
				feature.Attributes.EnsureAttribute(attId).SetValue(value);
			}
			catch (QuadriModelException)
			{
			}
		}
	}
}
