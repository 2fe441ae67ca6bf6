// Stand-in for the model engine's reader options (Cyvovo.Beldalio.Tools): what every reader of the
// engine applies to what it read (an elevation delta, heights given as depths, elevations that
// mean "none", a phase, a start and an end date), and the adapter's last-used options, kept per
// format in <ApplicationData>/Beldalio/ReaderSettings/<format name>.xml.
using System;
using System.Collections.Generic;
using System.IO;
using Cyvovo.Core.IO;

namespace Cyvovo.Beldalio.Tools
{
    public abstract class ReadOptionsBase : ImExFormatAdapterOptionsBase
    {
        public enum AttributeOrigns
        {
            Delimited
        }

        public AttributeOrigns AttributeOrign { get; set; }

        /// <summary>
        /// Added to every height read.
        /// </summary>
        public double ElevationDelta { get; set; }

        /// <summary>
        /// The heights read are depths (positive down).
        /// </summary>
        public bool HasDepthsOnly { get; set; }

        /// <summary>
        /// Heights that mean the height is not known.
        /// </summary>
        public List<double> UndefinedElevation { get; } = new List<double>();

        public string Phase { get; set; }

        public DateTime StartDate { get; set; } = DateTime.Today;

        public DateTime EndDate { get; set; } = DateTime.Today;

        public bool IsEndDateSet { get; set; }

        /// <summary>
        /// Takes the options last stored for the format; false when there are none.
        /// </summary>
        public bool GetLastReaderSettings(string formatName)
        {
            string file = SettingsFile(formatName);
            if (!File.Exists(file))
                return false;
            string text = File.ReadAllText(file);
            SerializedAdapterSpecificOptions = text;
            return Deserialize(text);
        }

        public void StoreReaderSettings(string formatName)
        {
            string file = SettingsFile(formatName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, Serialize());
        }

        /// <summary>
        /// Brings the serialized adapter options up to date with the option groups.
        /// </summary>
        public void UpdateSettingsFromSubOptions()
        {
            SerializedAdapterSpecificOptions = Serialize();
        }

        private static string SettingsFile(string formatName)
        {
            return Path.Combine(BeldalioConfiguration.ApplicationDataFolder, "ReaderSettings", formatName + ".xml");
        }
    }
}
