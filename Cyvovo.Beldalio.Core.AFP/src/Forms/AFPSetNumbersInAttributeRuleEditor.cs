/*
 * A dialog for a numbering rule. It has combos for the numbering option and method, text boxes for
 * start and step, two check boxes, and a grid of feature type / attribute type / ignore rows
 * filled from rule.Attributes. Commit parses both numbers and reads every grid row into a new
 * list. It changes the rule only after all of these checks pass, so a rejected OK leaves the rule
 * as it was.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a numbering rule: name, description, numbering option and method, start value, step,
  /// even/odd numbering, whether its prefix is used, and the feature type / attribute type pairs
  /// that get the numbers. The rule changes only on OK; a read-only rule can be viewed but not saved.
  /// </summary>
  internal class AFPSetNumbersInAttributeRuleEditor : Form
  {
    private readonly AFPSetNumbersInAttributeRule m_Rule;
    private readonly TextBox m_Name;
    private readonly TextBox m_Description;
    private readonly ComboBox m_Option;
    private readonly ComboBox m_Method;
    private readonly TextBox m_Start;
    private readonly TextBox m_Step;
    private readonly CheckBox m_EvenOdd;
    private readonly CheckBox m_EnablePrefix;
    private readonly DataGridView m_Grid;
    private readonly DataGridViewComboBoxColumn m_FeatureTypeCol;
    private readonly DataGridViewComboBoxColumn m_AttributeTypeCol;
    private readonly DataGridViewCheckBoxColumn m_IgnoreCol;

    public AFPSetNumbersInAttributeRuleEditor(QuadriModel model, AFPSetNumbersInAttributeRule rule)
    {
      m_Rule = rule;
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.GAFP_AFPSetNumbersInAttribute, Commit, 560, 560);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleName, new TextBox { Text = rule.Name });
      m_Description = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleDescription, AFPFormLayout.MultilineBox(rule.Description));
      m_Option = AFPFormLayout.AddRow(table, "Numbering option", EnumCombo(typeof(NumberingOption), rule.NumberOption));
      m_Method = AFPFormLayout.AddRow(table, "Numbering method", EnumCombo(typeof(NumberingMethod), rule.NumberMethod));
      // Start and step are shown in the current culture and parsed back in the same culture. A
      // decimal comma therefore round-trips in cultures that use one.
      m_Start = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_Value, new TextBox { Text = rule.StartValue.ToString(CultureInfo.CurrentCulture) });
      m_Step = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_Step, new TextBox { Text = rule.Step.ToString(CultureInfo.CurrentCulture) });
      m_EvenOdd = AFPFormLayout.AddRow(table, "", new CheckBox { Text = "Even/odd", Checked = rule.UseEvenOdd });
      m_EnablePrefix = AFPFormLayout.AddRow(table, "", new CheckBox { Text = "Prefix", Checked = rule.EnablePrefix });

      var featureTypes = AFPEditorPageUtils.FeatureTypeItems(model);
      m_FeatureTypeCol = AFPEditorPageUtils.ComboColumn(Properties.Resources.AFPUI_FeatureType, featureTypes);
      // The attribute column offers the attributes of every feature type, not only those of the
      // row's own type.
      m_AttributeTypeCol = AFPEditorPageUtils.ComboColumn(Properties.Resources.AFPUI_ColumnAttrType,
        AFPEditorPageUtils.AttributeTypeItems(model, featureTypes.Select(x => x.Object)));
      m_IgnoreCol = new DataGridViewCheckBoxColumn { HeaderText = "Ignore feature type" };
      m_Grid = AFPEditorPageUtils.CreateGrid(m_FeatureTypeCol, m_AttributeTypeCol, m_IgnoreCol);
      foreach (var a in rule.Attributes)
        m_Grid.Rows.Add(a.FeatureTypeId, a.AttributeTypeId, a.IgnoreFeatureType);

      UserControl page = new UserControl();
      // The page's add action appends an empty row. That row must be filled in before OK, or
      // Commit rejects it.
      AFPEditorPageUtils.BuildPage(page, Properties.Resources.SelectAttributes, m_Grid, m_Grid, (s, e) => m_Grid.Rows.Add());
      AFPFormLayout.AddFill(this, page);
      ((Button)AcceptButton).Enabled = !rule.IsReadOnly;
    }

    /// <summary>
    /// The items are the boxed enum values. SelectedItem matches by value, and Commit casts the
    /// selection back to the enum.
    /// </summary>
    private static ComboBox EnumCombo(Type enumType, object value)
    {
      ComboBox combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
      combo.Items.AddRange(Enum.GetValues(enumType).Cast<object>().ToArray());
      combo.SelectedItem = value;
      return combo;
    }

    private bool Commit()
    {
      if (!AFPFormLayout.NameIsValid(m_Name))
        return false;
      // NumberStyles.Float accepts a sign, a decimal point and an exponent, but not thousands
      // separators.
      if (!double.TryParse(m_Start.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double start))
      {
        Utils.InformError(Properties.Resources.InvalidNumber, m_Start);
        return false;
      }
      if (!double.TryParse(m_Step.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double step))
      {
        Utils.InformError(Properties.Resources.InvalidNumber, m_Step);
        return false;
      }
      // Ends any open cell edit so that its value is included in the read.
      m_Grid.EndEdit();
      var attributes = new List<AFPSetNumbersInAttributeRule.AttributeRule>();
      foreach (DataGridViewRow row in m_Grid.Rows)
      {
        int? ft = AFPEditorPageUtils.CellInt(row, m_FeatureTypeCol);
        int? at = AFPEditorPageUtils.CellInt(row, m_AttributeTypeCol);
        // One row without a feature type or an attribute type rejects the whole commit.
        if (ft == null || at == null)
          return AFPEditorPageUtils.InvalidInput();
        // An empty ignore cell counts as false.
        attributes.Add(new AFPSetNumbersInAttributeRule.AttributeRule(ft.Value, at.Value, row.Cells[m_IgnoreCol.Index].Value is bool b && b));
      }

      // The rule's fields are written only from this point on, after every check has passed.
      m_Rule.Name = m_Name.Text.Trim();
      m_Rule.Description = m_Description.Text;
      m_Rule.NumberOption = (NumberingOption)m_Option.SelectedItem;
      m_Rule.NumberMethod = (NumberingMethod)m_Method.SelectedItem;
      m_Rule.StartValue = start;
      m_Rule.Step = step;
      m_Rule.UseEvenOdd = m_EvenOdd.Checked;
      m_Rule.EnablePrefix = m_EnablePrefix.Checked;
      // The attribute list is replaced with the new one, not merged with the old.
      m_Rule.Attributes = attributes;
      return true;
    }
  }
}
