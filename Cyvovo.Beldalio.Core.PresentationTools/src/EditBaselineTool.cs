/*
 * Lets the user edit the vertices of an existing base line held in the tool options. Activation is
 * refused unless the options allow baseline editing. On entry, an edit-line controller is seeded
 * with the line's sketched 2D geometry, and each polyline result it reports is flattened to 2D and
 * written back onto the same item. Exit stops any continuous edit still running in the shared edit
 * manager.
 */
using System;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Interaction.Geometry;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI.DirectX;
using Cyvovo.Core.UI;
using Cyvovo.Core.Math;
using Cyvovo.Beldalio.Core.UI;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class EditBaseLineTool : Tool
    {
        #region constructors / destructors
        private string m_ToolId;
        public EditBaseLineTool(string toolId)
            : base(true, new EditBaseLineToolOptions())
        {
            m_ToolId = toolId;

            // The subscription is made in the constructor, so the handler runs on every
            // edited-object change the manager reports, whether or not this tool is active.
            Cyvovo.Core.UI.ObjectEditSystem.EditManager.Instance.EditedObjectChanged += EditedObjectChanged;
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

        public EditBaseLineToolOptions Options
        {
            get { return base.Options as EditBaseLineToolOptions; }

        }

        /// <summary>
        /// Activation depends only on the CanEditBaseline flag in the options; the activation
        /// arguments are not consulted.
        /// </summary>
        public override bool CanActivate(ToolActivationArgs args)
        {
            if (!Options.CanEditBaseline)
                return false;

            return true;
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
            // Without a line to edit, no controller starts, and the tool stays active with no
            // interaction.
            if (Options.LineToEdit != null)
            {
                var editLineController = new EditLineController(this.OnInteractionResult);
                editLineController.LineString2D = Options.LineToEdit.SketchedBaseLine;
                this.ActivateInteractionController(editLineController);
            }
        }

        /// <summary>
        /// Tool has been deactivated
        /// </summary>
        protected override void Exit()
        {
            base.Exit();
            // Only a running edit is stopped; the true argument is passed straight to
            // StopContinuousEdit.
            if (Cyvovo.Core.UI.ObjectEditSystem.EditManager.Instance.IsEditing())
            {
                Cyvovo.Core.UI.ObjectEditSystem.EditManager.Instance.StopContinuousEdit(true);
            }
        }

        private void OnInteractionResult(InteractionResult interactionResult)
        {
            var result = interactionResult as Cyvovo.Core.Interaction.Geometry.PolylineResult;
            // Results of any other type are ignored, leaving the line unchanged.
            if (result == null)
                return;
            LineString3D polyline = result.Polyline;

            // Only X and Y of each vertex are kept, so Z is dropped; for example, (5, 2, 7)
            // becomes (5, 2).
            LineString2D sketchedBaseLine = new LineString2D();

            for (int i = 0; i < polyline.Count; i++)
            {
                sketchedBaseLine.Add(new Point2D(polyline[i].X, polyline[i].Y));
            }

            BaseLineObjectItem lineToEdit = Options.LineToEdit;
            lineToEdit.SketchedBaseLine = sketchedBaseLine;
            // Assigns the same, now modified, item back through the Options setter, so whatever
            // that setter does runs again for the new geometry.
            Options.LineToEdit = lineToEdit;
        }

        private void EditedObjectChanged(object sender, Cyvovo.Core.UI.ObjectEditSystem.EditedObjectChangedEventArgs e)
        {
            // Same self-assignment as above, sending each edit-manager change through the
            // LineToEdit setter.
            Options.LineToEdit = Options.LineToEdit;
        }
        #endregion
    }
}
