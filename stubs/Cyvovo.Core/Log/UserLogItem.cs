// Stand-in for the host's user-log item (Cyvovo.Core): a message with a level and the object it
// is about, logged as a user-log message.
namespace Cyvovo.Core.Log
{
    public class UserLogItem : IUserLogItem
    {
        public UserLogItem(int level, string message)
        {
            Level = level;
            Message = message;
        }

        public int Level { get; private set; }

        public string Message { get; private set; }

        public object Item { get; set; }

        public override string ToString()
        {
            return Item == null ? Message : Message + " (" + Item + ")";
        }
    }
}
