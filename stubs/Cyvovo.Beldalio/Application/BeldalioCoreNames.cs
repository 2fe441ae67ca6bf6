// Stand-in for the application services (Beldalio.Core): the configuration and resource helper
// types that the parts import by alias.
namespace Beldalio.Core.Configuration
{
    /// <summary>
    /// Locations relative to the configuration folder.
    /// </summary>
    public static class RelativeLocations
    {
    }

    /// <summary>
    /// The ids of the application's windows.
    /// </summary>
    public static class QuadriWindows
    {
    }

    /// <summary>
    /// The names the licence and sign-in services use.
    /// </summary>
    public static class AccessManagementConstants
    {
    }
}

namespace Beldalio.Core.Resources.ResourceUI
{
    public static class ResourceHelper
    {
        /// <summary>
        /// Conversions of resources (images, icons).
        /// </summary>
        public static class Convert
        {
        }
    }
}
