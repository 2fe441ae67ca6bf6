/*
 * Two actions for merging from a file: validate or update.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPMergeFromFileActionType 
    {
        Validate = 0x1,
        Update = 0x2
    }
}
