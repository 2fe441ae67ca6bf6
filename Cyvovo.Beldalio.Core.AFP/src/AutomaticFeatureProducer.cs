/*
 * Holds the process-wide list of feature rules, built once when the singleton is created, and
 * persists user rules as XML. Load first replaces the list with predefined template rules marked
 * IsPredefineTemplateRule, then appends rules from the user file in the personal folder or,
 * failing that, the configuration file under the application path. Rules with feature type id 0
 * are dropped, and read errors are logged, not thrown. Save writes only non-template rules, and
 * all XML uses the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// 自动化集合
    /// </summary>
    public class AutomaticFeatureProducer
    {
        /// <summary>
        /// The static initializer runs the constructor, so both rule files are read on first access
        /// to the class.
        /// </summary>
        private static AutomaticFeatureProducer m_ins = new AutomaticFeatureProducer();

        private AutomaticFeatureProducer() { Load(); }

        public static AutomaticFeatureProducer Instance => m_ins;

        /// <summary>
        /// 根据要素类型，获取第一个满足条件的规则
        /// </summary>
        /// <param name="fTypeId">要素类型</param>
        /// <returns>返回第一个满足条件的规则</returns>
        public AFPFeatureRule FindFirstMatch(int fTypeId)
        {
            // Linear scan in list order: after Load, templates precede user rules, so a template
            // wins for a shared type; null when nothing matches.
            foreach (AFPFeatureRule rule in m_rules)
                if (rule.FeatureTypeId == fTypeId)
                    return rule;

            return null;
        }

        /// <summary>
        /// Exposes the live list, so changes through it affect Save and FindFirstMatch.
        /// </summary>
        public List<AFPFeatureRule> Rules => m_rules;


        public void AddRule(AFPFeatureRule fRule) { m_rules.Add(fRule); }

        public void RemoveRule(AFPFeatureRule fRule) { m_rules.Remove(fRule); }

        /// <summary>
        /// Instance field initializers run before the constructor body, so this list exists when
        /// the constructor calls Load.
        /// </summary>
        protected List<AFPFeatureRule> m_rules = new List<AFPFeatureRule>();
        /// <summary>
        /// 将集合当前的状态存储到XML中
        /// </summary>
        public void Save(XmlElement container)
        {
            CultureInfo info = this.Culture;
            foreach (AFPFeatureRule fRule in m_rules)
            {
                // Template rules are skipped, since they come back from their own file on every
                // Load.
                if (fRule.IsPredefineTemplateRule) continue;
                fRule.Save(container, info);

            }
        }

        public CultureInfo Culture { get { return CultureInfo.InvariantCulture; } }

        /// <summary>
        /// 保存当前规则
        /// </summary>
        public void Save()
        {
            // Creates the folder if missing; the file below is overwritten on each save.
            String exePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Beldalio", "NvdbNetworkEditor");
            if (!Directory.Exists(exePath))
                Directory.CreateDirectory(exePath);
            exePath = Path.Combine(exePath, "AutomaticFeatureProducer.xml");
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml("<?xml version=\"1.0\" encoding=\"UTF-8\"?><AutomaticFeatureProducer />");
            this.Save(xmlDoc.DocumentElement);

            using (XmlWriter xw = XmlWriter.Create(exePath, new XmlWriterSettings { Indent = true }))
                xmlDoc.Save(xw);
        }
        /// <summary>
        /// 从XML中读取所有的规则
        /// </summary>
        public void Load(XmlElement container)
        {
            CultureInfo info = this.Culture;

            foreach (XmlNode node in container.ChildNodes)
            {
                // The factory maps the element's local name to a rule type; names it returns null
                // for are skipped.
                AFPFeatureRule fRule = AFPFeatureRuleFactory.Ins.Create(node.LocalName);

                if (fRule == null) continue;
                fRule.Load((XmlElement)node, info);
                // A rule whose FeatureTypeId is still 0 after loading is discarded.
                if (fRule.FeatureTypeId == 0) continue;
                m_rules.Add(fRule);
            }
        }

        /// <summary>
        /// 读取规则
        /// </summary>
        public void Load()
        {
            LoadPredefineTemplates();

            String exePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Beldalio", "NvdbNetworkEditor", "AutomaticFeatureProducer.xml");
            // The user's saved file takes precedence; the application's configuration file is read
            // only when it is absent.
            if (!File.Exists(exePath))
                exePath = Path.Combine(Cyvovo.Core.Application.EnvironmentBase.AppPath, "Extensions", "NvdbNetworkEditor", "Configration.xml");
            if (File.Exists(exePath))
            {
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(exePath);
                    this.Load(xmlDoc.DocumentElement);

                }
                catch (Exception ex)
                {
                    // Rules added before the failure stay in the list.
                    log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Error(ex.Message, ex);
                }

            }
        }

        public void LoadPredefineTemplates()
        {
            String exePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Beldalio", "NvdbNetworkEditor", "AFPPredefineTemplate","AFP.Rule.Predefine.Template.xml");
            if (!File.Exists(exePath))
                exePath = Path.Combine(Cyvovo.Core.Application.EnvironmentBase.AppPath, "Extensions", "NvdbNetworkEditor", "AFPPredefineTemplate", "AFP.Rule.Predefine.Template.xml");
            if (File.Exists(exePath))
            {
                try
                {
                    // The list is cleared only once a template file has been found.
                    m_rules.Clear();

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(exePath);

                    var container = xmlDoc.DocumentElement;

                    CultureInfo info = this.Culture;

                    foreach (XmlNode node in container.ChildNodes)
                    {
                        AFPFeatureRule fRule = AFPFeatureRuleFactory.Ins.Create(node.LocalName);

                        if (fRule == null) continue;
                        fRule.Load((XmlElement)node, info);
                        if (fRule.FeatureTypeId == 0) continue;
                        // The flag keeps these rules out of Save.
                        fRule.IsPredefineTemplateRule = true;
                        m_rules.Add(fRule);
                    }
                }
                catch (Exception ex)
                {
                    log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType).Error(ex.Message, ex);
                }
            }
        }
    }
}
