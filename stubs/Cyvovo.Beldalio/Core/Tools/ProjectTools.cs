// Stand-in for the model engine's tools (Cyvovo.Beldalio.Core.Tools): the interaction controller
// that works on a project of the model, the folders that hold a model's project rules, and putting
// a task's saved selection back into a feature-query sub-tool.
using System.Collections.Generic;
using System.IO;

namespace Cyvovo.Beldalio.Core.Tools.Interactions
{
    public abstract class ProjectBasedInteractionControllerBase : Cyvovo.Core.Tools.InteractionControllerBase
    {
        /// <summary>The project the controller works on.</summary>
        public QuadriProject CurrentProject { get; set; }
    }
}

namespace Cyvovo.Beldalio.Core.Tools.Utilities
{
    public static class ProjectRuleTaskHelper
    {
        public const string ProjectRuleFolderName = "ProjectRule";

        /// <summary>
        /// The folders of the model's project rules: the ProjectRule folder beside the model file.
        /// Empty for a model not read from a file.
        /// </summary>
        public static List<string> GetProjectRuleFolders(QuadriModel model)
        {
            var folders = new List<string>();
            if (model != null && !string.IsNullOrEmpty(model.FileName))
                folders.Add(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(model.FileName)), ProjectRuleFolderName));
            return folders;
        }
    }

    public static class SelectObjectsUtils
    {
        /// <summary>The sub-tool selects the saved selection's features of the model.</summary>
        public static void ApplyQueryToFeatureQueryToolOptions(QuadriSelection selection, FeatureQueryToolOptions options, QuadriModel model, QuadriTaskDefinition taskDefinition)
        {
            options.CurrentModel = model;
            options.SelectionQuery = selection;
        }
    }
}
