// Stand-in for the model engine's property editor (Cyvovo.Beldalio.Core.UI.PropertyEditor): the
// host view that edits the properties of the selected objects.
namespace Cyvovo.Beldalio.Core.UI.PropertyEditor
{
    public class PropertyEditorView : Cyvovo.Core.UI.UiViewBase
    {
        public override string Caption
        {
            get { return "Property editor"; }
        }
    }
}
