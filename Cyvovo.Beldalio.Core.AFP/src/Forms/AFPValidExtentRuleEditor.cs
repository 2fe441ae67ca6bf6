/*
 * Builds a dialog for an AFPValidExtentRule with rows for the name, a multiline description and a
 * CSV path with a browse button, then a checked list of the model's feature types filling the
 * rest. The controls start from the rule's values. Commit writes them back only after
 * AFPFormLayout.NameIsValid accepts the name, and the accept button is disabled for a read-only
 * rule.
 */
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits a valid-extent rule: name, description, the CSV file it writes and the feature types it
  /// checks. The rule changes only on OK.
  /// </summary>
  internal class AFPValidExtentRuleEditor : Form
  {
    private readonly AFPValidExtentRule m_Rule;
    private readonly TextBox m_Name;
    private readonly TextBox m_Description;
    private readonly TextBox m_CsvFile;
    private readonly CheckedListBox m_FeatureTypes;

    public AFPValidExtentRuleEditor(AFPValidExtentRule rule, QuadriModel model)
    {
      m_Rule = rule;
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.AFPValidExtentRule_Name, Commit, 460, 480);
      m_Name = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleName, new TextBox { Text = rule.Name });
      m_Description = AFPFormLayout.AddRow(table, Properties.Resources.AFPUI_RuleDescription, AFPFormLayout.MultilineBox(rule.Description));

      FlowLayoutPanel fileRow = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
      m_CsvFile = new TextBox { Width = 300, Text = rule.CsvFile ?? "" };
      Button browse = new Button { Text = "...", Width = 30 };
      browse.Click += (s, e) =>
      {
        // Starts from the typed path. OverwritePrompt is off, so choosing an existing file asks
        // nothing.
        using (SaveFileDialog dlg = new SaveFileDialog { Filter = "CSV (*.csv)|*.csv|*.*|*.*", FileName = m_CsvFile.Text, OverwritePrompt = false })
        {
          // Cancel leaves the text box unchanged.
          if (dlg.ShowDialog(this) == DialogResult.OK)
            m_CsvFile.Text = dlg.FileName;
        }
      };
      fileRow.Controls.Add(m_CsvFile);
      fileRow.Controls.Add(browse);
      AFPFormLayout.AddRow(table, "CSV", fileRow);

      table.Controls.Add(new Label { Text = Properties.Resources.AFPUI_TargetFeatureTypes, AutoSize = true });
      m_FeatureTypes = AFPFormLayout.AddFill(this, AFPFormLayout.FeatureTypeList(model, rule.FTypeIds));
      ((Button)AcceptButton).Enabled = !rule.IsReadOnly;
    }

    private bool Commit()
    {
      if (!AFPFormLayout.NameIsValid(m_Name))
        return false;
      // The name and the path are trimmed, while the description is kept exactly as typed.
      m_Rule.Name = m_Name.Text.Trim();
      m_Rule.Description = m_Description.Text;
      m_Rule.CsvFile = m_CsvFile.Text.Trim();
      var ids = AFPFormLayout.CheckedIds(m_FeatureTypes);
      // When no type is checked, null is stored rather than an empty list.
      m_Rule.FTypeIds = ids.Count == 0 ? null : ids;
      return true;
    }
  }
}
