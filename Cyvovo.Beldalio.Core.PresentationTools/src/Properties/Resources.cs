// The project's strongly-typed resource class (Properties/Resources), written by hand: the strings
// come from Properties/Resources.resx.
using System.Globalization;
using System.Resources;

namespace Cyvovo.Beldalio.Core.PresentationTools.Properties
{
    /// <summary>
    /// Exposes each entry of the embedded string table as a static property. Every property looks
    /// up its key through the one shared ResourceManager, using the Culture override.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Built on first access to ResourceManager and reused for every lookup after that.
        /// </summary>
        private static ResourceManager resourceMan;

        /// <summary>
        /// Stays null until Culture is set. A null culture makes GetString use the current UI
        /// culture of the calling thread.
        /// </summary>
        private static CultureInfo resourceCulture;

        /// <summary>
        /// Holds no state, because all members are static.
        /// </summary>
        internal Resources()
        {
        }

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    // The base name must match the namespace-qualified name of the embedded
                    // resources. If no neutral resources are found under that name, GetString
                    // throws MissingManifestResourceException.
                    resourceMan = new ResourceManager("Cyvovo.Beldalio.Core.PresentationTools.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the culture used by every later lookup, across all the string
        /// properties.
        /// </summary>
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ActiveWindowHasMissingTask
        {
            // The key passed to GetString is the property's own name. GetString returns null when
            // the key is missing from the resource set.
            get { return ResourceManager.GetString("ActiveWindowHasMissingTask", resourceCulture); }
        }

        internal static string CrossSection_BaseLineDeleted
        {
            get { return ResourceManager.GetString("CrossSection_BaseLineDeleted", resourceCulture); }
        }

        internal static string CrossSection_BaseLineError
        {
            get { return ResourceManager.GetString("CrossSection_BaseLineError", resourceCulture); }
        }

        internal static string DrawingRulesNotPossibleToSaveToTask
        {
            get { return ResourceManager.GetString("DrawingRulesNotPossibleToSaveToTask", resourceCulture); }
        }

        internal static string LongSection_BaseLineDeleted
        {
            get { return ResourceManager.GetString("LongSection_BaseLineDeleted", resourceCulture); }
        }

        internal static string LongSection_BaseLineError
        {
            get { return ResourceManager.GetString("LongSection_BaseLineError", resourceCulture); }
        }

        internal static string SavedToTask
        {
            get { return ResourceManager.GetString("SavedToTask", resourceCulture); }
        }

        internal static string TaskIsNull
        {
            get { return ResourceManager.GetString("TaskIsNull", resourceCulture); }
        }

        internal static string TaskIsReadonly
        {
            get { return ResourceManager.GetString("TaskIsReadonly", resourceCulture); }
        }

        internal static string TempDataIsNotSavedToPresentationTask
        {
            get { return ResourceManager.GetString("TempDataIsNotSavedToPresentationTask", resourceCulture); }
        }

        internal static string TempDataRemovedIsNotSavedToPresentationTask
        {
            get { return ResourceManager.GetString("TempDataRemovedIsNotSavedToPresentationTask", resourceCulture); }
        }
    }
}
