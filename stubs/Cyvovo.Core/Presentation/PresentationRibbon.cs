// Stand-in for the host's ribbon widgets as the presentation tools' option controls (004) use
// them (Cyvovo.Core.UI): layout members of ribbon items (margins, spacing, justification, sizes -
// kept, and applied to the item's control where WinForms has the same notion), the combo box's
// text events and input filter, a combo box of distances in metres, the parameterless button and
// the check box with a tooltip, and the action's super tooltip.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Cyvovo.Core.UI
{
    public enum UiItemJustification
    {
        Start,
        Near = Start,
        Center,
        End,
    }

    public enum UiLabelAlignment
    {
        Left,
        Top,
    }

    public abstract partial class UiRibbonChunkItem
    {
        public Padding Margin { get; set; }

        public Padding Padding { get; set; }

        public int ItemSpacing { get; set; }

        public UiItemJustification ItemJustification { get; set; }

        public UiLayoutDirection LayoutDirection { get; set; }

        public UiLabelAlignment LabelAlignment { get; set; }

        /// <summary>The size the item shows at in the ribbon.</summary>
        public virtual Size DisplaySize { get; set; }

        /// <summary>The visible part of a gallery.</summary>
        public Size ViewportSize { get; set; }

        public string Caption { get; set; }

        /// <summary>The items of a chunk, container or combo box (as an item of any of these kinds is reached).</summary>
        public System.Collections.ObjectModel.Collection<UiRibbonItem> RibbonChunkItems
        {
            get
            {
                if (this is UiRibbonChunk)
                    return ((UiRibbonChunk)this).RibbonChunkItems;
                if (this is UiRibbonContainer)
                    return ((UiRibbonContainer)this).RibbonChunkItems;
                if (this is UiRibbonComboBox)
                    return ((UiRibbonComboBox)this).RibbonChunkItems;
                return null;
            }
        }

        public bool Visible
        {
            get { return (this as UiRibbonItem)?.Control.Visible ?? true; }
            set
            {
                var item = this as UiRibbonItem;
                if (item != null)
                    item.Control.Visible = value;
            }
        }
    }

    public partial class UiRibbonButton
    {
        public UiRibbonButton()
            : this(string.Empty)
        {
        }
    }

    public partial class UiRibbonCheckbox
    {
        public UiRibbonCheckbox(string text, string tooltip)
            : this(text)
        {
            Tooltip = tooltip;
        }
    }

    public partial class UiRibbonComboBox
    {
        private InputFilterType m_InputFilter;
        private bool m_KeyFilterHooked;

        public enum InputFilterType
        {
            None,
            Integer,
            UnsignedInteger,
            Double,
        }

        /// <summary>The text changed (typed or chosen).</summary>
        public event EventHandler TextChanged
        {
            add { Box.TextChanged += value; }
            remove { Box.TextChanged -= value; }
        }

        /// <summary>The text box was left (the typed text is complete).</summary>
        public event EventHandler TextBoxLeave
        {
            add { Box.Leave += value; }
            remove { Box.Leave -= value; }
        }

        public event EventHandler Clicked
        {
            add { Box.Click += value; }
            remove { Box.Click -= value; }
        }

        /// <summary>The value changed: a new text or item.</summary>
        public event EventHandler<Cyvovo.Core.Actions.ActionChangedEventArgs> Changed
        {
            add { m_Changed += value; HookChanged(); }
            remove { m_Changed -= value; }
        }

        private EventHandler<Cyvovo.Core.Actions.ActionChangedEventArgs> m_Changed;
        private bool m_ChangedHooked;

        private void HookChanged()
        {
            if (m_ChangedHooked)
                return;
            m_ChangedHooked = true;
            Box.TextChanged += (s, e) => m_Changed?.Invoke(this, new Cyvovo.Core.Actions.ActionChangedEventArgs());
        }

        /// <summary>The keys that may be typed (a box with a filter takes typed text).</summary>
        public InputFilterType InputFilter
        {
            get { return m_InputFilter; }
            set
            {
                m_InputFilter = value;
                if (value != InputFilterType.None)
                    Box.DropDownStyle = ComboBoxStyle.DropDown;
                if (m_KeyFilterHooked)
                    return;
                m_KeyFilterHooked = true;
                Box.KeyPress += (s, e) =>
                {
                    if (char.IsControl(e.KeyChar) || m_InputFilter == InputFilterType.None)
                        return;
                    bool ok = char.IsDigit(e.KeyChar)
                        || (e.KeyChar == '-' && (m_InputFilter == InputFilterType.Integer || m_InputFilter == InputFilterType.Double))
                        || (m_InputFilter == InputFilterType.Double && CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(e.KeyChar) >= 0);
                    e.Handled = !ok;
                };
            }
        }

        /// <summary>The text shown (typed or of the chosen item).</summary>
        public string TextValue
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }

        public override Size DisplaySize
        {
            get { return Box.Size; }
            set { Box.Width = System.Math.Max(1, value.Width); }
        }
    }

    /// <summary>
    /// A combo box of distances: the text is the value in metres; the items are presets.
    /// </summary>
    public class UiRibbonUnitComboBox : UiRibbonComboBox
    {
        public UiRibbonUnitComboBox(string caption)
            : base(Guid.NewGuid().ToString())
        {
            Caption = caption;
            Editable = true;
        }

        public bool ShowText { get; set; }

        /// <summary>The value in metres; NaN when the text is not a number.</summary>
        public double QuadriUnitValue
        {
            get
            {
                double value;
                string text = (TextValue ?? "").Replace("m", "").Trim();
                return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : double.NaN;
            }
            set { TextValue = double.IsNaN(value) ? "" : value.ToString(CultureInfo.CurrentCulture); }
        }
    }
}

namespace Cyvovo.Core.Actions
{
    /// <summary>An action's or ribbon item's tooltip: a title and a description (moved here from
    /// Cyvovo.Core.UI: the parts name it Cyvovo.Core.Actions.SuperToolTip).</summary>
    public class SuperToolTip
    {
        public SuperToolTip(string title, string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; private set; }

        public string Description { get; private set; }
    }
}
