// Stand-in for the DevExpress editors (DevExpress.XtraEditors) over plain WinForms controls: a
// combo box edit over ComboBox, a button, a label that can draw a line under its text, a group box.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public enum ImageLocation
    {
        MiddleCenter
    }

    public enum LabelAutoSizeMode
    {
        Default,
        None
    }

    public enum LineLocation
    {
        Default,
        Bottom
    }

    /// <summary>A drop-down list; its items and settings are reached through Properties.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemComboBox Properties { get; }
    }

    public partial class SimpleButton : Button
    {
    }

    public class GroupControl : GroupBox
    {
    }

    /// <summary>A label that sizes itself unless AutoSizeMode is None and draws a line when LineVisible.</summary>
    public partial class LabelControl : Label
    {
        private LabelAutoSizeMode m_AutoSizeMode = LabelAutoSizeMode.Default;
        private LineLocation m_LineLocation = LineLocation.Default;
        private DashStyle m_LineStyle = DashStyle.Solid;
        private bool m_LineVisible;

        public LabelControl()
        {
            AutoSize = true;
        }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return m_AutoSizeMode; }
            set
            {
                m_AutoSizeMode = value;
                AutoSize = value != LabelAutoSizeMode.None;
            }
        }

        public LineLocation LineLocation
        {
            get { return m_LineLocation; }
            set { m_LineLocation = value; Invalidate(); }
        }

        public DashStyle LineStyle
        {
            get { return m_LineStyle; }
            set { m_LineStyle = value; Invalidate(); }
        }

        public bool LineVisible
        {
            get { return m_LineVisible; }
            set { m_LineVisible = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!m_LineVisible)
            {
                return;
            }

            // Bottom: along the lower edge; Default: through the middle.
            int y = m_LineLocation == LineLocation.Bottom ? ClientSize.Height - 1 : ClientSize.Height / 2;
            using (Pen pen = new Pen(SystemColors.ControlDark) { DashStyle = m_LineStyle })
            {
                e.Graphics.DrawLine(pen, 0, y, ClientSize.Width, y);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a ComboBoxEdit: its items, its buttons and whether text can be typed.</summary>
    public class RepositoryItemComboBox : ISupportInitialize
    {
        private readonly ComboBoxEdit m_Owner;
        private TextEditStyles m_TextEditStyle = TextEditStyles.Standard;

        internal RepositoryItemComboBox(ComboBoxEdit owner)
        {
            m_Owner = owner;
        }

        public ComboBox.ObjectCollection Items
        {
            get { return m_Owner.Items; }
        }

        /// <summary>
        /// Buttons added here are only stored and no control draws them, unlike DevExpress, where
        /// each button is shown in the editor.
        /// </summary>
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get { return m_TextEditStyle; }
            set
            {
                m_TextEditStyle = value;
                m_Owner.DropDownStyle = value == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            }
        }

        public void BeginInit()
        {
            m_Owner.BeginUpdate();
        }

        public void EndInit()
        {
            m_Owner.EndUpdate();
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }

    public enum ButtonPredefines
    {
        Combo
    }

    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor
    }

    public class EditorButtonImageOptions
    {
    }

    /// <summary>A button of an editor; the combo button is the drop-down arrow ComboBox draws itself.</summary>
    public partial class EditorButton
    {
        /// <summary>
        /// Only the kind, caption, visibility and image are kept; width, enabled, side, shortcut,
        /// appearance, tool tip, tag and image options are dropped. DevExpress's EditorButton keeps
        /// each of them as a property.
        /// </summary>
        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft,
            ImageLocation imageLocation, Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance,
            string toolTip, object tag, EditorButtonImageOptions imageOptions, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind;
            Caption = caption;
            Visible = visible;
            Image = image;
        }

        public ButtonPredefines Kind { get; }

        public string Caption { get; }

        public bool Visible { get; }

        public Image Image { get; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
            {
                Add(button);
            }
        }
    }
}
