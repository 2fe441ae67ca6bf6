/*
 * Describes one merge action: the 1-based file column whose value validates or updates an
 * attribute type, with -1 meaning unset.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public class AFPMergeFromFileAction
    {
        public AFPMergeFromFileActionType ActionType { get; set; } = AFPMergeFromFileActionType.Validate;

        public int AttributeTypeId { get; set; } = -1;

        public int FileColumn { get; set; } = -1;

        public AFPMergeFromFileAction()
        {

        }
    }
}
