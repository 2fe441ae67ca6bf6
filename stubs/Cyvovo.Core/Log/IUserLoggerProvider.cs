// Stand-in for the host's user-log provider interface (Cyvovo.Core).
namespace Cyvovo.Core.Log
{
    public interface IUserLoggerProvider
    {
    }
}
