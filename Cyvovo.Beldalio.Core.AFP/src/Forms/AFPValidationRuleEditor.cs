/*
 * Builds a dialog for an AFPValidationRule with a name, a description, an error message and a
 * level drop-down. Only when needFilter is true does it add a checked list of feature types,
 * derived from the rule's QueryString by AFPFormLayout.QueryFeatureTypeIds. Commit returns false
 * without touching the rule if the name fails AFPFormLayout.NameIsValid. Otherwise it copies the
 * fields back and, if the list exists, replaces QueryString with one built by
 * AFPFormLayout.QueryOf from the checked types.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a validation rule: name, description, error message and level and, when needFilter is
  /// set, the feature types its query selects. The rule changes only on OK; a read-only rule can
  /// be viewed but not saved.
  /// </summary>
  internal class AFPValidationRuleEditor : Form
  {
    protected readonly QuadriModel m_Model;
    protected readonly AFPValidationRule m_Rule;
    private readonly TextBox m_Name;
    private readonly TextBox m_Description;
    private readonly TextBox m_ErrorMessage;
    private readonly ComboBox m_Level;
    private readonly CheckedListBox m_FeatureTypes;

    public AFPValidationRuleEditor(QuadriModel model, AFPValidationRule rule, bool needFilter)
    {
      m_Model = model;
      m_Rule = rule;
      // The last argument is 480 when the feature list will be added and 300 otherwise.
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.GAFP_AFPValidationRule, Commit, 460, needFilter ? 480 : 300);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleName, new TextBox { Text = rule.Name });
      m_Description = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleDescription, AFPFormLayout.MultilineBox(rule.Description));
      m_ErrorMessage = AFPFormLayout.AddRow(table, Properties.Resources.AFPA_ErrorMessage, AFPFormLayout.MultilineBox(rule.ErrorMessage));
      m_Level = AFPFormLayout.AddRow(table, Properties.Resources.AFPA_ErrorLevel, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
      // The items are the AFPValidationRuleLevel values themselves, in declaration order, so
      // SelectedItem can be matched against rule.Level directly.
      m_Level.Items.AddRange(Enum.GetValues(typeof(AFPValidationRuleLevel)).Cast<object>().ToArray());
      m_Level.SelectedItem = rule.Level;
      if (needFilter)
      {
        table.Controls.Add(new Label { Text = Properties.Resources.AFPUI_FeatureType, AutoSize = true });
        m_FeatureTypes = AFPFormLayout.AddFill(this, AFPFormLayout.FeatureTypeList(model, AFPFormLayout.QueryFeatureTypeIds(rule.QueryString)));
      }
      ((Button)AcceptButton).Enabled = !rule.IsReadOnly;
    }

    private bool Commit()
    {
      if (!AFPFormLayout.NameIsValid(m_Name))
        return false;
      m_Rule.Name = m_Name.Text.Trim();
      m_Rule.Description = m_Description.Text;
      m_Rule.ErrorMessage = m_ErrorMessage.Text;
      // If nothing is selected, the rule keeps its previous level.
      if (m_Level.SelectedItem is AFPValidationRuleLevel level)
        m_Rule.Level = level;
      // This is null when needFilter was false, so QueryString is left as it was.
      if (m_FeatureTypes != null)
        m_Rule.QueryString = AFPFormLayout.QueryOf(m_Model, m_FeatureTypes);
      return true;
    }
  }
}
