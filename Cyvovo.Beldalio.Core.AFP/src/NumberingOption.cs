/*
 * Choices for handling existing numbers during numbering; overwriting is the zero default.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum NumberingOption : uint
    {
        OverwriteExistingNumbers = 0,
        KeepExistingNumbers = 1,
        KeepExistingNumbersButStartFromInput = 2,
    }
}
