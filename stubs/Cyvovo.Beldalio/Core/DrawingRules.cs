// Stand-in for the model engine's drawing rules (Cyvovo.Beldalio.Core): a drawing rule is a file
// in the configuration's drawing-rule folder for its kind of window.
using System.IO;

namespace Cyvovo.Beldalio.Core
{
    public enum DrawingRuleType
    {
        _2DPlan,
        _3D
    }

    public class DrawingRuleItem
    {
        internal DrawingRuleItem(DrawingRuleType type, string fileName)
        {
            Type = type;
            FileName = fileName;
        }

        public DrawingRuleType Type { get; private set; }

        public string FileName { get; private set; }

        public string DisplayName
        {
            get { return Path.GetFileNameWithoutExtension(FileName); }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
