// Stand-in for the host's model unit systems (Cyvovo.Core).
namespace Cyvovo.Core.UnitConfiguration
{
    public enum UnitSystem
    {
        METRE,
        MILLIMETRE
    }
}
