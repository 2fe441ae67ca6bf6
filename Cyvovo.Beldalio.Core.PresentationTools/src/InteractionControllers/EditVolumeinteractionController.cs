using Cyvovo.Core.Interaction;

namespace Cyvovo.Beldalio.Core.PresentationTools.InteractionControllers
{
    /// <summary>
    /// Implements an interaction controller used to edit volumes.
    /// </summary>
    public class EditVolumeInteractionController : InteractionController
    {
        /// <summary>
        /// Constructs the <see cref="EditVolumeInteractionController"/> object.
        /// </summary>
        public EditVolumeInteractionController(InteractionResultDelegate interactionResultDelegate) : base(interactionResultDelegate)
        {
        }

        /// <inheritdoc/>
        public override InteractionResult CreateInteractionResult()
        {
            // Every call returns a new EditVolumeResult, so no state carries over from one
            // interaction to the next.
            return new EditVolumeResult();
        }
    }

    /// <summary>
    /// Carries no data; only its type marks the interaction result as a volume edit.
    /// </summary>
    internal class EditVolumeResult : InteractionResult
    {
        public EditVolumeResult()
        {            
        }
    }
}
