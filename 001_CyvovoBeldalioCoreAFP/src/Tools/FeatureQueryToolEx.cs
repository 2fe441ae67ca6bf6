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
            // Activation is refused while any AFP selection mode other than AFPSel_None is set,
            // and allowed only when no selection mode is active.
            if (m_afpOptions.SelType != AFPSELTYPE.AFPSel_None)
                return false;

            return base.CanActivate(args);
        }
    }
}
