namespace Cyvovo.Core.CoordinateOperations
{
    /// <summary>
    /// Linear unit of a coordinate system axis.
    /// </summary>
    public enum Unit
    {
        Unspecified,
        Meter,
        InternationalFoot,
        USSurveyFoot,
        Yard,
        Chain,
        NamibianMeter
    }
}
