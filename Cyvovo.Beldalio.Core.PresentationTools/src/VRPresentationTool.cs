/*
 * Drives the editing of a VR presentation task on top of PresentationToolBase, pairing it with a
 * VR opener and VR options. Two feature query sub-tools hold the transparency area and the
 * transparent objects. InitializeOptions loads them, along with the transparency, level-of-detail,
 * sky-and-horizon and web image resolution settings, from the task serializer, and
 * SaveAdditionalSettings writes them back. Enter seeds the preliminary sky-and-horizon value,
 * which is the value saved, while Exit without confirmation reapplies the stored value to the
 * task's 3D window.
 */
using System.Collections.Generic;
using System.Linq;
using Cyvovo.Core.Application;
using Cyvovo.Core.Tools;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers;
using Cyvovo.Beldalio.Core.Tools.Utilities;
using Cyvovo.Beldalio.Core.UI.OSG;

namespace Cyvovo.Beldalio.Core.PresentationTools
{
    public class VRPresentationTool : PresentationToolBase
    {
        /// <summary>
        /// Both query tools are created once per tool instance and registered as sub-tools in
        /// SetupSubTools.
        /// </summary>
        readonly Core.Tools.FeatureQueryTool m_TransparencyAreaQueryTool = new Core.Tools.FeatureQueryTool("TransparencyAreaQueryTool", false);
        readonly Core.Tools.FeatureQueryTool m_TransparentObjectsQueryTool = new Core.Tools.FeatureQueryTool("TransparentObjectsQueryTool", false);

        public VRPresentationTool()
            : base(new VRPresentationOpener(),
                   new VRPresentationToolOptions(),
                   ApplicationBase.Instance.Environment.FeatureToggles.EnableDrawinglessTools)
        {
        }

        protected override void Enter()
        {
            base.Enter();

            // Both query tools get the current model on entry, and the preliminary sky-and-horizon
            // setting starts from the value loaded from the task.
            var currentModel = Helper.EnsureCurrentModel();
            m_TransparencyAreaQueryTool.Options.CurrentModel = currentModel;
            m_TransparentObjectsQueryTool.Options.CurrentModel = currentModel;

            Options.PreliminarySkyAndHorizon = Options.SkyAndHorizon;
        }

        protected override void Confirm()
        {
            base.Confirm();
        }

        protected override void Exit()
        {
            // Without confirmation, the open Window3D tagged with the task's identifier gets back
            // Options.SkyAndHorizon, the value loaded from the task. With no task being performed,
            // only the base exit runs.
            if (!m_confirmIsDone)
            {
                var definition = TaskBeingPerformed;
                if (null == definition)
                {
                    base.Exit();
                    return;
                };

                Window3D window = null;
                var window3DDefinition = ApplicationBase.Instance.UI.WindowManager.FindWindowDefinitionByType(typeof(Window3D).ToString());
                var windows = ApplicationBase.Instance.UI.WindowManager.FindAllWindowsByType(window3DDefinition.WindowType.ToString());
                var id = definition.GetIdentifier();
                window = windows.Where(candidate => id == candidate.Tag as TaskIdentifier).Cast<GraphicalWindow>().FirstOrDefault() as Window3D;
                if (null != window)
                    window.SkyAndHorizonEnabled = Options.SkyAndHorizon;
            }

            base.Exit();
        }

        public Core.Tools.FeatureQueryTool TransparencyAreaQueryTool { get { return m_TransparencyAreaQueryTool; } }
        public Core.Tools.FeatureQueryTool TransparentObjectsQueryTool { get { return m_TransparentObjectsQueryTool; } }
        public override DrawingRuleType DrawingRuleType => DrawingRuleType.VR;

        protected override TaskSerializerBase CreateTaskSerializer()
        {
            return new VRPresentationTaskSerializer();
        }

        protected override void SetupSubTools(IList<ToolBase> subTools)
        {
            // The two query tools are added after the base sub-tools.
            base.SetupSubTools(subTools);

            subTools.Add(m_TransparencyAreaQueryTool);
            subTools.Add(m_TransparentObjectsQueryTool);
        }

        protected override void InitializeOptions(TaskSerializerBase taskSerializer)
        {
            // Throws InvalidCastException for any serializer other than the VR one that
            // CreateTaskSerializer produces. The base options are loaded first, then the two query
            // tools are filled from the stored queries against the current model and task.
            var xmlTaskSerializer = (VRPresentationTaskSerializer)taskSerializer;
            base.InitializeOptions(xmlTaskSerializer);

            SelectObjectsUtils.ApplyQueryToFeatureQueryToolOptions(xmlTaskSerializer.TransparencyArea, m_TransparencyAreaQueryTool.Options, Helper.EnsureCurrentModel(), Helper.CurrentTaskDefinition);
            SelectObjectsUtils.ApplyQueryToFeatureQueryToolOptions(xmlTaskSerializer.TransparentObjects, m_TransparentObjectsQueryTool.Options, Helper.EnsureCurrentModel(), Helper.CurrentTaskDefinition);

            Options.Transparency = xmlTaskSerializer.Transparency;
            Options.HasLevelOfDetail = xmlTaskSerializer.HasLevelOfDetail;
            Options.SkyAndHorizon = xmlTaskSerializer.SkyAndHorizon;
            Options.WebImageResolution = xmlTaskSerializer.WebImageResolution;
        }

        public VRPresentationToolOptions Options => base.Options as VRPresentationToolOptions;

        protected override void Options_Changed(object sender, System.EventArgs e)
        {
            base.Options_Changed(sender, e);
        }

        /// <summary>
        /// Mirrors InitializeOptions, except that sky-and-horizon is taken from
        /// PreliminarySkyAndHorizon and the resolution concept is always stored as CurrentView.
        /// </summary>
        protected override void SaveAdditionalSettings(PresentationTaskSerializerBase serializer, QuadriTaskExecution task)
        {
            base.SaveAdditionalSettings(serializer, task);
            var xmlTaskSerializer = (VRPresentationTaskSerializer)serializer;
            xmlTaskSerializer.TransparencyArea = m_TransparencyAreaQueryTool.Options.SelectionQuery;
            xmlTaskSerializer.TransparentObjects = m_TransparentObjectsQueryTool.Options.SelectionQuery;

            xmlTaskSerializer.Transparency = Options.Transparency;
            xmlTaskSerializer.HasLevelOfDetail = Options.HasLevelOfDetail;
            xmlTaskSerializer.SkyAndHorizon = Options.PreliminarySkyAndHorizon;
            xmlTaskSerializer.WebImageResolution = Options.WebImageResolution;
            xmlTaskSerializer.WebImageResolutionConcept = VRPresentationTaskSerializer.ImageResolutionConcepts.CurrentView;
        }
    }
}
