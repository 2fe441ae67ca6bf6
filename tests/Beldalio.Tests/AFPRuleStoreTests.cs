/*
 * Tests that the AFP rule stores write their rules to disk and read them back through their own
 * classes. They cover the feature producer with its predefined template, a rule-set file and its
 * three managers, graph rule sets in the user, standard and project folders, a task's embedded or
 * file rule set, and an XML round trip of a lane rule. Each test makes its files under fresh
 * names, mostly from a Guid, and deletes the ones in shared folders in a finally block, so runs do
 * not see each other's files. OpenInFolderOfItsOwn is also used by the UI tests to open their
 * models.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.AFP;
using Cyvovo.Beldalio.Core.AFP.Graphic;
using Cyvovo.Beldalio.Core.AFP.Tools;
using Xunit;

namespace Beldalio.Tests
{
    /// <summary>The AFP rule stores, each saved and read back through the part's own classes.</summary>
    public class AFPRuleStoreTests
    {
        /// <summary>A model opened from a new folder, so that its ProjectRule folder is its own.</summary>
        internal static QuadriModel OpenInFolderOfItsOwn(string xml)
        {
            // The "N" format gives a Guid's 32 hex digits with no hyphens, so every call gets a
            // new folder and the ProjectRule folder, taken from the model file's folder, starts
            // empty.
            string file = Path.Combine(Path.GetTempPath(), "BeldalioTests-" + Guid.NewGuid().ToString("N"), "model.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, xml);
            // The model is opened from this path, so model.FileName points into the new folder,
            // and tests build their ProjectRule paths from it.
            return Program.OpenModel(file);
        }

        [Fact]
        public void ProducerSavesUserRulesAndReloadsThemAfterThePredefinedTemplate()
        {
            // The template and the producer's own file sit in a fixed folder under the user's
            // Personal folder that all runs share, which is why the finally block removes both.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Beldalio", "NvdbNetworkEditor");
            string template = Path.Combine(folder, "AFPPredefineTemplate", "AFP.Rule.Predefine.Template.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(template));
            // One template rule has fTypeId 7 and one has no type; the names expected below are
            // only "Template" and "Mine", so the typeless rule must not end up in Rules.
            File.WriteAllText(template, "<Rules><SegFRule fTypeId='7' name='Template'/><SegFRule name='No type'/></Rules>");
            try
            {
                // Instance is shared, so Load is called first to start from the template and the
                // saved file rather than from a previous test's state.
                AutomaticFeatureProducer producer = AutomaticFeatureProducer.Instance;
                producer.Load();
                var user = new AFPSegmentationFeatureRule(8) { Name = "Mine", DefAttrSet = new AFPAttributeRuleSet() };
                user.DefAttrSet.AddAttributeRule(new AFPAttributeRule { AttributeTypeId = 30, AttributeValue = new AFPAttributeValue("2.5") });
                producer.AddRule(user);
                // Save writes only the user rules; the second Load rebuilds Rules from the
                // template and then that file, giving the order Template, Mine, with only the
                // first flagged as a template rule.
                producer.Save();

                producer.Load();

                Assert.Equal(new[] { "Template", "Mine" }, producer.Rules.Select(r => r.Name));
                Assert.True(producer.Rules[0].IsPredefineTemplateRule);
                // FindFirstMatch by feature type finds the template rule for 7 and the user rule
                // for 8, whose attribute rule for type 30 came through the save.
                Assert.Equal(7, producer.FindFirstMatch(7).FeatureTypeId);
                Assert.True(producer.FindFirstMatch(8).DefAttrSet.AttributeRules.ContainsKey(30));
            }
            finally
            {
                File.Delete(template);
                File.Delete(Path.Combine(folder, "AutomaticFeatureProducer.xml"));
            }
        }

        [Fact]
        public void RuleSetFileHoldsTheRulesOfEachManager()
        {
            // GetFullFileName turns a bare name into the rule-set file's full path; ListFile must
            // list that same path, as checked below.
            string file = AFPRuleSet.GetFullFileName("Test-" + Guid.NewGuid().ToString("N"));
            try
            {
                var ruleSet = new AFPRuleSet(file);
                // The set is saved before any rule is added, and each manager is then saved on its
                // own; when reading back, each manager's LoadFromFiles is likewise called
                // separately.
                ruleSet.Save();
                ruleSet.CreateFeatureRuleManager.AllowFeatures.Add(5);
                ruleSet.CreateFeatureRuleManager.Rules.Add(new AFPCreateFeatFromDifferenceHeightRule { Name = "Cut", FeatureTypeId = 3, DifferenceHight = 1.5 });
                ruleSet.SetValueOnAttributesRuleManager.Rules.Add(new AFPSetValueOnAttributesRule { Name = "Width", TargetFeatureTypeId = 4 });
                ruleSet.ValidationRuleManager.Rules.Add(new AFPValidationRule { Name = "Check", ErrorMessage = "Too wide" });
                ruleSet.CreateFeatureRuleManager.Save();
                ruleSet.SetValueOnAttributesRuleManager.Save();
                ruleSet.ValidationRuleManager.Save();

                Assert.Contains(file, AFPRuleSet.ListFile());
                var read = new AFPRuleSet(file);
                read.CreateFeatureRuleManager.LoadFromFiles();
                read.SetValueOnAttributesRuleManager.LoadFromFiles();
                read.ValidationRuleManager.LoadFromFiles();
                var cut = Assert.IsType<AFPCreateFeatFromDifferenceHeightRule>(Assert.Single(read.CreateFeatureRuleManager.Rules));
                // Name, feature type and height are compared as one array, so a failure shows all
                // three values together.
                Assert.Equal(new object[] { "Cut", 3, 1.5 }, new object[] { cut.Name, cut.FeatureTypeId, cut.DifferenceHight });
                Assert.Equal(new[] { 5 }, read.CreateFeatureRuleManager.AllowFeatures);
                Assert.Equal(4, Assert.Single(read.SetValueOnAttributesRuleManager.Rules).TargetFeatureTypeId);
                Assert.Equal("Too wide", Assert.Single(read.ValidationRuleManager.Rules).ErrorMessage);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void GraphRuleSetsAreListedByFolderAndKeepTheirRules()
        {
            string name = "Test-" + Guid.NewGuid().ToString("N");
            QuadriModel model = OpenInFolderOfItsOwn("<Model name='Roads'/>");
            // The same name is used in three places: the model's ProjectRule folder, the standard
            // CurrentConfigPath folder and the user folder that CreateCustomRuleSet writes to and
            // returns.
            string projectFile = Path.Combine(Path.GetDirectoryName(model.FileName), "ProjectRule", name + AFPFileGraphRuleSet.FileExt);
            string standardFile = Path.Combine(AFPRuleSet.CurrentConfigPath, name + AFPFileGraphRuleSet.FileExt);
            AFPFileGraphRuleSet.MakeEmptyRuleSet(projectFile);
            AFPFileGraphRuleSet.MakeEmptyRuleSet(standardFile);
            string userFile = AFPFileGraphRuleSet.CreateCustomRuleSet(name);
            try
            {
                var ruleSet = new AFPFileGraphRuleSet(userFile);
                ruleSet.Rules.Add(new AFPGraphRule { Name = "Lights", Desc = "Street lights", ActionDoc = "<ActionDiagram/>" });
                ruleSet.Save();

                var options = new AFPToolOptions { CurrentModel = model };
                // LoadAllRuleSet lists the sets of all folders; RuleSets is keyed by full path, so
                // the three files with one name are three entries, and Category tells which folder
                // each came from.
                options.LoadAllRuleSet();
                Assert.True(AFPFileGraphRuleSet.IsCustomNameExist(name));
                Assert.Equal(LazyLoadAFPFileGraphRuleSet.FileCategory.Stardard, options.RuleSets[standardFile].Category);
                Assert.Equal(LazyLoadAFPFileGraphRuleSet.FileCategory.Project, options.RuleSets[projectFile].Category);
                // SetRuleSet returns true for the user file and loads it, and its one rule comes
                // back with name, description and action document unchanged.
                Assert.True(options.SetRuleSet(userFile));
                AFPGraphRule rule = Assert.Single(options.RuleSet.Rules);
                Assert.Equal(new[] { "Lights", "Street lights", "<ActionDiagram/>" }, new[] { rule.Name, rule.Desc, rule.ActionDoc });
                // With a model, GetFullFileName resolves the name to the project file; without one
                // it resolves to the user file.
                Assert.Equal(projectFile, AFPFileGraphRuleSet.GetFullFileName(name, model));
                Assert.Equal(userFile, AFPFileGraphRuleSet.GetFullFileName(name));
            }
            finally
            {
                // The project file sits in the model's own temporary folder, so only the user and
                // standard files, which are in shared folders, are removed.
                File.Delete(userFile);
                File.Delete(standardFile);
            }
        }

        [Fact]
        public void TaskKeepsItsEmbeddedRulesOrItsProjectRuleSet()
        {
            QuadriModel model = OpenInFolderOfItsOwn("<Model name='Roads'><Task name='Check'/></Model>");
            QuadriTaskDefinition task = null;
            // The callback keeps the last task it is given; the model has one task, "Check", so
            // that one is kept.
            model.TaskRoot.ForEachTaskDefinition(t => task = t);
            var options = new AFPToolOptions { RuleSet = new AFPGraphRuleSet() };
            var rule = new AFPGraphRule { Name = "Embedded", ActionDoc = "<ActionDiagram/>" };
            options.RuleSet.Rules.Add(rule);
            var serializer = new AFPTaskSerializer();
            serializer.Initialize(task);
            // SaveRule turns the in-memory rule set into the task's embedded rules, and the rule
            // is selected by its Id.
            serializer.EmbededRules = options.SaveRule();
            serializer.SelectedRuleIds = new[] { rule.Id }.ToList();

            var restored = new AFPToolOptions();
            // InitializeOptions rebuilds options from the serializer, and the selected rule comes
            // back from the embedded rules through that Id.
            AFPTool.InitializeOptions(serializer, restored, model, true, null);
            Assert.Equal("Embedded", Assert.Single(restored.SelectedRules).Name);

            string projectFile = Path.Combine(Path.GetDirectoryName(model.FileName), "ProjectRule", "Project" + AFPFileGraphRuleSet.FileExt);
            AFPFileGraphRuleSet.MakeEmptyRuleSet(projectFile);
            // Once the task points at a rule-set file in the project folder, InitializeOptions
            // loads that file instead, so RuleSet is the file set with that FullPath.
            serializer.SetRuleSetFullPath(projectFile, model);
            var fromFile = new AFPToolOptions { CurrentModel = model };
            AFPTool.InitializeOptions(serializer, fromFile, model, true, null);
            Assert.Equal(projectFile, ((AFPFileGraphRuleSet)fromFile.RuleSet).FullPath);
        }

        [Fact]
        public void LaneRuleOfTheSecondKindComesBackWithItsLanes()
        {
            var rule = new AFPRefLinkPartFeatureRule2(6) { Name = "Lanes" };
            var subRule = new AFPSubRule { Condition = new RefLinkPartLaneCondition { Lane = "2" } };
            rule.SubRules.Add(subRule);
            var doc = new XmlDocument();
            doc.LoadXml("<AutomaticFeatureProducer/>");
            // Save appends the rule as a child of the root; the factory then creates the rule type
            // from that element's local name, so Save must write a name the factory knows.
            rule.Save(doc.DocumentElement, CultureInfo.InvariantCulture);

            AFPFeatureRule read = AFPFeatureRuleFactory.Ins.Create(doc.DocumentElement.FirstChild.LocalName);
            read.Load((XmlElement)doc.DocumentElement.FirstChild, CultureInfo.InvariantCulture);

            Assert.Equal(6, read.FeatureTypeId);
            // The sub rule's condition comes back as a lane condition holding "2", and the feature
            // type stays 6.
            Assert.Equal("2", ((RefLinkPartLaneCondition)Assert.Single(read.SubRules).Condition).Lane);
        }
    }
}
