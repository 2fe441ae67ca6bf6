/*
 * Attribute comparison operators backed by int; None is -1, so the real operators count up from
 * zero.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum MapAttributeOperator : int
    {
        None = -1,
        Equal= 0,
        NotEqual = 1,
        LessThan = 2,
        LessThanOrEqual = 3,
        GreaterThan = 4,
        GreaterThanOrEqual = 5,
        IsNull = 6,
        IsNotNull = 7,
        Between = 8
    }
}
