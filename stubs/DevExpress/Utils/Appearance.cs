// Stand-in for DevExpress.Utils: the appearance object whose back colour a control paints with,
// and the key-shortcut and tool-tip settings an editor button is created with.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        private Color m_BackColor = Color.Empty;

        /// <summary>Raised when a colour changes, so the owning control repaints with it.</summary>
        public event EventHandler Changed;

        public Color BackColor
        {
            get { return m_BackColor; }
            set
            {
                m_BackColor = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
        public static readonly SerializableAppearanceObject EmptyAppearance = new SerializableAppearanceObject();
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }

    public enum ToolTipAnchor
    {
        Default
    }
}
