/*
 * Configures cross-section presentations by pairing a cross-section opener and options with the
 * shared section base. It builds a temporary cross-section baseline in the current model and
 * pushes the option values onto it. The interval, left width and right width travel between the
 * options and a CrossSectionTaskSerializer. InitializeOptions reads them and
 * SaveAdditionalSettings writes them, so both methods must handle the same three fields.
 */
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.UI.OSGEditing;
using Cyvovo.Core.UI.DataWindows;
using Cyvovo.Beldalio.Core.UI;
using Cyvovo.Core.Model;
using Cyvovo.Core.Tools;
using Cyvovo.Beldalio.Core.DataModel;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class CrossSectionPresentationTool : SectionPresentationToolBase
    {
        public CrossSectionPresentationTool()
            : base(new CrossSectionPresentationOpener(), new CrossSectionToolOptions())
        {
        }

        /// <summary>
        /// Hides the base property with a typed view; the cast holds because the constructor always
        /// passes a CrossSectionToolOptions to the base.
        /// </summary>
        public new CrossSectionToolOptions Options { get { return (CrossSectionToolOptions)base.Options; } }

  
        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            base.InitializeOptions(taskSerializer);

            // Throws InvalidCastException unless the serializer is a CrossSectionTaskSerializer,
            // the type CreateTaskSerializer returns.
            CrossSectionTaskSerializer options = (CrossSectionTaskSerializer)taskSerializer;
            Options.DistanceInMeters = options.Distance;
            Options.LeftInMeters = options.Left;
            Options.RightInMeters = options.Right;
        }

        protected override Core.UI.BaseLineObjectItem CreateBaselineObjectInModel()
        {
            CrossSectionBaseLine item = new Core.UI.CrossSectionBaseLine(Helper.GetCurrentModel());
            // The new baseline starts with identifier 0 and is held among the model's temporary
            // objects; m_newBaseLineCreated records that this tool made it.
            item.Identifier = 0;
            Helper.GetCurrentModel().TemporaryObjects.AddTemporaryObject(item);
            m_newBaseLineCreated = true;
            return item;
        }

        protected override void UpdateBaselineObject(Core.UI.BaseLineObjectItem baseline)
        {
            Core.UI.CrossSectionBaseLine sectionBaseLine = baseline as Core.UI.CrossSectionBaseLine;
            // A baseline of any other type is left untouched, and then the base update does not
            // run either.
            if (sectionBaseLine != null)
            {
                // The base update and all five section settings are applied inside one
                // BeginUpdate/EndUpdate pair.
                sectionBaseLine.BeginUpdate();
                base.UpdateBaselineObject(baseline);
                sectionBaseLine.SectionsDepthForward = Options.ForwardInMeter;
                sectionBaseLine.SectionsDepthBackward = Options.BackwardInMeter;
                sectionBaseLine.SectionsInterval = Options.DistanceInMeters;
                sectionBaseLine.SectionsWidthLeft = Options.LeftInMeters;
                sectionBaseLine.SectionsWidthRight = Options.RightInMeters;
                sectionBaseLine.EndUpdate();
            }
        }

        public override DrawingRuleType DrawingRuleType
        {
            get { return DrawingRuleType.CrossSection; }
        }

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new CrossSectionTaskSerializer();
        }

        protected override void SaveAdditionalSettings(PresentationTaskSerializerBase serializer, QuadriTaskExecution task)
        {
            base.SaveAdditionalSettings(serializer, task);
            CrossSectionTaskSerializer specificSerializer = (CrossSectionTaskSerializer)serializer;
            specificSerializer.Distance = Options.DistanceInMeters;
            specificSerializer.Left = Options.LeftInMeters;
            specificSerializer.Right = Options.RightInMeters;
        }
    }
}
