using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP
{
    /// <summary>
    /// Entry point
    /// </summary>
    public class AFPRuleSet
    {
        AFPCreateFeatureRuleManager m_createFeatureRuleManager;
        AFPSetValueOnAttributesRuleManager m_setValueOnAttributesRuleManager;
        AFPValidationRuleManager m_validationRuleManager;
        string m_fileName;

        public const string FileExt = ".ruleset.xml";

        /// <summary>
        /// All three managers share one file and no predefined file, so each one reads and writes
        /// its own node inside the same RuleSet document.
        /// </summary>
        public AFPRuleSet(string fileName)
        {
            m_createFeatureRuleManager = new AFPCreateFeatureRuleManager();
            m_setValueOnAttributesRuleManager = new AFPSetValueOnAttributesRuleManager();
            m_validationRuleManager = new AFPValidationRuleManager();

            m_createFeatureRuleManager.PredefinedFile = null;
            m_createFeatureRuleManager.UserDefinedFile = fileName;
            m_validationRuleManager.PredefinedFile = null;
            m_validationRuleManager.UserDefinedFile = fileName;
            m_setValueOnAttributesRuleManager.PredefinedFile = null;
            m_setValueOnAttributesRuleManager.UserDefinedFile = fileName;

            m_fileName = fileName;
        }

        public AFPCreateFeatureRuleManager CreateFeatureRuleManager
        {
            get
            {
                return m_createFeatureRuleManager;
            }
        }
        public AFPSetValueOnAttributesRuleManager SetValueOnAttributesRuleManager
        {
            get
            {
                return m_setValueOnAttributesRuleManager;
            }
        }
        public AFPValidationRuleManager ValidationRuleManager
        {
            get
            {
                return m_validationRuleManager;
            }
        }




        /// <summary>
        /// Gets the path in which user-defined rule sets are located.
        /// </summary>
        /// <returns>The path as a string.</returns>
        public static string GetUserPath()
        {
            // Rule set files are stored under this folder as name + FileExt.
            return FilePathHelper.PathAFPRuleSetAsUserDefined();
        }

        public static string CurrentConfigPath
        {
            get
            {
                return Path.Combine(BeldalioConfiguration.CurrentConfigFolder, "AutoCheck", "RuleSet");
            }
        }

        public static string DefaultConfigPath
        {
            get
            {
                return Path.Combine(BeldalioConfiguration.DefaultConfigFolder, "AutoCheck", "RuleSet");
            }
        }

        /// <summary>
        /// Gets the full user path for a rule set, based on its name.
        /// </summary>
        /// <param name="name">The name of the rule set.</param>
        /// <returns>The full path to the rule set. </returns>
        public static string GetFullFileName(string name)
        {
            // Example: a name of "Roads" becomes "Roads.ruleset.xml" inside the user path.
            return Path.Combine(GetUserPath(), name + FileExt);
        }

        /// <summary>
        /// Gets the short name of a rule set, based on its file name.
        /// </summary>
        /// <param name="name">The file name of the rule set, containing path and extension.</param>
        /// <returns>The short name of the rule set. </returns>
        public static string GetShortName(string name)
        {
            // Replace removes every occurrence of the extension, not only the trailing one.
            return Path.GetFileName(name).Replace(FileExt, "");
        }

        /// <summary>
        /// Lists all user-defined rule sets.
        /// </summary>
        /// <returns>A list containing the paths to all user-defined rule sets.</returns>
        public static List<string> ListFile()
        {
            string userPath = GetUserPath();
            if (!Directory.Exists(userPath))
            {
                // Returns null rather than an empty list when the folder is missing, so callers
                // must check for null.
                return null;
            }

            // Subfolders are searched too. The suffix test is case-sensitive, so a file ending in
            // ".RuleSet.xml" is not listed.
            var qry = from file in Directory.GetFiles(userPath, "*.*", SearchOption.AllDirectories).ToList()
                      where file.EndsWith(FileExt)
                      select file;
            return qry.ToList<string>();
        }

        /// <summary>
        /// Saves the current rule set to file.
        /// </summary>
        public void Save()
        {
            // Create destination directory if it doesn't exist
            string destFolder = Path.GetDirectoryName(m_fileName);
            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            // Writes only an empty RuleSet root and overwrites any existing file. Rules are stored
            // by each manager's own Save, which must run after this one.
            XmlDocument xDoc = new XmlDocument();
            xDoc.AppendChild(xDoc.CreateXmlDeclaration("1.0", "UTF-8", null));
            XmlElement xRoot = xDoc.CreateElement("RuleSet");
            xDoc.AppendChild(xRoot);

            xDoc.Save(m_fileName);
        }
    }
}
