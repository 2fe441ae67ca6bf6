// Stand-in for the DevExpress editors (DevExpress.XtraEditors) part 001 uses, over plain WinForms
// controls: look-up edits over a drop-down list ComboBox, a spin edit over NumericUpDown, a text
// edit over TextBox, a list box, the skinned form, a button whose appearance sets its colour and
// font, and a label that can take simple HTML tags in its text.
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A drop-down list of the rows of Properties.DataSource. EditValue is the ValueMember value of
    /// the chosen row; a value set before the rows arrive is chosen once they do.
    /// </summary>
    public class LookUpEdit : ComboBox
    {
        private readonly RepositoryItemLookUpEdit m_Properties;
        private object m_EditValue;
        private bool m_Filling;

        public LookUpEdit()
            : this(new RepositoryItemLookUpEdit())
        {
        }

        internal LookUpEdit(RepositoryItemLookUpEdit properties)
        {
            m_Properties = properties;
            DropDownStyle = ComboBoxStyle.DropDownList;
            properties.Changed += (s, e) => FillItems();
        }

        public event EventHandler EditValueChanged;

        public event ClosedEventHandler Closed;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemLookUpEdit Properties
        {
            get { return m_Properties; }
        }

        public object EditValue
        {
            get { return m_EditValue; }
            set
            {
                if (RepositoryItemLookUpEdit.SameValue(m_EditValue, value))
                {
                    return;
                }
                m_EditValue = value;
                SelectEditValue();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsPopupOpen
        {
            get { return DroppedDown; }
        }

        /// <summary>The data source row of EditValue, or null when no row has it.</summary>
        public object GetSelectedDataRow()
        {
            return (SelectedItem as LookUpItem)?.Row;
        }

        private void FillItems()
        {
            m_Filling = true;
            BeginUpdate();
            try
            {
                Items.Clear();
                Items.AddRange(m_Properties.GetItems(false).ToArray<object>());
                SelectEditValue();
            }
            finally
            {
                EndUpdate();
                m_Filling = false;
            }
        }

        private void SelectEditValue()
        {
            bool filling = m_Filling;
            m_Filling = true;
            SelectedIndex = Items.Cast<LookUpItem>().ToList().FindIndex(item => RepositoryItemLookUpEdit.SameValue(item.Value, m_EditValue));
            m_Filling = filling;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!m_Filling && SelectedItem is LookUpItem item && !RepositoryItemLookUpEdit.SameValue(item.Value, m_EditValue))
            {
                m_EditValue = item.Value;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnDropDownClosed(EventArgs e)
        {
            base.OnDropDownClosed(e);
            Closed?.Invoke(this, new ClosedEventArgs(PopupCloseMode.Normal));
        }
    }

    /// <summary>A look-up edit whose list is sorted as its popup grid view sorts.</summary>
    public class GridLookUpEdit : LookUpEdit
    {
        public GridLookUpEdit()
            : base(new RepositoryItemGridLookUpEdit())
        {
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public new RepositoryItemGridLookUpEdit Properties
        {
            get { return (RepositoryItemGridLookUpEdit)base.Properties; }
        }

        public void ShowPopup()
        {
            DroppedDown = true;
        }
    }

    /// <summary>A number editor; Properties.MaxValue 0 leaves it without an upper limit.</summary>
    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Properties.Changed += (s, e) => ApplyProperties();
            ApplyProperties();
        }

        public event EventHandler EditValueChanged;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        private void ApplyProperties()
        {
            Minimum = decimal.MinValue;
            Maximum = Properties.MaxValue == 0 ? decimal.MaxValue : Properties.MaxValue;
            // NumericUpDown shows whole numbers unless given decimal places, which is what mask "d" asks.
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class TextEdit : TextBox
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }
    }

    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        /// <summary>The caption as formatted text; the plain form shows it as its title.</summary>
        public string HtmlText
        {
            get { return Text; }
            set { Text = value; }
        }

        public FormIconOptions IconOptions { get; private set; }
    }

    /// <summary>The icon settings of an XtraForm.</summary>
    public class FormIconOptions
    {
        private readonly Form m_Form;

        public FormIconOptions(Form form)
        {
            m_Form = form;
        }

        public bool ShowIcon
        {
            get { return m_Form.ShowIcon; }
            set { m_Form.ShowIcon = value; }
        }
    }

    public partial class SimpleButton
    {
        public SimpleButton()
        {
            Appearance.Changed += (s, e) => ApplyAppearance();
        }

        /// <summary>Colour and font the button takes when the matching Options flags are set.</summary>
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        private void ApplyAppearance()
        {
            if (Appearance.Options.UseBackColor && !Appearance.BackColor.IsEmpty)
            {
                BackColor = Appearance.BackColor;
                UseVisualStyleBackColor = false;
            }
            // A WinForms button border cannot be transparent; a transparent one is drawn as none.
            if (!Appearance.BorderColor.IsEmpty)
            {
                FlatAppearance.BorderSize = Appearance.BorderColor.A == 0 ? 0 : FlatAppearance.BorderSize;
                if (Appearance.BorderColor.A != 0)
                    FlatAppearance.BorderColor = Appearance.BorderColor;
            }
            if (Appearance.Options.UseFont && Appearance.Font != null)
            {
                Font = Appearance.Font;
            }
        }
    }

    public partial class LabelControl
    {
        private string m_RawText = string.Empty;
        private bool m_AllowHtmlString;

        /// <summary>Whether Text may hold HTML tags; a plain label shows the text without them.</summary>
        public bool AllowHtmlString
        {
            get { return m_AllowHtmlString; }
            set { m_AllowHtmlString = value; Text = m_RawText; }
        }

        /// <summary>The text as shown (tags taken out when AllowHtmlString).</summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                m_RawText = value ?? string.Empty;
                base.Text = m_AllowHtmlString ? Regex.Replace(m_RawText, "<[^>]*>", string.Empty) : m_RawText;
            }
        }
    }
}
