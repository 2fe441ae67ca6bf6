/*
 * A dialog built by AFPFormLayout.Setup, with Commit as the OK handler. Its input and target
 * combos list all feature types of the model. The result attribute combo is refilled from the
 * chosen target type each time that type changes. With showFilter, it adds a list of feature types
 * checked from the rule's current query. Commit validates the name and then copies the choices
 * into the rule.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a rule that creates features from design curves: name, description, the feature type
  /// of the design curves, the feature type created, the attribute type that gets the result and
  /// (with showFilter) the feature types its query selects. The rule changes only on OK.
  /// </summary>
  internal class AFPCreareFeatureFromDesignCurveRuleEditor : Form
  {
    private readonly QuadriModel m_Model;
    private readonly AFPCreareFeatureFromDesignCurveRule m_Rule;
    private readonly TextBox m_Name;
    private readonly TextBox m_Description;
    private readonly ComboBox m_InputType;
    private readonly ComboBox m_TargetType;
    private readonly ComboBox m_ResultAttribute;
    private readonly CheckedListBox m_QueryTypes;

    public AFPCreareFeatureFromDesignCurveRuleEditor(QuadriModel model, AFPCreareFeatureFromDesignCurveRule rule, bool showFilter)
    {
      m_Model = model;
      m_Rule = rule;
      // The form is taller when the query list is shown: 480 rather than 320.
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.GAFP_CreateFeatureFromDesignCurve, Commit, 460, showFilter ? 480 : 320);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleName, new TextBox { Text = rule.Name });
      m_Description = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleDescription, AFPFormLayout.MultilineBox(rule.Description));
      var items = AFPEditorPageUtils.FeatureTypeItems(model);
      m_InputType = AFPFormLayout.AddRow(table, Properties.Resources.LabelInputFeatureType, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
      m_InputType.Items.AddRange(items.ToArray());
      // When no item matches the rule's id, FirstOrDefault gives null and nothing is selected.
      m_InputType.SelectedItem = items.FirstOrDefault(x => x.Object == rule.InputFeatureTypeId);
      m_TargetType = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_FeatureType, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
      m_TargetType.Items.AddRange(items.ToArray());
      m_ResultAttribute = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_ColumnAttrType, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" });
      // The handler is attached before the target is selected, so selecting it refills the
      // attributes.
      m_TargetType.SelectedIndexChanged += (s, e) => FillAttributes();
      m_TargetType.SelectedItem = items.FirstOrDefault(x => x.Object == rule.FeatureTypeId);
      // Called again because the selection may not change at all, for example when no type
      // matches. In that case the event does not fire.
      FillAttributes();

      if (showFilter)
      {
        table.Controls.Add(new Label { Text = Properties.Resources.AFPUI_DynamicQuery, AutoSize = true });
        // The list starts with the feature types found in the rule's query string.
        m_QueryTypes = AFPFormLayout.AddFill(this, AFPFormLayout.FeatureTypeList(model, AFPFormLayout.QueryFeatureTypeIds(rule.QueryString)));
      }
      ((Button)AcceptButton).Enabled = !rule.IsReadOnly;
    }

    /// <summary>The attribute types of the chosen created feature type; keeps the rule's choice.</summary>
    private void FillAttributes()
    {
      // The current choice is read before the list is cleared, so it survives a type change when
      // the new type has the same attribute id. On the first fill nothing is selected yet, so the
      // rule's stored id is used.
      int current = m_ResultAttribute.SelectedItem is UIProxyItem<int> sel ? sel.Object : m_Rule.ResultAttributeTypeId;
      m_ResultAttribute.Items.Clear();
      // With no target type, the attribute list stays empty.
      if (!(m_TargetType.SelectedItem is UIProxyItem<int> type))
        return;
      var attributes = AFPEditorPageUtils.AttributeTypeItems(m_Model, new[] { type.Object });
      m_ResultAttribute.Items.AddRange(attributes.ToArray());
      m_ResultAttribute.SelectedItem = attributes.FirstOrDefault(x => x.Object == current);
    }

    private bool Commit()
    {
      // An invalid name returns false before anything in the rule is changed.
      if (!AFPFormLayout.NameIsValid(m_Name))
        return false;
      m_Rule.Name = m_Name.Text.Trim();
      m_Rule.Description = m_Description.Text;
      // A combo with no selection leaves the rule's id unchanged.
      if (m_InputType.SelectedItem is UIProxyItem<int> input)
        m_Rule.InputFeatureTypeId = input.Object;
      if (m_TargetType.SelectedItem is UIProxyItem<int> target)
        m_Rule.FeatureTypeId = target.Object;
      if (m_ResultAttribute.SelectedItem is UIProxyItem<int> attribute)
        m_Rule.ResultAttributeTypeId = attribute.Object;
      // The query is rewritten only when the filter list was shown.
      if (m_QueryTypes != null)
        m_Rule.QueryString = AFPFormLayout.QueryOf(m_Model, m_QueryTypes);
      return true;
    }
  }
}
