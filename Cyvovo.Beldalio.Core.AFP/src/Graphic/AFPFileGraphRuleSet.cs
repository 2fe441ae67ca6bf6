/*
 * Locates, names and loads graphic rule set files, which are XML documents ending in FileExt, in
 * four places: the model's project rule folders, the user path, the current config and the default
 * config. An AFPFileGraphRuleSet is tied to one file; constructing it loads the rules at once, and
 * Save writes them back to that same path. The static helpers create empty files, list the files
 * in each place, and turn a bare name into a full path by searching the places in order.
 * EncodeFileName and DecodeFileName turn a full path into a short tagged form and back again.
 * LazyLoadAFPFileGraphRuleSet holds only the path and parses the file on first use.
 */
using Beldalio.Core.Configuration;
using Beldalio.Modeler.QuadriModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Cyvovo.Beldalio.Core.AFP.Graphic
{
    /// <summary>
    /// A rule set whose rules are read from and written to one XML file, whose path is fixed at
    /// construction.
    /// </summary>
    public class AFPFileGraphRuleSet : AFPGraphRuleSet
    {
        public const string FileExt = ".gruleset.xml";

        string m_fileName;

        public AFPFileGraphRuleSet(string ruleSetFile)
        {
            m_fileName = ruleSetFile;
            // Loading runs inside the constructor, so a new instance already holds the file's
            // rules, or none if the file is missing or could not be read.
            Load();
        }

        public override void Load()
        {
            // The rules are cleared before the file check, so a reload of a file that has been
            // deleted leaves an empty rule set rather than the old rules.
            m_rules.Clear();
            if (!File.Exists(m_fileName)) return;
            var doc = new XmlDocument();
            try
            {
                doc.Load(m_fileName);
                LoadFromXml(doc);
            }
            catch(Exception ex)
            {
                // Read and parse errors are logged and swallowed, so callers get an empty or
                // partly filled rule set instead of an exception.
                log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType).Error(ex.Message, ex);
            }
        }

        // must have a full filename
        public string FullPath
        {
            get
            {
                return m_fileName;
            }
        }

        public override void Save()
        {
            var doc = SaveToXml();
            // Overwrites the file at m_fileName, which may be in a config folder as well as the
            // user path.
            doc.Save(m_fileName);
        }

        // a static util method to make a rule set file with empty root
        public static void MakeEmptyRuleSet(string fileName)
        {
            // The folder is created first because File.CreateText does not create missing
            // directories.
            string folder = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            using (StreamWriter sw = File.CreateText(fileName))
            {
                sw.WriteLine(@"<?xml version=""1.0"" encoding=""UTF-8""?><GRuleSet />");
            }
        }

        // a static util method to create new user custom rule set by name, return the full filename if succeed
        public static string CreateCustomRuleSet(string name)
        {
            // The user path is searched recursively by ListUserFile, but custom sets are created
            // at its top level.
            string path = Path.Combine(AFPRuleSet.GetUserPath(), name + FileExt);
            MakeEmptyRuleSet(path);
            return path;
        }

        // a static util method to check if the name exists
        public static bool IsCustomNameExist(string name)
        {
            string path = Path.Combine(AFPRuleSet.GetUserPath(), name + FileExt);
            return File.Exists(path);
        }

        // a static util method to list user files for user rule set
        public static List<string> ListUserFile()
        {
            string path = AFPRuleSet.GetUserPath();
            // Returns null, not an empty list, when the user folder does not exist, unlike
            // ListStandardFile.
            if (!Directory.Exists(path)) return null;
            return Directory.GetFiles(path, "*" + FileExt, SearchOption.AllDirectories).ToList().ToList();
        }

        // a static util method to list project rule file
        public static List<string> ListProjectRuleFile(QuadriModel model)
        {
            var folders = Cyvovo.Beldalio.Core.Tools.Utilities.ProjectRuleTaskHelper.GetProjectRuleFolders(model);
            // Null is returned when the model has no project rule folders; an empty list means
            // there are folders but no rule files in them.
            if (folders == null || folders.Count == 0) return null;
            var quadriFiles = new List<string>();

            foreach (var folder in folders)
            {
                if (Directory.Exists(folder))
                {
                    // Project folders are searched only at their top level, while the user and
                    // config folders are searched recursively.
                    var files = Directory.GetFiles(folder, "*" + FileExt, SearchOption.TopDirectoryOnly).ToList().ToList();
                    quadriFiles.AddRange(files);
                }
            }
            return quadriFiles;
        }

        // a static util method to list curent config and default config for stead rule set
        public static List<string> ListStandardFile()
        {
            var path0 = AFPRuleSet.CurrentConfigPath;
            var path1 = AFPRuleSet.DefaultConfigPath;
            var quadriFiles = new List<string>();
            foreach (var path in new[] { path0, path1 })
            {
                if (Directory.Exists(path))
                {
                    var files = Directory.GetFiles(path, "*" + FileExt, SearchOption.AllDirectories).ToList().ToList();
                    quadriFiles.AddRange(files);
                }
            }
            return quadriFiles;
        }

        public static string GetFullFileName(string name, QuadriModel model = null)
        {
            // The extension is appended only when it is missing, compared without regard to case,
            // so "a" and "a.gruleset.xml" resolve to the same file.
            if (!name.EndsWith(FileExt, StringComparison.CurrentCultureIgnoreCase))
            {
                name = name + FileExt;
            }
            if (model != null)
            {
                var projectRuleFolders = Cyvovo.Beldalio.Core.Tools.Utilities.ProjectRuleTaskHelper.GetProjectRuleFolders(model);
                foreach(var folder  in projectRuleFolders)
                {
                    var f0 = Path.Combine(folder, name);
                    if (File.Exists(f0)) return f0;
                }            
            }

            // Search order is project folders, then user path, then current config; the first
            // existing file wins.
            var path0 = Path.Combine(AFPRuleSet.GetUserPath(), name);
            if (File.Exists(path0)) return path0;
            var path1 = Path.Combine(AFPRuleSet.CurrentConfigPath, name);
            if (File.Exists(path1)) return path1;
            var path2 = Path.Combine(AFPRuleSet.DefaultConfigPath, name);
            // The default config path is returned even if no file exists there, so the result is
            // never null.
            return path2;
        }

        // Codes for operation in run plan, save folder category and file name
        // project rule: $ProjectRule{prj_rule}/a.gruleset.xml
        // user custom : $UserPath{a.gruleset.xml}
        // curent config : CurrentConfig/Customization/gruleset/a.gruleset.xml
        // default config; DefaultConfig/Customization/gruleset/a.gruleset.xml
        public static string EncodeFileName(string fullPath, QuadriModel model)
        {
            if (model != null)
            {
                var projectRuleFolders = Cyvovo.Beldalio.Core.Tools.Utilities.ProjectRuleTaskHelper.GetProjectRuleFolders(model);
                foreach (var folder in projectRuleFolders)
                {
                    if (fullPath.StartsWith(folder, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // The project marker carries the folder's own name, which decoding
                        // matches as a suffix of the model's project folders.
                        return "$ProjectRule" + Path.GetFileName(folder) + "/" + Path.GetFileName(fullPath);
                    }
                }
            }
            string path;
            path = AFPRuleSet.GetUserPath();
            if (fullPath.StartsWith(path, StringComparison.CurrentCultureIgnoreCase))
            {
                // The +1 skips the separator after the folder. For example, a user path ending in
                // "U" and the file "U\sub\a.gruleset.xml" give "$UserPath/sub\a.gruleset.xml".
                return "$UserPath/" + fullPath.Substring(path.Length + 1);
            }

            path = AFPRuleSet.CurrentConfigPath;
            if (fullPath.StartsWith(path, StringComparison.CurrentCultureIgnoreCase))
            {
                return "CurrentConfig/" + fullPath.Substring(path.Length + 1);
            }

            path = AFPRuleSet.DefaultConfigPath;
            if (fullPath.StartsWith(path, StringComparison.CurrentCultureIgnoreCase))
            {
                return "DefaultConfig/" + fullPath.Substring(path.Length + 1);
            }
            // A path under none of the known folders is reduced to its file name; decoding that
            // finds no slash and falls back to the GetFullFileName search.
            return Path.GetFileName(fullPath);
        }

        public static string DecodeFileName(string encodedPath, QuadriModel model)
        {
            int i = encodedPath.IndexOf('/');
            // A value with no slash, or with one only at the start, is treated as a plain name and
            // searched for like any user input.
            if (i <= 0) return GetFullFileName(encodedPath, model);
            var s = encodedPath.Substring(i + 1);
            if (encodedPath.StartsWith("$ProjectRule"))
            {
                if (model != null)
                {
                    // The number 12 is the length of "$ProjectRule". For
                    // "$ProjectRuleprj_rule/a.gruleset.xml", i is 20, so prefixFolder is
                    // "prj_rule" and s is "a.gruleset.xml".
                    var prefixFolder = encodedPath.Substring(12, i-12);
                    var projectRuleFolders = Cyvovo.Beldalio.Core.Tools.Utilities.ProjectRuleTaskHelper.GetProjectRuleFolders(model);
                    foreach (var folder in projectRuleFolders)
                    {
                        if (folder.EndsWith(prefixFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            return Path.Combine(folder, s);
                        }
                    }
                }
                // A project reference with no model, or whose folder is not among the model's
                // project folders, cannot be resolved and gives null.
                return null;
            }
            if (encodedPath.StartsWith("$UserPath"))
            {
                return Path.Combine(AFPRuleSet.GetUserPath(), s);
            }
            if (encodedPath.StartsWith("CurrentConfig"))
            {
                return Path.Combine(AFPRuleSet.CurrentConfigPath, s);
            }
            // Any other tagged value with a slash, including one starting with "DefaultConfig",
            // resolves under the default config path.
            return Path.Combine(AFPRuleSet.DefaultConfigPath, s);
        }

        public static string GetShortName(string name)
        {
            name = Path.GetFileName(name);
            // The search for the extension is case-sensitive. For "a.gruleset.xml" i is 1 and the
            // result is "a"; a name without the extension, or one that starts with it, is returned
            // unchanged.
            int i = name.IndexOf(FileExt);
            if (i <= 0) return name;
            return name.Substring(0, i);
        }

        public string Name
        {
            get
            {
                return GetShortName(m_fileName);
            }
        }

        public override bool Equals(object obj)
        {
            var o = obj as AFPFileGraphRuleSet;
            // Two instances are equal when their file paths match ignoring case; the rules they
            // hold are not compared.
            return (o != null && o.m_fileName.Equals(this.m_fileName, StringComparison.CurrentCultureIgnoreCase));
        }

        public override int GetHashCode()
        {
            return m_fileName.GetHashCode();
        }
    }

    // a small class for lazy loading, with lite footprint
    public class LazyLoadAFPFileGraphRuleSet
    {
        AFPFileGraphRuleSet m_ruleSet = null;

        string m_ruleFile;
        public FileCategory Category;

        public LazyLoadAFPFileGraphRuleSet(string file, FileCategory cat)
        {
            m_ruleFile = file;
            this.Category = cat;
        }

        public string RuleFile
        {
            get
            {
                return m_ruleFile;
            }
        }

        public AFPFileGraphRuleSet RuleSet
        {
            get
            {
                if (m_ruleSet == null)
                {
                    // The file is read on the first access only; later calls return the same
                    // instance even if the file has changed since.
                    m_ruleSet = new AFPFileGraphRuleSet(m_ruleFile);
                }
                return m_ruleSet;
            }
        }

        /// <summary>
        /// Sorts a lazily loaded file by the place it was found in; the class only stores this
        /// value and does not use it.
        /// </summary>
        public enum FileCategory
        {
            // standard rule set file in current config or dflt config
            Stardard = 0,
            // project rule file
            Project = 1,
            // user custom rule file
            Custom = 2
        }
    }
}
