/*
 * Lets the user draw a dimension annotation in one of two modes, aligned or linear. Each action
 * method stores the chosen mode in the tool options and then asks the application's tool manager
 * to activate this tool. On entry the tool reads that mode back and starts the matching
 * interaction controller, so the mode must be set before activation for the right controller to
 * start.
 */
using Cyvovo.Core.Actions;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Application;
using Cyvovo.Beldalio.Core.UI.Interaction;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class DimensionTool : TextAnnotationToolBase
    {
        #region constructors / destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public DimensionTool()
            : base(true, new DimensionToolOptions())
        {
        }

        /// <summary>
        /// Sets the mode before calling Activate because Enter reads it to choose the controller;
        /// reversing the two lines would start a controller for the previous mode.
        /// </summary>
        [ActionMethod]
        public void AlignedDimension()
        {
            ((DimensionToolOptions)Options).DrawDimensionType = DimensionToolOptions.DimensionType.Aligned;
            ApplicationBase.Instance.ToolManager.Activate(this);
        }

        /// <summary>
        /// Same pattern as AlignedDimension, selecting the linear controller on the next Enter.
        /// </summary>
        [ActionMethod]
        public void LinearDimension()
        {
            ((DimensionToolOptions)Options).DrawDimensionType = DimensionToolOptions.DimensionType.Linear;
            ApplicationBase.Instance.ToolManager.Activate(this);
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

        /// <summary>
        /// Picks the controller from the mode stored in the options. With a mode other than Aligned
        /// or Linear, no controller starts and the method still returns true.
        /// </summary>
        private bool ActivateCreateController()
        {
            var dimensionToolOptions = Options as DimensionToolOptions;
            if (dimensionToolOptions.DrawDimensionType == DimensionToolOptions.DimensionType.Aligned)
            {
                this.ActivateInteractionController(new AlignedDimensionInteractionController(this.OnInteractionResult));
            }
            else if (dimensionToolOptions.DrawDimensionType == DimensionToolOptions.DimensionType.Linear)
            {
                this.ActivateInteractionController(new LinearDimensionInteractionController(this.OnInteractionResult));
            }

            return true;
        }
        #endregion
    }
}
