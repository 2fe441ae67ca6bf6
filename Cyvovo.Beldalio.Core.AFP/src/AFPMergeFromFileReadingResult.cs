/*
 * Outcomes of reading a merge file; Success is zero, so an unset value reads as success.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPMergeFromFileReadingResult
    {
        Success = 0,
        FileNotFound = 1,
        WrongFormat = 2,
        IOError = 3,
        Unknown = 0x64
    }
}
