using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cyvovo.Beldalio.Core.AFP
{
  /// <summary>
  /// Shared layout of the small code-built dialogs: a labelled field table above an OK/Cancel
  /// row. OK runs the dialog's own commit and closes with OK only when that commit succeeds.
  /// </summary>
  internal static class AFPFormLayout
  {
    public static TableLayoutPanel Setup(Form form, string title, Func<bool> commit, int width = 460, int height = 360)
    {
      form.Text = title;
      form.FormBorderStyle = FormBorderStyle.Sizable;
      form.StartPosition = FormStartPosition.CenterParent;
      form.MinimizeBox = false;
      form.MaximizeBox = false;
      form.ShowInTaskbar = false;
      form.ClientSize = new System.Drawing.Size(width, height);

      TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, ColumnCount = 2, Padding = new Padding(8) };
      table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

      FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
      Button cancel = new Button { Text = Properties.Resources.Cancel, DialogResult = DialogResult.Cancel };
      Button ok = new Button { Text = Properties.Resources.OK };
      ok.Click += (s, e) =>
      {
        if (commit())
        {
          form.DialogResult = DialogResult.OK;
          form.Close();
        }
      };
      buttons.Controls.Add(cancel);
      buttons.Controls.Add(ok);
      form.AcceptButton = ok;
      form.CancelButton = cancel;

      form.Controls.Add(table);
      form.Controls.Add(buttons);
      return table;
    }

    /// <summary>
    /// Adds a row with a caption and a control stretched over the second column.
    /// </summary>
    public static T AddRow<T>(TableLayoutPanel table, string caption, T control) where T : Control
    {
      control.Dock = DockStyle.Fill;
      table.Controls.Add(new Label { Text = caption ?? "", AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top, Margin = new Padding(3, 6, 3, 3) });
      table.Controls.Add(control);
      return control;
    }

    /// <summary>
    /// Adds a control filling the room left under the field table.
    /// </summary>
    public static T AddFill<T>(Form form, T control) where T : Control
    {
      control.Dock = DockStyle.Fill;
      form.Controls.Add(control);
      control.BringToFront();
      return control;
    }

    public static TextBox MultilineBox(string text)
    {
      return new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 60, Text = text ?? "" };
    }

    /// <summary>
    /// A checked list of the model's feature types with the given ids checked.
    /// </summary>
    public static CheckedListBox FeatureTypeList(QuadriModel model, IEnumerable<int> checkedIds)
    {
      CheckedListBox list = new CheckedListBox { CheckOnClick = true, IntegralHeight = false, DisplayMember = "Name" };
      HashSet<int> ids = new HashSet<int>(checkedIds ?? Enumerable.Empty<int>());
      if (model != null)
      {
        foreach (UIProxyItem<int> item in AFPEditorPageUtils.FeatureTypeItems(model))
          list.Items.Add(item, ids.Contains(item.Object));
      }
      return list;
    }

    public static List<int> CheckedIds(CheckedListBox list)
    {
      return list.CheckedItems.Cast<UIProxyItem<int>>().Select(x => x.Object).ToList();
    }

    /// <summary>
    /// The feature type ids a stored feature query selects (none for an empty query).
    /// </summary>
    public static IEnumerable<int> QueryFeatureTypeIds(string queryXml)
    {
      QuadriFeatureQuery query = QuadriFeatureQuery.CreateFromXml(queryXml);
      if (query == null)
        yield break;
      for (int i = 0; i < query.SelectedFeatureTypes.Count; i++)
        yield return query.SelectedFeatureTypes.GetItem(i).FeatureTypeId;
    }

    /// <summary>
    /// A query of the checked feature types, or empty text (the rule's input set) when none is checked.
    /// </summary>
    public static string QueryOf(QuadriModel model, CheckedListBox list)
    {
      List<int> ids = CheckedIds(list);
      if (ids.Count == 0 || model == null)
        return "";
      return new QuadriFeatureQuery(model.ModelId, ids).SaveAsXml();
    }

    public static bool NameIsValid(Control nameBox)
    {
      if (!string.IsNullOrWhiteSpace(nameBox.Text))
        return true;
      Utils.InformError(Properties.Resources.APFUI_InvalidName, nameBox);
      return false;
    }

    /// <summary>
    /// The value types a name/value attribute entry can take, with their captions.
    /// </summary>
    public static List<UIProxyItem<QuadriAttributeValueType>> NameValueTypes()
    {
      return new List<UIProxyItem<QuadriAttributeValueType>>
      {
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.String, Properties.Resources.AFPUI_AttributeType_String),
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.Integer, Properties.Resources.AFPUI_AttributeType_Int),
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.Double, Properties.Resources.AFPUI_AttributeType_Double),
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.Date, Properties.Resources.AFPUI_AttributeType_Date),
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.DateTime, Properties.Resources.AFPUI_AttributeType_DateTime),
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.Time, Properties.Resources.AFPUI_AttributeType_Time),
        new UIProxyItem<QuadriAttributeValueType>(QuadriAttributeValueType.Enum, Properties.Resources.AFPUI_AttributeType_Enum),
      };
    }
  }
}
