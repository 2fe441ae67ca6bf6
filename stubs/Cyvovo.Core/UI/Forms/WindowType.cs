// Stand-in for the host's window kinds (Cyvovo.Core): plan (2D), scene (3D) and section windows.
namespace Cyvovo.Core.UI.Forms
{
    public enum WindowType
    {
        Plan,
        Scene,
        Section,
        _3D = Scene
    }
}
