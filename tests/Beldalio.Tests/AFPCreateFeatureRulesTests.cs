/*
 * Builds small road models as XML and opens each with AFPRuleStoreTests.OpenInFolderOfItsOwn. Each
 * test then runs one create-feature rule in one of three ways: through a rule manager's batch mode
 * (RunBatch), through the automatic feature producer, or through an AFPCreateFeatureAction limited
 * to a set of links (WhereLinks). It reads the placed features back as sorted text (Extents, or a
 * direction listing) and compares them with the expected strings. Every model string is complete
 * in itself, so each test starts from its own model; the Server collection keeps xUnit from
 * running these tests in parallel with others in that collection.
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
    /// <summary>The AFP create-feature rules, run on a model file the way the program runs them.</summary>
    [Collection("Server")]
    public class AFPCreateFeatureRulesTests
    {
        /// <summary>
        /// Type 1 is the road the rules run over; type 2 carries the Int attribute 20 that Extents
        /// reads by default, and its line extents are the ones the tests check.
        /// </summary>
        private const string Types =
            "<FeatureType id='1' name='Road'><LocationalAttributeType id='1' name='Extent' extent='Line'/></FeatureType>" +
            "<FeatureType id='2' name='Speed'><AttributeType id='20' name='Limit' valueType='Int'/><LocationalAttributeType id='2' name='Extent' extent='Line'/></FeatureType>";

        /// <summary>
        /// The run date given to every rule. In the last test, a link part and a feature end before
        /// it, so both count as no longer valid on that date.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2025, 1, 1);

        /// <summary>Runs one create-feature rule through a rule manager's batch mode over the features of the types.</summary>
        private static void RunBatch(QuadriModel model, AFPCreateFeatureRule rule, params int[] featureTypes)
        {
            // A manager holding only this rule, so the batch run applies nothing else; its Orders
            // entry is keyed by the rule's Guid.
            var manager = new AFPCreateFeatureRuleManager();
            manager.Rules.Add(rule);
            manager.Orders[rule.Guid] = 1;
            manager.RunBatchMode(model, Start, new QuadriFeatureQuery(0, featureTypes));
        }

        /// <summary>
        /// Lists every line extent of each feature of the type, sub-extents of list extents
        /// included, as "netElement:start-end value". An example is "501:0.5-1 50". A missing
        /// attribute leaves the text after the space empty. Ordinal sorting makes the result
        /// independent of the order in which features were created.
        /// </summary>
        private static string[] Extents(QuadriModel model, int featureType, int attribute = 20)
        {
            QuadriFeatureSet set = model.Project.GetFeatures(new QuadriFeatureQuery(0, new[] { featureType }), true);
            return Enumerable.Range(0, set.Count).Select(set.GetItem)
                .SelectMany(f => f.LocationalAttributes.GetThisAndSubLocationalAttributes().OfType<QuadriLineExtentAttribute>()
                    .Select(l => l.RefLink.NetElementId + ":" + l.Start + "-" + l.End + " " + f.Attributes.GetAttribute(attribute)?.Text))
                .OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void SegmentationCoversTheRoadsLinksThatLackTheFeature()
        {
            // Roads lie on links 500 and 501; speed features already cover 501 from 0 to 0.5 and
            // all of 502.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Roads'>" + Types +
                "<RefLink id='500'><Point x='0' y='0'/><Point x='100' y='0'/><Part from='0' to='1'/></RefLink>" +
                "<RefLink id='501'><Point x='100' y='0'/><Point x='200' y='0'/><Part from='0' to='1'/></RefLink>" +
                "<RefLink id='502'><Point x='200' y='0'/><Point x='300' y='0'/><Part from='0' to='1'/></RefLink>" +
                "<Feature id='100' type='1'><Line type='1' netElement='500' start='0' end='1'/></Feature>" +
                "<Feature id='103' type='1'><Line type='1' netElement='501' start='0' end='1'/></Feature>" +
                "<Feature id='101' type='2'><Value attribute='20'>80</Value><Line type='2' netElement='501' start='0' end='0.5'/></Feature>" +
                "<Feature id='102' type='2'><Value attribute='20'>80</Value><Line type='2' netElement='502' start='0' end='1'/></Feature>" +
                "</Model>");
            var rule = new AFPCreateFeatureRule { Tag = "AFPSegmentationFeatureRule", FeatureTypeId = 2 };
            rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 20, Value = "50" });

            RunBatch(model, rule, 1);

            // Only the road links' stretches that lack a type 2 feature get the value 50: all of
            // 500 and 501 from 0.5 to 1. The existing 80 features are kept, and 502 has no road,
            // so nothing is added there.
            Assert.Equal(new[] { "500:0-1 50", "501:0-0.5 80", "501:0.5-1 50", "502:0-1 80" }, Extents(model, 2));
        }

        /// <summary>Links with roads: lanes 1 2, lane 1, lane 2 only, one the feature already covers, and a read-only one.</summary>
        private const string LaneLinks =
            "<RefLink id='500'><Part from='0' to='1' lanes='1 2'/></RefLink>" +
            "<RefLink id='501'><Part from='0' to='1' lanes='1'/></RefLink>" +
            "<RefLink id='502'><Part from='0' to='1' lanes='2'/></RefLink>" +
            "<RefLink id='503'><Part from='0' to='1' lanes='1'/></RefLink>" +
            "<Feature id='100' type='1'><Line type='1' netElement='500'/></Feature><Feature id='101' type='1'><Line type='1' netElement='501'/></Feature>" +
            "<Feature id='102' type='1'><Line type='1' netElement='502'/></Feature><Feature id='103' type='1'><Line type='1' netElement='503'/></Feature>" +
            "<Feature id='104' type='2'><Value attribute='20'>80</Value><Line type='2' netElement='503'/></Feature>" +
            "<RefLink id='504'><Part from='0' to='1' lanes='1'/></RefLink><Flags netElement='504' ReadOnly='True'/><Feature id='105' type='1'><Line type='1' netElement='504'/></Feature>";

        [Fact]
        public void LanePartRuleNumbersTheFeaturesItPutsOnPartsWithTheLane()
        {
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Roads'>" + Types + LaneLinks + "</Model>");
            // LaneValues { 1 } limits the rule to link parts whose lanes include 1.
            var rule = new AFPCreateFeatureRule { Tag = "AFPRefLinkPartFeatureRule", FeatureTypeId = 2, LaneValues = { 1 } };
            // An increasing value: the first new feature gets 5 and each further one gets 2 more.
            rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 20, Value = "5", IsInc = true, Step = 2 });

            RunBatch(model, rule, 1);

            // 500 gets 5 and 501 gets 7. 502 has only lane 2, 503 already carries its 80 feature,
            // and the read-only 504 is left alone.
            Assert.Equal(new[] { "500:0-1 5", "501:0-1 7", "503:0-1 80" }, Extents(model, 2));
        }

        [Fact]
        public void ProducerLanePartRuleFallsBackToItsDefaultValues()
        {
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Roads'>" + Types + LaneLinks + "</Model>");
            // The default set gives 99 to any part the sub-rule's condition does not meet.
            var rule = new AFPRefLinkPartFeatureRule(2) { Name = "Lanes", DefAttrSet = new AFPAttributeRuleSet() };
            rule.DefAttrSet.AddAttributeRule(new AFPAttributeRule { AttributeTypeId = 20, AttributeValue = new AFPAttributeValue("99") });
            // The sub-rule matches parts with lane 2. Its loaded attribute rule counts up from 5
            // in steps of 2.
            var subRule = new AFPSubRule { Condition = new RefLinkPartLaneCondition { Lane = "2" } };
            var xml = new System.Xml.XmlDocument();
            xml.LoadXml("<AttributeRuleSet><ARule attrTypeId='20'><IncValue step='2'>5</IncValue></ARule></AttributeRuleSet>");
            subRule.AttrRules.Load(xml.DocumentElement, System.Globalization.CultureInfo.InvariantCulture);
            rule.SubRules.Add(subRule);
            // The producer is a shared instance, so the rule is removed in the finally block;
            // otherwise it would stay there for later tests.
            AutomaticFeatureProducer.Instance.AddRule(rule);
            try
            {
                // Looks the rule up by the feature type id it was built with, then builds its
                // input from the road features and creates the features at the run date.
                AFPFeatureRule found = AutomaticFeatureProducer.Instance.FindFirstMatch(2);
                found.CreateFeatures(found.CreateInputDataSet(model, new QuadriFeatureQuery(0, new[] { 1 })), Start);
            }
            finally
            {
                AutomaticFeatureProducer.Instance.RemoveRule(rule);
            }

            // 500 and 502 have lane 2 and get 5 and 7. 501 has only lane 1 and falls back to 99.
            // 503 keeps its existing 80, and the read-only 504 gets nothing.
            Assert.Equal(new[] { "500:0-1 5", "501:0-1 99", "502:0-1 7", "503:0-1 80" }, Extents(model, 2));
        }

        [Fact]
        public void FunctionalRoadClassFollowsTheRoadCategory()
        {
            // Each link's part has a Typeveg value, and a Vegsystem feature with a Vegkategori
            // value lies on each link. Link 503 already carries a type 821 feature with value
            // 13060.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Roads'>" +
                "<FeatureType id='821' name='Funksjonell vegklasse'><AttributeType id='9338' name='Vegklasse' valueType='Enum'>" +
                "<EnumValue id='13060' value='0'/><EnumValue id='13065' value='4'/><EnumValue id='13066' value='5'/></AttributeType><LocationalAttributeType id='1' name='Extent' extent='Line'/></FeatureType>" +
                "<FeatureType id='915' name='Vegsystem'><AttributeType id='11276' name='Vegkategori' valueType='Enum'>" +
                "<EnumValue id='19024' value='E'/><EnumValue id='19026' value='F'/><EnumValue id='19027' value='K'/></AttributeType>" +
                "<AttributeType id='11277' name='Vegnummer' valueType='Int'/><LocationalAttributeType id='2' name='Extent' extent='Line'/></FeatureType>" +
                "<FeatureType id='900' name='Veglenke'><AttributeType id='11426' name='Typeveg' valueType='Enum'>" +
                "<EnumValue id='19288' value='Enkel bilveg'/><EnumValue id='19299' value='Gang- og sykkelveg'/></AttributeType></FeatureType>" +
                "<RefLink id='500'><Part from='0' to='1' featureType='900'><Value attribute='11426'>19288</Value></Part></RefLink>" +
                "<RefLink id='501'><Part from='0' to='1' featureType='900'><Value attribute='11426'>19288</Value></Part></RefLink>" +
                "<RefLink id='502'><Part from='0' to='1' featureType='900'><Value attribute='11426'>19299</Value></Part></RefLink>" +
                "<RefLink id='503'><Part from='0' to='1' featureType='900'><Value attribute='11426'>19288</Value></Part></RefLink>" +
                "<RefLink id='504'><Part from='0' to='1' featureType='900'><Value attribute='11426'>19288</Value></Part></RefLink>" +
                "<Feature id='100' type='915'><Value attribute='11276'>19024</Value><Line type='2' netElement='500'/></Feature>" +
                "<Feature id='101' type='915'><Value attribute='11276'>19027</Value><Line type='2' netElement='501'/></Feature>" +
                "<Feature id='102' type='915'><Value attribute='11276'>19027</Value><Line type='2' netElement='502'/></Feature>" +
                "<Feature id='103' type='915'><Value attribute='11276'>19027</Value><Line type='2' netElement='503'/></Feature>" +
                "<Feature id='105' type='915'><Value attribute='11276'>19026</Value><Value attribute='11277'>1234</Value><Line type='2' netElement='504'/></Feature>" +
                "<Feature id='104' type='821'><Value attribute='9338'>13060</Value><Line type='1' netElement='503'/></Feature>" +
                "</Model>");

            RunBatch(model, new AFPCreateFeatureRule { Tag = "FunksjonellVegklasseAutoCreateRule", FeatureTypeId = 821 }, 915);

            // Category 19024 on 500 gives 13060, 19027 on 501 gives 13066, and 19026 with a road
            // number on 504 gives 13065. 502, whose Typeveg is 19299, gets no feature, and 503
            // keeps its existing one.
            Assert.Equal(new[] { "500:0-1 13060", "501:0-1 13066", "503:0-1 13060", "504:0-1 13065" }, Extents(model, 821, 9338));
        }

        /// <summary>The "where" filter of an action diagram: it merges into a net element query of the links.</summary>
        private class WhereLinks : Query
        {
            public int[] Links;
            public override object RunQuery(QuadriModel model) { return MergeQuery(model); }
            /// <summary>
            /// Both calls return a net element instance query for Links, so an action given this
            /// filter works only on those links.
            /// </summary>
            public override object MergeQuery(QuadriModel model) { return QuadriNetElementQuery.CreateInstanceQuery(0, Links); }
        }

        [Fact]
        public void NoEntryFollowsTheLanesAndStretchesOverTheNextLink()
        {
            // Node 600 joins the end of 500 (location 1) to the start of 503. 503 is connected to
            // the links run on but is not among them.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Roads'>" +
                "<FeatureType id='606' name='Innkjoring forbudt'><LocationalAttributeType id='1' name='Extent' extent='List'><LocationalAttributeType id='2' name='Part' extent='Line'/></LocationalAttributeType></FeatureType>" +
                "<FeatureType id='607' name='Tillatt kjoreretning'><LocationalAttributeType id='1' name='Extent' extent='List'><LocationalAttributeType id='2' name='Part' extent='Line'/></LocationalAttributeType></FeatureType>" +
                "<RefLink id='500'><Part from='0' to='1' lanes='1'/></RefLink><RefLink id='501'><Part from='0' to='1' lanes='2 4'/></RefLink>" +
                "<RefLink id='502'><Part from='0' to='1' lanes='1 2'/></RefLink><RefLink id='503'><Part from='0' to='1' lanes='1'/></RefLink>" +
                "<Node id='600'/><Port netElement='500' number='2' location='1' to='600:1'/><Port netElement='503' number='1' location='0' to='600:2'/>" +
                "</Model>");
            // A new action for each rule tag, each with its own feature type, both run over links
            // 500 to 502.
            foreach (var run in new[] { Tuple.Create("InnkjøringForbudtAutoMakeRule", 606), Tuple.Create("TillattKjøreretningAutoMakeRule", 607) })
            {
                var action = new AFPCreateFeatureAction();
                action.Rule.Tag = run.Item1;
                action.Rule.FeatureTypeId = run.Item2;
                action.Run(new WhereLinks { Links = new[] { 500, 501, 502 } }, model, Start);
            }

            QuadriFeatureSet set = model.Project.GetFeatures(new QuadriFeatureQuery(0, new[] { 606, 607 }), true);
            // Each placed feature is written as its type id followed by its line extents as
            // "link:direction".
            var placed = Enumerable.Range(0, set.Count).Select(i => set.GetItem(i).FeatureTypeId + " " + string.Join(" ",
                set.GetItem(i).LocationalAttributes.GetThisAndSubLocationalAttributes().OfType<QuadriLineExtentAttribute>().Select(l => l.RefLink.NetElementId + ":" + l.Direction)));
            // Lane 1 on 500 and lanes 2 4 on 501 give opposite directions for the two types. The
            // feature on 500 also stretches over 503 through the node. 502, with lanes 1 2, gets
            // neither type.
            Assert.Equal(new[] { "606 500:Against 503:Against", "606 501:WithStandard", "607 500:WithStandard 503:WithStandard", "607 501:Against" },
                placed.OrderBy(x => x, StringComparer.Ordinal));
        }

        [Fact]
        public void BaseConditionRulePutsOneFeatureOnTheRoadsThatMeetTheCondition()
        {
            string xml = "<Model name='Roads'>" +
                "<FeatureType id='1' name='Road'><AttributeType id='10' name='Category' valueType='Int'/><LocationalAttributeType id='1' name='Extent' extent='Line'/></FeatureType>" +
                "<FeatureType id='2' name='Bus route'><AttributeType id='20' name='Number' valueType='Int'/>" +
                "<LocationalAttributeType id='2' name='Extent' extent='List'><LocationalAttributeType id='3' name='Part' extent='Line'/></LocationalAttributeType></FeatureType>" +
                "<RefLink id='500'><Part/></RefLink><RefLink id='501'><Part/></RefLink><RefLink id='502'><Part/></RefLink>" +
                "<Feature id='100' type='1'><Value attribute='10'>1</Value><Line type='1' netElement='500' direction='Positive'/></Feature>" +
                "<Feature id='101' type='1'><Value attribute='10'>1</Value><Line type='1' netElement='501' start='0.5'/></Feature>" +
                "<Feature id='102' type='1'><Value attribute='10'>2</Value><Line type='1' netElement='502'/></Feature>" +
                "</Model>";
            // The XML is kept in a variable so the second part can reopen a fresh model without
            // the feature the first run added.
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn(xml);
            var action = new AFPCreateFeatureAction();
            AFPCreateFeatureRule rule = action.Rule;
            rule.Tag = "AFPFeatureBaseConditionFeatureRule";
            rule.FeatureTypeId = 2;
            rule.TargetFeatureTypeId = 1;
            // A condition on attribute 10, keyed by the attribute type id, with the pair (1, 0);
            // roads with category 1 are the ones the expected output covers.
            rule.AttributeConditions[10] = new System.Collections.Generic.KeyValuePair<int, int>(1, 0);
            rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 20, Value = "7" });

            RunBatch(model, rule, 1);

            // All matching roads go into one bus route feature rather than one feature per road.
            Assert.Equal(1, model.Project.GetFeatures(new QuadriFeatureQuery(0, new[] { 2 }), true).Count);
            // The parts copy the road extents as they are, including 501 starting at 0.5; road
            // 102, with category 2, is left out.
            Assert.Equal(new[] { "500:0-1 7", "501:0.5-1 7" }, Extents(model, 2));

            // Run on link 500 of the network, only the road there is met.
            model = AFPRuleStoreTests.OpenInFolderOfItsOwn(xml);
            // The filter limits the action to link 500, so road 101 on 501 is not reached.
            action.Run(new WhereLinks { Links = new[] { 500 } }, model, Start);
            Assert.Equal(new[] { "500:0-1 7" }, Extents(model, 2));
        }

        [Fact]
        public void SegmentationActionSkipsLinksThatAreNotValidOrNotItsToChange()
        {
            QuadriModel model = AFPRuleStoreTests.OpenInFolderOfItsOwn("<Model name='Roads'>" + Types +
                "<RefLink id='500'><Part/></RefLink><RefLink id='501'><Part/></RefLink>" +
                "<RefLink id='502'><Part endDate='2024-12-31'/></RefLink><RefLink id='503' topologyLevel='1'><Part/></RefLink>" +
                "<RefLink id='504'><Part/></RefLink><Flags netElement='504' ReadOnly='True'/>" +
                "<Feature id='101' type='2' endDate='2024-06-30'><Value attribute='20'>80</Value><Line type='2' netElement='501'/></Feature>" +
                "</Model>");
            var action = new AFPCreateFeatureAction();
            // No tag is set; the test's name and expectations treat this rule as segmentation.
            action.Rule.FeatureTypeId = 2;
            action.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 20, Value = "30" });

            action.Run(new WhereLinks { Links = new[] { 500, 501, 502, 503, 504 } }, model, Start);

            // 500 gets a 30 feature. 501 also gets one, because its 80 feature ended before the
            // run date; the ended feature is still listed. 502, whose part ended, the topology
            // level 1 link 503, and the read-only 504 get nothing.
            Assert.Equal(new[] { "500:0-1 30", "501:0-1 30", "501:0-1 80" }, Extents(model, 2));
        }
    }
}
