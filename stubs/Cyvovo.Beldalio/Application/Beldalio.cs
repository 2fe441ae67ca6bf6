// Stand-in for the application services (Cyvovo.Beldalio): the Beldalio facade with the
// application's start switches and current binder, the application configuration and the
// application settings.
using System;
using System.IO;
using System.Linq;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.Toolkits;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio
{
    public static partial class Beldalio
    {
        /// <summary>
        /// The running application.
        /// </summary>
        public static ApplicationBase Instance
        {
            get { return ApplicationBase.Instance; }
        }

        /// <summary>
        /// False when the application runs without dialogs (started for a batch job).
        /// </summary>
        public static bool ShowForm { get; set; } = true;

        /// <summary>
        /// Shows developer information and debug functions.
        /// </summary>
        public static bool ShowDeveloperInfo { get; set; }

        /// <summary>
        /// The server client logs every instance it sends in a share.
        /// </summary>
        public static bool ServerOperationLogInstances { get; set; }

        /// <summary>
        /// A share stops on fatal validation errors (start switch -stopshareonvalidationerror).
        /// </summary>
        public static bool StopShareOnValidationError { get; set; } = true;

        /// <summary>
        /// The binder of open models; null before one is opened or made.
        /// </summary>
        public static QuadriBinder CurrentBinder
        {
            get { return s_CurrentBinder; }
            set
            {
                s_CurrentBinder = value;
                // the binder is the set of open models: the host reports the change
                ApplicationBase.DataManager?.OnCurrentModelSetChanged();
            }
        }

        private static QuadriBinder s_CurrentBinder;
    }

    /// <summary>
    /// The application configuration: proxy, folders, drawing rules.
    /// </summary>
    public static partial class BeldalioConfiguration
    {
        /// <summary>
        /// How the server client reaches the network (the server client's proxy states: 0 none,
        /// 1 the system's, 2 the one named here).
        /// </summary>
        public static ushort ProxySetting { get; set; }

        public static string ProxyName { get; set; } = "";

        public static int ProxyPort { get; set; }

        /// <summary>
        /// The folder that projects are downloaded from the server into.
        /// </summary>
        public static string DownloadFromServerCustomDownloadPath { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Beldalio", "Download");

        internal static string ApplicationDataFolder
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Beldalio"); }
        }

        /// <summary>
        /// The local cache of type registries.
        /// </summary>
        internal static string TypeRegistryFolder
        {
            get { return Path.Combine(ApplicationDataFolder, "TypeRegistries"); }
        }

        internal static string DefaultBinderFile
        {
            get { return Path.Combine(ApplicationDataFolder, "Default.Binder.xml"); }
        }

        /// <summary>
        /// The folder of the drawing rules of a kind of window.
        /// </summary>
        internal static string DrawingRuleFolder(DrawingRuleType type)
        {
            return Path.Combine(ApplicationDataFolder, "DrawingRules", DrawingRuleFolderName(type));
        }

        /// <summary>
        /// The drawing rule of the kind with the name (its file name without extension, any
        /// case); null when there is none.
        /// </summary>
        public static DrawingRuleItem FindDrawingRule(DrawingRuleType type, string name)
        {
            string folder = DrawingRuleFolder(type);
            if (string.IsNullOrEmpty(name) || !Directory.Exists(folder))
                return null;
            string file = Directory.GetFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : new DrawingRuleItem(type, file);
        }
    }
}

namespace Cyvovo.Beldalio.Properties
{
    /// <summary>
    /// The application's settings.
    /// </summary>
    public sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>
        /// Receives in the background while a workset is open (off by default).
        /// </summary>
        public bool BackgroundReceiveEnable { get; set; }

        public int BackgroundReceiveIntervalMinutes { get; set; } = 10;

        public int UploadedToServer_PlanWindow_BackgroundColour_Argb { get; set; } = unchecked((int)0xFFFFF8E1);

        public int UploadedToServer_3D_BackgroundColour_Argb { get; set; } = unchecked((int)0xFFFFF8E1);

        /// <summary>
        /// The presentation style of the local-changes windows; empty for the built-in one.
        /// </summary>
        public string UploadedToServer_PlanWindow_PresentationStyle { get; set; } = "";

        public string UploadedToServer_3D_PresentationStyle { get; set; } = "";

        /// <summary>A presentation opens in its window as soon as its task is made.</summary>
        public bool AutoOpenPresentations { get; set; } = true;
    }
}
