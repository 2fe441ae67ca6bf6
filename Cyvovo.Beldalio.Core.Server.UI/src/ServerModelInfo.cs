namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Message holder for a server entity; Empty is a shared null object used in place of null.
    /// </summary>
    internal class ServerModelInfo
    {
        /// <summary>
        /// Null ServerModelInfo
        /// </summary>
        public readonly static ServerModelInfo NullObject = new ServerModelInfo(string.Empty);

        /// <summary>
        /// NullObject Property
        /// </summary>
        public static ServerModelInfo Empty
        {
            get { return NullObject; }
        }

        /// <summary>
        /// Constructs new ServerModelInfo.
        /// </summary>
        /// <param name="message"></param>
        public ServerModelInfo(string message)
        {
            Message = message ;
        }

        /// <summary>
        /// Info message
        /// </summary>
        string Message
        {
            get ;
            set;
        }

        /// <summary>
        /// ToString override
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Message;
        }
    }
}
