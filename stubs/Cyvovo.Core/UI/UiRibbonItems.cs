// Stand-in for the host's ribbon items (Cyvovo.Core): a button (which can show a checked state)
// and a check box, each over a WinForms control with a tooltip.
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyvovo.Core.Actions;

namespace Cyvovo.Core.UI
{
    /// <summary>
    /// Where a button's text goes relative to its image; several names mean the same place.
    /// </summary>
    public enum UiTextContentRelation
    {
        TextBelow,
        TextAfter,
        TextBelowImage = TextBelow,
        BelowImage = TextBelow,
        ContentUnderText = TextBelow,
        Default = TextBelow,
        Nothing,
        TextOnly,
        TextAboveImage
    }


    public abstract class UiRibbonItem : UiRibbonChunkItem
    {
        private static readonly ToolTip m_ToolTips = new ToolTip();
        private string m_Tooltip;
        private SuperToolTip m_SuperToolTip;

        protected UiRibbonItem(Control control, string text)
        {
            Control = control;
            Control.Text = text;
        }

        /// <summary>
        /// The control that shows the item in the ribbon.
        /// </summary>
        public Control Control { get; private set; }

        public override string Text
        {
            get { return Control.Text; }
            set { Control.Text = value; }
        }

        public bool Enabled
        {
            get { return Control.Enabled; }
            set { Control.Enabled = value; }
        }

        public string Tooltip
        {
            get { return m_Tooltip; }
            set
            {
                m_Tooltip = value;
                ShowToolTip();
            }
        }

        /// <summary>
        /// Shown instead of Tooltip: the title with the description below it.
        /// </summary>
        public SuperToolTip SuperToolTip
        {
            get { return m_SuperToolTip; }
            set
            {
                m_SuperToolTip = value;
                ShowToolTip();
            }
        }

        private void ShowToolTip()
        {
            string text = m_SuperToolTip == null ? m_Tooltip : m_SuperToolTip.Title + Environment.NewLine + m_SuperToolTip.Description;
            m_ToolTips.SetToolTip(Control, text);
        }
    }

    /// <summary>
    /// A titled group of ribbon items.
    /// </summary>
    public partial class UiRibbonChunk : UiRibbonItem
    {
        public UiRibbonChunk(string text)
            : base(new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink }, text)
        {
            // placed in the box's frame and sized by its items, so the box grows with a nested chunk
            var panel = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Location = Control.DisplayRectangle.Location, WrapContents = false };
            Control.Controls.Add(panel);
            RibbonChunkItems = new RibbonChunkItemCollection(panel);
        }

        public RibbonChunkItemCollection RibbonChunkItems { get; private set; }
    }

    public class RibbonChunkItemCollection : System.Collections.ObjectModel.Collection<UiRibbonItem>
    {
        private readonly Control m_Panel;

        internal RibbonChunkItemCollection(Control panel)
        {
            m_Panel = panel;
        }

        protected override void InsertItem(int index, UiRibbonItem item)
        {
            base.InsertItem(index, item);
            m_Panel.Controls.Add(item.Control);
            m_Panel.Controls.SetChildIndex(item.Control, index);
        }

        protected override void RemoveItem(int index)
        {
            m_Panel.Controls.Remove(this[index].Control);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            m_Panel.Controls.Clear();
            base.ClearItems();
        }
    }

    public partial class UiRibbonButton : UiRibbonItem
    {
        private UiTextContentRelation m_TextContentRelation;

        public UiRibbonButton(string text)
            : base(new CheckBox { Appearance = Appearance.Button, AutoCheck = false, AutoSize = true, TextImageRelation = TextImageRelation.ImageAboveText }, text)
        {
            Control.Click += (s, e) => Clicked?.Invoke(this, e);
        }

        public event EventHandler Clicked;

        public Image Image
        {
            get { return Box.Image; }
            set { Box.Image = value; }
        }

        public UiTextContentRelation TextContentRelation
        {
            get { return m_TextContentRelation; }
            set
            {
                m_TextContentRelation = value;
                Box.TextImageRelation = value == UiTextContentRelation.TextAfter ? TextImageRelation.ImageBeforeText : TextImageRelation.ImageAboveText;
                if (value == UiTextContentRelation.Nothing)
                    Box.TextImageRelation = TextImageRelation.Overlay;
            }
        }

        /// <summary>
        /// Shown as a pressed button; set by code only, a click does not change it.
        /// </summary>
        public override bool Checked
        {
            get { return Box.Checked; }
            set { Box.Checked = value; }
        }

        private CheckBox Box
        {
            get { return (CheckBox)Control; }
        }
    }

    public partial class UiRibbonCheckbox : UiRibbonItem
    {
        public UiRibbonCheckbox(string text)
            : base(new CheckBox { AutoSize = true }, text)
        {
            ((CheckBox)Control).CheckedChanged += (s, e) => Changed?.Invoke(this, new ActionChangedEventArgs());
        }

        /// <summary>
        /// Raised whenever Checked changes, by the user or by code.
        /// </summary>
        public event EventHandler<ActionChangedEventArgs> Changed;

        public override bool Checked
        {
            get { return ((CheckBox)Control).Checked; }
            set { ((CheckBox)Control).Checked = value; }
        }
    }
}
