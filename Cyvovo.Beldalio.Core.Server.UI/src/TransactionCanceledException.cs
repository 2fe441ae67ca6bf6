using System;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Exception class for user canceling during transaction operation
    /// </summary>
    class TransactionCanceledException : Exception
    {
        /// <summary>
        /// Thrown to signal that the user cancelled during a transaction operation.
        /// </summary>
        public TransactionCanceledException()
        {
        }

    }
}
