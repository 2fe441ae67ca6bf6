using System.Drawing;
using Cyvovo.Beldalio.Core.Server.UI.Resources;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The images of the server commands and nodes. The SVG images are the text of
    /// blank drawings in ConfigurationResources.resx; the bitmaps are blank placeholders made in
    /// code, as the original images are not available.
    /// </summary>
    internal class ConfigurationResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Cyvovo.Beldalio.Core.Server.UI.ConfigurationResources", typeof(ConfigurationResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string Present3D_svg
        {
            get { return ResourceManager.GetString("Present3D_svg"); }
        }

        internal static string PresentPlan_svg
        {
            get { return ResourceManager.GetString("PresentPlan_svg"); }
        }

        internal static Bitmap QuadriDCMEntity_24
        {
            get { return PlaceholderImages.Blank("QuadriDCMEntity_24", 24, 24); }
        }

        internal static Bitmap QuadriDCMModel_24
        {
            get { return PlaceholderImages.Blank("QuadriDCMModel_24", 24, 24); }
        }

        internal static Bitmap QuadriDCMProject_24
        {
            get { return PlaceholderImages.Blank("QuadriDCMProject_24", 24, 24); }
        }
    }
}
