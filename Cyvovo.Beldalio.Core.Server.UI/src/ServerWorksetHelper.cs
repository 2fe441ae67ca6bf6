using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// Finds the worksets downloaded from servers.
    /// </summary>
    public static class ServerWorksetHelper
    {
        /// <summary>
        /// The files with the extension (".QuadriModel", say) anywhere below the download folder,
        /// sorted by name; none when the folder does not exist.
        /// </summary>
        public static List<string> GetAllFilesRecursive(string extension)
        {
            string root = ServerUI.FindQuadriDownloadFolderRoot().TrimEnd('\\', '/');
            if (root.Length == 0 || !Directory.Exists(root))
            {
                return new List<string>();
            }

            return Directory.GetFiles(root, "*" + extension, SearchOption.AllDirectories)
                .OrderBy(f => f, System.StringComparer.OrdinalIgnoreCase)
                .ToList();
        }
    }
}
