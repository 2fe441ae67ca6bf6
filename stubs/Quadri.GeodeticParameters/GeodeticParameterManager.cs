// Stand-in for the geodetic-parameter catalogue library (Quadri.GeodeticParameters): a small EPSG
// catalogue that the projection engine ProjNET can build. It knows
//   geodetic   4326 WGS 84, 4258 ETRS89;
//   projected  3857 WGS 84 / Pseudo-Mercator, 32601-32660 and 32701-32760 WGS 84 / UTM north and
//              south zones, 25828-25838 ETRS89 / UTM zones 28N-38N;
//   vertical   5941 NN2000 height, 5703 NAVD88 height, 6360 NAVD88 height (ftUS), 3855 EGM2008 height;
//   compound   5972 and 5973 ETRS89 / UTM zone 32N and 33N + NN2000 height.
// Every other code is not found (null).
using System;
using System.Globalization;
using ProjNet.CoordinateSystems;

namespace Quadri.GeodeticParameters
{
    public class GeodeticParameterManager
    {
        private const string EpsgLibrary = "EPSG";

        private const string Etrs89Wkt =
            "GEOGCS[\"ETRS89\",DATUM[\"European_Terrestrial_Reference_System_1989\",SPHEROID[\"GRS 1980\",6378137,298.257222101,AUTHORITY[\"EPSG\",\"7019\"]],TOWGS84[0,0,0,0,0,0,0],AUTHORITY[\"EPSG\",\"6258\"]],"
            + "PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",\"8901\"]],UNIT[\"degree\",0.0174532925199433,AUTHORITY[\"EPSG\",\"9122\"]],AUTHORITY[\"EPSG\",\"4258\"]]";

        private const string Etrs89UtmWkt =
            "PROJCS[\"ETRS89 / UTM zone {0}N\",{1},PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",{2}],"
            + "PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1,AUTHORITY[\"EPSG\",\"9001\"]],AUTHORITY[\"EPSG\",\"{3}\"]]";

        public static GeodeticParameterManager Instance { get; } = new GeodeticParameterManager();

        private readonly CoordinateSystemFactory m_Factory = new CoordinateSystemFactory();

        private GeodeticParameterManager()
        {
        }

        /// <summary>
        /// Looks the code up in the EPSG catalogue when the library is empty or "EPSG", or for any
        /// library when anyLibrary is set.
        /// </summary>
        public GeodeticParameter_Projected FindProjectedGeodeticParameter(string library, int id, bool anyLibrary)
        {
            if (!anyLibrary && !IsEpsg(library))
                return null;

            if (id == 3857)
                return new GeodeticParameter_Projected(ProjectedCoordinateSystem.WebMercator, Area(-180, -85.06, 180, 85.06));

            int zone = id % 100;
            double minLongitude = zone * 6 - 186;
            switch (id - zone)
            {
            case 32600:
            case 32700:
                if (zone < 1 || zone > 60)
                    return null;
                bool north = id < 32700;
                return new GeodeticParameter_Projected(ProjectedCoordinateSystem.WGS84_UTM(zone, north), north ? Area(minLongitude, 0, minLongitude + 6, 84) : Area(minLongitude, -80, minLongitude + 6, 0));
            case 25800:
                if (zone < 28 || zone > 38)
                    return null;
                string wkt = string.Format(CultureInfo.InvariantCulture, Etrs89UtmWkt, zone, Etrs89Wkt, zone * 6 - 183, id);
                return new GeodeticParameter_Projected((ProjectedCoordinateSystem)m_Factory.CreateFromWkt(wkt), Area(minLongitude, 0, minLongitude + 6, 84));
            default:
                return null;
            }
        }

        public GeodeticParameter_Vertical FindVerticalGeodeticParameter(string library, int id, bool anyLibrary)
        {
            if (!anyLibrary && !IsEpsg(library))
                return null;

            switch (id)
            {
            case 5941:
                return new GeodeticParameter_Vertical(id, "NN2000 height", Unit.Meter);
            case 5703:
                return new GeodeticParameter_Vertical(id, "NAVD88 height", Unit.Meter);
            case 6360:
                return new GeodeticParameter_Vertical(id, "NAVD88 height (ftUS)", Unit.USSurveyFoot);
            case 3855:
                return new GeodeticParameter_Vertical(id, "EGM2008 height", Unit.Meter);
            default:
                return null;
            }
        }

        public GeodeticParameter_Geodetic FindGeodeticGeodeticParameter(int id)
        {
            switch (id)
            {
            case 4326:
                return new GeodeticParameter_Geodetic(GeographicCoordinateSystem.WGS84, Area(-180, -90, 180, 90));
            case 4258:
                return new GeodeticParameter_Geodetic((GeographicCoordinateSystem)m_Factory.CreateFromWkt(Etrs89Wkt), Area(-16.1, 32.88, 40.18, 84.73));
            default:
                return null;
            }
        }

        public GeodeticParameter_Compound FindCompoundGeodeticParameter(int id)
        {
            switch (id)
            {
            case 5972:
                return new GeodeticParameter_Compound(id, FindProjectedGeodeticParameter(EpsgLibrary, 25832, false), FindVerticalGeodeticParameter(EpsgLibrary, 5941, false));
            case 5973:
                return new GeodeticParameter_Compound(id, FindProjectedGeodeticParameter(EpsgLibrary, 25833, false), FindVerticalGeodeticParameter(EpsgLibrary, 5941, false));
            default:
                return null;
            }
        }

        private static bool IsEpsg(string library)
        {
            return string.IsNullOrEmpty(library) || string.Equals(library, EpsgLibrary, StringComparison.OrdinalIgnoreCase);
        }

        private static AreaOfUse Area(double minLongitude, double minLatitude, double maxLongitude, double maxLatitude)
        {
            return new AreaOfUse { MinLongitude = minLongitude, MinLatitude = minLatitude, MaxLongitude = maxLongitude, MaxLatitude = maxLatitude };
        }
    }
}
