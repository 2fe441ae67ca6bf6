// Stand-in for the model engine's drawing rules (Cyvovo.Beldalio.Core): a drawing rule is a file
// in the configuration's drawing-rule folder for its kind of window.
using System.IO;

namespace Cyvovo.Beldalio.Core
{
    public enum DrawingRuleType
    {
        _2DPlan,
        _3D,
        Unknown = -1,
        Plan = _2DPlan,
        PlanWindow = _2DPlan,
        VR = _3D,
        PresentationWindow = _3D,
        CrossSection = 2,
        CrossSectionWindow = CrossSection,
        LongSection = 3,
        LongSectionWindow = LongSection,
        PipeStressModel = 4,
    }

    public partial class DrawingRuleItem
    {
        internal DrawingRuleItem(DrawingRuleType type, string fileName)
        {
            Type = type;
            FileName = new FileInfo(fileName);
        }

        public DrawingRuleType Type { get; private set; }

        public FileInfo FileName { get; private set; }

        public string DisplayName
        {
            get { return Path.GetFileNameWithoutExtension(FileName.Name); }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
