using System;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Editor page choosing the feature type a rule works on, optionally with the rule's name and
  /// description. Picking another type raises OnSelectedFeatureType at once, so other pages can
  /// follow; the rule itself changes only in UpdateData.
  /// </summary>
  public class AFPFeatureTypePage : UserControl
  {
    /// <summary>
    /// Raised with the feature type id whenever another feature type is picked.
    /// </summary>
    public event Action<int> OnSelectedFeatureType;

    protected readonly QuadriModel m_Model;
    protected readonly AFPRuleBase m_Rule;
    private readonly bool m_ShowName;
    private readonly bool m_ShowDescription;
    private readonly TextBox m_NameTextBox = new TextBox();
    private readonly TextBox m_DescriptionTextBox = new TextBox();
    private readonly ListBox m_FeatureTypeList = new ListBox();

    public AFPFeatureTypePage(QuadriModel model, AFPRuleBase rule, int featureTypeId, bool showName, bool showDescription)
    {
      m_Model = model;
      m_Rule = rule;
      m_ShowName = showName;
      m_ShowDescription = showDescription;

      TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1 };
      if (showName)
      {
        table.Controls.Add(new Label { Text = Resources.AFPUI_RuleName, AutoSize = true });
        m_NameTextBox.Width = 400;
        m_NameTextBox.Text = rule.Name;
        table.Controls.Add(m_NameTextBox);
      }
      if (showDescription)
      {
        table.Controls.Add(new Label { Text = Resources.AFPUI_RuleDescription, AutoSize = true });
        m_DescriptionTextBox.Multiline = true;
        m_DescriptionTextBox.Size = new System.Drawing.Size(400, 60);
        m_DescriptionTextBox.Text = rule.Description;
        table.Controls.Add(m_DescriptionTextBox);
      }
      table.Controls.Add(new Label { Text = Resources.AFPUI_FeatureType, AutoSize = true });
      m_FeatureTypeList.Dock = DockStyle.Fill;
      m_FeatureTypeList.IntegralHeight = false;
      m_FeatureTypeList.DisplayMember = "Name";
      table.Controls.Add(m_FeatureTypeList);
      table.RowCount = table.Controls.Count;
      for (int i = 0; i < table.RowCount; i++)
        table.RowStyles.Add(i == table.RowCount - 1 ? new RowStyle(SizeType.Percent, 100F) : new RowStyle());
      AFPEditorPageUtils.BuildPage(this, Resources.AFPUI_FeatureType, table, null, null);

      var items = AFPEditorPageUtils.FeatureTypeItems(model);
      m_FeatureTypeList.Items.AddRange(items.ToArray());
      m_FeatureTypeList.SelectedItem = items.FirstOrDefault(x => x.Object == featureTypeId);
      m_FeatureTypeList.SelectedIndexChanged += (s, e) =>
      {
        if (SelectedFeatureTypeId >= 0)
          OnSelectedFeatureType?.Invoke(SelectedFeatureTypeId);
      };
    }

    /// <summary>
    /// The picked feature type id, or -1 when none is picked.
    /// </summary>
    public int SelectedFeatureTypeId
    {
      get { return (m_FeatureTypeList.SelectedItem as UIProxyItem<int>)?.Object ?? -1; }
    }

    /// <summary>
    /// A feature type must be picked, and a shown name must not be blank.
    /// </summary>
    public bool IsValid()
    {
      if (SelectedFeatureTypeId < 0 || (m_ShowName && string.IsNullOrWhiteSpace(m_NameTextBox.Text)))
        return AFPEditorPageUtils.InvalidInput();
      return true;
    }

    public void UpdateData()
    {
      if (m_ShowName)
        m_Rule.Name = m_NameTextBox.Text.Trim();
      if (m_ShowDescription)
        m_Rule.Description = m_DescriptionTextBox.Text;
      StoreFeatureTypeId(SelectedFeatureTypeId);
    }

    /// <summary>
    /// Writes the picked feature type into the rule.
    /// </summary>
    protected virtual void StoreFeatureTypeId(int featureTypeId)
    {
      if (m_Rule is AFPMergeFromFileRule mergeRule)
        mergeRule.FeatureTypeId = featureTypeId;
    }
  }

  /// <summary>
  /// The feature type page of the create-feature rule editor.
  /// </summary>
  public class AFPCreateFeatureRuleFeatureTypePage : AFPFeatureTypePage
  {
    public AFPCreateFeatureRuleFeatureTypePage(QuadriModel model, AFPCreateFeatureRule rule, int featureTypeId, bool showName, bool showDescription)
      : base(model, rule, featureTypeId, showName, showDescription)
    {
    }

    protected override void StoreFeatureTypeId(int featureTypeId)
    {
      ((AFPCreateFeatureRule)m_Rule).FeatureTypeId = featureTypeId;
    }
  }
}
