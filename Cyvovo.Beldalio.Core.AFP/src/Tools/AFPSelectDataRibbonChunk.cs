/*
 * Shows and edits which data the AFP rules run on. A combo box lists selection types, a feature
 * query control is enabled only for the dynamic-query type, and a check box toggles skipping
 * historic data. UI events write straight into AFPToolOptions. UpdateUI reads those options back
 * whenever the tool is activated, receives a new options object or reports a change, so the ribbon
 * always mirrors the options.
 */
using System;
using Cyvovo.Core.UI;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.AFP.Properties;
using System.Drawing;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.Windows;
using Cyvovo.Beldalio.Core.Tools;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public class AFPSelectDataRibbonChunk : RibbonToolOptionsControl
    {

        /// <summary>
        /// Combobox for selecting which type to use
        /// </summary>
        private UiRibbonComboBox m_cbDataSrcSettings;

        /// <summary>
        /// The FeatureQuery that operates on the modelobject
        /// </summary>
        private FeatureQueryRibbonToolOptionsControl m_inputQuery;

        // Skip historic data
        private UiRibbonCheckbox m_chkSkipHistoricData;

        /// <summary>
        /// Builds a chunk holding three controls in order: the selection-type combo box, the query
        /// control and the historic-data check box.
        /// </summary>
        public AFPSelectDataRibbonChunk()
        {
            UiRibbonChunk chunk = new UiRibbonChunk(Resources.SelectDataChunk);
            chunk.ItemsLayout = UiItemsLayout.MinimalHorizontalAndVertical;
            RibbonChunkItem = chunk;

            m_cbDataSrcSettings = new UiRibbonComboBox("m_cbDataSrcSettings");
            m_cbDataSrcSettings.DropDownSize = new Size(150, 100);
            m_cbDataSrcSettings.Editable = false;

            // The combo box is filled before the selection handler is attached.
            InitDataSrcSettings();
            m_cbDataSrcSettings.SelectedItemChanged += M_cbDataSrcSettings_SelectedItemChanged;

            chunk.RibbonChunkItems.Add(m_cbDataSrcSettings);

            m_inputQuery = new FeatureQueryRibbonToolOptionsControl();
            m_inputQuery.RibbonChunkItem.ParentItem = chunk;
            // The query control starts disabled; it is enabled only while the selection type is
            // FromDynamicQuery.
            m_inputQuery.RibbonChunkItem.Enabled = false;

            chunk.RibbonChunkItems.Add(m_inputQuery.RibbonChunkItem);

            m_chkSkipHistoricData = new UiRibbonCheckbox( Resources.AFP_SkipHistoricData );
            m_chkSkipHistoricData.Changed += M_chkSkipHistoricData_Changed;
            
            chunk.RibbonChunkItems.Add( m_chkSkipHistoricData );
        }

        private void M_chkSkipHistoricData_Changed( object sender, Cyvovo.Core.Actions.ActionChangedEventArgs e )
        {
            // The value passes through AFPToolOptions into its AFPGraphicRuleSettings, which holds
            // the actual flag.
            Options.SkipHistoricData = m_chkSkipHistoricData.Checked;
        }

        public new AFPToolOptions Options
        {
            get
            {
                return (AFPToolOptions)base.Options;
            }
        }

        protected override void InitToolAction( Cyvovo.Core.Actions.ToolAction toolAction )
        {
            // The query control is registered against the AFPTool "InputData" action, not against
            // this chunk's own action, so the query it edits belongs to that action.
            Cyvovo.Core.Actions.ToolAction childToolAction = (Cyvovo.Core.Actions.ToolAction)Cyvovo.Core.Application.ApplicationBase.Instance.ActionManager.Find( typeof( AFPTool ).FullName + ":InputData" );
            
            // are we using the windows FeatureQueryUi or the Ribbon?
            Cyvovo.Core.Application.ApplicationBase.Instance.UI.RibbonToolManager.RegisterRibbonToolOptionsControl( m_inputQuery, childToolAction );

            base.InitToolAction( toolAction );
        }

        /// <summary>
        /// Initializes the data source settings SelectDataChunk
        /// </summary>
        protected void InitDataSrcSettings()
        {
            // Each button's Tag holds a SelectionType value. The selection handler casts the Tag
            // back, and UpdateUI compares it with SelType, so the Tag is the only link between a
            // button and an option.
            UiRibbonGalleryButton button = new UiRibbonGalleryButton(Resources.SelectDataChunk_AllDataInModel, "AllDataInTheModel");
            button.Tag = AFPGraphicRuleSettings.SelectionType.AllDataInTheModel;
            button.Stretch = true;
            ((UiRibbonComboBox)m_cbDataSrcSettings).RibbonChunkItems.Add(button);

            ((UiRibbonComboBox)m_cbDataSrcSettings).RibbonChunkItems.Add(
                button = new UiRibbonGalleryButton(Resources.SelectDataChunk_FromDynamicQuery, "FromDynamicQuery"));
            button.Tag = AFPGraphicRuleSettings.SelectionType.FromDynamicQuery;
            button.Stretch = true;

            ((UiRibbonComboBox)m_cbDataSrcSettings).RibbonChunkItems.Add(
                button = new UiRibbonGalleryButton(Resources.SelectDataChunk_FromSE, "FromSE"));
            button.Tag = AFPGraphicRuleSettings.SelectionType.FromSegmentEditor;
            button.Stretch = true;

            ((UiRibbonComboBox)m_cbDataSrcSettings).RibbonChunkItems.Add(
                button = new UiRibbonGalleryButton(Resources.SelectDataChunk_FromChanged, "FromChanged"));
            button.Tag = AFPGraphicRuleSettings.SelectionType.OnlyChangedData;
            button.Stretch = true; 
        }

        private void M_cbDataSrcSettings_SelectedItemChanged(object sender, EventArgs e)
        {
            // For example, picking the FromSE button sets SelType to FromSegmentEditor and
            // disables the query control.
            Options.SelType = (AFPGraphicRuleSettings.SelectionType)(m_cbDataSrcSettings.SelectedItem.Tag);
            m_inputQuery.RibbonChunkItem.Enabled = Options.SelType.Equals(AFPGraphicRuleSettings.SelectionType.FromDynamicQuery);
        }
        private void UpdateUI()
        {
            AFPToolOptions options = Options;
            m_chkSkipHistoricData.Checked = options.SkipHistoricData;

            // Selects the first button whose Tag equals the current SelType. If no Tag matches,
            // the previous selection stays.
            foreach (UiRibbonChunkItem btn in m_cbDataSrcSettings.RibbonChunkItems)
            {
                if (options.SelType.Equals(btn.Tag))
                {
                    m_cbDataSrcSettings.SelectedItem = btn;
                    break;
                }
            }
            // Repeats the handler's rule so the query control's state also follows options that
            // were changed outside this chunk.
            m_inputQuery.RibbonChunkItem.Enabled = options.SelType.Equals(AFPGraphicRuleSettings.SelectionType.FromDynamicQuery);
        }

        public override void OnToolActivated()
        {
            base.OnToolActivated();
            UpdateUI();
        }

        protected override void OnOptionsSet( Cyvovo.Core.Tools.ToolOptions options )
        {
            base.OnOptionsSet( options );
            // A newly assigned options object may carry a different SelType and flag, so the
            // controls are refreshed from it.
            UpdateUI();
        }

        protected override void Options_Changed( object sender, EventArgs e )
        {
            base.Options_Changed( sender, e );
            // Runs after the base handling, so any options change, including ones made by this
            // chunk's own handlers, re-syncs the controls.
            UpdateUI();
        }
    }
}
