/*
 * Checks coordinate reference systems given either by EPSG codes or by a library name plus encoded
 * blob packages. It covers encoding and decoding package lists, the descriptive string and unit
 * info, equality, and one transform between two EPSG systems. Package and Tgl build the
 * package-based systems. The WKT package is what lets GetInfo read names and units from text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Cyvovo.Core.CoordinateOperations;
using Xunit;

namespace Beldalio.Tests
{
    public class CoordinateOperationsTests
    {
        // A transverse Mercator in US survey feet over WGS 84, with the NN2000 height (metres).
        private const string LocalWkt =
            "COMPD_CS[\"Local + NN2000\",PROJCS[\"Local TM\",GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],"
            + "PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",58],"
            + "PARAMETER[\"central_meridian\",10],PARAMETER[\"scale_factor\",1],PARAMETER[\"false_easting\",100000],PARAMETER[\"false_northing\",0],"
            + "UNIT[\"US survey foot\",0.304800609601219]],VERT_CS[\"NN2000 height\",VERT_DATUM[\"Norwegian Normal Null 2000\",2005],UNIT[\"metre\",1],AUTHORITY[\"EPSG\",\"5941\"]]]";

        private static CrsPackage Package(string type, byte[] blob) => new CrsPackage { TypeOfBlob = type, Blob = blob };

        private static WorldReferenceSystem Tgl(params CrsPackage[] packages) => new WorldReferenceSystem { Library = "TGL", CrsPackages = packages.ToList() };

        [Fact]
        public void EncodedPackagesDecodeToTheSamePackages()
        {
            // An empty blob and the byte values 0 and 255 are included, so the round trip is
            // checked on edge values and on package order.
            var packages = new List<CrsPackage> { Package("WKT", Encoding.UTF8.GetBytes(LocalWkt)), Package("BIN", new byte[0]), Package("BIN", new byte[] { 0, 255, 7 }) };

            var decoded = CrsPackage.DecodeString(CrsPackage.EncodeAsString(packages));

            Assert.Equal(packages.Select(p => p.TypeOfBlob), decoded.Select(p => p.TypeOfBlob));
            Assert.Equal(packages.Select(p => p.Blob), decoded.Select(p => p.Blob));
        }

        [Fact]
        public void EpsgCodedSystemIsDescribedWithUnits()
        {
            var crs = new WorldReferenceSystem { ProjectedCrsId = 25832, VerticalCrsId = 5941, CompoundCrsId = 5972, Library = "EPSG" };

            var info = crs.GetInfo();

            // Each id that is set appears under its own label.
            Assert.Equal("Projected:25832 Vertical:5941 Compound:5972", crs.GetStringRepresentation());
            Assert.Equal(Unit.Meter, info.Projection.Unit);
            Assert.Equal("NN2000 height", info.Vertical.Name);
            // The compound unit is Meter here because the projected and vertical parts both use
            // metres; the last equality test shows the opposite case.
            Assert.Equal(Unit.Meter, info.Compound.Unit);
            Assert.Equal("Meter", info.Projection.Unit.Translated());
        }

        [Fact]
        public void WktPackageSystemIsDescribedByNameAndUnits()
        {
            // The BIN package comes first, yet GetInfo still finds the WKT package behind it.
            var crs = Tgl(Package("BIN", new byte[] { 1 }), Package("WKT", Encoding.UTF8.GetBytes(LocalWkt)));

            var info = crs.GetInfo();

            // The projected part is named by its WKT name, the vertical part by its authority
            // code.
            Assert.Equal("Projected:Local TM, Vertical:5941", crs.GetStringRepresentation());
            Assert.Equal(Unit.USSurveyFoot, info.Projection.Unit);
            Assert.Equal(Unit.Meter, info.Vertical.Unit);
            Assert.Equal("Local + NN2000", info.Compound.Name);
            Assert.Equal(Unit.Unspecified, info.Compound.Unit);
            // The EPSG form takes its vertical id from the WKT authority code.
            Assert.Equal(5941, crs.GetEpsgCrs().VerticalCrsId);
        }

        [Fact]
        public void FindsOperationAndTransformsKnownPoint()
        {
            var ops = CoordinateOperationsManager.Instance().FindCoordinateOperations(new WorldReferenceSystem { ProjectedCrsId = 4326 }, new WorldReferenceSystem { ProjectedCrsId = 32632 });
            // The outputs are passed by ref and written by Transform.
            double x = 0, y = 0, h = 0;

            Assert.Single(ops);
            // Input order is longitude, latitude and height. The returned true means the point was
            // transformed.
            Assert.True(ops[0].Transform(12, 60, 5, ref x, ref y, ref h));
            // lat 60, lon 12 in UTM zone 32N, from the Krüger series
            Assert.Equal(667294.82, x, 2);
            Assert.Equal(6655205.48, y, 2);
            // The height passes through unchanged.
            Assert.Equal(5, h);
        }

        [Fact]
        public void DecodeRejectsRecordsWithoutTypeAndGivesNullForBlank()
        {
            Assert.Throws<SerializationException>(() => CrsPackage.DecodeString("H4sIAAAA"));
            // Blank and null input both give null rather than an empty list.
            Assert.Null(CrsPackage.DecodeString(" "));
            Assert.Null(CrsPackage.DecodeString(null));
        }

        [Fact]
        public void EqualityRules()
        {
            var epsg = new WorldReferenceSystem { ProjectedCrsId = 32632, Library = "EPSG" };
            var ab = Tgl(Package("A", new byte[] { 1 }), Package("B", new byte[] { 2 }));

            // This call on a null reference returns instead of throwing, so IsEqual is not an
            // instance method; two nulls count as equal.
            Assert.True(((ICrsData)null).IsEqual(null));
            Assert.False(epsg.IsEqual(null));
            // A system with no Library compares equal to one marked EPSG, so a missing library is
            // treated as EPSG.
            Assert.True(new WorldReferenceSystem().IsEqual(new WorldReferenceSystem { Library = "EPSG" }));
            Assert.False(new WorldReferenceSystem().IsEqual(epsg));
            Assert.True(epsg.IsEqual(new WorldReferenceSystem { ProjectedCrsId = 32632 }));
            // A different library name makes otherwise equal ids differ.
            Assert.False(epsg.IsEqual(new WorldReferenceSystem { ProjectedCrsId = 32632, Library = "Other" }));
            Assert.True(ab.IsEqual((ICrsData)ab.Clone()));
            // The same packages in another order are not equal, so package order matters.
            Assert.False(ab.IsEqual(Tgl(Package("B", new byte[] { 2 }), Package("A", new byte[] { 1 }))));
        }

        [Fact]
        public void CompoundUnitIsUnspecifiedWhenProjectedAndVerticalUnitsDiffer()
        {
            // The projected system 25832 is in metres, while vertical 6360 is in US survey feet.
            var info = new WorldReferenceSystem { ProjectedCrsId = 25832, VerticalCrsId = 6360, CompoundCrsId = 5972 }.GetInfo();

            Assert.Equal(Unit.USSurveyFoot, info.Vertical.Unit);
            Assert.Equal(Unit.Unspecified, info.Compound.Unit);
        }

        [Fact]
        public void UnreadablePackagesAreShownAsEscapedPreview()
        {
            // A system with no ids and no packages is shown as "<Undefined>".
            Assert.Equal("<Undefined>", new WorldReferenceSystem().GetStringRepresentation());
            // Unprintable bytes appear as escapes in the preview, as the expected string spells
            // out.
            Assert.Equal("TGL: BIN \"\\0\\tA\\xC8\"", Tgl(Package("BIN", new byte[] { 0, 9, 65, 200 })).GetStringRepresentation());
            // Only the first 16 of the 100 bytes are shown, and the rest is counted: 100 − 16 =
            // 84.
            Assert.Equal("TGL: BIN \"" + new string('x', 16) + " + 84 more bytes\"", Tgl(Package("BIN", Encoding.ASCII.GetBytes(new string('x', 100)))).GetStringRepresentation());
        }
    }
}
