/*
 * Adapts geodetic parameter objects into CoordinateSystemInfo values for the projection, vertical
 * and compound parts of a CRS. Each property getter builds a new info object on every read.
 * Projection uses the projected system when present and otherwise the geodetic one. The first
 * constructor leaves ProjectionImpl null, so that geodetic path is taken. Compound reads
 * Projection and Vertical to settle its unit.
 */
using Quadri.GeodeticParameters;

namespace Cyvovo.Core.CoordinateOperations
{
    internal class GeodeticParametersCrsDataInfo : ICrsDataInfo
    {
        public virtual CoordinateSystemInfo Projection
        {
            get
            {
                if (ProjectionImpl != null)
                {
                    var info = new CoordinateSystemInfo();
                    info.Name = ProjectionImpl.Name;
                    info.EpsgId = ProjectionImpl.Id;
                    if (ProjectionImpl.CartesianCS != null)
                        info.Unit = CrsHelpers.ToCoreUnit(ProjectionImpl.CartesianCS.Unit);
                    else
                        info.Unit = Unit.Unspecified;
                    info.DetailedName = ProjectionImpl.ToString();
                    var areaOfUse = ProjectionImpl.AreaOfUse;
                    // The area is copied into a local because ConvertAreaOfUse takes it by ref,
                    // and a property cannot be passed by ref.
                    info.AreaOfUse = CrsHelpers.ConvertAreaOfUse(ref areaOfUse);
                    return info;
                }

                if (GeodeticImpl != null)
                {
                    var info = new CoordinateSystemInfo();
                    info.Name = GeodeticImpl.Name;
                    info.EpsgId = GeodeticImpl.Id;
                    // A geodetic system has no unit here, whatever its parameters say.
                    info.Unit = Unit.Unspecified;
                    info.DetailedName = GeodeticImpl.ToString();
                    var areaOfUse = GeodeticImpl.AreaOfUse;
                    info.AreaOfUse = CrsHelpers.ConvertAreaOfUse(ref areaOfUse);
                    return info;
                }

                return null;
            }
        }

        public virtual CoordinateSystemInfo Vertical
        {
            get
            {
                if (VerticalImpl == null)
                    return null;

                var info = new CoordinateSystemInfo();
                info.Name = VerticalImpl.Name;
                info.EpsgId = VerticalImpl.Id;
                // With no Cartesian system, Unit keeps its default value before the fallback check
                // below.
                if (VerticalImpl.CartesianCS != null)
                    info.Unit = CrsHelpers.ToCoreUnit(VerticalImpl.CartesianCS.Unit);

                // fall back on the unit of the projection when the vertical system has none
                if (info.Unit == Unit.Unspecified && ProjectionImpl != null && ProjectionImpl.CartesianCS != null)
                    info.Unit = CrsHelpers.ToCoreUnit(ProjectionImpl.CartesianCS.Unit);

                info.DetailedName = VerticalImpl.ToString();
                var areaOfUse = VerticalImpl.AreaOfUse;
                info.AreaOfUse = CrsHelpers.ConvertAreaOfUse(ref areaOfUse);
                return info;
            }
        }

        public virtual CoordinateSystemInfo Compound
        {
            get
            {
                if (CompoundImpl == null)
                    return null;

                // Only the name and code come from the compound object; no DetailedName or
                // AreaOfUse is set.
                var info = new CoordinateSystemInfo();
                info.Name = CompoundImpl.Name;
                info.EpsgId = CompoundImpl.Id;

                var projection = Projection;
                var projectionUnit = projection != null ? projection.Unit : Unit.Unspecified;
                var vertical = Vertical;
                var verticalUnit = vertical != null ? vertical.Unit : Unit.Unspecified;

                // The unit is kept only when both parts agree. Meter and Meter give Meter, while
                // Meter and a foot unit give Unspecified. When both parts are missing, each side
                // is Unspecified, so the result is Unspecified too.
                info.Unit = projectionUnit == verticalUnit ? projectionUnit : Unit.Unspecified;
                return info;
            }
        }

        public GeodeticParameter_Projected ProjectionImpl { get; set; }

        public GeodeticParameter_Vertical VerticalImpl { get; set; }

        public GeodeticParameter_Compound CompoundImpl { get; set; }

        public GeodeticParameter_Geodetic GeodeticImpl { get; set; }

        internal GeodeticParametersCrsDataInfo(GeodeticParameter_Geodetic geodetic, GeodeticParameter_Vertical vertical)
        {
            GeodeticImpl = geodetic;
            VerticalImpl = vertical;
        }

        internal GeodeticParametersCrsDataInfo(GeodeticParameter_Projected projected, GeodeticParameter_Vertical vertical, GeodeticParameter_Compound compound)
        {
            ProjectionImpl = projected;
            VerticalImpl = vertical;
            CompoundImpl = compound;
        }
    }
}
