// Stand-in for the model engine's 2D/3D windows (Cyvovo.Beldalio.Core.UI.OSG): their common settings.
namespace Cyvovo.Beldalio.Core.UI.OSG
{
    public sealed class OsgCommonSettings
    {
        public static OsgCommonSettings Default { get; } = new OsgCommonSettings();

        /// <summary>
        /// Windows draw on a background thread.
        /// </summary>
        public bool AsynchronousRenderingEnabled { get; set; } = true;
    }
}
