// Stand-in for the model engine's segment editor (Cyvovo.Beldalio.Core.UI.SegmentEditor): the
// host view that shows a run of net elements and the features on them.
namespace Cyvovo.Beldalio.Core.UI.SegmentEditor
{
    public class SegmentEditorView : Cyvovo.Core.UI.UiViewBase
    {
        public override string Caption
        {
            get { return "Segment editor"; }
        }

        /// <summary>The net elements the editor shows; null when none are loaded.</summary>
        public QuadriNetElementSet NetElements { get; set; }

        /// <summary>The features the editor shows on its net elements.</summary>
        public QuadriFeatureSet Features { get; set; }
    }
}
