/*
 * Lets the user sketch a single line or a polyline and leaves the drawn geometry in the tool
 * options for other code to read. The action methods store the line type and activate the tool.
 * Enter clears any earlier result and starts a line or polyline controller according to that type,
 * and the controller's callback writes its result into the matching options field. Exit
 * deactivates the controller again.
 */
using System;
using Cyvovo.Core.Tools;
using Cyvovo.Core.VMath;
using Cyvovo.Core.Interaction.Geometry;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI.DirectX;
using Cyvovo.Core.UI;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class DrawBaseLineTool : Tool
    {
        #region constructors / destructors
        /// <summary>
        /// Identifier given at construction; ToolID returns it when it is non-empty and otherwise
        /// falls back to the base class identifier.
        /// </summary>
        private string m_ToolId;
        /// <summary>
        /// Constructor
        /// </summary>
        public DrawBaseLineTool(string toolId)
            : base(true, new DrawBaseLineToolOptions())
        {
            m_ToolId = toolId;
        }

        public override string ToolID
        {
            get
            {
                if (!string.IsNullOrEmpty(m_ToolId))
                {
                    return m_ToolId;
                }

                return base.ToolID;
            }
        }

        /// <summary>
        /// Typed view of the options object created in the constructor; it hides the base Options
        /// property, and the as-cast yields null rather than throwing on a type mismatch.
        /// </summary>
        public DrawBaseLineToolOptions Options
        {
            get { return base.Options as DrawBaseLineToolOptions; }

        }

        /// <summary>
        /// The line type is stored before Activate because Enter reads it to choose the controller.
        /// </summary>
        [ActionMethod]
        public void DrawLine()
        {
            Options.DrawLineType = DrawBaseLineToolOptions.Linetype.Line;
            ApplicationBase.Instance.ToolManager.Activate(this);
        }

        [ActionMethod]
        public void DrawPolyLine()
        {
            Options.DrawLineType = DrawBaseLineToolOptions.Linetype.PolyLine;
            ApplicationBase.Instance.ToolManager.Activate(this);
        }


        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
        }


        /// <summary>
        /// Tool has been activated
        /// </summary>
        protected override void Enter()
        {
            base.Enter();

            // Clears results from an earlier activation so readers of the options do not see
            // geometry drawn before this session.
            Options.CreatedPolyLine = null;
            Options.CreatedLine = null;

            // Any type other than Line, not only PolyLine, gets the polyline controller.
            if (Options.DrawLineType == DrawBaseLineToolOptions.Linetype.Line)
            {
                this.ActivateInteractionController(new CreateLineController(this.OnInteractionResult));
            }
            else
            {
                this.ActivateInteractionController(new CreatePolylineController(this.OnInteractionResult));
            }
        }

        /// <summary>
        /// Tool has been deactivated
        /// </summary>
        protected override void Exit()
        {
            base.Exit();
            this.DeactivateInteractionController();
        }

        /// <summary>
        /// Stores the result in the field that matches the current line type. The as-cast yields
        /// null if the result is of a different type, and that null then overwrites the stored
        /// field.
        /// </summary>
        private void OnInteractionResult(InteractionResult interactionResult)
        {
            if (Options.DrawLineType == DrawBaseLineToolOptions.Linetype.Line)
            {
                var ret = interactionResult as Cyvovo.Core.Interaction.Geometry.LineResult;
                Options.CreatedLine = ret;
            }
            else
            {
                Cyvovo.Core.Interaction.Geometry.PolylineResult ret = interactionResult as Cyvovo.Core.Interaction.Geometry.PolylineResult;
                Options.CreatedPolyLine = ret;
            }
        }
        #endregion
    }
}
