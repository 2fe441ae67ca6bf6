/*
 * Loads and saves the create-feature rules of one XML rule file, together with a list of feature
 * type ids allowed on detail ref links. Instance builds one shared manager the first time it is
 * read: it points at the rule file in the default and the current configuration folders and loads
 * both. LoadFromXml runs once per file it is given. It merges the allowed ids, builds each rule
 * from its tag attribute, reads the common fields and then the rule's own data, and finishes with
 * the stored order. SaveToXml writes the same attributes back, so a saved file reads back into
 * equal rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using log4net;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Keeps the create-feature rules of a rule file. Besides the rules, the file lists the
    /// feature types that may be created on detail ref links (topology level above zero):
    /// &lt;AllowFeatures&gt;&lt;FeatureType&gt;id&lt;/FeatureType&gt;...&lt;/AllowFeatures&gt;.
    /// </summary>
    public class AFPCreateFeatureRuleManager : AFPRuleManagerBase<AFPCreateFeatureRule>
    {
        /// <summary>
        /// The same file name is used in both configuration folders, predefined and user.
        /// </summary>
        public const string FileName = "CreateFeatureRules.xml";

        private static AFPCreateFeatureRuleManager m_instance;

        /// <summary>
        /// Feature type ids allowed on detail ref links.
        /// </summary>
        public List<int> AllowFeatures { get; } = new List<int>();

        public AFPCreateFeatureRuleManager()
        {
            // Each manager sets its own element name for its kind of rule.
            XmlNodeName = "CreateFeatureRules";
        }

        /// <summary>
        /// The manager of the configuration folders' create-feature rule file (the default
        /// configuration's file as predefined, the current configuration's as user file), loaded
        /// on first use.
        /// </summary>
        public static AFPCreateFeatureRuleManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    var manager = new AFPCreateFeatureRuleManager();
                    // Paths are set before LoadFromFiles, because the load reads both files
                    // through them.
                    try
                    {
                        manager.PredefinedFile = Path.Combine(AFPRuleSet.DefaultConfigPath, FileName);
                        manager.UserDefinedFile = Path.Combine(AFPRuleSet.CurrentConfigPath, FileName);
                        manager.LoadFromFiles();
                    }
                    catch (Exception exc)
                    {
                        // A failed load is only logged; it is not rethrown to the caller.
                        LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error(exc.Message, exc);
                    }
                    // The manager is cached even after an exception, so a failed load is not
                    // retried. It keeps whatever was read before the failure.
                    m_instance = manager;
                }
                return m_instance;
            }
        }

        public override AFPCreateFeatureRule CreateObject(string tag)
        {
            // The tag picks the subclass, so the rule's own LoadFromXml and SaveToXml handle its
            // extra data.
            switch (tag)
            {
                case "AFPCreateFeatFromDifferenceHeightRule":
                    return new AFPCreateFeatFromDifferenceHeightRule();
                case "AFPCreareFeatureFromDesignCurveRule":
                    return new AFPCreareFeatureFromDesignCurveRule();
                default:
                    // Any other tag, including an empty one, gives a plain rule that keeps the tag
                    // for saving. A null tag becomes "".
                    return new AFPCreateFeatureRule() { Tag = tag ?? "" };
            }
        }

        protected override bool LoadFromXml(XmlElement xml, bool isPredefined)
        {
            // The allowed list starts afresh with the first file read of a load.
            if (isPredefined || string.IsNullOrEmpty(PredefinedFile) || !File.Exists(PredefinedFile))
                AllowFeatures.Clear();
            if (xml == null)
                return false;

            foreach (XmlNode node in xml.SelectNodes("AllowFeatures/FeatureType"))
            {
                int id;
                // Text that is not an integer is skipped, and so are repeats. Predefined 3,5 plus
                // user 5,7 gives 3,5,7.
                if (int.TryParse(node.InnerText, out id) && !AllowFeatures.Contains(id))
                    AllowFeatures.Add(id);
            }

            foreach (XmlElement ruleEl in xml.SelectNodes(AFPRuleManagerXml.RuleNodeName))
            {
                AFPCreateFeatureRule rule = CreateObject(ruleEl.GetAttribute("tag"));
                AFPRuleManagerXml.ReadRuleElement(ruleEl, rule, isPredefined);
                // The rule's current value is passed as the fallback for a missing attribute.
                rule.FeatureTypeId = AFPRuleManagerXml.GetInt(ruleEl, "featureTypeId", rule.FeatureTypeId);
                rule.TargetFeatureTypeId = AFPRuleManagerXml.GetInt(ruleEl, "targetFeatureTypeId", rule.TargetFeatureTypeId);
                rule.Order = AFPRuleManagerXml.GetInt(ruleEl, "order", rule.Order);
                rule.IsClone = AFPRuleManagerXml.GetBool(ruleEl, "isClone");
                AFPCreateFeatureOptions options;
                // A missing or unknown options name leaves the rule's own Options value.
                if (Enum.TryParse(ruleEl.GetAttribute("options"), out options))
                    rule.Options = options;
                // Subclass data is read after the common fields.
                rule.LoadFromXml(ruleEl);
                m_Rules.Add(rule);
            }

            // The result of the order load is the result of the whole file load.
            return LoadOrders(xml);
        }

        protected override void SaveToXml(XmlElement rootNode)
        {
            // The AllowFeatures element is written only when there are ids.
            if (AllowFeatures.Count > 0)
            {
                XmlElement allowEl = XmlUtils.AddElementTo(rootNode, "AllowFeatures");
                foreach (int id in AllowFeatures)
                    XmlUtils.AddElementTo(allowEl, "FeatureType", id.ToString());
            }

            foreach (AFPCreateFeatureRule rule in m_Rules)
            {
                // Writing rule.Tag lets CreateObject rebuild the same subclass on load.
                XmlElement ruleEl = AFPRuleManagerXml.AddRuleElement(rootNode, rule, rule.Tag);
                AFPRuleManagerXml.SetInt(ruleEl, "featureTypeId", rule.FeatureTypeId);
                AFPRuleManagerXml.SetInt(ruleEl, "targetFeatureTypeId", rule.TargetFeatureTypeId);
                AFPRuleManagerXml.SetInt(ruleEl, "order", rule.Order);
                ruleEl.SetAttribute("isClone", rule.IsClone ? "true" : "false");
                // Options is stored as the enum name, which Enum.TryParse reads back.
                ruleEl.SetAttribute("options", rule.Options.ToString());
                rule.SaveToXml(ruleEl);
            }

            SaveOrders(rootNode);
        }
    }
}
