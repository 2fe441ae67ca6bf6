// Stand-in for the parameter records of the geodetic-parameter catalogue library
// (Quadri.GeodeticParameters): projected, geodetic, vertical and compound systems with their
// name, EPSG code, axis unit and area of use.
using ProjNet.CoordinateSystems;

namespace Quadri.GeodeticParameters
{
    /// <summary>
    /// Bounds of the area of use in degrees; null where the catalogue gives none.
    /// </summary>
    public struct AreaOfUse
    {
        public double? MinLongitude { get; set; }

        public double? MinLatitude { get; set; }

        public double? MaxLongitude { get; set; }

        public double? MaxLatitude { get; set; }
    }

    public class CartesianCS
    {
        public CartesianCS(Unit unit)
        {
            Unit = unit;
        }

        public Unit Unit { get; }
    }

    public abstract class GeodeticParameter
    {
        protected GeodeticParameter(int id, string name, AreaOfUse areaOfUse)
        {
            Id = id;
            Name = name;
            AreaOfUse = areaOfUse;
        }

        public int Id { get; }

        public string Name { get; }

        public AreaOfUse AreaOfUse { get; }

        public override string ToString()
        {
            return Id + ": " + Name;
        }
    }

    public class GeodeticParameter_Projected : GeodeticParameter
    {
        internal GeodeticParameter_Projected(ProjectedCoordinateSystem system, AreaOfUse areaOfUse)
            : base((int)system.AuthorityCode, system.Name, areaOfUse)
        {
            CoordinateSystem = system;
            CartesianCS = new CartesianCS(UnitOf(system.LinearUnit.MetersPerUnit));
        }

        public CartesianCS CartesianCS { get; }

        /// <summary>
        /// The system as the projection engine (ProjNET) reads it.
        /// </summary>
        public ProjectedCoordinateSystem CoordinateSystem { get; }

        private static Unit UnitOf(double metersPerUnit)
        {
            if (metersPerUnit == 1.0)
                return Unit.Meter;
            if (System.Math.Abs(metersPerUnit - 0.3048) < 1e-12)
                return Unit.InternationalFoot;
            if (System.Math.Abs(metersPerUnit - 1200.0 / 3937.0) < 1e-12)
                return Unit.USSurveyFoot;
            return Unit.Unspecified;
        }
    }

    public class GeodeticParameter_Geodetic : GeodeticParameter
    {
        internal GeodeticParameter_Geodetic(GeographicCoordinateSystem system, AreaOfUse areaOfUse)
            : base((int)system.AuthorityCode, system.Name, areaOfUse)
        {
            CoordinateSystem = system;
        }

        /// <summary>
        /// The system as the projection engine (ProjNET) reads it.
        /// </summary>
        public GeographicCoordinateSystem CoordinateSystem { get; }
    }

    public class GeodeticParameter_Vertical : GeodeticParameter
    {
        internal GeodeticParameter_Vertical(int id, string name, Unit unit)
            : base(id, name, new AreaOfUse())
        {
            CartesianCS = new CartesianCS(unit);
        }

        public CartesianCS CartesianCS { get; }
    }

    public class GeodeticParameter_Compound : GeodeticParameter
    {
        internal GeodeticParameter_Compound(int id, GeodeticParameter_Projected horizontal, GeodeticParameter_Vertical vertical)
            : base(id, horizontal.Name + " + " + vertical.Name, horizontal.AreaOfUse)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public GeodeticParameter_Projected Horizontal { get; }

        public GeodeticParameter_Vertical Vertical { get; }

        public int ReferencedProjectedGeodeticParameterId
        {
            get { return Horizontal.Id; }
        }

        public int ReferencedVerticalGeodeticParameterId
        {
            get { return Vertical.Id; }
        }
    }
}
