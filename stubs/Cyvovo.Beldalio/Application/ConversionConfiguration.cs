// Stand-in for the model engine's configuration folders (Cyvovo.Beldalio.Core.Configuration): the
// conversion folder, which holds the feature converter's plug-in configuration
// (FeatureConversionConfiguration.xml) and conversion files.
using System;
using System.IO;

namespace Cyvovo.Beldalio.Core.Configuration
{
    public static class BeldalioConfiguration
    {
        /// <summary>
        /// The conversion folder; by default &lt;ApplicationData&gt;/Beldalio/Conversion.
        /// </summary>
        public static string ConversionFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Beldalio", "Conversion");

        public static string GetConversionFolder()
        {
            return ConversionFolder;
        }
    }
}
