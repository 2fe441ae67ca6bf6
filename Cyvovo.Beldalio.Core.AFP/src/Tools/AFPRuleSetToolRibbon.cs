using System;
using Cyvovo.Core.UI;
using Cyvovo.Core.Tools;
using System.Reflection;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio.Core.Tools.Workflow.Properties;
using Cyvovo.Core.Settings;
using Cyvovo.Beldalio.Core.Tools;
using Cyvovo.Beldalio.Core.AFP.Properties;
using System.Linq;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    /// <summary>
    /// Ribbon control that chooses the rule set file and starts either RunGAFPTool or RunAFP,
    /// depending on m_useGAfp.
    /// </summary>
    public class AFPRuleSetToolRibbon : RibbonToolOptionsControl
    {
        /// <summary>
        /// Label for the rule set and it's currently selected file
        /// </summary>
        UiRibbonLabel m_FileBox;

        /// <summary>
        /// This button's Action is only set in InitToolAction, and OnToolActivated reads
        /// m_afpButton.Action, so activation must come after initialisation.
        /// </summary>
        protected UiRibbonButton m_afpButton;

        /// <summary>
        /// task in use
        /// </summary>
        bool m_useGAfp = true;
        public AFPRuleSetToolRibbon()
            : base()
        {
            UiStripLayout chunkItems = new UiStripLayout() { LayoutDirection = UiLayoutDirection.Vertical };

            UiStripLayout buttonContainer = new UiStripLayout() { LayoutDirection = UiLayoutDirection.Horizontal };

            m_FileBox = new UiRibbonLabel("m_FileBox");
            // This is the button to select project rule set file
            UiRibbonButton selectFileButton = new UiRibbonButton("Select RuleSet File")
            {
                Text = Resources.AFPRuleSet_SelectFile
            };
            buttonContainer.RibbonChunkItems.Add(selectFileButton);
            selectFileButton.Clicked += OnSelectFileClicked;
            
            // This is only the button for the AFPToolBar from RuleSetSelection see AFPTaskUI.cs
            m_afpButton = new UiRibbonButton("AFPRuleSetUI")
            {
                Style = UiRibbonButton.ButtonStyle.Full,
                SvgImage = Resources.Automation_svg,
                Text = Resources.AFP_Name,
                Tooltip = Resources.AFP_TooltipTitle,
                TextContentRelation = UiTextContentRelation.ContentUnderText
            };
            chunkItems.RibbonChunkItems.Add(m_FileBox);
            chunkItems.RibbonChunkItems.Add(buttonContainer);
            chunkItems.RibbonChunkItems.Add(m_afpButton);

            RibbonChunkItem = chunkItems;
        }

        protected override void InitToolAction(ToolAction toolAction)
        {
            base.InitToolAction(toolAction);

            // we use a dynamic Action call to one or other method RunAFP or RunGAFPTool
            // with the flag it's possible to use one or other.
            
            ToolBase tool = toolAction.Tool;
            
            // The method name has to match a public method on the tool, or mi is null and mi.Name
            // below throws.
            MethodInfo mi = tool.GetType().GetMethod(m_useGAfp ? "RunGAFPTool" : "RunAFP");
            // because not a "UiMenu" we must use trick
            ConstructorInfo c = typeof( Cyvovo.Core.Actions.Action ).GetConstructor(
                BindingFlags.Instance | BindingFlags.NonPublic,
                Type.DefaultBinder,
                new[] { typeof( string ), typeof( object ), typeof( MethodInfo ), typeof( string ) }, null );
            // The name combines the tool action id and the method name, so each tool action gets
            // its own action.
            string name = toolAction.FullId + ":" + mi.Name;
            var action = (Cyvovo.Core.Actions.Action)c.Invoke( new object[] { name, tool, mi, null } );
            ApplicationBase.Instance.ActionManager.Add( action );
            
            m_afpButton.Action = action;
            m_afpButton.SvgImage = Resources.Automation_svg;
            m_afpButton.Text = Resources.AFP_Name;
            m_afpButton.Tooltip = Resources.AFP_TooltipTitle;
        }

        #region Handlers
        private void Tool_FileChanged( object sender, EventArgs e )
        {
            ShowFiles();
        }
        #endregion

        /// <summary>
        /// Options cast to AFPRuleSetToolOptions.
        /// </summary>
        public new AFPRuleSetToolOptions Options
        {
            get
            {
                return (AFPRuleSetToolOptions)base.Options;
            }
        }
        /// <summary>
        /// Options type as AFPRuleSetToolOptions.
        /// </summary>
        public override Type ToolOptionsType
        {
            get
            {
                return typeof(AFPRuleSetToolOptions);
            }
        }

        /// <summary>
        /// Returns the current tool cast to AFPRuleSetTool.
        /// </summary>
        public new AFPRuleSetTool Tool
        {
            get
            {
                return (AFPRuleSetTool)base.Tool;
            }
        }

        /// <summary>
        /// On the select file clicked.
        /// </summary>
        private void OnSelectFileClicked(object sender, EventArgs e)
        {
            if(m_useGAfp)
                Tool.SelectGFile((s, ea) => { ShowFiles(); });
            else
                Tool.SelectFile((s, ea) => { ShowFiles(); });
        }

        /// <summary>
        /// When AFP button clicked.
        /// </summary>
        private void AfpButton_Clicked(object sender, EventArgs e)
        {
            if (m_useGAfp)
                Tool.RunGAFPTool();
            else
                Tool.RunAFP();
        }

        /// <summary>
        /// Shows files in the file box.
        /// </summary>
        protected void ShowFiles()
        {
            m_FileBox.Text = Options.SelectedFile;
        }

        /// <summary>
        /// When tool's activated, Ribbon's UI will be updated.
        /// </summary>
        public override void OnToolActivated()
        {
            base.OnToolActivated();
            ShowFiles();
            // The button is enabled only as far as the action allows, which is decided by the
            // Can... method named in the attribute.
            m_afpButton.Enabled = m_afpButton.Action.Enabled;
        }

        protected override void Options_Changed( object sender, EventArgs e )
        {
            base.Options_Changed( sender, e );
        }
    }
}
