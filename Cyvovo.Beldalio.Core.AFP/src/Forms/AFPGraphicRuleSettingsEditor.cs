/*
 * A dialog for the graphic rule view's run settings. It offers radio buttons for the data source,
 * a skip-historic check box, and a feature type list that is enabled only for a dynamic query. The
 * list starts from the feature types in the settings' current query. Commit writes the source type
 * and the skip flag. For a dynamic query it also builds a new selection from the checked types.
 */
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Edits the run settings of the graphic rule view: where the input data comes from (for a
  /// dynamic query, the feature types it selects) and whether historic data is skipped. The
  /// settings change only on OK.
  /// </summary>
  internal class AFPGraphicRuleSettingsEditor : Form
  {
    private readonly AFPGraphicRuleSettings m_Settings;
    private readonly QuadriModel m_Model;
    private readonly RadioButton[] m_Types;
    private readonly CheckBox m_SkipHistoric;
    private readonly CheckedListBox m_QueryTypes;

    public AFPGraphicRuleSettingsEditor(AFPGraphicRuleSettings settings, QuadriModel model)
    {
      m_Settings = settings;
      m_Model = model;
      TableLayoutPanel table = AFPFormLayout.Setup(this, Properties.Resources.AFP_SelectionType, Commit, 420, 420);
      // The rule view shows this editor modeless, where a button's DialogResult does not close it.
      ((Button)CancelButton).Click += (s, e) => Close();
      // The order matters: index 3 must stay the dynamic-query button, because the handlers and
      // Commit test m_Types[3].
      m_Types = new[]
      {
        new RadioButton { Text = Properties.Resources.SelectDataChunk_AllDataInModel, Tag = AFPGraphicRuleSettings.SelectionType.AllDataInTheModel },
        new RadioButton { Text = Properties.Resources.SelectDataChunk_FromChanged, Tag = AFPGraphicRuleSettings.SelectionType.OnlyChangedData },
        new RadioButton { Text = Properties.Resources.SelectDataChunk_FromSE, Tag = AFPGraphicRuleSettings.SelectionType.FromSegmentEditor },
        new RadioButton { Text = Properties.Resources.SelectDataChunk_FromDynamicQuery, Tag = AFPGraphicRuleSettings.SelectionType.FromDynamicQuery },
      };
      foreach (RadioButton b in m_Types)
      {
        b.AutoSize = true;
        // Checked is set before the handler is attached, so the handler cannot run while
        // m_QueryTypes is still null.
        b.Checked = (AFPGraphicRuleSettings.SelectionType)b.Tag == settings.SelType;
        b.CheckedChanged += (s, e) => m_QueryTypes.Enabled = m_Types[3].Checked;
        table.Controls.Add(b);
        table.SetColumnSpan(b, 2);
      }
      m_SkipHistoric = new CheckBox { Text = Properties.Resources.AFP_SkipHistoricData, AutoSize = true, Checked = settings.SkipHistoricData };
      table.Controls.Add(m_SkipHistoric);
      table.SetColumnSpan(m_SkipHistoric, 2);

      var ids = Enumerable.Empty<int>();
      QuadriFeatureQuery query = settings.Selection?.FeatureQuery;
      if (query != null)
        ids = Enumerable.Range(0, query.SelectedFeatureTypes.Count).Select(i => query.SelectedFeatureTypes.GetItem(i).FeatureTypeId).ToList();
      m_QueryTypes = AFPFormLayout.AddFill(this, AFPFormLayout.FeatureTypeList(model, ids));
      // This sets the list's starting state, since no CheckedChanged fires for the initial values.
      m_QueryTypes.Enabled = m_Types[3].Checked;
    }

    private bool Commit()
    {
      // If no button is checked, SelType keeps its old value.
      RadioButton type = m_Types.FirstOrDefault(b => b.Checked);
      if (type != null)
        m_Settings.SelType = (AFPGraphicRuleSettings.SelectionType)type.Tag;
      m_Settings.SkipHistoricData = m_SkipHistoric.Checked;
      // Only a dynamic query with a model replaces Selection. The other types leave the old
      // selection in place.
      if (m_Settings.SelType == AFPGraphicRuleSettings.SelectionType.FromDynamicQuery && m_Model != null)
      {
        var ids = AFPFormLayout.CheckedIds(m_QueryTypes);
        // An empty check list is rejected. SelType and SkipHistoricData have already been set at
        // this point.
        if (ids.Count == 0)
          return AFPEditorPageUtils.InvalidInput();
        m_Settings.Selection = new QuadriSelection(m_Model.ModelId) { FeatureQuery = new QuadriFeatureQuery(m_Model.ModelId, ids) };
      }
      return true;
    }
  }
}
