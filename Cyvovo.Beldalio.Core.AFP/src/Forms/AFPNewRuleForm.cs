using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Asks which kind of rule to create; CheckedType is the key of the checked choice.
  /// </summary>
  internal class AFPNewRuleForm : Form
  {
    private static readonly string[][] Choices =
    {
      new[] { "CreateFeatures", "Create features" },
      new[] { "CreateFeatures_FromDesignCurve", "Create features from design curve" },
      new[] { "CreateFeatures_FromDifferenceHeight", "Create features from height difference" },
      new[] { "MergeFromFile", "Merge from file" },
      new[] { "Validation", "Validation" },
      new[] { "Validation_Network", "Network validation" },
      new[] { "UpdateFeatures", "Update features" },
      new[] { "UpdateFeatures_UpdateNumberingAttribute", "Update numbering attribute" },
      new[] { "UpdateFeatures_MakeCoClassCodeRadioButton", "Make CoClass code" },
      new[] { "UpdateFeatures_SetAttibuteValueInAttributeTypeGroup", "Set attribute value in attribute type group" },
    };

    private readonly RadioButton[] m_Buttons;

    public AFPNewRuleForm()
    {
      TableLayoutPanel table = AFPFormLayout.Setup(this, "New rule", () => CheckedType != null, 380, 330);
      m_Buttons = Choices.Select(c => new RadioButton { Text = c[1], Tag = c[0], AutoSize = true }).ToArray();
      m_Buttons[0].Checked = true;
      foreach (RadioButton b in m_Buttons)
      {
        table.Controls.Add(b);
        table.SetColumnSpan(b, 2);
      }
    }

    /// <summary>
    /// The key of the checked rule kind, or null when none is checked.
    /// </summary>
    public string CheckedType
    {
      get { return m_Buttons.FirstOrDefault(b => b.Checked)?.Tag as string; }
    }
  }
}
