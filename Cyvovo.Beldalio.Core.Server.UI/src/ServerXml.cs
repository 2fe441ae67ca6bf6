namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The server-properties file kept beside a workset.
    /// </summary>
    public static class ServerXml
    {
        public const string Extension = ".Server.xml";

        /// <summary>
        /// "&lt;model name&gt;.Server.xml", the file Utilities.getWorksetProperties reads for the
        /// model.
        /// </summary>
        public static string CreateFileName(QuadriModel model)
        {
            return Utilities.GetQuadriModelNameFromQuadriModel(model) + Extension;
        }
    }
}
