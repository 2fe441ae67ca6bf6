// Stand-in for the host's user log (Cyvovo.Core): the log the user sees; a log4net log that can
// also be cleared.
using log4net;

namespace Cyvovo.Core.Log
{
    public interface IUserLog : ILog
    {
        /// <summary>
        /// Empties the user log.
        /// </summary>
        void Clear();
    }
}
