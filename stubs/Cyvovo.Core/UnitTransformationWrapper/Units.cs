// Stand-in for the host's unit transformation (Cyvovo.Core): converts distances between meters and
// the unit the application shows distances in (the application's unit system, meters unless set).
using Cyvovo.Core.UnitConfiguration;

namespace Cyvovo.Core.UnitTransformationWrapper
{
    /// <summary>
    /// Meter and Metric are meters; ApplicationUnit and Topocentric the unit the user sees.
    /// Centimeter (SwedishDistanceUnit) is the kind the section tools keep their distances in:
    /// their callers store it in fields named in meters (a 25 m default depth), so it is meters too.
    /// </summary>
    public enum DistanceType
    {
        Meter,
        ApplicationUnit,
        Metric = Meter,
        Topocentric = ApplicationUnit,
        Centimeter,
        SwedishDistanceUnit = Centimeter,
        Metre
    }

    public partial class Units
    {
        /// <summary>
        /// The unit system distances are shown in.
        /// </summary>
        public static UnitSystem ApplicationUnitSystem { get; set; } = UnitSystem.METRE;

        public DistanceUnits Distance { get; } = new DistanceUnits();
    }

    public class DistanceUnits
    {
        public double Convert(DistanceType from, double value, DistanceType to)
        {
            return value * MetersPer(from) / MetersPer(to);
        }

        public string GetUnitText(DistanceType type)
        {
            return MetersPer(type) == 1 ? "m" : "mm";
        }

        private static double MetersPer(DistanceType type)
        {
            return type == DistanceType.Meter || type == DistanceType.Centimeter || type == DistanceType.Metre || Units.ApplicationUnitSystem == UnitSystem.METRE ? 1 : 0.001;
        }
    }
}
