/*
 * Runs map, copy, extent, validation and merge rules end to end on a small road model written
 * inline, then checks the attribute values, created features, log entries and CSV output they
 * leave behind. Each test opens a fresh copy through Open, which also clears the shared user log,
 * so indexes into Log() count only that test's entries. RunGraphRule turns Step tuples into one
 * saved graph rule and runs all its steps in order in a single call. Validation rules run through
 * their manager, and merge rules run through AFPRuleBase.Run with the file dialog answered by
 * PickFile. Value and Features read the results back from the model's complete feature set.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Xml.Linq;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery;
using Cyvovo.Beldalio.Core.UI.SystemEditor.GraphicalQuery.Shapes;
using Cyvovo.Core.Log;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>Map, copy and extent rules, validation rules and merge from a CSV file, run on a model file.</summary>
    [Collection("Server")]
    public class AFPMapValidateMergeTests
    {
        // Roads 100 and 101 lie on ref links 500 and 501, 102 nowhere; signs 200 (of 100) and 201
        // (of 101, read-only); zone 300 is a polygon over x 40..60 of ref link 500.
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'><AttributeType id='10' name='Width' valueType='Double'/><AttributeType id='14' name='Class' valueType='String'/>
    <AttributeType id='12' name='Owner' valueType='String'/><LocationalAttributeType id='1' name='Extent' extent='Line'/></FeatureType>
  <FeatureType id='2' name='Sign'><AttributeType id='12' name='Owner' valueType='String'/><AttributeType id='13' name='Kind' valueType='String'/>
    <AttributeType id='20' name='Road' valueType='Int' associated='1'/></FeatureType>
  <FeatureType id='3' name='Zone'><AttributeType id='30' name='Speed' valueType='Int'/></FeatureType>
  <FeatureType id='4' name='Speed limit'><AttributeType id='40' name='Speed' valueType='Int'/><LocationalAttributeType id='2' name='Extent' extent='Line'/></FeatureType>
  <RefLink id='500'><Point x='0' y='0'/><Point x='100' y='0'/><Part from='0' to='0.5'/><Part from='0.5' to='1'/></RefLink>
  <RefLink id='501'><Point x='0' y='50'/><Point x='100' y='50'/></RefLink>
  <Feature id='100' type='1'><Value attribute='10'>7.5</Value><Value attribute='12'>State</Value><Line type='1' netElement='500' start='0' end='1'/></Feature>
  <Feature id='101' type='1'><Value attribute='10'>12</Value><Value attribute='14'>A</Value><Value attribute='12'>County</Value><Line type='1' netElement='501' start='0.2' end='0.9'/></Feature>
  <Feature id='102' type='1'><Value attribute='10'>3</Value></Feature>
  <Feature id='200' type='2'><Value attribute='20'>100</Value></Feature>
  <Feature id='201' type='2'><Value attribute='20'>101</Value></Feature>
  <Feature id='300' type='3'><Value attribute='30'>30</Value><Point x='40' y='-10'/><Point x='60' y='-10'/><Point x='60' y='10'/><Point x='40' y='10'/></Feature>
  <Flags feature='201' ReadOnly='True'/>
</Model>";

        /// <summary>
        /// Passed as the run date to every rule run in these tests, so every run gets the same date
        /// whatever the clock says.
        /// </summary>
        private static readonly DateTime Today = new DateTime(2026, 12, 13);

        private static QuadriModel Open()
        {
            // The getter is read only for its side effect; the value itself is discarded.
            _ = Start.Application;
            // Clearing the shared log here is what lets Log()[n] and Entries[n] in each test refer
            // only to entries written by that test's runs.
            UserLogAppender.Instance.Clear();
            // The model gets a folder of its own, and the tests write their CSV and rule files
            // next to it through Path.GetDirectoryName(model.FileName).
            return AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
        }

        private static string Value(QuadriModel model, int featureId, int attributeTypeId)
        {
            QuadriBaseAttribute attribute;
            // Returns null when the feature has no attribute of that type; for example, road 102
            // as loaded has only Width, so Value(model, 102, 12) is null until a rule sets Owner.
            // Single throws unless exactly one feature has the id.
            return Features(model).Single(f => f.FeatureId == featureId).Attributes.TryGetAttribute(attributeTypeId, out attribute) ? Convert.ToString(attribute.GetValue()) : null;
        }

        private static QuadriFeatureItem[] Features(QuadriModel model)
        {
            QuadriFeatureSet set = model.Project.GetCompleteFeatureSet();
            // Reads items by index 0..Count-1 into an array after the rules have run, so the
            // snapshot includes features the rules created, such as the speed limit.
            return Enumerable.Range(0, set.Count).Select(set.GetItem).ToArray();
        }

        private static string[] Log()
        {
            // Gives the rendered text in log order; the validation test reads Level and
            // MessageObject directly where it needs the level or the logged item.
            return UserLogAppender.Instance.Entries.Select(e => e.RenderedMessage).ToArray();
        }

        /// <summary>
        /// Runs one graph rule as the rule view does: a filter per step (a feature query makes a
        /// "what", a net element query a "where"), each with the action registered under the id,
        /// set up by the callback, saved as the editor saves it.
        /// </summary>
        internal static void RunGraphRule(QuadriModel model, params Tuple<object, string, Action<ExternalActionShape.Action>>[] steps)
        {
            var diagram = new ActionDiagram();
            // A fresh diagram gets the rule view's actions so that CreateExternalAction can build
            // an action from its id; the lambda forwards each registration unchanged.
            AFPGraphRuleView.RegisterActions(diagram, (dia, id, name, act) => dia.RegisterExternalAction(id, name, act));
            var doc = new XElement("ActionDiagram");
            foreach (var step in steps)
            {
                ExternalActionShape shape = diagram.CreateExternalAction(step.Item2);
                // The callback casts ExternalActionObj to the concrete action for the id and fills
                // in its rule before the object is serialized.
                step.Item3(shape.ExternalActionObj);
                // Any query that is not a feature query must be a net element query, otherwise the
                // cast throws.
                string query = step.Item1 is QuadriFeatureQuery ? ((QuadriFeatureQuery)step.Item1).SaveAsXml() : ((QuadriNetElementQuery)step.Item1).SaveAsXml();
                using (var stream = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(stream, shape.ExternalActionObj);
                    // Each Filter holds the query XML and an Action element carrying the id and
                    // the Base64 of the binary-serialized action; filters are added in step order.
                    doc.Add(new XElement("Filter", XElement.Parse(query), new XElement("Action", new XAttribute("id", shape.ActionId), Convert.ToBase64String(stream.ToArray()))));
                }
            }
            var rule = new AFPGraphRule { Name = "Test", ActionDoc = doc.ToString() };
            // A single rule holding every step runs with default graphic settings and the fixed
            // date.
            AFPGraphRuleView.Run(new[] { rule }, model, new AFPGraphicRuleSettings(), Today);
        }

        internal static Tuple<object, string, Action<ExternalActionShape.Action>> Step(object query, string id, Action<ExternalActionShape.Action> setUp)
        {
            // Packs a query, an action id and its setup into the shape that RunGraphRule's params
            // list takes.
            return Tuple.Create(query, id, setUp);
        }

        [Fact]
        public void MapCopyAndExtentRulesChangeTheModel()
        {
            QuadriModel model = Open();
            var roads = new QuadriFeatureQuery(model.ModelId, new[] { 1 });
            RunGraphRule(model,
                Step(roads, "map_attributes_action", a =>
                {
                    AFPMapAttributes rule = ((AFPMapAttributesAction)a).Rule;
                    rule.SrcAttrId = 10;
                    rule.DstAttrId = 14;
                    // Width 10 maps to Class 14: widths from 5 to 10 map to "B", and widths above
                    // 10 map to "A".
                    rule.Entries.Add(new MapAttributeEntry(5.0, MapAttributeOperator.Between, "B") { SrcValue1 = 10.0 });
                    rule.Entries.Add(new MapAttributeEntry(10.0, MapAttributeOperator.GreaterThan, "A"));
                }),
                // Roads and signs both have an owner (12); only the signs' mapping reaches it.
                Step(new QuadriFeatureQuery(model.ModelId, new[] { 1, 2 }), "map_featuretype_to_attribute_action", a =>
                {
                    var map = new MapFeaturetypeToAttributeType { FeatureTypeID = 2 };
                    map.AttributeMappingValue.Add(new AFPCreateFeatureAttributeRule { TypeId = 13, ParamValue = { ParamName = ParameterName.Const.Id, Value = "Sign" } });
                    // Both constants apply only to feature type 2, even though the query also
                    // takes in roads.
                    map.AttributeMappingValue.Add(new AFPCreateFeatureAttributeRule { TypeId = 12, ParamValue = { ParamName = ParameterName.Const.Id, Value = "Agency" } });
                    ((AFPMapFeaturetypeToAttributeAction)a).Rule.FeaturetypeAttributeRules.Add(map);
                }),
                Step(new QuadriFeatureQuery(model.ModelId), "copy_attribute_from_mother", a =>
                {
                    ((AFPCopyValueFromMotherAction)a).Rule.MotherTypeId = 1;
                    ((AFPCopyValueFromMotherAction)a).Rule.AttrsToCopy.Add(12);
                }),
                Step(roads, "create_extent_by_polygon_network_action_for_what", a =>
                {
                    AFPCreateExtentByPolygon rule = ((AFPCreateExtentByPolygonActionForWhat)a).Rule;
                    rule.PolygonFeatureTypeId = 3;
                    rule.ResultFeatureTypeId = 4;
                    // Zone speed 30 is copied to the speed-limit feature's attribute 40.
                    rule.MapAttributes.Add(30, 40);
                }));

            // Widths 7.5, 12 and 3 give "B", "A" and no match, so road 102's Class stays unset.
            Assert.Equal(new[] { "B", "A", null }, new[] { 100, 101, 102 }.Select(id => Value(model, id, 14)));
            // Sign 201 is read-only, so neither the constant mapping nor the copy reaches it.
            Assert.Equal(new[] { "Sign", null }, new[] { 200, 201 }.Select(id => Value(model, id, 13)));
            // Sign 200 ends with "State" rather than "Agency" because the copy step runs after the
            // mapping and takes road 100's owner.
            Assert.Equal(new[] { "State", null }, new[] { 200, 201 }.Select(id => Value(model, id, 12)));
            Assert.Equal(new[] { "State", "County", null }, new[] { 100, 101, 102 }.Select(id => Value(model, id, 12)));
            QuadriFeatureItem limit = Assert.Single(Features(model), f => f.FeatureTypeId == 4);
            Assert.Equal("30", Value(model, limit.FeatureId, 40));
            var extent = (QuadriLineExtentAttribute)limit.LocationalAttributes.GetLocationalAttributeAt(0);
            // Link 500 runs from x 0 to 100, so the zone's x 40..60 becomes 0.4..0.6 on road 100's
            // full-length extent; rounding to two places absorbs floating error.
            Assert.Equal(new object[] { 500, 0.4, 0.6 }, new object[] { extent.RefLink.NetElementId, Math.Round(extent.Start, 2), Math.Round(extent.End, 2) });
        }

        [Fact]
        public void MapAttributesTakesTheFirstMatchingEntryAndAppendsToText()
        {
            QuadriModel model = Open();
            var roads = new QuadriFeatureQuery(model.ModelId, new[] { 1 });
            // Shared by both steps; the second step gets AppendToExisting false, so its result
            // replaces the old Class.
            Action<ExternalActionShape.Action, int, int, bool, MapAttributeEntry[]> setUp = (a, src, dst, append, entries) =>
            {
                AFPMapAttributes rule = ((AFPMapAttributesAction)a).Rule;
                rule.SrcAttrId = src;
                rule.DstAttrId = dst;
                rule.AppendToExisting = append;
                rule.Entries.AddRange(entries);
            };
            RunGraphRule(model,
                Step(roads, "map_attributes_action", a => setUp(a, 10, 12, true, new[]
                {
                    new MapAttributeEntry(5, MapAttributeOperator.LessThan, "Small"),
                    new MapAttributeEntry(10, MapAttributeOperator.GreaterThanOrEqual, "-wide"),
                })),
                Step(roads, "map_attributes_action", a => setUp(a, 12, 14, false, new[]
                {
                    new MapAttributeEntry("State", MapAttributeOperator.Equal, "S"),
                    new MapAttributeEntry("State", MapAttributeOperator.NotEqual, "O"),
                })));
            // Widths: 7.5 matches neither entry, so the owner stays "State"; 12 is at least 10, so
            // "-wide" is appended to "County"; 3 is below 5, so road 102, which has no owner, gets
            // "Small".
            Assert.Equal(new[] { "State", "County-wide", "Small" }, new[] { 100, 101, 102 }.Select(id => Value(model, id, 12)));
            // The second step reads the first step's owners: "State" matches Equal, while
            // "County-wide" and "Small" fall through to NotEqual.
            Assert.Equal(new[] { "S", "O", "O" }, new[] { 100, 101, 102 }.Select(id => Value(model, id, 14)));
        }

        [Fact]
        public void ValidationRulesLogWhatTheyFindAndValidExtentWritesACsv()
        {
            QuadriModel model = Open();
            var manager = new AFPValidationRuleManager();
            var signs = new AFPValidationRule { ErrorMessage = "#FEATURE_TYPE_NAME# #FEATURE_ID# checked", Level = AFPValidationRuleLevel.Warning,
                QueryString = new QuadriFeatureQuery(model.ModelId, new[] { 2 }).SaveAsXml() };
            var sections = QuadriNetElementQuery.CreateInstanceQuery(model.ModelId, new[] { 500 });
            sections.LocationShapes.Add(new QuadriLocationRefLinkSection(500, 0.6, 0.7));
            var network = new AFPNetworkValidation { ErrorMessage = "Link #NETID#", LocationQuery = sections.SaveAsXml() };
            var notOrdered = new AFPValidationRule { ErrorMessage = "not run" };
            manager.Rules.AddRange(new[] { signs, network, notOrdered });
            // notOrdered has no order entry, and the expected log has no line for it; the order
            // values put signs before the network check.
            manager.Orders[network.Guid] = 2;
            manager.Orders[signs.Guid] = 1;
            manager.RunBatchMode(model, Today, new QuadriFeatureQuery(model.ModelId));
            // The section 0.6..0.7 of the 100-unit link 500 is rendered as 60.000m - 70.000m.
            Assert.Equal(new[] { "WARN Sign 200 checked", "WARN Sign 201 checked", "ERROR Link 500: 60.000m - 70.000m" },
                UserLogAppender.Instance.Entries.Select(e => e.Level + " " + ((UserLogItem)e.MessageObject).Message));
            // The section lies in the second part of the link, so the log points at that part.
            var part = (QuadriRefLinkPart)((UserLogItem)UserLogAppender.Instance.Entries[2].MessageObject).Item;
            // Link 500 is split into parts 0..0.5 and 0.5..1, and the section at 0.6..0.7 falls in
            // the part starting at 0.5.
            Assert.Equal(0.5, part.StartPort.Location);

            // Restarting the log makes the Log() indexes below count only the graph rule run.
            UserLogAppender.Instance.Clear();
            string csv = Path.Combine(Path.GetDirectoryName(model.FileName), "outside.csv");
            var half = QuadriNetElementQuery.CreateInstanceQuery(model.ModelId, new[] { 500, 501 });
            // The allowed extent is the first half of link 500 plus all of link 501.
            half.LocationShapes.Add(new QuadriLocationRefLinkSection(500, 0, 0.5));
            half.LocationShapes.Add(new QuadriLocationRefLinkSection(501, 0, 1));
            RunGraphRule(model,
                Step(QuadriNetElementQuery.CreateInstanceQuery(model.ModelId, new[] { 501 }), "validate_network_action", a => ((AFPNetworkValidationAction)a).ErrorMessage = "Link #NETID# is old"),
                Step(half, "valid_outside_extent_action", a =>
                {
                    ((AFPValidExtentRuleAction)a).Rule.FTypeIds = new[] { 1, 3 };
                    ((AFPValidExtentRuleAction)a).Rule.CsvFile = csv;
                }));
            // Road 100 spans 0..1 of link 500 and so reaches outside the first half; road 101's
            // 0.2..0.9 on link 501 stays inside. Zone 300 has points but no line extent and
            // produces no row.
            Assert.Equal(new[] { "FeatureID,LinkSequenceID", "100,500" }, File.ReadAllLines(csv));
            // Entry 1 is the network message from the first step; entry 0 is not checked.
            Assert.Equal("Link 501 is old (Net element 501)", Log()[1]);
            Assert.StartsWith("1 feature(s) outside", Log()[2]);
        }

        /// <summary>Picks the file in the open-file dialog (its name box and Open button).</summary>
        internal static void PickFile(Form dialog, string file)
        {
            Func<Control, System.Collections.Generic.IEnumerable<Control>> all = null;
            // Recursively yields every descendant control, depth first.
            all = c => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(all(x)));
            // The name box is matched by exact ComboBox type and DropDown style, so subclasses and
            // drop-down-list combos are skipped.
            all(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            // The mnemonic ampersand is stripped so that "&Open" also matches.
            all(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
        }

        [Fact]
        public void MergeFromFileUpdatesAndValidatesTheRowsItFinds()
        {
            QuadriModel model = Open();
            string csv = Path.Combine(Path.GetDirectoryName(model.FileName), "roads.csv");
            // The header is skipped by StartRow 2. "-- comment" and "Nobody" match no road's
            // owner.
            File.WriteAllLines(csv, new[] { "Owner;Width;Class", "State;8.5;B", "County;12;X", "-- comment", "Nobody;1;A" });
            var rule = new AFPMergeFromFileRule { FeatureTypeId = 1, Format = { StartRow = 2, Separators = ";", ColumnCount = 3 } };
            rule.Conditions.Add(new AFPMergeFromFileCondition { AttributeTypeId = 12, FileColumn = 1 });
            rule.Actions.Add(new AFPMergeFromFileAction { AttributeTypeId = 10, FileColumn = 2, ActionType = AFPMergeFromFileActionType.Update });
            rule.Actions.Add(new AFPMergeFromFileAction { AttributeTypeId = 14, FileColumn = 3, ActionType = AFPMergeFromFileActionType.Validate });
            // Kept in a rule file by its manager and read back, as the rule view keeps it.
            var manager = new AFPMergeFromFileRuleManager { UserDefinedFile = Path.ChangeExtension(csv, ".rules.xml") };
            manager.Rules.Add(rule);
            manager.Save();
            manager.LoadFromFiles();
            rule = Assert.Single(manager.Rules);
            bool ran;
            // The driver answers the file dialog that Run opens by typing the CSV path.
            using (new DialogDriver().Answer<Form>(f => PickFile(f, csv)))
                ran = ((AFPRuleBase)rule).Run(model, Today, null);

            Assert.True(ran);
            // Road 100 takes 8.5, road 101 keeps 12, and road 102, which no row names, keeps 3.
            Assert.Equal(new[] { "8.5", "12", "3" }, new[] { 100, 101, 102 }.Select(id => Value(model, id, 10)));
            // "X" in the validated Class column is reported against road 101.
            Assert.EndsWith("could not take the value \"X\". (Road 101)", Log()[1]);
            Assert.StartsWith("Feature Road \"Road 102\" (102) is invalid: value missing", Log()[2]);
            Assert.Equal("1 feature(s) were updated.", Log().Last());

            // An empty field keeps its column: the key is empty (road 102 has no owner), 5 is the width.
            File.WriteAllLines(csv, new[] { "Owner;Width;Class", ";5;A" });
            using (new DialogDriver().Answer<Form>(f => PickFile(f, csv)))
                ((AFPRuleBase)rule).Run(model, Today, null);
            // The empty key matches road 102, whose owner is missing, and its width becomes 5.
            Assert.Equal("5", Value(model, 102, 10));
        }

        [Fact]
        public void MergeKeysFollowAssociationsAndAnUnknownTypeOrCancelDoNothing()
        {
            QuadriModel model = Open();
            string csv = Path.Combine(Path.GetDirectoryName(model.FileName), "signs.txt");
            File.WriteAllLines(csv, new[] { "State\tStop", "County\tYield" });
            // The separator is given as the two characters backslash and t, and the expectations
            // show that it splits at the tab in the file.
            var rule = new AFPMergeFromFileRule { FeatureTypeId = 2, Format = { StartRow = 1, Separators = @"\t", ColumnCount = 2 } };
            // The key is read through the sign's Road association: a sign matches when its road's
            // Owner (12) equals column 1.
            rule.Conditions.Add(new AFPMergeFromFileCondition { AttributeTypeId = 20, AssosiateAttributeTypeId = 12, FileColumn = 1 });
            rule.Actions.Add(new AFPMergeFromFileAction { AttributeTypeId = 13, FileColumn = 2, ActionType = AFPMergeFromFileActionType.Update });
            using (new DialogDriver().Answer<Form>(f => PickFile(f, csv)))
                Assert.True(((AFPRuleBase)rule).Run(model, Today, null));
            // Sign 201 (of road 101, owner County) is read-only: counted, not changed.
            Assert.Equal("Stop", Value(model, 200, 13));
            // The ?? lets the check pass whether the value is null or empty.
            Assert.Empty(Value(model, 201, 13) ?? "");
            Assert.Contains("1 feature(s) are read-only and were not updated.", Log());
            // Kept so the check at the end proves that the next two runs add no log entries.
            int logged = Log().Length;

            // Type 9 does not exist in the model.
            rule.FeatureTypeId = 9;
            using (new DialogDriver().Answer<Form>(f => PickFile(f, csv)))
                Assert.False(((AFPRuleBase)rule).Run(model, Today, null));
            // Closing the dialog with Cancel leaves the rule without a file to read.
            using (new DialogDriver().Answer<Form>(f => f.DialogResult = DialogResult.Cancel))
                Assert.False(((AFPRuleBase)rule).Run(model, Today, null));
            Assert.Equal(logged, Log().Length);
        }
    }
}
