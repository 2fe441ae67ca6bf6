/*
 * Three options for creating features, numbered from 1, with no member at zero.
 */
namespace Cyvovo.Beldalio.Core.AFP
{
    public enum AFPCreateFeatureOptions
    {
        OnMissingFeature = 1,
        OnMissingFeatureByLane = 2,
        OnExistingFeature = 3
    }
}
