// Stand-in for the host's ribbon widgets (Cyvovo.Core): the item bases (an item with a tag, a
// tool-strip item with an image, a chunk item that can stretch), strip layouts, pop-ups and their
// headings, galleries of buttons and labels, a combo box of ribbon items, a searchable grouped
// combo box, and a button's style and drop-down items (shown under the button when clicked).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core.Actions;

namespace Cyvovo.Core.UI
{
    public enum UiItemsLayout
    {
        Default,
        OneRow,
        Small,
        Vertical,
        MinimalHorizontalAndVertical,
        TwoRows
    }

    public enum UiLayoutDirection
    {
        Horizontal,
        Vertical
    }

    public abstract class UiItem
    {
        /// <summary>
        /// Any object the caller keeps with the item.
        /// </summary>
        public object Tag { get; set; }

        public abstract string Text { get; set; }
    }

    public abstract class UiToolstripItem : UiItem
    {
        /// <summary>
        /// The vector form of the image, kept as given.
        /// </summary>
        public object SvgImage { get; set; }

        /// <summary>
        /// Shown as checked (pressed); items that cannot show it keep the value only.
        /// </summary>
        public virtual bool Checked { get; set; }

        /// <summary>Holds back redrawing while the item is changed.</summary>
        public virtual void BeginUpdate()
        {
        }

        public virtual void EndUpdate()
        {
        }
    }

    public abstract partial class UiRibbonChunkItem : UiToolstripItem
    {
        /// <summary>
        /// Takes the whole width of its strip.
        /// </summary>
        public bool Stretch { get; set; }
    }

    /// <summary>
    /// A container whose items flow in its direction.
    /// </summary>
    public class UiRibbonContainer : UiRibbonItem
    {
        public UiRibbonContainer(string text)
            : base(new FlowLayoutPanel { AutoSize = true, WrapContents = false }, text)
        {
            RibbonChunkItems = new RibbonChunkItemCollection(Control);
        }

        public RibbonChunkItemCollection RibbonChunkItems { get; private set; }

        public UiLayoutDirection LayoutDirection
        {
            get { return ((FlowLayoutPanel)Control).FlowDirection == FlowDirection.TopDown ? UiLayoutDirection.Vertical : UiLayoutDirection.Horizontal; }
            set { ((FlowLayoutPanel)Control).FlowDirection = value == UiLayoutDirection.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight; }
        }
    }

    public class UiStripLayout : UiRibbonContainer
    {
        public UiStripLayout()
            : base(string.Empty)
        {
        }
    }

    /// <summary>
    /// The pop-up of a drop-down button: its items one below the other.
    /// </summary>
    public class UiRibbonPopup : UiRibbonContainer
    {
        public UiRibbonPopup(string name)
            : base(string.Empty)
        {
            Control.Name = name;
            LayoutDirection = UiLayoutDirection.Vertical;
        }
    }

    /// <summary>
    /// A titled section of a pop-up.
    /// </summary>
    public class UiRibbonPopupHeading : UiRibbonContainer
    {
        private readonly Label m_Title;

        public UiRibbonPopupHeading(string text, string name)
            : base(string.Empty)
        {
            Control.Name = name;
            LayoutDirection = UiLayoutDirection.Vertical;
            m_Title = new Label { Text = text, AutoSize = true, Font = new Font(Control.Font, FontStyle.Bold) };
            Control.Controls.Add(m_Title);
        }

        public override string Text
        {
            get { return m_Title.Text; }
            set { m_Title.Text = value; }
        }
    }

    public class UiRibbonGallery : UiRibbonContainer
    {
        public UiRibbonGallery()
            : this(string.Empty)
        {
        }

        public UiRibbonGallery(string name)
            : base(string.Empty)
        {
            Control.Name = name;
        }

        public override void BeginUpdate()
        {
            Control.SuspendLayout();
        }

        public override void EndUpdate()
        {
            Control.ResumeLayout();
        }
    }

    /// <summary>
    /// A button of a gallery or combo box.
    /// </summary>
    public class UiRibbonGalleryButton : UiRibbonButton
    {
        public UiRibbonGalleryButton(string text, string name)
            : base(text, name)
        {
        }
    }

    /// <summary>
    /// A clickable label; ShowText false leaves it blank.
    /// </summary>
    public class UiRibbonLabel : UiRibbonItem
    {
        private string m_Text;
        private bool m_ShowText = true;

        public UiRibbonLabel(string text)
            : base(new Label { AutoSize = true }, text)
        {
            m_Text = text;
            Control.Click += (s, e) => Clicked?.Invoke(this, e);
        }

        public event EventHandler Clicked;

        public override string Text
        {
            get { return m_Text; }
            set
            {
                m_Text = value;
                Control.Text = m_ShowText ? value : string.Empty;
            }
        }

        public bool ShowText
        {
            get { return m_ShowText; }
            set
            {
                m_ShowText = value;
                Control.Text = value ? m_Text : string.Empty;
            }
        }
    }

    /// <summary>
    /// A combo box of ribbon items; the chosen item is SelectedItem.
    /// </summary>
    public partial class UiRibbonComboBox : UiRibbonItem
    {
        private readonly List<UiRibbonItem> m_Items = new List<UiRibbonItem>();

        public UiRibbonComboBox(string name)
            : base(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 }, string.Empty)
        {
            Control.Name = name;
            RibbonChunkItems = new ItemCollection(this);
            Box.SelectedIndexChanged += (s, e) => SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SelectedItemChanged;

        public System.Collections.ObjectModel.Collection<UiRibbonItem> RibbonChunkItems { get; private set; }

        public UiRibbonChunkItem SelectedItem
        {
            get { return Box.SelectedIndex < 0 ? null : m_Items[Box.SelectedIndex]; }
            set { Box.SelectedIndex = value == null ? -1 : m_Items.IndexOf(value as UiRibbonItem); }
        }

        /// <summary>The text can be typed in, not only chosen from the list.</summary>
        public bool Editable
        {
            get { return Box.DropDownStyle == ComboBoxStyle.DropDown; }
            set { Box.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
        }

        /// <summary>The size of the list that drops down.</summary>
        public Size DropDownSize
        {
            get { return new Size(Box.DropDownWidth, Box.DropDownHeight); }
            set
            {
                Box.DropDownWidth = System.Math.Max(1, value.Width);
                Box.DropDownHeight = System.Math.Max(1, value.Height);
            }
        }

        private ComboBox Box
        {
            get { return (ComboBox)Control; }
        }

        private class ItemCollection : System.Collections.ObjectModel.Collection<UiRibbonItem>
        {
            private readonly UiRibbonComboBox m_Owner;

            public ItemCollection(UiRibbonComboBox owner)
            {
                m_Owner = owner;
            }

            protected override void InsertItem(int index, UiRibbonItem item)
            {
                base.InsertItem(index, item);
                m_Owner.m_Items.Insert(index, item);
                m_Owner.Box.Items.Insert(index, item.Text);
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                m_Owner.m_Items.RemoveAt(index);
                m_Owner.Box.Items.RemoveAt(index);
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                m_Owner.m_Items.Clear();
                m_Owner.Box.Items.Clear();
            }
        }
    }

    /// <summary>
    /// A combo box whose items are shown by group (ordered by the group's order) and can be
    /// filtered by typing.
    /// </summary>
    public class UiRibbonSearchableCombo : UiRibbonItem
    {
        public interface IComboItem
        {
            Image Icon { get; }

            string Text { get; }

            string ToolTip { get; }

            ComboItemGroup Group { get; }

            object Tag { get; }

            bool MatchFilter(string filterText);
        }

        public class ComboItemGroup
        {
            public ComboItemGroup(string name, int order)
            {
                Name = name;
                Order = order;
            }

            public string Name { get; private set; }

            public int Order { get; private set; }

            /// <summary>The group's name as shown over its items.</summary>
            public string GroupText
            {
                get { return Name; }
            }
        }

        private IComboItem m_SelectedItem;
        private bool m_Filling;

        public UiRibbonSearchableCombo(string name)
            : base(new ComboBox { DropDownStyle = ComboBoxStyle.DropDown, Width = 160 }, string.Empty)
        {
            Control.Name = name;
            var items = new System.Collections.ObjectModel.ObservableCollection<IComboItem>();
            items.CollectionChanged += (s, e) => Fill();
            DropDownItems = items;
            Box.SelectedIndexChanged += (s, e) =>
            {
                if (!m_Filling && Box.SelectedItem is Entry entry)
                    SelectedItem = entry.Item;
            };
            Box.TextUpdate += (s, e) => Fill();
        }

        public event EventHandler SelectedItemChanged;

        public IList<IComboItem> DropDownItems { get; private set; }

        public Size DisplaySize
        {
            get { return Control.Size; }
            set { Control.Size = value; }
        }

        public bool UseGrouping { get; set; }

        public IComboItem SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                if (ReferenceEquals(m_SelectedItem, value))
                    return;
                m_SelectedItem = value;
                m_Filling = true;
                Box.Text = value == null ? string.Empty : value.Text;
                m_Filling = false;
                SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private ComboBox Box
        {
            get { return (ComboBox)Control; }
        }

        private void Fill()
        {
            if (m_Filling)
                return;
            m_Filling = true;
            string filter = Box.Text;
            bool useFilter = m_SelectedItem == null || filter != m_SelectedItem.Text;
            IEnumerable<IComboItem> items = DropDownItems.Where(i => !useFilter || string.IsNullOrEmpty(filter) || i.MatchFilter(filter));
            if (UseGrouping)
                items = items.OrderBy(i => i.Group == null ? int.MaxValue : i.Group.Order);
            Box.Items.Clear();
            foreach (IComboItem item in items)
                Box.Items.Add(new Entry(item, UseGrouping && item.Group != null ? item.Group.Name + ": " : string.Empty));
            Box.Text = filter;
            Box.SelectionStart = filter.Length;
            m_Filling = false;
        }

        private class Entry
        {
            private readonly string m_Prefix;

            public Entry(IComboItem item, string prefix)
            {
                Item = item;
                m_Prefix = prefix;
            }

            public IComboItem Item { get; private set; }

            public override string ToString()
            {
                return m_Prefix + Item.Text;
            }
        }
    }

    public partial class UiRibbonChunk
    {
        public UiItemsLayout ItemsLayout { get; set; }

        public UiLayoutDirection LayoutDirection
        {
            get { return ((FlowLayoutPanel)Control.Controls[0]).FlowDirection == FlowDirection.TopDown ? UiLayoutDirection.Vertical : UiLayoutDirection.Horizontal; }
            set { ((FlowLayoutPanel)Control.Controls[0]).FlowDirection = value == UiLayoutDirection.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight; }
        }
    }

    public partial class UiRibbonButton
    {
        /// <summary>
        /// Normal: a click raises Clicked (and runs Action); DropDown (also spelled Dropdown):
        /// a click shows RibbonChunkItems under the button; Full: a large button.
        /// </summary>
        public enum ButtonStyle
        {
            Normal,
            Full,
            DropDown,
            Dropdown = DropDown
        }

        private RibbonChunkItemCollection m_DropDownItems;
        private ToolStripDropDown m_DropDown;
        private Actions.Action m_Action;

        public UiRibbonButton(string text, string name)
            : this(text)
        {
            Control.Name = name;
        }

        public ButtonStyle Style { get; set; }

        /// <summary>
        /// The items of the drop-down (Style DropDown).
        /// </summary>
        public RibbonChunkItemCollection RibbonChunkItems
        {
            get
            {
                if (m_DropDownItems == null)
                {
                    var panel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
                    m_DropDown = new ToolStripDropDown();
                    m_DropDown.Items.Add(new ToolStripControlHost(panel) { AutoSize = true });
                    m_DropDownItems = new RibbonChunkItemCollection(panel);
                    Control.Click += (s, e) =>
                    {
                        if (Style == ButtonStyle.DropDown)
                            m_DropDown.Show(Control, new Point(0, Control.Height));
                    };
                }
                return m_DropDownItems;
            }
        }

        /// <summary>
        /// The action a click runs (on the tool it belongs to).
        /// </summary>
        public Actions.Action Action
        {
            get { return m_Action; }
            set
            {
                if (m_Action == null && value != null)
                    Control.Click += (s, e) =>
                    {
                        if (m_Action != null && m_Action.Enabled)
                            m_Action.Execute(null);
                    };
                m_Action = value;
            }
        }
    }
}
