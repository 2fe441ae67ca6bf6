// Stand-in for the application services (Cyvovo.Beldalio) the presentation tools (004) call: the
// facade's binder test, the drawing-rule look-ups (project rule folders first, else the user's
// folder; the first rule of the kind when the named one is missing, the kind's default for no
// name; the rules of a kind) and the setting that opens a presentation when its task is made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyvovo.Beldalio.Core;

namespace Cyvovo.Beldalio
{
    public static partial class Beldalio
    {
        public static bool HasCurrentBinder
        {
            get { return CurrentBinder != null; }
        }
    }

    public static partial class BeldalioConfiguration
    {
        internal static string DrawingRuleFolderName(DrawingRuleType type)
        {
            switch (type)
            {
                case DrawingRuleType._2DPlan: return "2DPlan";
                case DrawingRuleType._3D: return "3D";
                case DrawingRuleType.CrossSection: return "CrossSection";
                case DrawingRuleType.LongSection: return "LongSection";
                case DrawingRuleType.PipeStressModel: return "PipeStressModel";
                default: return "Unknown";
            }
        }

        /// <summary>The user's folder of drawing rules.</summary>
        public static string GetUserDrawingRuleFolder()
        {
            return Path.Combine(ApplicationDataFolder, "DrawingRules");
        }

        /// <summary>
        /// The drawing rule of the kind with the name, looked for in the project rule folders
        /// (their DrawingRules/kind subfolder) and then in the user's folder; null when none.
        /// </summary>
        public static DrawingRuleItem FindDrawingRule(DrawingRuleType type, string name, IEnumerable<string> projectRuleFolders)
        {
            // a task that names no rule is drawn with the kind's default rule
            if (string.IsNullOrEmpty(name))
                return FindOrFirstDrawingRule(type, DefaultDrawingRuleName(type));
            foreach (string folder in projectRuleFolders ?? Enumerable.Empty<string>())
            {
                string kindFolder = Path.Combine(folder, "DrawingRules", DrawingRuleFolderName(type));
                if (!Directory.Exists(kindFolder))
                    continue;
                string file = Directory.GetFiles(kindFolder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
                if (file != null)
                    return new DrawingRuleItem(type, file);
            }
            return FindDrawingRule(type, name);
        }

        /// <summary>The rules of the kind in the project rule folders and in the user's folder, by name.</summary>
        public static List<DrawingRuleItem> FindDrawingRules(DrawingRuleType type, IEnumerable<string> projectRuleFolders)
        {
            var folders = (projectRuleFolders ?? Enumerable.Empty<string>()).Select(f => Path.Combine(f, "DrawingRules", DrawingRuleFolderName(type)))
                .Concat(new[] { DrawingRuleFolder(type) }).Where(Directory.Exists);
            return folders.SelectMany(Directory.GetFiles).Select(f => new DrawingRuleItem(type, f))
                .GroupBy(r => r.DisplayName, StringComparer.OrdinalIgnoreCase).Select(g => g.First())
                .OrderBy(r => r.DisplayName, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>The name of the kind's default rule, from the settings of its windows.</summary>
        private static string DefaultDrawingRuleName(DrawingRuleType type)
        {
            switch (type)
            {
                case DrawingRuleType.CrossSection: return Core.UI.CrossSectionSettings.Default.DefaultDrawingRule;
                case DrawingRuleType.LongSection: return Core.UI.LongSectionSettings.Default.DefaultDrawingRule;
                case DrawingRuleType._3D: return Core.UI.OSG.OsgWindow3DSettings.Default.DefaultDrawingRule;
                default: return Core.UI.OSG.OSGPlanWindowSettings.Default.DefaultDrawingRule;
            }
        }

        /// <summary>The named rule of the kind, else the first rule of the kind; null when there is none.</summary>
        public static DrawingRuleItem FindOrFirstDrawingRule(DrawingRuleType type, string name)
        {
            DrawingRuleItem item = FindDrawingRule(type, name);
            if (item != null)
                return item;
            string folder = DrawingRuleFolder(type);
            if (!Directory.Exists(folder))
                return null;
            string first = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).FirstOrDefault();
            return first == null ? null : new DrawingRuleItem(type, first);
        }
    }
}

namespace Cyvovo.Beldalio.Core
{
    public partial class DrawingRuleItem
    {
        /// <summary>The rule's name relative to the drawing-rule folder of its kind.</summary>
        public string RelativeName
        {
            get { return DisplayName; }
        }

        /// <summary>The rule as XML (the file's text).</summary>
        public string ReadXml()
        {
            return FileName.Exists ? File.ReadAllText(FileName.FullName) : "";
        }
    }
}
