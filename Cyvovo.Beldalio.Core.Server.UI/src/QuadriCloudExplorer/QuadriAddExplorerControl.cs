/*
 * Declares an explorer control that adds nothing to QuadriCloudExplorerControl.
 */
namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    internal class QuadriAddExplorerControl : QuadriCloudExplorerControl
    {
    }
}
