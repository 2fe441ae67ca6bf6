// Stand-in for the unit enum of the geodetic-parameter catalogue library (Quadri.GeodeticParameters)
// and its translated display names.
namespace Quadri.GeodeticParameters
{
    public enum Unit
    {
        Unspecified,
        Meter,
        InternationalFoot,
        USSurveyFoot,
    }

    public static class UnitExtensions
    {
        /// <summary>
        /// The display name of the unit (the stand-in has the English names only).
        /// </summary>
        public static string Translated(this Unit self)
        {
            switch (self)
            {
            case Unit.Meter:
                return "Meter";
            case Unit.InternationalFoot:
                return "International foot";
            case Unit.USSurveyFoot:
                return "US survey foot";
            default:
                return "Unspecified";
            }
        }
    }
}
