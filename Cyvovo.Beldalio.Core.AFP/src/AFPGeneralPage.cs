/*
 * A page that shows a rule's name and description, filled from the rule when it is built. The
 * caller checks IsValid before UpdateData; only UpdateData writes the text boxes back into the
 * rule.
 */
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Editor page for a rule's name and description.
  /// </summary>
  public class AFPGeneralPage : UserControl
  {
    private readonly AFPRuleBase m_Rule;
    private readonly TextBox m_NameTextBox = new TextBox();
    private readonly TextBox m_DescriptionTextBox = new TextBox();

    public AFPGeneralPage(AFPRuleBase rule)
    {
      m_Rule = rule;

      TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 1, AutoSize = true };
      table.Controls.Add(new Label { Text = Resources.AFPUI_RuleName, AutoSize = true });
      m_NameTextBox.Width = 400;
      table.Controls.Add(m_NameTextBox);
      table.Controls.Add(new Label { Text = Resources.AFPUI_RuleDescription, AutoSize = true });
      m_DescriptionTextBox.Multiline = true;
      m_DescriptionTextBox.ScrollBars = ScrollBars.Vertical;
      m_DescriptionTextBox.Size = new System.Drawing.Size(400, 120);
      table.Controls.Add(m_DescriptionTextBox);
      AFPEditorPageUtils.BuildPage(this, Resources.AFPUI_RuleName, table, null, null);

      m_NameTextBox.Text = rule.Name;
      m_DescriptionTextBox.Text = rule.Description;
    }

    /// <summary>
    /// The name must not be blank.
    /// </summary>
    public bool IsValid()
    {
      // A name of only spaces counts as empty and shows an error box.
      if (string.IsNullOrWhiteSpace(m_NameTextBox.Text))
      {
        MessageBox.Show(Resources.RulerNameEmpty, Resources.AFPUI_Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        return false;
      }
      return true;
    }

    public void UpdateData()
    {
      // The name is stored trimmed, while the description is stored exactly as typed.
      m_Rule.Name = m_NameTextBox.Text.Trim();
      m_Rule.Description = m_DescriptionTextBox.Text;
    }
  }
}
