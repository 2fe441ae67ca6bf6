/*
 * Defines text annotation tools that share one abstract base: a placing tool and a punching tool,
 * each starting its own interaction controller when entered. The base constructor registers an
 * annotation task definition for every tool created. Activation is allowed only when a graphical
 * window is active, the options allow annotations, and the active model is a QuadriModel. Static
 * methods on the base forward to TextAnnotationBaseFSM.FSM for preparing the state machine,
 * reading created annotation feature IDs, getting the temporary task helper and cancelling
 * changes.
 */
using System.Collections.Generic;
using Cyvovo.Core.UI;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI.ObjectRenderSystem;
using Cyvovo.Core.Rendering;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Interaction.Geometry;
using Cyvovo.Core.VMath;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Selection;
using Cyvovo.Beldalio.Core.UI.Interaction;
using Cyvovo.Core.Model;
using Cyvovo.Beldalio.Core.UI.OSGEditing;
using Cyvovo.Core.IO;
using Cyvovo.Core.Collections;
using Cyvovo.Core.Types;
using Cyvovo.Core.Visualization.Semantic;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.UI.ModelPrimitives;
using Cyvovo.Core.UI.ObjectEditSystem;
using Cyvovo.Core.ComponentModel;
using Cyvovo.Core.Visualization.OpenSceneGraph;
using Cyvovo.Core.Visualization;
using Cyvovo.Core.UI.OSGEditing;
using Cyvovo.Beldalio.Core.UI.ModelWindows.Quadri;
using Cyvovo.Beldalio.Core.UI.Semantic;
using Cyvovo.Core.UI.Editing;
using Cyvovo.Core.Configuration;
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class TextAnnotationTool : TextAnnotationToolBase
    {
        #region constructors / destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TextAnnotationTool()
            : base(true, new TextAnnotationToolOptions())
        {
        }

        /// <summary>
        /// Prepares the annotation state machine for the given window only, passing no task, no
        /// display features and an empty rule name, and not saving whole drawing rules.
        /// </summary>
        public void SetWorkingWindow(GraphicalWindow window)
        {
            TextAnnotationBaseFSM.FSM.PrepareForTextAnnotationFSM(null, window, null, false, "");
        }

        /// <summary>
        /// Tool has been activated
        /// </summary>
        protected override void Enter()
        {
            base.Enter();

            // Entering immediately starts the text placement controller; its result callback has
            // an empty body.
            ActivateCreateController();
        }

        /// <summary>
        /// Tool has been deactivated
        /// </summary>
        protected override void Exit()
        {
            base.Exit();
        }

        private void OnInteractionResult(InteractionResult interactionResult)
        {

        }

        private bool ActivateCreateController()
        {
            this.ActivateInteractionController(new TextToolInteractionController(this.OnInteractionResult));
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Works like TextAnnotationTool but starts the punching controller, and it has no
    /// working-window setter.
    /// </summary>
    public class TextPunchingTool : TextAnnotationToolBase
    {

        #region constructors / destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public TextPunchingTool()
            : base(true, new TextAnnotationToolOptions())
        {
        }


        /// <summary>
        /// Tool has been activated
        /// </summary>
        protected override void Enter()
        {
            base.Enter();

            ActivateCreateController();
        }

        /// <summary>
        /// Tool has been deactivated
        /// </summary>
        protected override void Exit()
        {
            base.Exit();
        }

        private void OnInteractionResult(InteractionResult interactionResult)
        {

        }

        private bool ActivateCreateController()
        {
            this.ActivateInteractionController(new TextPunchingInteractionController(this.OnInteractionResult));
            return true;
        }
        #endregion
    }

    /// <summary>
    /// Shared base for the annotation tools. Its instance members handle activation checks, and its
    /// static members act on the single FSM instance rather than on any tool.
    /// </summary>
    public abstract class TextAnnotationToolBase : Tool
    {

        /// <summary>
        /// Every construction, including each subclass instance, creates a new serializer and
        /// registers its definition, so the registry receives one registration per tool created.
        /// </summary>
        public TextAnnotationToolBase(bool isSubTool, ToolOptions options) : base(isSubTool, options)
        {
            TaskSerializerBase serializer = new AnnotationTaskSerializer();
            Beldalio.TaskPerformerRegistry.Register(serializer.Definition);

        }

        /// <summary>
        /// Returns the tool Options
        /// </summary>
        public TextAnnotationToolOptions Options
        {
            get { return (TextAnnotationToolOptions)base.Options; }
        }

        /// <summary>
        /// Checks run in order: first that the active window is a GraphicalWindow, then the
        /// isTextAnnotationAddable option flag, then that the active model is a QuadriModel. The
        /// first check that fails returns false.
        /// </summary>
        public override bool CanActivate(ToolActivationArgs args)
        {
            GraphicalWindow window = ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as GraphicalWindow;
            if (window == null)
            {
                return false;
            }       

            if (!Options.isTextAnnotationAddable)
            {
                return false;
            }

            return ApplicationBase.DataManager.ActiveModel is QuadriModel;
        }

        /// <summary>
        /// Passes all arguments unchanged to the state machine; no tool instance is involved, so it
        /// can be called before any tool is active.
        /// </summary>
        public static void PrepareForTextAnnotationFSM(QuadriTaskDefinition task, GraphicalWindow window, List<SourceDisplayDataPair> displayFeatures, bool saveWholDrawingRules, string drawingRuleName)
        {
            TextAnnotationBaseFSM.FSM.PrepareForTextAnnotationFSM(task, window, displayFeatures, saveWholDrawingRules, drawingRuleName);
        }

        /// <summary>
        /// The returned list comes directly from the state machine.
        /// </summary>
        public static List<int> GetCreatedAnnotationFeatureIds()
        {
            return TextAnnotationBaseFSM.FSM.GetCreatedAnnotationFeatureIds();
        }

        public static TemporaryTaskHelper GetTemporaryTaskHelper()
        {
            return TextAnnotationBaseFSM.FSM.GetTemporaryTaskHelper();
        }

        /// <summary>
        /// Forwards to the state machine's cancel call; it does not deactivate any tool.
        /// </summary>
        public static void CancelTextAnnotationChanges()
        {
            TextAnnotationBaseFSM.FSM.CancelTextAnnotationChanges();
        }
    }
}
