/*
 * Presentation tool that passes a HeatMapPresentationOpener to PresentationToolBase and creates a
 * HeatMapPresentationTaskSerializer for its tasks. It reports the PresentationWindow drawing-rule
 * type, which DrawingRuleToolOptions.Reset maps to the 3D window settings' default rule.
 */
namespace Cyvovo.Beldalio.Core.PresentationTools
{
    using Cyvovo.Core.IO;
    using Cyvovo.Core.Math;
    using Cyvovo.Core.QuadriModel;
    using Cyvovo.Core.Units.Converter;
    using Cyvovo.Beldalio.Core.IO;
    using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;

    public class HeatMapPresentationTool : PresentationToolBase
    {
        public HeatMapPresentationTool() : base(new HeatMapPresentationOpener()) { }
        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new HeatMapPresentationTaskSerializer();
        }
        public override DrawingRuleType DrawingRuleType
        {
            get
            {
                return DrawingRuleType.PresentationWindow;
            }
        }
    }
}
