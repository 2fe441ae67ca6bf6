// Stand-in for the model engine's segment editor: the ref-link segmentation of
// AfpSegmentation.cs under the shorter namespace some AFP rules (001) name it by
// (Beldalio.Core.UI.SegmentEditor). The work is done by the Cyvovo.Beldalio.Core.UI.SegmentEditor
// types; these only hand out pieces of their own type.
using System.Linq;
using Cyvovo.Beldalio.Core;

namespace Beldalio.Core.UI.SegmentEditor
{
    public class SegmentInfor : Cyvovo.Beldalio.Core.UI.SegmentEditor.SegmentInfor
    {
    }

    public class SegmentationWithLinkAlgorithm : Cyvovo.Beldalio.Core.UI.SegmentEditor.SegmentationWithLinkAlgorithm
    {
        public SegmentationWithLinkAlgorithm(QuadriRefLink link)
            : base(link)
        {
        }

        public new SegmentInfor[] GetResult()
        {
            return base.GetResult().Cast<SegmentInfor>().ToArray();
        }

        protected override Cyvovo.Beldalio.Core.UI.SegmentEditor.SegmentInfor NewSegment()
        {
            return new SegmentInfor();
        }
    }
}
