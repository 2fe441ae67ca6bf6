/*
 * Defines a tool whose options are built from the drawing rule type passed to the constructor and
 * which always reports the same fixed tool identifier. Entering and leaving it do nothing beyond
 * the base tool behaviour.
 */
using Cyvovo.Core.UI;
using Cyvovo.Core.Application;
using Cyvovo.Core.UI.ObjectRenderSystem;
using Cyvovo.Core.Rendering;
using Cyvovo.Core.Interaction;
using Cyvovo.Core.Interaction.Geometry;
using Cyvovo.Core.VMath;
using Cyvovo.Core.Actions;
using Cyvovo.Core.Selection;
using Cyvovo.Core.Model;
using Cyvovo.Core.Interaction.Sketching;
using Cyvovo.Core.Tools;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class DrawingRuleSelectionTool : Tool
    {
        public DrawingRuleSelectionTool(DrawingRuleType type)
            : base(true, new DrawingRuleToolOptions(type))
        {
        }

        public override string ToolID
        {
            get
            {
                return "DrawingRuleSelectionTool";
            }
        }

        /// <summary>
        /// Casts the base options to the type created in the constructor; the direct cast throws on
        /// a mismatch instead of returning null.
        /// </summary>
        public DrawingRuleToolOptions Options
        {
            get { return (DrawingRuleToolOptions)base.Options; }

        }

        protected override void Enter()
        {
            base.Enter();
        }

        protected override void Exit()
        {
            base.Exit();
        }
    }
}
