/*
 * Holds an optional longitude and latitude bounding box, where any bound may be null.
 */
namespace Cyvovo.Core.CoordinateOperations
{
    public struct AreaOfUse
    {
        public double? MinLongitude { get; set; }

        public double? MinLatitude { get; set; }

        public double? MaxLongitude { get; set; }

        public double? MaxLatitude { get; set; }
    }
}
