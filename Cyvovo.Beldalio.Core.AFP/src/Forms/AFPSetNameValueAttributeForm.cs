/*
 * A small dialog that asks for a name and a value type. Commit accepts it only with a non-blank
 * name.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Asks for the name and value type of one entry of a name/value list attribute. Set
  /// NameValuePair and ValueType before showing; read them back after OK.
  /// </summary>
  internal class AFPSetNameValueAttributeForm : Form
  {
    private readonly TextBox m_Name;
    private readonly ComboBox m_Type;

    public AFPSetNameValueAttributeForm()
    {
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.AFPUI_AttributeValues, Commit, 360, 110);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFP_Name, new TextBox());
      m_Type = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_ColumnAttrType, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
      m_Type.Items.AddRange(AFPFormLayout.NameValueTypes().ToArray());
      // The first type is selected at the start, so ValueType has a value even if the caller never
      // sets it.
      m_Type.SelectedIndex = 0;
    }

    public string NameValuePair
    {
      get { return m_Name.Text.Trim(); }
      // Null is shown as an empty box. The getter returns the name trimmed.
      set { m_Name.Text = value ?? ""; }
    }

    public QuadriAttributeValueType ValueType
    {
      // With no selection, the value type falls back to String.
      get { return (m_Type.SelectedItem as UIProxyItem<QuadriAttributeValueType>)?.Object ?? QuadriAttributeValueType.String; }
      set
      {
        // A value that is not in the list leaves the current selection as it is.
        object item = m_Type.Items.Cast<UIProxyItem<QuadriAttributeValueType>>().FirstOrDefault(x => x.Object.Equals(value));
        if (item != null)
          m_Type.SelectedItem = item;
      }
    }

    private bool Commit()
    {
      if (string.IsNullOrWhiteSpace(m_Name.Text))
        return AFPEditorPageUtils.InvalidInput();
      return true;
    }
  }
}
