/*
 * Popup that lets the user pick a selection for a model, offering as gallery shortcuts the
 * non-empty selection-typed properties of the model's most recently modified tasks. Before each
 * popup the gallery is rebuilt from the current model. Clicking an item or clearing replaces
 * m_curSel and reports through the selChanged callback given to the constructor, which reads the
 * result from Selection. Task type definitions come from a registry fetched lazily from the
 * service manager.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio.Core.AFP
{
	public partial class FeatureQueryPopupControl : PopupControlContainer
	{
		public event EventHandler BeforeShowDynamicQuery;

		ITaskPerformerRegistry m_taskPerformerRegistry;
		LayoutControlGroup m_root, m_selectMethodHeading, m_recentlyTasksHeading;
		LayoutControl m_layoutControl;

		GalleryItemGroup m_recentlyTasksGroup;

		QuadriSelection m_curSel;
		QuadriModel m_model;
		/// <summary>
		/// Invoked after m_curSel changes and when the query form closes; it receives this control
		/// so it can read Selection.
		/// </summary>
		Action<FeatureQueryPopupControl> m_selChanged;

		public FeatureQueryPopupControl( QuadriSelection curSel, QuadriModel model, Action<FeatureQueryPopupControl> selChanged)
		{
			m_curSel = curSel;
			m_model = model;
			m_selChanged = selChanged;
			Height = 300;

			InitControl();
		}

		public QuadriSelection Selection
		{
			get
			{
				return m_curSel;
			}
		}

		public QuadriModel Model
		{
			get
			{
				return m_model;
			}
		}

		private void FeatureQueryPopupControl_BeforePopup(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Items are cleared on every popup so the list reflects tasks changed since the last
			// opening.
			m_recentlyTasksGroup.Items.Clear();
			if (m_model != null)
			{
				m_recentlyTasksHeading.Visibility = LayoutVisibility.Always;
				SetupRuGallery(m_model, m_recentlyTasksGroup);
			}
			else
			{
				// Without a model there is no recent-task list, so the popup shrinks and hides
				// that heading.
				Height = 120;
				m_recentlyTasksHeading.Visibility = LayoutVisibility.Never;
			}
		}

		TaskTypeDefinition GetTaskTypeDef(string taskTypeTag)
		{
			// The registry is looked up on first use and cached; if the service is absent, null is
			// returned and the lookup is retried on the next call.
			if (m_taskPerformerRegistry == null)
			{
				m_taskPerformerRegistry = (ITaskPerformerRegistry)ServiceManager.Instance.GetService( typeof(TaskPerformerRegistry));
				if (m_taskPerformerRegistry == null)
				{
					return null;
				}
			}
			return m_taskPerformerRegistry.FindTaskTypeDefinition(taskTypeTag);
		}

		class SelectionPropertyData
		{
			public SelectionPropertyData(TaskPropertyDefinition propertyDef, QuadriSelection selection)
			{
				PropertyDef = propertyDef;
				Selection = selection;
			}

			public TaskPropertyDefinition PropertyDef
			{
				get;
			}

			public QuadriSelection Selection
			{
				get;
			}
		}

		/// <summary>
		/// Lazily yields the task's properties of the requested data type whose value is a
		/// non-empty selection. Values come from the last execution when one exists, else from the
		/// task definition itself; an unknown task type yields nothing.
		/// </summary>
		private IEnumerable<SelectionPropertyData> GetPropertiesOfType(QuadriTaskDefinition taskDefinition, TaskPropertyType taskPropertyType)
		{
			if (taskDefinition == null)
			{
				throw new ArgumentNullException("taskDefinition");
			}
			TaskTypeDefinition taskTypeDef = GetTaskTypeDef(taskDefinition.TaskTypeTag);
			if (taskTypeDef != null && taskTypeDef != null)
			{
				GenericTaskSerializer serializer = new GenericTaskSerializer(taskTypeDef);
				if (taskDefinition.LastExecution != null)
				{
					serializer.Initialize(taskDefinition.LastExecution);
				}
				else
				{
					serializer.Initialize(taskDefinition);
				}
				foreach (TaskPropertyDefinition propertyDefinition in taskTypeDef.Properties)
				{
					if (propertyDefinition.Datatype == taskPropertyType)
					{
						QuadriSelection selection = serializer.GetPropertyValue(propertyDefinition) as QuadriSelection;
						if (!(selection == null || selection.IsEmpty()))
						{
							yield return new SelectionPropertyData(propertyDefinition, selection);
						}
					}
				}
			}
		}

		private void SetupRuGallery(QuadriModel model, GalleryItemGroup recentlyGroup)
		{
			if(model != null)
			{
				// Newest first by LastModified, so the gallery shows the most recently edited
				// tasks.
				IOrderedEnumerable<QuadriTaskDefinition> taskList = from taskDef in model.TaskTree.TaskIndex.All.OfType<QuadriTaskDefinition>()
																	orderby taskDef.LastModified descending
																	select taskDef;

				int count = 0;
				foreach (QuadriTaskDefinition taskDef in taskList)
				{
					foreach (SelectionPropertyData sp in GetPropertiesOfType(taskDef, TaskPropertyType.Selection))
					{
						string caption = taskDef.Name + " - " + sp.PropertyDef.Caption;

						SuperToolTip superTip = new SuperToolTip();
						superTip.Items.AddTitle(caption);
						superTip.Items.Add(new ToolTipItem() { Text = taskDef.Description });

						GalleryItem newItem = new GalleryItem();
						newItem.Caption = caption;
						newItem.ImageOptions.Image = GetTaskTypeDef(taskDef.TaskTypeTag)?.Icon;
						newItem.Tag = sp;
						newItem.SuperTip = superTip;

						newItem.ItemClick += RuQueryBtn_ItemClick;

						recentlyGroup.Items.Add(newItem);
						count++;
					}
					// The limit is checked only after all of a task's properties are added, so a
					// count of 4 followed by a task with 2 selection properties gives 6 items.
					if (count >= 5)
					{
						break;
					}
				}
			}
		}

		private void RuQueryBtn_ItemClick(object sender, GalleryItemClickEventArgs e)
		{
			HidePopup();

			SelectionPropertyData data = e.Item.Tag as SelectionPropertyData;
			// A selection saved for another model is ignored and the current one kept; the popup
			// is hidden either way.
			if (m_model != null && data != null && m_model.ModelId == data.Selection.ModelId)
			{
				m_curSel = data.Selection;
				m_selChanged(this);
			}
		}

		void ClearObj_Click(object sender, EventArgs e)
		{
			m_curSel = null;
			m_selChanged(this);
			HidePopup();
		}

		private void DynamicQuery_Click(object sender, EventArgs e)
		{
			HidePopup();
			DynamicQuery();
		}

		private void QueryForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			m_selChanged(this);
		}
	}
}
