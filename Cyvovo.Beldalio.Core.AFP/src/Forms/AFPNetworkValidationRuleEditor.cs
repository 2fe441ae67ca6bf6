using System;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a network validation rule's name, description, error message and level. With
  /// saveOnOk the values go into the rule on OK; otherwise the caller commits them later through
  /// SaveData (after choosing the rule's location).
  /// </summary>
  internal class AFPNetworkValidationRuleEditor : Form
  {
    private readonly AFPNetworkValidation m_Rule;
    private readonly bool m_SaveOnOk;
    private readonly TextBox m_Name;
    private readonly TextBox m_Description;
    private readonly TextBox m_ErrorMessage;
    private readonly ComboBox m_Level;

    public AFPNetworkValidationRuleEditor(AFPNetworkValidation rule, bool saveOnOk)
    {
      m_Rule = rule;
      m_SaveOnOk = saveOnOk;
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.GAFP_AFPNetworkValidationRule, Commit, 460, 300);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleName, new TextBox { Text = rule.Name });
      m_Description = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleDescription, AFPFormLayout.MultilineBox(rule.Description));
      m_ErrorMessage = AFPFormLayout.AddRow(table, Properties.Resources.AFPA_ErrorMessage, AFPFormLayout.MultilineBox(rule.ErrorMessage));
      m_Level = AFPFormLayout.AddRow(table, Properties.Resources.AFPA_ErrorLevel, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
      m_Level.Items.AddRange(Enum.GetValues(typeof(AFPValidationRuleLevel)).Cast<object>().ToArray());
      m_Level.SelectedItem = rule.Level;
      ((Button)AcceptButton).Enabled = !rule.IsReadOnly;
    }

    private bool Commit()
    {
      if (!AFPFormLayout.NameIsValid(m_Name))
        return false;
      if (m_SaveOnOk)
        SaveData();
      return true;
    }

    /// <summary>
    /// Writes the entered values into the rule.
    /// </summary>
    public void SaveData()
    {
      m_Rule.Name = m_Name.Text.Trim();
      m_Rule.Description = m_Description.Text;
      m_Rule.ErrorMessage = m_ErrorMessage.Text;
      if (m_Level.SelectedItem is AFPValidationRuleLevel level)
        m_Rule.Level = level;
    }
  }
}
