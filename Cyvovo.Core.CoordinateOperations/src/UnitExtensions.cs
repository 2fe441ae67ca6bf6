/*
 * Maps the core Unit to the library's Unit and returns the library's translated text for it. Any
 * unlisted value maps to Unspecified.
 */
using Quadri.GeodeticParameters;

namespace Cyvovo.Core.CoordinateOperations
{
    public static class UnitExtensions
    {
        public static string Translated(this Unit self)
        {
            var unit = self switch
            {
                Unit.Meter => Quadri.GeodeticParameters.Unit.Meter,
                Unit.InternationalFoot => Quadri.GeodeticParameters.Unit.InternationalFoot,
                Unit.USSurveyFoot => Quadri.GeodeticParameters.Unit.USSurveyFoot,
                _ => Quadri.GeodeticParameters.Unit.Unspecified,
            };

            // This calls Translated on the library's Unit type, not on this extension, so it does
            // not recurse.
            return unit.Translated();
        }
    }
}
