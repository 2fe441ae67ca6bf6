/*
 * A dialog for a rule that ends the version of features. It shows the rule's name, description and
 * target feature type, plus a list of feature types checked from the rule's query. Commit
 * validates the name and then writes every field back. The query string is always rebuilt from the
 * list.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a rule that ends the version of features: name, description, target feature type and
  /// the feature types its query selects (none checked: the rule's input set). The rule changes
  /// only on OK.
  /// </summary>
  internal class AFPSetFeatureHistoricalRuleEditor : Form
  {
    private readonly QuadriModel m_Model;
    private readonly AFPSetFeatureHistoricalRule m_Rule;
    private readonly TextBox m_Name;
    private readonly TextBox m_Description;
    private readonly ComboBox m_FeatureType;
    private readonly CheckedListBox m_QueryTypes;

    public AFPSetFeatureHistoricalRuleEditor(QuadriModel model, AFPSetFeatureHistoricalRule rule)
    {
      m_Model = model;
      m_Rule = rule;
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.GAFP_SetFeatureHistoricalRule, Commit, 460, 480);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleName, new TextBox { Text = rule.Name });
      m_Description = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleDescription, AFPFormLayout.MultilineBox(rule.Description));
      m_FeatureType = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_FeatureType, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
      var items = AFPEditorPageUtils.FeatureTypeItems(model);
      m_FeatureType.Items.AddRange(items.ToArray());
      // With no matching id, nothing is selected.
      m_FeatureType.SelectedItem = items.FirstOrDefault(x => x.Object == rule.TargetFeatureTypeId);

      table.Controls.Add(new Label { Text = Properties.Resources.AFPUI_DynamicQuery, AutoSize = true });
      // The list starts with the feature types found in the rule's query string.
      m_QueryTypes = AFPFormLayout.AddFill(this, AFPFormLayout.FeatureTypeList(model, AFPFormLayout.QueryFeatureTypeIds(rule.QueryString)));
      ((Button)AcceptButton).Enabled = !rule.IsReadOnly;
    }

    private bool Commit()
    {
      // An invalid name returns false and leaves the rule untouched.
      if (!AFPFormLayout.NameIsValid(m_Name))
        return false;
      m_Rule.Name = m_Name.Text.Trim();
      m_Rule.Description = m_Description.Text;
      // With no selected type, the rule keeps its target.
      if (m_FeatureType.SelectedItem is UIProxyItem<int> type)
        m_Rule.TargetFeatureTypeId = type.Object;
      // The query is always rewritten, even when nothing in the list was changed.
      m_Rule.QueryString = AFPFormLayout.QueryOf(m_Model, m_QueryTypes);
      return true;
    }
  }
}
