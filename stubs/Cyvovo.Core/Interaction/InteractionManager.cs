// Stand-in for the host's interaction manager (Cyvovo.Core): keeps the interaction controller
// that takes the input in the views now.
using Cyvovo.Core.Tools;

namespace Cyvovo.Core.Interaction
{
    public partial class InteractionManager
    {
        /// <summary>The controller taking the input now; null while none does.</summary>
        public InteractionControllerBase ActiveController { get; set; }
    }
}

namespace Cyvovo.Core.Application
{
    public partial class ApplicationBase
    {
        public Cyvovo.Core.Interaction.InteractionManager InteractionManager { get; } = new Cyvovo.Core.Interaction.InteractionManager();
    }
}
