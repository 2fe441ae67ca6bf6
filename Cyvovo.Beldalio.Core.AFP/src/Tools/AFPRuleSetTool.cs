using Cyvovo.Core.Tools;
using System.IO;
using Cyvovo.Beldalio.Core.IO.WorkflowSerializers;
using Cyvovo.Beldalio.Core.Tools.Workflow.Data;
using Cyvovo.Core.Actions;
using System.Collections.Generic;
using System.Windows.Forms;
using System;
using System.IO.Compression;
using Cyvovo.Beldalio.Core.AFP.Graphic;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    /// <summary>
    /// This is an example of a tool.
    /// It is important that all actions are public in order to make the AFP tool one that can be used in the
    /// automatic workflow system.
    /// This class contains the ruleset transfer to the AFP tool.
    /// </summary>
    public class AFPRuleSetTool : ComprehensiveTool
    {
        /// <summary>
        /// normal constructor - creates the options as well
        /// </summary>
        public AFPRuleSetTool() : base(true, new AFPRuleSetToolOptions())
        {
            // The start date defaults to the moment the tool is created, not the moment the rule
            // view opens.
            Options.StartDate = new QuadriDateTime(DateTime.Now);
        }
        /// <summary>
        /// Setup subtools.
        /// </summary>
        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
        }

        /// <summary>
        /// The rules run on the active model, so CanRunAFP and CanRunGAFPTool find one.
        /// </summary>
        protected override void Enter()
        {
            base.Enter();
            Options.Model = Binder.Current?.ActiveModel;
        }

        /// <summary>
        /// Returns Options cast to AFPRuleSetToolOptions.
        /// </summary>
        public new AFPRuleSetToolOptions Options
        {
            get
            {
                return (AFPRuleSetToolOptions)base.Options;
            }
        }

        /// <summary>
        /// Initializes the AFP rule set tool.
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Populates rule set files.
        /// </summary>
        public void PopulateFiles()
        {
            Options.RuleSetFiles = AFPRuleSet.ListFile();
        }

        /// <summary>
        /// Returns true if the AFP can be run (if a model and a rule set file is selected).
        /// </summary>
        public bool CanRunAFP()
        {
            // The same check as CanRunGAFPTool. The action system calls it by name through
            // AllowedToRunMethodName.
            return (Options.Model != null && !string.IsNullOrEmpty(Options.SelectedFile));
        }
        /// <summary>
        /// This action displays the AFP ruleset view.
        /// It builds on action handling.
        /// All actions that are to be called via the menu, workflows etc. must be public
        /// </summary>
        [ActionMethod("RunAFP", AllowedToRunMethodName = "CanRunAFP")]
        public void RunAFP()
        {
            // A second guard for callers that skip the CanRunAFP check, such as a direct call from
            // the ribbon.
            if (string.IsNullOrEmpty(Options.SelectedFile))
            {
                return;
            }

            // SelectedFile holds the short name, so the user rule path and the suffix are added
            // here to rebuild the file path.
            var ruleSet = new AFPRuleSet(Path.Combine(AFPRuleSet.GetUserPath(), Options.SelectedFile + ".ruleset.xml"));
           
            // A null selection passes a null query to the view.
            AFPRuleView view = new AFPRuleView( Options.Model, Options.StartDate.DateTime, Options.AFPGraphicSettings.Selection?.FeatureQuery, Options.SelectedFile,
            ruleSet.CreateFeatureRuleManager, null, ruleSet.ValidationRuleManager, ruleSet.SetValueOnAttributesRuleManager );
            view.ShowDialog();
        }

        /// <summary>
        /// Returns true if G-AFP tool can be run (if a model and a rule set file is selected).
        /// </summary>
        public bool CanRunGAFPTool()
        {
            return (Options.Model != null && !string.IsNullOrEmpty(Options.SelectedFile));
        }
        /// <summary>
        /// This action starts the G-AFP tool.
        /// It builds on action handling.
        /// All actions that are to be called via the menu, workflows etc. must be public
        /// </summary>
        [ActionMethod( "RunGAFPTool", AllowedToRunMethodName = "CanRunGAFPTool" )]
        public void RunGAFPTool()
        {
            if (string.IsNullOrEmpty(Options.SelectedFile))
            {
                return;
            }

            // This rule set object is built but not passed to the view; the view gets the whole
            // options object instead.
            AFPFileGraphRuleSet ruleSet = new AFPFileGraphRuleSet( AFPFileGraphRuleSet.GetFullFileName( Options.SelectedFile ) );


            AFPGraphRuleView view = new AFPGraphRuleView( Options, false );
            // Shown modeless and owned by the main form, unlike RunAFP, which blocks in
            // ShowDialog.
            view.Show(Cyvovo.Core.Application.ApplicationBase.Instance.MainForm);
        }

        /// <summary>
        /// Select file
        /// </summary>
        /// <param name="option"></param>
        public static void SelectGFile( AFPRuleSetToolOptions option )
        {
            AFPRuleSetView form = new AFPRuleSetView( option, true );
            if ( form.ShowDialog() == DialogResult.OK )
            {
                string file = form.GetSelectedFile();
                // Confirming the dialog with no file clears the selection. Cancelling leaves the
                // current one as it is.
                if ( string.IsNullOrEmpty( file ) )
                {
                    option.SelectedFile = null;
                }
                else
                {
                    option.SelectedFile = AFPFileGraphRuleSet.GetShortName( file );
                }
            }
        }
        /// <summary>
        /// Select file
        /// </summary>
        public void SelectGFile(EventHandler handler)
        {
            // The handler runs even when the dialog is cancelled, unlike SelectFile, which calls
            // it only after OK.
            SelectGFile(Options);
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Select File
        /// </summary>
        public void SelectFile(EventHandler handler)
        {
            AFPRuleSetView form = new AFPRuleSetView(Options, false);
            if (form.ShowDialog() == DialogResult.OK)
            {
                string file = form.GetSelectedFile();
                if (string.IsNullOrEmpty(file))
                {
                    Options.SelectedFile = null;
                }
                else
                {
                    // The short name is stored here and RunAFP rebuilds the full path from it, so
                    // both must use the same name format.
                    Options.SelectedFile = AFPRuleSet.GetShortName(file);
                }
                if (handler != null)
                    handler(this, new EventArgs());
            }
        }
    }
}
