/*
 * Exercises the AFP rules that change values on existing features, all against one small model of
 * two roads and five signs. Each test calls Open for a fresh copy of that model, so no test sees
 * another's changes. A rule runs in one of three ways: directly, through a rule manager that loads
 * a rule file, or wrapped by RunGraphRule as a serialized action behind a feature-type filter.
 * Results are read back with Value and Values, which give invariant-culture strings or null. The
 * messages the run wrote are read with Log, and several tests then undo once to show the whole run
 * formed a single undo step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Core.Log;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>The AFP rules that set values on existing features, run as the program runs them.</summary>
    [Collection("Server")]
    public class AFPValueRulesTests
    {
        // Roads 100 (E6) and 101 (E18); signs on ref link 500 with their road as parent: 201 at
        // 0.1 (left) and 200 at 0.5 (right) on E18, 202 (read-only) at 0.3 and 204 at 0.7 (left)
        // on E6; 203 ended.
        private const string ModelXml = @"<Model name='Roads'>
  <FeatureType id='1' name='Road'>
    <AttributeType id='10' name='Route' valueType='String'/>
    <AttributeType id='11' name='Number' valueType='Int'/>
  </FeatureType>
  <FeatureType id='2' name='Sign'>
    <AttributeType id='20' name='Text' valueType='String'/>
    <AttributeType id='21' name='Width' valueType='Double'/>
    <AttributeType id='22' name='Road' valueType='Int' associated='1'/>
    <AttributeType id='23' name='Code' valueType='String'/>
    <AttributeType id='24' name='No' valueType='Int'/>
    <LocationalAttributeType id='1' name='Extent' extent='Line'/>
  </FeatureType>
  <RefLink id='500'><Point x='0' y='0'/><Point x='100' y='0'/></RefLink>
  <Feature id='100' type='1'><Value attribute='10'>E6</Value><Value attribute='11'>7</Value></Feature>
  <Feature id='101' type='1'><Value attribute='10'>E18</Value><Value attribute='11'>39</Value></Feature>
  <Feature id='200' type='2'><Value attribute='20'>old</Value><Value attribute='21'>1.5</Value><Value attribute='22'>101</Value><Value attribute='24'>5</Value><Line type='1' netElement='500' start='0.5' end='0.6' side='Right'/></Feature>
  <Feature id='201' type='2'><Value attribute='22'>101</Value><Line type='1' netElement='500' start='0.1' end='0.2' side='Left'/></Feature>
  <Feature id='202' type='2'><Value attribute='20'>locked</Value><Value attribute='22'>100</Value><Line type='1' netElement='500' start='0.3' end='0.4'/></Feature>
  <Feature id='203' type='2' endDate='2020-01-01'><Value attribute='20'>past</Value><Value attribute='22'>100</Value><Line type='1' netElement='500' start='0.8' end='0.9'/></Feature>
  <Feature id='204' type='2'><Value attribute='22'>100</Value><Line type='1' netElement='500' start='0.7' end='0.8' side='Left'/></Feature>
  <Flags feature='202' ReadOnly='True'/>
</Model>";

        /// <summary>
        /// Run date passed to every rule. Feature 203's end date lies before it, so 203 counts as
        /// ended and no rule changes it. The make-historical test expects exactly this value as the
        /// new end date.
        /// </summary>
        private static readonly DateTime Today = new DateTime(2026, 6, 1);

        /// <summary>
        /// Asserting Start.Application first ensures the shared application is running before any
        /// model is opened. Clearing the log appender here means Log() later sees only the messages
        /// of the current test. The model file's folder is where the first test writes its rule
        /// file.
        /// </summary>
        private static QuadriModel Open()
        {
            Assert.NotNull(Start.Application);
            UserLogAppender.Instance.Clear();
            return AFPRuleStoreTests.OpenInFolderOfItsOwn(ModelXml);
        }

        /// <summary>
        /// Looks the feature up by id in the project and returns null when it has no such
        /// attribute, which is how "no value" is asserted. For example, sign 201 has no Text until
        /// a rule sets one. Invariant culture keeps doubles as "2.5" whatever the machine's
        /// culture.
        /// </summary>
        private static string Value(QuadriModel model, int featureId, int attributeTypeId)
        {
            QuadriBaseAttribute attribute;
            return ((QuadriProjectBase)model.Project).GetFeatureItemFromId(featureId).Attributes.TryGetAttribute(attributeTypeId, out attribute)
                ? Convert.ToString(attribute.GetValue(), CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// Keeps the order of the ids given, so each expected array lines up position by position
        /// with its id list.
        /// </summary>
        private static string[] Values(QuadriModel model, int attributeTypeId, params int[] featureIds)
        {
            return featureIds.Select(id => Value(model, id, attributeTypeId)).ToArray();
        }

        /// <summary>
        /// Rendered text of every entry logged since Open cleared the appender.
        /// </summary>
        private static string[] Log()
        {
            return UserLogAppender.Instance.Entries.Select(e => e.RenderedMessage).ToArray();
        }

        /// <summary>
        /// Runs the action as a graph rule does (AFPGraphRuleView.Run on all data of the model):
        /// the action sits, serialized, behind a "what" filter on the feature types.
        /// </summary>
        private static void RunGraphRule(QuadriModel model, AFPAction action, params int[] featureTypes)
        {
            // The action is binary-serialized and then base64-encoded, because the diagram carries
            // it as the text of the Action element.
            string actionData;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, action);
                actionData = Convert.ToBase64String(stream.ToArray());
            }
            // The filter limits the input to the given feature types. Tests that take prefixes or
            // code parts from a parent road pass road type 1 as well as sign type 2.
            string doc = "<ActionDiagram><Filter>" + new QuadriFeatureQuery(0, featureTypes).SaveAsXml()
                + "<Action id='a'>" + actionData + "</Action></Filter></ActionDiagram>";
            // SkipHistoricData is false, so ended features reach the rule. When 203 stays
            // unchanged, that comes from the rule itself and not from this filter.
            AFPGraphRuleView.Run(new List<AFPGraphRule> { new AFPGraphRule { Name = "Test", ActionDoc = doc } }, model,
                new AFPGraphicRuleSettings { SkipHistoricData = false }, Today);
        }

        [Fact]
        public void SetValuesFromRuleFileChangeCurrentWritableFeaturesOfTheTypeInOneUndoStep()
        {
            QuadriModel model = Open();
            // The rule file is written into the folder that Open gave this model.
            string file = Path.Combine(Path.GetDirectoryName(model.FileName), "rules.xml");
            // Rule g1 targets signs and sets Text, Width and attribute 10, which only roads have.
            // Rule g2 targets roads but is not listed under Orders, so the untouched Route values
            // below show that an unordered rule is not run.
            File.WriteAllText(file, @"<SetValueOnAttributesRules>
  <Rule tag='AFPSetValueOnAttributesRule' guid='g1' name='Signs' targetFeatureTypeId='2'>
    <AttributeRules>
      <Rule><Type>20</Type><Value>new</Value></Rule>
      <Rule><Type>21</Type><Value>2.5</Value></Rule>
      <Rule><Type>10</Type><Value>not on a sign</Value></Rule>
    </AttributeRules>
  </Rule>
  <Rule tag='AFPSetValueOnAttributesRule' guid='g2' name='Not ordered' targetFeatureTypeId='1'>
    <AttributeRules><Rule><Type>10</Type><Value>never</Value></Rule></AttributeRules>
  </Rule>
  <Orders><Order guid='g1'>1</Order></Orders>
</SetValueOnAttributesRules>");
            var manager = new AFPSetValueOnAttributesRuleManager { UserDefinedFile = file };
            manager.LoadFromFiles();

            // Runs every loaded rule over the input chosen by this query.
            manager.RunBatchMode(model, Today, new QuadriFeatureQuery(0));

            // Signs 200, 201 and 204 get "new". The read-only 202 keeps "locked" and the ended 203
            // keeps "past".
            Assert.Equal(new[] { "new", "new", "locked", "past", "new" }, Values(model, 20, 200, 201, 202, 203, 204));
            Assert.Equal(new[] { "2.5", "2.5", null }, Values(model, 21, 200, 201, 202));
            // Sign 200 gets no attribute 10 from g1, and both roads keep their Route, since g2
            // never ran.
            Assert.Equal(new[] { null, "E6", "E18" }, new[] { Value(model, 200, 10), Value(model, 100, 10), Value(model, 101, 10) });
            // Three updated are 200, 201 and 204, and the one read-only is 202. The ended 203 is
            // counted in neither message.
            Assert.Contains("3 feature(s) were updated.", Log());
            Assert.Contains("1 read-only feature(s) could not be updated.", Log());
            // The undo step carries the rule's name. One Undo restores both 200's "old" and 201's
            // missing Text, so every change went into that single step.
            Assert.Equal("Signs", model.UndoGetOperationName());
            model.Undo();
            Assert.Equal(new[] { "old", null }, Values(model, 20, 200, 201));
        }

        [Fact]
        public void GraphActionAppendsToTextAndSetsAParameterAndTheRuleNeedsQueryOrSet()
        {
            QuadriModel model = Open();
            var action = new AFPModifyFeatureAction();
            action.Rule.TargetFeatureTypeId = 2;
            // With AppendToExisting, text values are appended to what is there, while the double
            // Width is simply overwritten.
            action.Rule.AppendToExisting = true;
            action.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 20, Value = "+" });
            action.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 21, Value = "3" });

            RunGraphRule(model, action, 2);

            // Text is appended where it was, set where it was not; numbers are overwritten.
            Assert.Equal(new[] { "old+", "+", "locked", "past" }, Values(model, 20, 200, 201, 202, 203));
            // Width 1.5 on 200 becomes 3, and 201, which had no Width, also gets 3.
            Assert.Equal(new[] { "3", "3" }, Values(model, 21, 200, 201));
            // A rule given no query and a null feature set reports failure by returning false.
            Assert.False(new AFPSetValueOnAttributesRule().Run(model, Today, null));
        }

        [Fact]
        public void NumberingAlongTheRoadTakesThePrefixOfTheParentAndRestartsForEachParent()
        {
            QuadriModel model = Open();
            var action = new AFPSetNumbersInAttributeAction();
            // Overwrite mode renumbers Code even where a value exists. The prefix is the parent
            // road's Route, followed by "-".
            action.Rule.NumberOption = NumberingOption.OverwriteExistingNumbers;
            action.Rule.EnablePrefix = true;
            action.Rule.Prefix = new PrefixFromAncestor { AttributeTypeId = 10, Delimiter = "-" };
            // Numbers go into Code (23) of signs (type 2). Roads get none, even though type 1 is
            // in the filter.
            action.Rule.Attributes.Add(new AFPSetNumbersInAttributeRule.AttributeRule(2, 23));

            RunGraphRule(model, action, 1, 2);

            // Along E18, 201 at 0.1 gets 1 and 200 at 0.5 gets 2. On E6 the read-only 202 at 0.3
            // takes no number, so 204 at 0.7 starts again at 1. Ended 203 and road 100 stay empty.
            Assert.Equal(new[] { "E18-2", "E18-1", null, null, "E6-1", null }, Values(model, 23, 200, 201, 202, 203, 204, 100));
            Assert.Contains("Feature 201: running number set to 1. (Sign 201)", Log());
            // The count covers 200, 201 and 204 only.
            Assert.Contains("3 feature(s) were updated.", Log());
        }

        [Fact]
        public void NumberingInInputOrderKeepsNumbersPrefixesFromManyAttributesAndEvenOddGoesBySide()
        {
            QuadriModel model = Open();
            // Input order with step 2 and the default option, which keeps existing numbers,
            // applied to No (24).
            var rule = new AFPSetNumbersInAttributeRule { NumberMethod = NumberingMethod.OrderOfInputData, Step = 2 };
            rule.Attributes.Add(new AFPSetNumbersInAttributeRule.AttributeRule(2, 24));
            rule.Run(model, Today, model.Project.GetCompleteFeatureSet());
            // Sign 200 keeps its existing 5. The new numbers follow it in steps of 2: 201 gets 7
            // and 204 gets 9, while 202 and 203 stay empty.
            Assert.Equal(new[] { "5", "7", null, null, "9" }, Values(model, 24, 200, 201, 202, 203, 204));

            var prefix = new PrefixFromMultipleAncestorAttribute();
            // Two parts are taken from the parent road: Route with no delimiter, then Number
            // preceded by "/".
            prefix.AddAttribute(1, 10, "");
            prefix.AddAttribute(1, 11, "/");
            rule = new AFPSetNumbersInAttributeRule { NumberMethod = NumberingMethod.OrderOfInputData, NumberOption = NumberingOption.OverwriteExistingNumbers, EnablePrefix = true, Prefix = prefix };
            rule.Attributes.Add(new AFPSetNumbersInAttributeRule.AttributeRule(2, 23));
            rule.Run(model, Today, model.Project.GetCompleteFeatureSet());
            // For 200 the prefix is "E18" + "/" + "39", and the running number follows with no
            // delimiter, so "E18/391". Then 201 gets 2 in input order. Under E6 the count
            // restarts, so 204 becomes "E6/7" + "1".
            Assert.Equal(new[] { "E18/391", "E18/392", "E6/71" }, Values(model, 23, 200, 201, 204));

            // Even/odd along the road: odd numbers on the left side, even ones on the right.
            rule = new AFPSetNumbersInAttributeRule { UseEvenOdd = true, NumberOption = NumberingOption.OverwriteExistingNumbers };
            rule.Attributes.Add(new AFPSetNumbersInAttributeRule.AttributeRule(2, 24));
            rule.Run(model, Today, model.Project.GetCompleteFeatureSet());
            // With no prefix, the count does not restart per road. Signs go in ref-link order: 201
            // on the left gets 1, 200 on the right gets 2, and 204 on the left takes the next odd
            // number, 3.
            Assert.Equal(new[] { "1", "2", "3" }, Values(model, 24, 201, 200, 204));
        }

        [Fact]
        public void ClassificationCodeJoinsFormattedValuesOfTheParentAndTheFeature()
        {
            QuadriModel model = Open();
            var action = new AFPSetCoClassCodeOnAttributeAction();
            action.Rule.FeatureTypeId = 2;
            action.Rule.AttributeTypeId = 23;
            // Parts are taken in order: the road's Route, the road's Number after "/" formatted
            // "000", and the sign's own Text after "-".
            action.Rule.CodeAttributePairValue.Add(new ConcatenatingAttribute(1, 10, "", true, null));
            action.Rule.CodeAttributePairValue.Add(new ConcatenatingAttribute(1, 11, "/", true, "000"));
            action.Rule.CodeAttributePairValue.Add(new ConcatenatingAttribute(2, 20, "-", false, null));

            RunGraphRule(model, action, 1, 2);

            // For 200 this gives "E18" + "/039" + "-old". Sign 201 has no Text, yet its "-" is
            // still written. The read-only 202, the ended 203 and road 100 get no code.
            Assert.Equal(new[] { "E18/039-old", "E18/039-", null, null, "E6/007-", null }, Values(model, 23, 200, 201, 202, 203, 204, 100));
            Assert.Contains("Feature 204: classification code set to E6/007-. (Sign 204)", Log());
            Assert.Contains("1 read-only feature(s) could not be updated.", Log());
        }

        [Fact]
        public void AttributeTypeGroupRuleSetsTheAttributesEachFeatureTypeHas()
        {
            QuadriModel model = Open();
            // Sets attribute 20 on every feature of the filtered types that has that attribute.
            var action = new AFPModifyAttributeByGroupTypeAction();
            action.Rule.AttributeRules.Add(new AFPCreateFeatureAttributeRule { TypeId = 20, Value = "group" });

            RunGraphRule(model, action, 1, 2);

            Assert.Equal(new[] { "group", "group", "locked", "past", "group" }, Values(model, 20, 200, 201, 202, 203, 204));
            // Roads lack Text, so they are passed over instead of gaining the attribute.
            Assert.Null(Value(model, 100, 20));
            // Updated are 200, 201 and 204, and 202 is the read-only one. The "2 had none" are the
            // two roads; the ended 203 appears in no count.
            Assert.Contains("3 feature(s) were updated; 1 read-only feature(s) were not, and 2 had none of the attributes.", Log());
        }

        [Fact]
        public void MakeHistoricalEndsTheCurrentWritableFeaturesOnTheStartDate()
        {
            QuadriModel model = Open();
            // The action runs with its default settings on signs only.
            RunGraphRule(model, new AFPSetFeatureHistoricalAction(), 2);

            Func<int, DateTime?> end = id => ((QuadriProjectBase)model.Project).GetFeatureItemFromId(id).EndDate;
            // Signs 200, 201 and 204 end on Today. The read-only 202 stays current, 203 keeps its
            // earlier end, and road 100 is outside the filter.
            Assert.Equal(new DateTime?[] { Today, Today, null, new DateTime(2020, 1, 1), Today, null },
                new[] { 200, 201, 202, 203, 204, 100 }.Select(end));
            Assert.Contains("3 feature(s) were updated.", Log());
            // A single Undo clears the new end dates again.
            model.Undo();
            Assert.Null(end(200));
        }
    }
}
