// Stand-in for the host's environment and service registry (Cyvovo.Core): the addresses of the
// services the application talks to, from settings of this machine.
using System;

namespace Cyvovo.Core.Application
{
    public partial class EnvironmentBase
    {
        public EnvironmentInfo EnvironmentInfo { get; } = new EnvironmentInfo();
    }

    public class EnvironmentInfo
    {
        /// <summary>
        /// The configuration service: the setting QUADRI_CONFIGURATION_URL, with a trailing slash.
        /// </summary>
        public string QuadriConfigurationUrl
        {
            get { return Environment.GetEnvironmentVariable("QUADRI_CONFIGURATION_URL") ?? "http://localhost:8765/"; }
        }
    }

    /// <summary>
    /// The host's registry of services, handed to the parts that need one.
    /// </summary>
    public partial class ServiceManager
    {
        public static ServiceManager Instance { get; } = new ServiceManager();
    }
}
