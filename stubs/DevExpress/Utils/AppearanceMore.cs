// Stand-in for DevExpress.Utils: the rest of the appearance object (second colour, border colour,
// font and the flags saying which of them apply), the three-state boolean of the option objects,
// when a grid opens its cell editors, display formats and the rich tool tip of gallery items.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.Utils
{
    public partial class AppearanceObject
    {
        private Color m_BackColor2 = Color.Empty;
        private Color m_BorderColor = Color.Empty;
        private Font m_Font;

        public AppearanceObject()
        {
            Options.Changed += (s, e) => Changed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The second colour of a gradient; plain WinForms controls paint with BackColor only.</summary>
        public Color BackColor2
        {
            get { return m_BackColor2; }
            set { m_BackColor2 = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Color BorderColor
        {
            get { return m_BorderColor; }
            set { m_BorderColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public Font Font
        {
            get { return m_Font; }
            set { m_Font = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    /// <summary>Which settings of an appearance a control takes over.</summary>
    public class AppearanceOptions
    {
        private bool m_UseBackColor;
        private bool m_UseFont;

        internal event EventHandler Changed;

        public bool UseBackColor
        {
            get { return m_UseBackColor; }
            set { m_UseBackColor = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        public bool UseFont
        {
            get { return m_UseFont; }
            set { m_UseFont = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }

    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }

    public enum EditorShowMode
    {
        Default,
        MouseDown,
        MouseUp,
        Click,
        MouseDownFocused
    }

    public enum FormatType
    {
        None,
        Numeric,
        DateTime,
        Custom
    }

    /// <summary>How an editor turns a value into text: FormatString applied to IFormattable values.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = string.Empty;

        public FormatType FormatType { get; set; }

        internal string Format(object value)
        {
            if (value is IFormattable formattable && FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString))
            {
                return formattable.ToString(FormatString, null);
            }
            return Convert.ToString(value);
        }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    /// <summary>A tool tip made of a title and text items; shown as their lines joined.</summary>
    public class SuperToolTip
    {
        public ToolTipItemCollection Items { get; } = new ToolTipItemCollection();

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Items.Texts);
        }
    }

    public class ToolTipItemCollection
    {
        private readonly List<string> m_Texts = new List<string>();

        internal IEnumerable<string> Texts
        {
            get { return m_Texts; }
        }

        public void AddTitle(string title)
        {
            m_Texts.Add(title);
        }

        public void Add(ToolTipItem item)
        {
            m_Texts.Add(item.Text);
        }
    }
}
