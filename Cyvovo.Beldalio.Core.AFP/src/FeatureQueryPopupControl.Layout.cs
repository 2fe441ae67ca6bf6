using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraLayout;
using Cyvovo.Beldalio.Core.AFP.Properties;

namespace Cyvovo.Beldalio.Core.AFP
{
	/// <summary>
	/// The popup's layout and its dynamic query: a "select data" group with the dynamic query and
	/// clear buttons, and a group listing the recent tasks' selections (one button per gallery
	/// item, rebuilt each time the popup is shown).
	/// </summary>
	public partial class FeatureQueryPopupControl
	{
		private FlowLayoutPanel m_recentlyTasksPanel;

		private void InitControl()
		{
			m_layoutControl = new LayoutControl { Dock = DockStyle.Fill };
			m_root = new LayoutControlGroup { Dock = DockStyle.Fill };
			m_selectMethodHeading = new LayoutControlGroup { Text = Resources.AFPUI_SelectMethod, Dock = DockStyle.Top, Height = 60 };
			m_recentlyTasksHeading = new LayoutControlGroup { Text = Resources.AFPUI_RecentSelections, Dock = DockStyle.Fill };
			m_recentlyTasksGroup = new GalleryItemGroup();

			FlowLayoutPanel methods = new FlowLayoutPanel { Dock = DockStyle.Fill };
			Button dynamicQuery = new Button { Text = Resources.AFPUI_DynamicQuery, AutoSize = true };
			dynamicQuery.Click += DynamicQuery_Click;
			Button clear = new Button { Text = Resources.AFPUI_ClearSelection, AutoSize = true };
			clear.Click += ClearObj_Click;
			methods.Controls.Add(dynamicQuery);
			methods.Controls.Add(clear);
			m_selectMethodHeading.Controls.Add(methods);

			m_recentlyTasksPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
			m_recentlyTasksHeading.Controls.Add(m_recentlyTasksPanel);

			m_root.Controls.Add(m_recentlyTasksHeading);
			m_root.Controls.Add(m_selectMethodHeading);
			m_layoutControl.Controls.Add(m_root);
			Controls.Add(m_layoutControl);
			Width = 320;
		}

		/// <summary>
		/// Each time the popup is shown the recent-tasks gallery is refilled and shown as buttons.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible)
				return;
			FeatureQueryPopupControl_BeforePopup(this, new CancelEventArgs());
			m_recentlyTasksPanel.Controls.Clear();
			foreach (GalleryItem item in m_recentlyTasksGroup.Items)
			{
				Button button = new Button { Text = item.Caption, Image = item.ImageOptions.Image, AutoSize = true, TextImageRelation = TextImageRelation.ImageBeforeText };
				GalleryItem clicked = item;
				button.Click += (s, args) => RuQueryBtn_ItemClick(clicked, new GalleryItemClickEventArgs(clicked));
				m_recentlyTasksPanel.Controls.Add(button);
			}
		}

		/// <summary>
		/// Lets the caller prepare (BeforeShowDynamicQuery), then opens the query form on the
		/// current selection. Closing it with OK makes its query the selection; callers are told
		/// after any close.
		/// </summary>
		public void DynamicQuery()
		{
			BeforeShowDynamicQuery?.Invoke(this, EventArgs.Empty);
			if (m_model == null)
				return;
			DynamicQueryForm form = new DynamicQueryForm(m_model, m_curSel);
			form.FormClosed += (s, e) =>
			{
				if (form.DialogResult == DialogResult.OK)
					m_curSel = form.Selection;
			};
			form.FormClosed += QueryForm_FormClosed;
			form.Show();
		}

		/// <summary>
		/// A feature query over the model's feature types: the checked types are selected, none
		/// checked selects all features.
		/// </summary>
		private class DynamicQueryForm : Form
		{
			private readonly QuadriModel m_model;
			private readonly CheckedListBox m_typeList = new CheckedListBox();

			public DynamicQueryForm(QuadriModel model, QuadriSelection current)
			{
				m_model = model;
				Text = Resources.SelectDataChunk_FromDynamicQuery;
				Size = new System.Drawing.Size(360, 420);
				StartPosition = FormStartPosition.CenterParent;

				m_typeList.Dock = DockStyle.Fill;
				m_typeList.CheckOnClick = true;
				m_typeList.DisplayMember = "Name";
				QuadriFeatureQuery query = current != null && current.ModelId == model.ModelId ? current.FeatureQuery : null;
				foreach (UIProxyItem<int> item in AFPEditorPageUtils.FeatureTypeItems(model))
				{
					bool selected = query != null && !query.SelectAll && Enumerable.Range(0, query.SelectedFeatureTypes.Count).Any(i => query.SelectedFeatureTypes.GetItem(i).FeatureTypeId == item.Object);
					m_typeList.Items.Add(item, selected);
				}

				FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34, FlowDirection = FlowDirection.RightToLeft };
				Button cancel = new Button { Text = Resources.Cancel, DialogResult = DialogResult.Cancel };
				Button ok = new Button { Text = Resources.OK, DialogResult = DialogResult.OK };
				buttons.Controls.Add(cancel);
				buttons.Controls.Add(ok);
				Controls.Add(m_typeList);
				Controls.Add(buttons);
				AcceptButton = ok;
				CancelButton = cancel;
			}

			/// <summary>
			/// The query the form's checks make.
			/// </summary>
			public QuadriSelection Selection
			{
				get
				{
					QuadriSelection selection = new QuadriSelection(m_model.ModelId);
					var checkedIds = m_typeList.CheckedItems.Cast<UIProxyItem<int>>().Select(x => x.Object).ToList();
					selection.FeatureQuery.SelectAll = checkedIds.Count == 0;
					foreach (int id in checkedIds)
						selection.FeatureQuery.SelectedFeatureTypes.Add(id);
					return selection;
				}
			}
		}
	}
}
