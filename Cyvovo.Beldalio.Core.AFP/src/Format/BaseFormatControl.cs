/*
 * Base WinForms control for editing a format string: by default it has no format, gives an empty
 * sample and rejects every Parse, and subclasses raise FormatChanged through FireFormatChanged.
 */
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP.Format
{
	public class BaseFormatControl : UserControl
	{
		public event System.EventHandler FormatChanged;

		public virtual string Format
		{
			get { return null; }
		}
		public virtual string Sample()
		{
			return string.Empty;
		}

		public virtual bool Parse(string format)
		{
			return false;
		}
		
		protected void FireFormatChanged()
		{
			if(FormatChanged != null)
				FormatChanged(this, System.EventArgs.Empty);
		}
	}
}
