// Stand-in for the host's user-log item (Cyvovo.Core): what a user-log message offers its readers.
namespace Cyvovo.Core.Log
{
    public interface IUserLogItem
    {
        int Level { get; }

        string Message { get; }

        object Item { get; set; }
    }
}
