using System.IO;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core;
using Cyvovo.Beldalio.Core.IO.FeatureConverter;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;

namespace Beldalio
{
    /// <summary>
    /// The feature converter's host command (002): generates the conversion rules from the active
    /// model to another model file and writes them to a conversion file.
    /// </summary>
    public static class ConversionCommand
    {
        public const string ActionId = "Cyvovo.Beldalio.Core.IO.FeatureConverter.GenerateConversionRules";

        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(ConversionCommand));

        /// <summary>
        /// Registers the command (enabled while a model is active); it asks for the target model
        /// file and the conversion file to write.
        /// </summary>
        public static void Register(ApplicationBase application)
        {
            application.ActionManager.Register(new DelegateAction(ActionId, "Generate Conversion Rules", "Conversion",
                target => AskAndGenerate(application.MainForm), target => ApplicationBase.DataManager.ActiveModel is QuadriModel));
        }

        private static void AskAndGenerate(IWin32Window owner)
        {
            using (var open = new OpenFileDialog { Title = "Target model", Filter = "Model (*.xml)|*.xml" })
            using (var save = new SaveFileDialog { Title = "Conversion file", Filter = "Conversion file (*.xml)|*.xml" })
            {
                if (open.ShowDialog(owner) == DialogResult.OK && save.ShowDialog(owner) == DialogResult.OK)
                    Generate((QuadriModel)ApplicationBase.DataManager.ActiveModel, open.FileName, save.FileName);
            }
        }

        /// <summary>
        /// Writes the rules that convert the source model's features into the target model's
        /// types to the conversion file.
        /// </summary>
        public static void Generate(QuadriModel source, string targetModelFile, string conversionFile)
        {
            QuadriModel target = QuadriModel.Open(targetModelFile);
            using (var generator = new ConversionRuleGenerator())
                generator.generate(target, source, conversionFile);
            m_Log.Info("Conversion rules from " + source.Name + " to " + target.Name + " written to " + Path.GetFileName(conversionFile));
        }
    }
}
