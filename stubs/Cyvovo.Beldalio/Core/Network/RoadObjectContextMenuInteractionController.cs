// Stand-in for the model engine's network interactions (Cyvovo.Beldalio.Core.Network.Interactions):
// the controller that is active while no editing goes on, offering the context menu of road
// objects.
namespace Cyvovo.Beldalio.Core.Network.Interactions
{
    public class RoadObjectContextMenuInteractionController : Cyvovo.Core.Tools.InteractionControllerBase
    {
    }
}
