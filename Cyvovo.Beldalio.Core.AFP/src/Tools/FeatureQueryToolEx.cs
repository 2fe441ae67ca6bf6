using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.Tools;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    public class FeatureQueryToolEx : FeatureQueryTool
    {
        private AFPToolOptions m_afpOptions;

        public FeatureQueryToolEx(string toolId, AFPToolOptions afpOpt):base(toolId)
        {
            m_afpOptions = afpOpt;

        }
        public override bool CanActivate(ToolActivationArgs args)
        {
            // Activation is refused unless the input data comes from a dynamic query, the only
            // data source whose query this tool edits.
            if (m_afpOptions.SelType != AFPGraphicRuleSettings.SelectionType.FromDynamicQuery)
                return false;

            return base.CanActivate(args);
        }
    }
}
