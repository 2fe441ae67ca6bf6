// Stand-in for the host's ribbon control of the presentation tools' drawing-rule sub-tool
// (DrawingRuleSelectionTool): a combo box of the drawing rules of the options' kind (the project
// rule folders' and the user's, as BeldalioConfiguration finds them) that sets the chosen rule.
// Compiled into the presentation tools' assembly (Cyvovo.Beldalio.Core.PresentationTools), whose
// options it shows.
using System;
using System.Collections.Generic;
using Cyvovo.Beldalio.Core.PresentationTools;
using Cyvovo.Beldalio.Core.Tools.Utilities;
using Cyvovo.Core.UI;

namespace Cyvovo.Beldalio.Core.Tools
{
    public class DrawingRuleRibbonToolOptionsControl : RibbonToolOptionsControl
    {
        private readonly UiRibbonComboBox m_Rules = new UiRibbonComboBox("DrawingRule");
        private List<DrawingRuleItem> m_Items = new List<DrawingRuleItem>();
        private bool m_Updating;

        public DrawingRuleRibbonToolOptionsControl()
        {
            var chunk = new UiRibbonChunk("Drawing rule");
            chunk.RibbonChunkItems.Add(m_Rules);
            m_Rules.SelectedItemChanged += (s, e) =>
            {
                int index = m_Rules.RibbonChunkItems.IndexOf(m_Rules.SelectedItem as UiRibbonItem);
                if (!m_Updating && RuleOptions != null && index >= 0)
                    RuleOptions.DrawingRuleItem = m_Items[index];
            };
            RibbonChunkItem = chunk;
        }

        public override Type ToolOptionsType
        {
            get { return typeof(DrawingRuleToolOptions); }
        }

        private DrawingRuleToolOptions RuleOptions
        {
            get { return Options as DrawingRuleToolOptions; }
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
            if (RuleOptions == null)
                return;
            m_Updating = true;
            m_Items = BeldalioConfiguration.FindDrawingRules(RuleOptions.DrawingRuleType, ProjectRuleTaskHelper.GetProjectRuleFolders(RuleOptions.CurrentModel));
            m_Rules.RibbonChunkItems.Clear();
            foreach (DrawingRuleItem item in m_Items)
                m_Rules.RibbonChunkItems.Add(new UiRibbonLabel(item.DisplayName));
            int chosen = m_Items.FindIndex(r => r.FileName.FullName == RuleOptions.DrawingRuleItem?.FileName.FullName);
            m_Rules.SelectedItem = chosen < 0 ? null : m_Rules.RibbonChunkItems[chosen];
            m_Updating = false;
        }
    }
}
