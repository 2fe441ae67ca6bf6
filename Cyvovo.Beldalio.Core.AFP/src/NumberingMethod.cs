/*
 * Ways to assign numbers, stored as uint, with Running as the zero default.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum NumberingMethod : uint
    {
        Running = 0,
        AlongDirectionOfTheRoad = 1,
        OrderOfInputData = 2,
    }
}
