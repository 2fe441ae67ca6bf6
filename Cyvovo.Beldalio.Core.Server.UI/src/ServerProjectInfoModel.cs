namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Status text for a server project; Empty is a shared null object with an empty status.
    /// </summary>
    internal class ServerProjectInfoModel
    {
        /// <summary>
        /// Null ServerProjectInfoModel.
        /// </summary>
        public readonly static ServerProjectInfoModel NullObject = new ServerProjectInfoModel(string.Empty);

        /// <summary>
        /// Null Object
        /// </summary>
        public static ServerProjectInfoModel Empty
        {
            get
            {
                return NullObject;
            }
        }

        /// <summary>
        /// Constructs new ServerProjectInfoModel.
        /// </summary>
        /// <param name="message"></param>
        internal ServerProjectInfoModel(string message)
        {
            StatusText = message;
        }

        /// <summary>
        /// Constructs new ServerProjectInfoModel.
        /// </summary>
        /// <param name="info"></param>
        public ServerProjectInfoModel(ServerProjectInfoModel info)
        {
            StatusText = info.StatusText;
        }

        /// <summary>
        /// StatusText in the info model.
        /// </summary>
        public string StatusText { get; private set; }


        /// <summary>
        /// ToString override.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return StatusText;
        }
    }
}
