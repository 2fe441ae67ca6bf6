/*
 * Tests that build small model documents from string helpers, open each one in its own folder, and
 * run the road reference, gate, height difference and design curve rules on it. Type, Link and
 * Feature generate the XML. On and Values render a feature's line extents and attribute texts, so
 * each expectation is one string per feature. Rules run either through a create-feature rule
 * manager in batch mode (RunBatch) or through an action's Run with a FilterQuery. FilterQuery
 * answers RunQuery with features of the listed types and MergeQuery with a net element query.
 */
using System;
using System.Linq;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>
    /// Road reference, street (gate) by polygon, height difference and design curve, run on a
    /// model file as the program runs them (rule manager batch mode, graph rule actions).
    /// </summary>
    [Collection("Server")]
    public class AFPRoadAndCurveRulesTests
    {
        /// <summary>
        /// Date passed to every run; the renewal test expects it as the end date of the replaced
        /// reference.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2025, 1, 1);

        /// <summary>A feature type with a line extent and Int, Double and Enum attribute types.</summary>
        private static string Type(int id, string ints, string doubles = "", string enums = "")
        {
            // ids is a space-separated list, and each id becomes a type named A plus the id. For
            // example, Type(11, "", "110") gives one Double type 110, plus a line extent whose id
            // is the feature type's id.
            Func<string, string, string> types = (ids, kind) => string.Concat(ids.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(a => "<AttributeType id='" + a + "' name='A" + a + "' valueType='" + kind + "'/>"));
            return "<FeatureType id='" + id + "' name='T" + id + "'>" + types(ints, "Int") + types(doubles, "Double") + types(enums, "Enum") +
                "<LocationalAttributeType id='" + id + "' name='Extent' extent='Line'/></FeatureType>";
        }

        /// <summary>
        /// points is space-separated x,y or x,y,z, with z 0 when left out, so "0,0 100,0" is a 100
        /// m link at height 0. Every link gets one part over its whole length, and curves is
        /// appended unchanged.
        /// </summary>
        private static string Link(int id, string points, string curves = "") =>
            "<RefLink id='" + id + "'>" + string.Concat(points.Split(' ').Select(p => p.Split(',')).Select(p => "<Point x='" + p[0] + "' y='" + p[1] + "' z='" + (p.Length > 2 ? p[2] : "0") + "'/>")) +
            "<Part from='0' to='1'/>" + curves + "</RefLink>";

        /// <summary>
        /// values is space-separated id=value pairs. Link 0 means no line extent; any other link
        /// gets an extent over the whole link (0..1). more is appended unchanged, for example a
        /// Spatial polygon.
        /// </summary>
        private static string Feature(int id, int type, string values, int link, string more = "") =>
            "<Feature id='" + id + "' type='" + type + "'>" + string.Concat(values.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Split('='))
                .Select(v => "<Value attribute='" + v[0] + "'>" + v[1] + "</Value>")) + (link == 0 ? "" : "<Line type='" + type + "' netElement='" + link + "' start='0' end='1'/>") + more + "</Feature>";

        /// <summary>
        /// A polygon over x -10..250 and y -50..50. It covers links on y 0 between x 0 and 200, but
        /// not link 502 from x 300 to 400.
        /// </summary>
        private const string Square = "<Spatial type='1'><Point x='-10' y='-50'/><Point x='250' y='-50'/><Point x='250' y='50'/><Point x='-10' y='50'/></Spatial>";

        private static QuadriFeatureItem[] Features(QuadriModel model, int type)
        {
            QuadriFeatureSet set = model.Project.GetFeatures(new QuadriFeatureQuery(0, new[] { type }), true);
            // Sorted by id so tests can index the results and compare them in a fixed order.
            return Enumerable.Range(0, set.Count).Select(set.GetItem).OrderBy(f => f.FeatureId).ToArray();
        }

        /// <summary>Where the feature lies: "link:start-end" for each line extent, rounded.</summary>
        private static string On(QuadriFeatureItem feature) => string.Join(" ", feature.LocationalAttributes.GetThisAndSubLocationalAttributes()
            .OfType<QuadriLineExtentAttribute>().Select(l => l.RefLink.NetElementId + ":" + Math.Round(l.Start, 3) + "-" + Math.Round(l.End, 3)));

        private static string Values(QuadriFeatureItem feature, params int[] attributes) =>
            string.Join(" ", attributes.Select(a => feature.Attributes.ContainsAttribute(a) && !string.IsNullOrEmpty(feature.Attributes.GetAttribute(a).Text) ? feature.Attributes.GetAttribute(a).Text : "-"));

        /// <summary>
        /// Compares whole rendered messages, so the text must match exactly.
        /// </summary>
        private static bool Logged(string message) => Cyvovo.Core.Log.UserLogAppender.Instance.Entries.Any(e => e.RenderedMessage == message);

        /// <summary>The query of a graph rule's filter: features of the types, or the net elements.</summary>
        private class FilterQuery : Query
        {
            public int[] FeatureTypes = new int[0];
            public int[] NetElements = new int[0];

            /// <summary>
            /// The gate runs set NetElements, and the height and curve runs set FeatureTypes.
            /// </summary>
            public override object RunQuery(QuadriModel model) => model.Project.GetFeatures(new QuadriFeatureQuery(0, FeatureTypes), true);

            public override object MergeQuery(QuadriModel model) => QuadriNetElementQuery.CreateInstanceQuery(0, NetElements);
        }

        private static void RunBatch(QuadriModel model, string tag, int featureType, params int[] inputTypes)
        {
            // Tag selects which create-feature behaviour the rule runs.
            var rule = new AFPCreateFeatureRule { Tag = tag, FeatureTypeId = featureType };
            var manager = new AFPCreateFeatureRuleManager();
            manager.Rules.Add(rule);
            // Given order 1, the position the batch run takes it in.
            manager.Orders[rule.Guid] = 1;
            // Batch input is restricted to features of inputTypes.
            manager.RunBatchMode(model, Start, new QuadriFeatureQuery(0, inputTypes));
        }

        // Road reference (532) from road systems (915: category, number, phase) and sections (916:
        // number, sequence); municipality 536 (number 4584) by polygon; link 500 has an old road
        // reference and a new road system, link 501 neither.
        private static readonly string RoadModel = "<Model name='Roads'>" +
            Type(532, "4591 4592 4571 4572 4568 4569", "", "4566 4567 4570 4574 4707 4575 4576 4577 4573") +
            Type(915, "11277", "", "11276 11278") + Type(916, "11281 11284 11282", "", "11289") + Type(536, "4584") +
            Link(500, "0,0 100,0") + Link(501, "100,0 200,0") +
            "<LinearReference netElement='501' from='10' to='110'/>" +
            Feature(700, 915, "11276=19025 11277=6 11278=19030", 500) + Feature(701, 916, "11281=12 11282=1", 500) +
            Feature(702, 915, "11276=19026 11277=7 11278=19032", 501) + Feature(703, 916, "11281=1200", 501) +
            "<Feature id='705' type='532' startDate='2020-01-01'><Line type='532' netElement='500' start='0' end='1'/></Feature>" +
            Feature(800, 536, "4584=301", 0, Square) + "<Flags feature='700' LocallyNew='True'/></Model>";

        [Fact]
        public void RoadReferenceIsMadeOnLinksWithoutOneAndRenewedWhereTheRoadSystemIsNew()
        {
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(RoadModel);
            // Link 500 already has reference 705, so the only new reference is made on link 501.
            RunBatch(model, "VegreferanseAutoCreateRule", 532, 915);

            QuadriFeatureItem[] references = Features(model, 532);
            Assert.Equal(2, references.Length);
            // The existing reference keeps no end date in this mode.
            Assert.Null(references[0].EndDate);
            // Fylke 3 and kommune 1 of 0301, metres from the linear reference, category and status
            // of a fylkesveg planned, section 1200 too long to be a hovedparsell.
            Assert.Equal("501:0-1", On(references[1]));
            Assert.Equal("3 1 10 110 7 - 5494 5499 5518", Values(references[1], 4591, 4592, 4571, 4572, 4568, 4569, 4566, 4567, 4575));

            // Reopened from the same XML, so the second tag runs on an unchanged model.
            model = AFPRuleStoreTests.OpenInFolderOfItsOwn(RoadModel);
            // Road system 700 on link 500 is flagged LocallyNew, and the expectations below show
            // reference 705 ended on the run date and a new one made on link 500, while link 501
            // gets none.
            RunBatch(model, "UpdateVegreferanseWhenChangedVegsystemOrStrekning", 532, 915);

            references = Features(model, 532);
            Assert.Equal(2, references.Length);
            Assert.Equal(Start, references[0].EndDate);
            Assert.Equal("500:0-1", On(references[1]));
            // Metres over the whole link without a linear reference; riksveg existing.
            Assert.Equal("3 1 0 100 6 12 5493 12986", Values(references[1], 4591, 4592, 4571, 4572, 4568, 4569, 4566, 4567));
        }

        [Fact]
        public void RoadsWithoutNumberTakeTheNumbersAskedForInTurn()
        {
            // Link 501's road system loses its number, link 502 gets one without; 500 keeps its
            // number (and its road reference).
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(RoadModel.Replace("<Value attribute='11277'>7</Value>", "")
                .Replace("</Model>", Link(502, "200,0 300,0") + Feature(706, 915, "11276=19026", 502) + Feature(707, 915, "11276=19026 11277=9", 502) + "</Model>"));
            var driver = new DialogDriver().Answer<System.Windows.Forms.Form>(dialog =>
            {
                // Collects the NumericUpDown controls one level below the dialog's direct
                // children, in control order.
                var numbers = dialog.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => c.Controls.Cast<System.Windows.Forms.Control>())
                    .OfType<System.Windows.Forms.NumericUpDown>().ToArray();
                numbers[0].Value = 1000;
                numbers[1].Value = 10;
                // As the expectations show, the first number goes to link 501, the next link gets
                // that number plus 10, and both take 3 in attribute 4569.
                numbers[2].Value = 3;
                dialog.DialogResult = System.Windows.Forms.DialogResult.OK;
            });
            using (driver)
                RunBatch(model, "VegreferanseAutoCreateRule_NoNumber", 532, 915);

            // Only one dialog is answered, although two links have road systems without a number.
            Assert.Equal(new[] { "VegNumberDialog" }, driver.Answered);
            QuadriFeatureItem[] references = Features(model, 532);
            Assert.Equal(new[] { "500:0-1", "501:0-1", "502:0-1" }, references.Select(On));
            Assert.Equal(new[] { "- -", "1000 3", "1010 3" }, references.Select(r => Values(r, 4568, 4569)));
        }

        [Fact]
        public void GateTakesTheMunicipalitiesOfItsLinkFromPolygonAndCurveNumber()
        {
            // Gate 538; kommune 536 by polygon, kommune 2020 (946, number 11769) by the curves'
            // municipality; link 502 lies outside the polygon and has no municipality.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Streets'>" +
                Type(538, "200699 202184 12622") + Type(536, "4584") + Type(946, "11769") +
                Link(500, "0,0 100,0", "<Curve type='LINE' municipality='301'><Point x='0' y='0'/><Point x='100' y='0'/></Curve>") +
                Link(501, "100,0 200,0", "<Curve type='LINE' municipality='301'><Point x='100' y='0'/><Point x='200' y='0'/></Curve>") +
                Link(502, "300,0 400,0") + Link(503, "0,10 100,10") +
                Feature(800, 536, "4584=301", 0, Square) + Feature(810, 946, "11769=301", 0) +
                Feature(900, 538, "200699=800", 501) + "</Model>");
            // The same action instance is run three times below.
            var action = new AFPGateAutoCreateAction();

            action.Run(new FilterQuery { NetElements = new[] { 500, 501, 502 } }, model, Start);

            QuadriFeatureItem[] gates = Features(model, 538);
            // Sorted by id: the existing gate 900 on link 501 comes first, then the new gates on
            // 500 and 502.
            Assert.Equal(new[] { "501:0-1", "500:0-1", "502:0-1" }, gates.Select(On));
            Assert.Equal(new[] { "800 810 301", "800 810 301", "- - -" }, gates.Select(g => Values(g, 200699, 202184, 12622)));
            // Run again: the gates keep their municipalities; 502's, without any, gets none.
            action.Run(new FilterQuery { NetElements = new[] { 500, 501, 502 } }, model, Start);
            Assert.Equal(new[] { "800 810 301", "800 810 301", "- - -" }, Features(model, 538).Select(g => Values(g, 200699, 202184, 12622)));

            // Without the 2020 municipalities no gate can be placed.
            model.Project.GetFeatures(new QuadriFeatureQuery(0, new[] { 946 }), true).DeleteFeatureById(810);
            action.Run(new FilterQuery { NetElements = new[] { 503 } }, model, Start);
            // Still three gates: nothing was placed on link 503.
            Assert.Equal(3, Features(model, 538).Length);
            Assert.True(Logged("Can not get feature type 946."));
        }

        private static string Alignment(int y) =>
            "<Spatial type='1'>" + string.Concat(new[] { 0, 20, 40, 60, 80, 100 }.Select(x => "<Point x='" + x + "' y='" + y + "' z='10'/>")) + "</Spatial>";

        [Fact]
        public void HeightDifferenceMakesAFeatureWhereTheTerrainPassesTheAlignmentByTheDifference()
        {
            // Alignments (10, a 3D line at height 10) on links whose points are the terrain: 500
            // rises to 14 between 40 and 60, 501 sinks to 6 there.
            string xml = "<Model name='Cut'>" + Type(10, "") + Type(11, "", "110") +
                Link(500, "0,0,10 30,0,10 40,0,14 60,0,14 70,0,10 100,0,10") + Link(501, "0,50,10 30,50,10 40,50,6 60,50,6 70,50,10 100,50,10") +
                Feature(700, 10, "", 500, Alignment(0)) + Feature(701, 10, "", 501, Alignment(50)) + "</Model>";
            // Each run pairs a difference with its expected text: the span 0.3..0.7 of the 100 m
            // link, where the terrain leaves height 10, and 4 or -4 in attribute 110.
            foreach (var run in new[] { Tuple.Create(2.0, "500:0.3-0.7 4"), Tuple.Create(-2.0, "501:0.3-0.7 -4") })
            {
                // A fresh model for each run, so the second run does not see the first run's
                // result.
                QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(xml);
                var action = new AFPCreateFeatFromDifferenceHeightAction();
                action.Rule.InputFeatureTypeId = 10;
                action.Rule.ResultFeatureTypeId = 11;
                action.Rule.ResultAttributeTypeId = 110;
                action.Rule.DifferenceHight = run.Item1;

                action.Run(new FilterQuery { FeatureTypes = new[] { 10 } }, model, Start);

                // Exactly one result: only the link whose terrain differs in the direction of the
                // sign gives a feature.
                QuadriFeatureItem cut = Assert.Single(Features(model, 11));
                Assert.Equal(run.Item2, On(cut) + " " + Values(cut, 110));
            }
        }

        [Fact]
        public void DesignCurveMakesAFeaturePerArcWithItsRadius()
        {
            // Alignments (20) on link 500, whose curves hold an arc of radius 1000 from x 50 to
            // 150, and on link 501 of straight lines only.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Design'>" + Type(20, "") + Type(21, "", "210") + "<FeatureType id='22' name='Point'/>" +
                Link(500, "0,0 200,0", "<Curve type='LINE'><Point x='0' y='0'/><Point x='50' y='0'/></Curve>" +
                    "<Curve type='ARC'><Arc cx='100' cy='1000' radius='1000' start='-1.62079632679' sweep='0.1'/></Curve>") +
                Link(501, "0,50 200,50", "<Curve type='LINE'><Point x='0' y='50'/><Point x='200' y='50'/></Curve>") +
                Feature(700, 20, "", 500) + Feature(701, 20, "", 501) + "</Model>");
            var action = new AFPCreareFeatureFromDesignCurveAction();
            action.Rule.FeatureTypeId = 21;
            action.Rule.InputFeatureTypeId = 20;
            // Input is the alignment type 20; the result type 21 carries the radius in attribute
            // 210.
            action.Rule.ResultAttributeTypeId = 210;

            action.Run(new FilterQuery { FeatureTypes = new[] { 20 } }, model, Start);

            QuadriFeatureItem curve = Assert.Single(Features(model, 21));
            // The arc spans x 50..150, which is 0.25..0.75 of the 200 m link 500. Link 501 holds
            // straight lines only and gives nothing.
            Assert.Equal("500:0.25-0.75", On(curve));
            Assert.Equal("1000", Values(curve, 210));

            // A result type without a line extent makes nothing.
            action.Rule.FeatureTypeId = 22;
            // Type 22 is declared with no locational attribute type, so this run adds nothing and
            // logs the message checked below.
            action.Run(new FilterQuery { FeatureTypes = new[] { 20 } }, model, Start);
            Assert.Single(Features(model, 21));
            Assert.True(Logged("Feature type Point does not have a line extent."));
        }
    }
}
