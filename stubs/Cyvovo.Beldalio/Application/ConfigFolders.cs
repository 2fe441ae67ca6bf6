// Stand-in for the application configuration (Cyvovo.Beldalio): the user's configuration folder and
// the default one shipped beside the program, where rule sets and templates are kept.
using System.IO;

namespace Cyvovo.Beldalio
{
    public static partial class BeldalioConfiguration
    {
        /// <summary>The user's configuration: &lt;ApplicationData&gt;/Beldalio/Configuration.</summary>
        public static string CurrentConfigFolder
        {
            get { return Path.Combine(ApplicationDataFolder, "Configuration"); }
        }

        /// <summary>The configuration shipped with the program: &lt;program folder&gt;/Configuration.</summary>
        public static string DefaultConfigFolder
        {
            get { return Path.Combine(Cyvovo.Core.Application.EnvironmentBase.AppPath, "Configuration"); }
        }
    }
}
