/*
 * Offers one non-editable ribbon drop-down for picking a task definition from the current model,
 * and stores the pick in BreakdownStructureToolOptions.SelectedTask. Options_Changed enables the
 * drop-down only for the FieldCodeSet and NotFieldCodeSet breakdown types, then rebuilds the list
 * through UpdateUI. UpdateUI filters live task definitions by whether their type tag matches the
 * field-code-set serializer's tag. Each list starts with a placeholder tagged 0, and every other
 * entry is tagged with its TaskTypeID, which the selection handler writes back to Options. The
 * m_Updating flag makes UpdateUI non-reentrant and makes the handler ignore selection changes
 * caused by rebuilding.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.IO;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
	public partial class BreakdownTaskControl : RibbonToolOptionsControl
	{
		static ITaskPerformerRegistry m_TaskPerformerRegistry;

		private bool m_Updating = false;
		private readonly UiRibbonComboBox m_BreakdownTaskComboBox;

		public BreakdownTaskControl()
		{
			// A new GUID string gives each instance's combo box its own identifier.
			m_BreakdownTaskComboBox = new UiRibbonComboBox(Guid.NewGuid().ToString())
			{
				DropDownSize = new Size(300, 400),
				Editable = false
			};
			m_BreakdownTaskComboBox.SelectedItemChanged += BreakdownTaskComboboxOnSelectedItemChanged;
			// Only the width is set; the height keeps the combo box's existing display height.
			m_BreakdownTaskComboBox.DisplaySize = new Size(200, m_BreakdownTaskComboBox.DisplaySize.Height); 

			m_BreakdownTaskComboBox.SuperToolTip = new SuperToolTip(RibbonControlResources.BreakdownStructureTaskControl_Chunk, RibbonControlResources.BreakdownStructureTaskControl_ChunkDescription);
            RibbonChunkItem = m_BreakdownTaskComboBox;
        }

		/// <summary>
		/// Returns early while UpdateUI runs, because its rebuild sets SelectedItem and would
		/// otherwise write the placeholder's 0 or the reselected task back to Options. BeginUpdate
		/// and EndUpdate batch the change, and the finally block ends the batch and clears the flag
		/// even if the cast throws.
		/// </summary>
		private void BreakdownTaskComboboxOnSelectedItemChanged(object sender, EventArgs eventArgs)
		{
			if (m_Updating || Options == null) return; //Just ignore changes we get when we update the UI.
			m_Updating = true;
			Options.BeginUpdate();
			try
			{
				Options.SelectedTask = (int) m_BreakdownTaskComboBox.SelectedItem.Tag; //Just crash and burn if the tag is not an int.
				UpdateUI();
			}
			finally
			{
				Options.EndUpdate();
				m_Updating = false;
			}
		}


        public override Type ToolOptionsType => typeof(BreakdownStructureToolOptions);

        internal BreakdownStructureToolOptions Options
		{
			get => (BreakdownStructureToolOptions)base.Options;
    		set => base.Options = value;
		}

		protected override void OnOptionsSet(ToolOptions options)
		{
			base.OnOptionsSet(options);
			UpdateUI();
		}

		protected override void Options_Changed(object sender, EventArgs e)
		{
            base.Options_Changed(sender, e);
            
            // Only the FieldCodeSet and NotFieldCodeSet types turn the selector on; any other type
            // leaves it visible but disabled.
            if (Options.BreakdownType == BreakdownStructureTaskSerializer.BreakdownTypes.FieldCodeSet
                || Options.BreakdownType == BreakdownStructureTaskSerializer.BreakdownTypes.NotFieldCodeSet)
            {
                m_BreakdownTaskComboBox.Enabled = true;
            }
            else
            {
                m_BreakdownTaskComboBox.Enabled = false;
            }
            UpdateUI();
        }

		protected override void OnOptionsRemoved(ToolOptions options)
		{
			UpdateUI();
			base.OnOptionsRemoved(options);
		}

		/// <summary>
		/// Rebuilds the list on activation only while SelectedTask is 0, that is, while the
		/// placeholder or nothing is chosen. A chosen task keeps the list as it is.
		/// </summary>
		public override void OnToolActivated()
		{
			base.OnToolActivated();
			if (Options.SelectedTask == 0)
			{
				UpdateUI();		
			}
		}

		/// <summary>
		/// The list is cleared before the model checks. A missing or disposed model, or one without
		/// a task index or sub-task types, therefore leaves the drop-down empty with no
		/// placeholder. The early returns still pass through finally, which clears m_Updating.
		/// </summary>
		private void UpdateUI()
		{
			if(m_Updating) return;
			m_Updating = true;
			try
			{
				var oMe = Options;
				if (oMe == null) return;
				m_BreakdownTaskComboBox.RibbonChunkItems.Clear();
			    if (oMe.CurrentModel == null || oMe.CurrentModel.IsDisposed || oMe.CurrentModel.TaskTree?.TaskIndex == null)
			    {
			        return;
			    }
			    else if (oMe.BreakdownType == BreakdownStructureTaskSerializer.BreakdownTypes.FieldCodeSet)
                {
                    var fieldCodeSetTaskSerializer = new FieldCodeSetTaskSerializer();
                    if (oMe.CurrentModel.TaskRoot?.SubTaskTypes == null) return;
                    
                    // Candidates are all live definitions in the root's task index whose tag
                    // equals the field-code-set serializer tag. The NotFieldCodeSet branch takes
                    // the complement. Both lists are sorted by name before display.
                    var tasksToChooseFrom = ((ITaskType) oMe.CurrentModel.TaskRoot)
                        .TaskIndex.All.OfType<QuadriTaskDefinition>()
                        .Where(taskDef => taskDef.IsAlive 
                            && taskDef.TaskTypeTag == fieldCodeSetTaskSerializer.Tag).ToList();
                    PopulateBreakdownTasksCombobox(tasksToChooseFrom.OrderBy(taskdef => taskdef.Name),
                        oMe.SelectedTask);
			    }
				else if (oMe.BreakdownType == BreakdownStructureTaskSerializer.BreakdownTypes.NotFieldCodeSet)
				{
                    var fieldCodeSetTaskSerializer = new FieldCodeSetTaskSerializer();
                    if (oMe.CurrentModel.TaskRoot?.SubTaskTypes == null) return;

                    var tasksToChooseFrom = ((ITaskType) oMe.CurrentModel.TaskRoot).TaskIndex.All.OfType<QuadriTaskDefinition>()
                        .Where(taskDef => taskDef.IsAlive 
                            && taskDef.TaskTypeTag != fieldCodeSetTaskSerializer.Tag).ToList();
                    PopulateBreakdownTasksCombobox(tasksToChooseFrom.OrderBy(taskdef => taskdef.Name), 
                        oMe.SelectedTask);
				}
				else
				{
					// Any other breakdown type gets only the placeholder.
					ClearBreakdownTasksCombobox();
				}
			}
			finally
			{
				m_Updating = false;
			}
		}

		/// <summary>
		/// Lists the placeholder first, then each non-deleted definition in the given order. The
		/// entry whose TaskTypeID equals selectedTaskIndex is selected, and with duplicate IDs the
		/// last match wins because each match overwrites SelectedItem. For example, IDs 3 and 7
		/// with selectedTaskIndex 7 select the second task entry, and selectedTaskIndex 0 selects
		/// the placeholder. An ID not in the list sets no selection here.
		/// </summary>
		private void PopulateBreakdownTasksCombobox(IEnumerable<QuadriTaskDefinition> BreakdownTasks, int selectedTaskIndex)
		{
			m_BreakdownTaskComboBox.RibbonChunkItems.Clear();
			
            var placeHolder = new UiRibbonGalleryButton(RibbonControlResources.BreakdownStructureTaskControl_Placeholder, Guid.NewGuid().ToString())
            {
                Padding = new System.Windows.Forms.Padding(1),
                Margin = new System.Windows.Forms.Padding(1),
                Stretch = true,
                Tag = 0
            };
            m_BreakdownTaskComboBox.RibbonChunkItems.Add(placeHolder);

            foreach (QuadriTaskDefinition breakdownTaskDefinition in BreakdownTasks)
			{
                if (breakdownTaskDefinition.IsDeleted)
                {
                    continue;
                }
                // Tag carries the TaskTypeID that the selection handler casts back to int.
                var uiDropdownChunk = new UiRibbonGalleryButton(breakdownTaskDefinition.Name, Guid.NewGuid().ToString())
			    {
			        Padding = new System.Windows.Forms.Padding(1), 
			        Margin = new System.Windows.Forms.Padding(1), 
			        Stretch = true, 
			        Tag = breakdownTaskDefinition.TaskTypeID, 
                    SuperToolTip = new SuperToolTip(breakdownTaskDefinition.Name, string.Empty)
			    };
			    // The icon comes from the registered task type definition for this tag. A tag with
			    // no registration leaves the entry without an image.
			    TaskTypeDefinition taskTypeDefinition = Beldalio.TaskPerformerRegistry.FindTaskTypeDefinition(breakdownTaskDefinition.TaskTypeTag);
			    if (taskTypeDefinition != null)
			    {
			        uiDropdownChunk.Image = taskTypeDefinition.Icon;
			    }
			    m_BreakdownTaskComboBox.RibbonChunkItems.Add(uiDropdownChunk);
			    if (breakdownTaskDefinition.TaskTypeID == selectedTaskIndex)
			    {
			        m_BreakdownTaskComboBox.SelectedItem = uiDropdownChunk;
			    }
            }
            if (selectedTaskIndex == 0)
            {
                m_BreakdownTaskComboBox.SelectedItem = m_BreakdownTaskComboBox.RibbonChunkItems[0];
            }
        }

		/// <summary>
		/// Resets the list to just the placeholder and selects it. The handler ignores this
		/// selection because UpdateUI holds m_Updating while it runs.
		/// </summary>
		private void ClearBreakdownTasksCombobox()
		{
			m_BreakdownTaskComboBox.RibbonChunkItems.Clear();
            var placeHolder = new UiRibbonGalleryButton(RibbonControlResources.BreakdownStructureTaskControl_Placeholder, Guid.NewGuid().ToString())
            {
                Padding = new System.Windows.Forms.Padding(1),
                Margin = new System.Windows.Forms.Padding(1),
                Stretch = true,
                Tag = 0
            };
            m_BreakdownTaskComboBox.RibbonChunkItems.Add(placeHolder);		    
            m_BreakdownTaskComboBox.SelectedItem = m_BreakdownTaskComboBox.RibbonChunkItems[0];
		}
	}
}
