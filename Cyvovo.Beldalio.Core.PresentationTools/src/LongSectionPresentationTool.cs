/*
 * Configures long-section presentations by pairing a long-section opener and options with the
 * shared section base. It creates a temporary long-section baseline in the current model and
 * copies the forward and backward depths onto it. Unlike the cross-section tool, InitializeOptions
 * and SaveAdditionalSettings here add nothing to what the base reads and writes. Enter, Exit,
 * SetupSubTools and the option-change handlers only forward to the base, so their behaviour is the
 * base class's.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.UI.OSGEditing;
using Cyvovo.Core.UI.DataWindows;
using Quadri.Core.UI.DataWindows;
using Cyvovo.Beldalio.Core.UI;
using Cyvovo.Core.Model;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.DataModel;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class LongSectionPresentationTool : SectionPresentationToolBase
    {
        public LongSectionPresentationTool()
            : base(new LongSectionPresentationOpener(), new LongSectionToolOptions())
        {
        }

        protected override void Enter()
        {
            base.Enter();
        }

        /// <summary>
        /// Typed view of the base options; the cast holds because the constructor always passes a
        /// LongSectionToolOptions to the base.
        /// </summary>
        public new LongSectionToolOptions Options { get { return (LongSectionToolOptions)base.Options; } }


        protected override void Exit()
        {
            base.Exit();
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            base.InitializeOptions(taskSerializer);
        }

        public override DrawingRuleType DrawingRuleType
        {
            get { return DrawingRuleType.LongSection; }
        }

        protected override Core.UI.BaseLineObjectItem CreateBaselineObjectInModel()
        {
            // The baseline gets identifier 0 and is registered as a temporary object of the
            // current model; m_newBaseLineCreated marks that this tool created it.
            Core.UI.LongSectionBaseLine item = new Core.UI.LongSectionBaseLine(Helper.GetCurrentModel());
            item.Identifier = 0;
            Helper.GetCurrentModel().TemporaryObjects.AddTemporaryObject(item);
            m_newBaseLineCreated = true;
            return item;
        }

        protected override void UpdateBaselineObject(Core.UI.BaseLineObjectItem baseline)
        {
            Core.UI.LongSectionBaseLine sectionBaseLine = baseline as Core.UI.LongSectionBaseLine;
            // Baselines of any other type are ignored, and in that case the base update is skipped
            // too.
            if (sectionBaseLine != null)
            {
                sectionBaseLine.BeginUpdate();
                base.UpdateBaselineObject(baseline);
                // Forward depth is mapped to the left side and backward depth to the right side of
                // the long-section baseline.
                sectionBaseLine.SectionsDepthLeft = Options.ForwardInMeter;
                sectionBaseLine.SectionsDepthRight = Options.BackwardInMeter;
                sectionBaseLine.EndUpdate();
            }
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
            base.SetupSubTools(subTools);
        }

        protected override void SelectBaseLineTool_Options_Changed(object sender, EventArgs e)
        {
            base.SelectBaseLineTool_Options_Changed(sender, e);
        }

        protected override void EditBaseLineTool_Options_Changed(object sender, EventArgs e)
        {
            base.EditBaseLineTool_Options_Changed(sender, e);
        }

        protected override void DrawBaseLineTool_Options_Changed(object sender, EventArgs e)
        {
            base.DrawBaseLineTool_Options_Changed(sender, e);
        }

        protected override void Options_Changed(object sender, EventArgs e)
        {
            base.Options_Changed(sender, e);
        }

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new LongSectionTaskSerializer();
        }

        protected override void SaveAdditionalSettings(PresentationTaskSerializerBase serializer, QuadriTaskExecution task)
        {
            // Writes nothing beyond what the base writes; this tool stores no long-section fields
            // of its own in the serializer.
            base.SaveAdditionalSettings(serializer, task);
        }
    }
}
