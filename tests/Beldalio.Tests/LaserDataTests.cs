/*
 * Drives the laser data import end to end through the application's import manager. Helpers write
 * small XYZ and LAS files of a nine-point lattice into the temp folder and build the adapter's
 * options XML. Create turns that XML into ReadOptions, and Import feeds them to the reader on a
 * freshly opened active model. Tests change option properties before reading, or answer the
 * settings dialog through a DialogDriver, then check the resulting surfaces, phases and dates, and
 * the settings saved as the last ones. Adapter is looked up on each use and is null until
 * Start.Application exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.ImportExport;
using Cyvovo.Core.Application;
using Cyvovo.Core.IO;
using Xunit;

namespace Beldalio.Tests
{
    // Laser data import (007, 008, 003) as the start registers it; dialogs driven one test at a time.
    [Collection("Server")]
    public class LaserDataTests
    {
        // A 3 x 3 lattice, 1 apart; height i + j + 0.5; LAS class 7 at (1, 1), 2 elsewhere.
        private static readonly double[][] Lattice = Enumerable.Range(0, 9).Select(n => new double[] { 1000 + n % 3, 2000 + n / 3, n % 3 + n / 3 + 0.5, n == 4 ? 7 : 2 }).ToArray();

        /// <summary>
        /// Looked up afresh on every use; while Start.Application is unset this is null, and the
        /// import calls below receive that null.
        /// </summary>
        private static ImExFormatAdapterBase Adapter => Start.Application != null ? ImportManager.Instance.FindAdapter("Laser Data") : null;

        private static string Temp(string extension, string text = null)
        {
            // A new GUID per call keeps the files of repeated helper calls apart; nothing here
            // deletes them.
            string file = Path.Combine(Path.GetTempPath(), "laser-" + Guid.NewGuid().ToString("N") + extension);
            // With no text the file is not created, so Las can create it itself through
            // File.Create.
            if (text != null)
                File.WriteAllText(file, text);
            return file;
        }

        // "x;y;z" lines with decimal commas under a header line; the columns in the order given.
        private static string Xyz(double[][] points, params int[] order)
        {
            order = order.Length > 0 ? order : new[] { 0, 1, 2 };
            // Each value is printed with the invariant culture and its point is then turned into a
            // comma. In the default order, lattice point n = 5 writes "1002;2001;3,5"; with order
            // 2, 0, 1 it writes "3,5;1002;2001".
            return Temp(".xyz", "East;North;Height\n" + string.Join("\n", points.Select(p => string.Join(";", order.Select(i => p[i].ToString(CultureInfo.InvariantCulture).Replace('.', ','))))));
        }

        // A LAS 1.2 file, point data format 0, scale 0.01.
        private static string Las(double[][] points)
        {
            string file = Temp(".las");
            using (var w = new BinaryWriter(File.Create(file)))
            {
                // 227 header bytes, all zero except the fields set below.
                var h = new byte[227];
                new byte[] { 76, 65, 83, 70 }.CopyTo(h, 0); // LASF
                h[24] = 1;
                h[25] = 2;
                // The ulong 227 | 227 << 16, written little-endian, puts 227 in the two bytes at
                // 94 and 227 again in the four bytes at 96.
                BitConverter.GetBytes(227u | 227ul << 16).CopyTo(h, 94); // header size, offset to the points
                // In the same way, 20 lands in the two bytes at 105 and the point count (9 for the
                // lattice) in the four bytes at 107. The 20 matches the three ints and eight bytes
                // written per point below.
                BitConverter.GetBytes(20u | (ulong)points.Length << 16).CopyTo(h, 105); // record length, count
                // Three doubles of 0.01, at 131, 139 and 147, one per axis.
                for (int i = 0; i < 3; i++)
                    BitConverter.GetBytes(0.01).CopyTo(h, 131 + 8 * i);
                w.Write(h);
                foreach (double[] p in points)
                {
                    // Coordinates are stored as integer hundredths, so 1002 becomes 100200 and 3.5
                    // becomes 350; the 0.01 scale turns them back.
                    for (int i = 0; i < 3; i++)
                        w.Write((int)Math.Round(p[i] * 100));
                    // The point's fourth value, its class, goes into the fourth of these eight
                    // bytes, completing the 20-byte record.
                    w.Write(new byte[] { 0, 0, 0, (byte)p[3], 0, 0, 0, 0 });
                }
            }
            return file;
        }

        /// <summary>
        /// Builds the reader options XML the adapter accepts. Surface sets exactly one of the three
        /// DataSetIs flags to True; any other text leaves all three False. Las is a space-separated
        /// class list, and columns is a comma-separated list of "id definition" pairs.
        /// </summary>
        private static string Options(string surface, string edge = "0", string cell = "0", bool interpolated = true, bool filter = false, string las = "", string columns = "0 X,1 Y,2 Z", string separator = "SEMICOLON", string dec = ",")
        {
            // e wraps a value in an element of that name; values enter by string concatenation, so
            // booleans appear as True or False.
            Func<string, object, string> e = (n, v) => "<" + n + ">" + v + "</" + n + ">";
            // Example: columns "3 Z,0 X" gives two ColumnDefinitionInstance elements, with
            // ColumnId 3 / ColumnDefinition Z and 0 / X. Las "2 9" gives two SelectedLasInstance
            // elements, and las "" gives none. DesimalSeparator is COMMA only for dec ",";
            // anything else gives POINT.
            return e("LaserAdapterOptions", e("DataSetIsGrid", surface == "Grid") + e("DataSetIsTin", surface == "Tin") + e("DataSetIsPointCloud", surface == "Cloud")
                + e("IsCustomLasFormat", filter) + e("SelectedLas", string.Concat(las.Split(' ').Where(c => c != "").Select(c => e("SelectedLasInstance", c))))
                + e("GridSize", cell) + e("IsInterpolated", interpolated) + e("EdgeLength", edge) + e("DesimalSeparatorString", dec) + e("DesimalSeparator", dec == "," ? "COMMA" : "POINT")
                + e("ColumnSeperator", separator) + e("ColumnDefinitionList", string.Concat(columns.Split(',').Select(c => e("ColumnDefinitionInstance", e("ColumnId", c.Split(' ')[0]) + e("ColumnDefinition", c.Split(' ')[1]))))));
        }

        /// <summary>
        /// The options are made for the given files, which the dialog later inspects for its
        /// columns page or LAS classes; the cast throws if the adapter returns another options
        /// type.
        /// </summary>
        private static ReadOptions Create(string xml, params string[] files) => (ReadOptions)ImportManager.Instance.CreateOptions(Adapter, files, xml);

        // Runs the paired reader on a new active model; the features read, in file order.
        private static List<QuadriFeatureItem> Import(ReadOptions options)
        {
            // Each read goes into a freshly opened model, so earlier reads of the same test are
            // not counted, and the last read's model stays active afterwards.
            ApplicationBase.DataManager.ActiveModel = Program.OpenModel(null);
            var set = (QuadriFeatureSet)ImportManager.Instance.Read(Adapter, options, ApplicationBase.DataManager.ActiveModel);
            // A null set becomes an empty list, which is how a class filter that lets nothing
            // through shows up in the tests.
            return set == null ? new List<QuadriFeatureItem>() : Enumerable.Range(0, set.Count).Select(set.GetItem).ToList();
        }

        /// <summary>
        /// Searches all nested controls; Single throws unless exactly one control has that name,
        /// and the cast throws on another type.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        [Fact]
        public void OptionsFromXmlAndFromTheDialogOfFileImportKeptAsLastSettings()
        {
            // From XML alone: "Tin" sets IsTinSurface, edge "2.5" sets MaxEdgeLength, and the
            // default dec "," sets the separator string.
            ReadOptions fromXml = Create(Options("Tin", edge: "2.5"));
            Assert.Equal(new object[] { true, 2.5, "," }, new object[] { fromXml.BasicOption.IsTinSurface, fromXml.TinOption.MaxEdgeLength, fromXml.CoordinateOption.UserSelection.DesimalSeperatorString });

            // File > Import, no last settings (a grid of tab-separated X Y Z): the user picks a TIN without edge limit.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Beldalio", "ReaderSettings", "Laser Data.xml"));
            // The answer runs when the import shows the settings editor, so it must be registered
            // before Import; Answered then lists each dialog it handled.
            var driver = new DialogDriver().Answer<LaserReaderSettingsEditor>(editor =>
            {
                // Eight pages: a text file opens on page 4, and choosing a TIN below moves to page
                // 7 and disables page 6.
                Assert.Equal(4 + 4, editor.TaskSettingPages.Count);
                Assert.Equal(4, editor.CurrentPage); // the columns page of a text file
                Find<RadioButton>(editor.BasicSettings, "m_CreateTINSurfacesButton").Checked = true;
                Assert.Equal(7, editor.CurrentPage);
                Assert.False(editor.TaskSettingButtons[6].Enabled); // no grid page for a TIN
                // Unchecking the long-edge option is what later reads back as a MaxEdgeLength of
                // -1.
                Find<CheckBox>(editor.TINSettings, "m_UseLongEdge_CheckBox").Checked = false;
                editor.TaskSettingButtons[5].PerformClick();
                Assert.Equal(5, editor.CurrentPage);
                // Saving to the task closes the editor with these choices; the import then reads
                // the file and keeps the choices as the last settings.
                Find<Button>(editor, "m_buttonSavetoTask").PerformClick();
            });
            ApplicationBase.DataManager.ActiveModel = Program.OpenModel(null);
            using (driver)
                ImportManager.Instance.Import(Adapter, new[] { Temp(".txt", File.ReadAllText(Xyz(Lattice)).Replace(';', '\t')) }, ApplicationBase.DataManager.ActiveModel);
            Assert.Equal(new[] { "LaserReaderSettingsEditor" }, driver.Answered);
            QuadriFeatureItem tin = ((QuadriModel)ApplicationBase.DataManager.ActiveModel).Project.GetFeatureItemFromId(1);
            // Triangles holds three entries per triangle: the nine lattice points give 8
            // triangles, 24 entries.
            Assert.Equal(8 * 3, ((QuadriTin)tin.Surface).Triangles.Count);

            // Passing null returns the adapter's last settings, which the dialog import has just
            // stored.
            var last = (ReadOptions)Adapter.CreateReaderOptions(null);
            Assert.True(last.BasicOption.IsTinSurface);
            Assert.Equal(-1, last.TinOption.MaxEdgeLength);
            Assert.Equal("TABS", last.CoordinateOption.UserSelection.ColumnSeperator.ToString());
        }

        [Fact]
        public void XyzAndLasFilesBecomePointCloudGridAndTinWithDeltaPhaseAndDates()
        {
            // Both files are read together, so every surface type yields one feature per file.
            string xyz = Xyz(Lattice), las = Las(Lattice);
            foreach (string surface in new[] { "Cloud", "Grid", "Tin" })
            {
                ReadOptions options = Create(Options(surface), xyz, las);
                // ElevationDelta is added to each height, so the lattice heights 0.5 to 4.5 come
                // back as 10.5 to 14.5.
                options.ElevationDelta = 10;
                options.Phase = "Existing";
                options.StartDate = new DateTime(2024, 5, 1);
                options.EndDate = new DateTime(2030, 1, 1);
                options.IsEndDateSet = true;
                List<QuadriFeatureItem> read = Import(options);

                Assert.Equal(2, read.Count);
                // Dates are compared as yyyy-MM-dd text; a null date gives an empty part and fails
                // the comparison.
                Assert.All(read, f => Assert.Equal("Existing|2024-05-01|2030-01-01", f.Phase + "|" + f.StartDate?.ToString("yyyy-MM-dd") + "|" + f.EndDate?.ToString("yyyy-MM-dd")));
                foreach (QuadriFeatureItem feature in read)
                {
                    if (surface == "Cloud")
                        Assert.Equal(Lattice.Select(p => p[2] + 10), ((QuadriPointCloud)feature.Surface).Points.Select(p => Math.Round(p.Z, 6)));
                    if (surface == "Grid")
                        Assert.Equal(Lattice.Select(p => p[2] + 10), ((QuadriGrid)feature.Surface).Heights.Select(h => Math.Round(h, 6)));
                    if (surface == "Tin")
                        Assert.Equal(8 * 3, ((QuadriTin)feature.Surface).Triangles.Count);
                }
            }

            // The active model is the one from the last loop pass, so it holds the two TINs.
            var model = (QuadriModel)ApplicationBase.DataManager.ActiveModel;
            model.FileName = Temp(".xml");
            model.Save();
            // Reopened from file, feature 2 still has its triangles and end date, so both survive
            // saving.
            QuadriFeatureItem again = Program.OpenModel(model.FileName).Project.GetFeatureItemFromId(2);
            Assert.Equal(8 * 3, ((QuadriTin)again.Surface).Triangles.Count);
            Assert.Equal(new DateTime(2030, 1, 1), again.EndDate);
        }

        [Fact]
        public void TheDialogOffersTheLasClassesOfTheFile()
        {
            string las = Las(Lattice);
            // 7 and 31 are already listed, so the call appends only the file's class not yet
            // present, 2, after them.
            var classes = new List<int> { 7, 31 };
            using (var importer = new LaserDataImporterWrapper())
                importer.GetPossibleLasCategories(las, classes);
            Assert.Equal(new[] { 7, 31, 2 }, classes);

            ReadOptions options = Create(Options("Cloud", filter: true, las: "7"), las);
            var driver = new DialogDriver().Answer<LaserReaderSettingsEditor>(editor =>
            {
                Assert.Equal(5, editor.CurrentPage); // a LAS file opens on the basic page
                var list = Find<CheckedListBox>(editor.BasicSettings, "m_checkedListBoxLasInput");
                // The list shows only classes found in the file, in ascending order, each with its
                // number and name; the checked item comes from SelectedLas.
                Assert.Equal(new[] { "(2)  Ground", "(7)  Low point (noise)" }, list.Items.Cast<string>());
                Assert.Equal(new[] { "(7)  Low point (noise)" }, list.CheckedItems.Cast<string>());
                // Cancelling makes ShowReaderUserInterface return false and leaves the options'
                // class selection at 7.
                editor.DialogResult = DialogResult.Cancel;
            });
            using (driver)
                Assert.False(Adapter.ShowReaderUserInterface(options));
            Assert.Equal(new[] { 7 }, options.BasicOption.SelectedLasFormat);
        }

        [Fact]
        public void ClassFilterColumnOrderSeparatorsAndCoordinateOrderAreTheOptions()
        {
            // Filtering on class 2 drops the single class-7 point at (1, 1), leaving 8 of 9.
            Assert.Equal(8, ((QuadriPointCloud)Import(Create(Options("Cloud", filter: true, las: "2"), Las(Lattice)))[0].Surface).Points.Count);
            // With the filter on and no class selected, no point passes and the import returns no
            // feature.
            Assert.Empty(Import(Create(Options("Cloud", filter: true), Las(Lattice))));
            var none = new List<int>();
            using (var importer = new LaserDataImporterWrapper())
                importer.GetPossibleLasCategories(Xyz(Lattice), none);
            Assert.Empty(none);

            // Z X Y, tabs and decimal points, whatever this machine's culture.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the point is a group separator, so correct heights show that parsing
            // follows the options' decimal point, not the thread culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // Columns are written as z;x;y, then turned into tabs and decimal points, so the
                // first data line reads "0.5", tab, "1000", tab, "2000".
                string tabs = Temp(".txt", File.ReadAllText(Xyz(Lattice, 2, 0, 1)).Replace(';', '\t').Replace(',', '.'));
                ReadOptions options = Create(Options("Cloud", columns: "0 Z,1 X,2 Y", separator: "TABS", dec: "."), tabs);
                // SwitchXY swaps the values read as X and Y: the first point, read as X 1000 and Y
                // 2000, ends up at X 2000, Y 1000.
                options.SwitchXY = true;
                var points = ((QuadriPointCloud)Import(options)[0].Surface).Points;
                Assert.Equal(new[] { 2000, 1000, 0.5 }, new[] { points[0].X, points[0].Y, points[0].Z });
                // The last point, at (1002, 2002), has height 2 + 2 + 0.5.
                Assert.Equal(4.5, points[8].Z);
            }
            finally
            {
                // Restored in finally so that a failed assertion cannot leave later tests running
                // under de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void UndefinedElevationsAloneAreTakenOutAndDepthsBecomeHeights()
        {
            // Only the centre point's height becomes -9999; its position and class stay.
            double[][] holed = Lattice.Select((p, n) => n == 4 ? new[] { p[0], p[1], -9999, p[3] } : p).ToArray();
            foreach (string surface in new[] { "Cloud", "Grid", "Tin" })
            {
                // Interpolation is off, so the grid leaves the hole as NoHeight rather than
                // filling it.
                ReadOptions options = Create(Options(surface, interpolated: false), Xyz(holed));
                // -9999 is declared undefined, so that point is dropped whatever the surface type.
                options.UndefinedElevation.Add(-9999);
                QuadriSurfaceGeometry read = Import(options)[0].Surface;
                // Each surface counts what is left — cloud points, grid cells with a height, or
                // TIN vertices — and every count must be 8.
                Assert.Equal(8, (read as QuadriPointCloud)?.Points.Count ?? (read as QuadriGrid)?.Heights.Count(h => h != QuadriGrid.NoHeight) ?? ((QuadriTin)read).Vertices.Count);
                Assert.DoesNotContain(-9999, (read as QuadriGrid)?.Heights ?? new double[0]);
            }

            ReadOptions depths = Create(Options("Cloud"), Xyz(Lattice));
            // With depths only, each value is taken as a depth below ElevationDelta, so the first
            // point's 0.5 becomes 100 − 0.5 = 99.5.
            depths.HasDepthsOnly = true;
            depths.ElevationDelta = 100;
            Assert.Equal(99.5, ((QuadriPointCloud)Import(depths)[0].Surface).Points[0].Z);
        }

        [Fact]
        public void TinEdgeLimitAndGridCellSizeAndInterpolationAreApplied()
        {
            // The eight points of the lattice's border square, with the centre left out.
            string xyz = Xyz(Lattice.Where((p, n) => n != 4).ToArray());
            // Without a limit, the ring is triangulated into 6 triangles.
            Assert.Equal(6, ((QuadriTin)Import(Create(Options("Tin"), xyz))[0].Surface).Triangles.Count / 3);
            // The four corner triangles have sides 1, 1 and √2 ≈ 1.41, all under 1.5. The two
            // inner triangles share a 2-unit edge, so only the corner triangles stay.
            Assert.Equal(4, ((QuadriTin)Import(Create(Options("Tin", edge: "1.5"), xyz))[0].Surface).Triangles.Count / 3);

            // No point in the centre cell: interpolated, or left empty.
            Assert.Equal(2.5, ((QuadriGrid)Import(Create(Options("Grid"), xyz))[0].Surface)[1, 1]);
            Assert.Equal(QuadriGrid.NoHeight, ((QuadriGrid)Import(Create(Options("Grid", interpolated: false), xyz))[0].Surface)[1, 1]);
            // Cell 0.5 over a 2-unit span gives 2 / 0.5 + 1 = 5 nodes each way.
            var fine = (QuadriGrid)Import(Create(Options("Grid", cell: "0.5"), Xyz(Lattice)))[0].Surface;
            Assert.Equal(new[] { 5, 5 }, new[] { fine.Columns, fine.Rows });
            // Node (1, 2) lies 0.5 along one axis and 1 along the other, where the lattice's plane
            // i + j + 0.5 gives 2.0.
            Assert.Equal(2.0, fine[1, 2]);
        }

        [Fact]
        public void OptionsSurviveTheirXmlRoundTrip()
        {
            // Every option group gets a non-default value, including a negative edge and classes 2
            // and 9, so the round trip cannot pass on defaults.
            ReadOptions options = Create(Options("Grid", edge: "-1", cell: "2.25", interpolated: false, filter: true, las: "2 9", columns: "3 Z,0 X,1 Y", separator: "SPACE"));
            var back = new ReadOptions();
            // Deserialize reports success, and comparing the serialized text checks that nothing
            // is lost or added.
            Assert.True(back.Deserialize(options.Serialize()));
            Assert.Equal(options.Serialize(), back.Serialize());
            // ColumnsDefinition is indexed by column id, so id 3 holds Z.
            Assert.Equal(new object[] { -1.0, 2.25, false, true, "2 9", "SPACE", "Z" },
                new object[] { back.TinOption.MaxEdgeLength, back.GRIDOption.GridSize, back.GRIDOption.IsInterpolated, back.BasicOption.IsCustomLasFormat,
                    string.Join(" ", back.BasicOption.SelectedLasFormat), back.CoordinateOption.UserSelection.ColumnSeperator.ToString(), back.CoordinateOption.UserSelection.ColumnsDefinition[3].ToString() });
        }
    }
}
