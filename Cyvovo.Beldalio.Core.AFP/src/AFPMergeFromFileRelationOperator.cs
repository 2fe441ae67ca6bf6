/*
 * Comparison operators for merge-from-file rules, numbered 1 to 5 starting at Equal.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPMergeFromFileRelationOperator
    {
        Equal = 1,
        Greater = 2,
        GreaterOrEqual = 3,
        LessThan = 4,
        LessThanOrEqual = 5,
    }
}
