/*
 * Opens a long-section presentation in an OSGLongSectionWindow, backed by a LongSectionBaseLine
 * kept among the model's temporary objects. InitiateWindow finds or creates the baseline and
 * checks that it is sketched or resolves to a geometry. It stores that outcome in
 * m_initiateWindowOk and gives the window a section model built with the default offsets from
 * LongSectionSettings. FinishWindowCreation completes creation only when the flag is true.
 * UpdateWindow later pushes serializer values onto the baseline already shown, and
 * UpdateBaseLineInModel copies the baseline source, start and end offsets and the two depths
 * within a BeginUpdate/EndUpdate pair.
 */
using System;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Beldalio.Core.UI;
using Cyvovo.Beldalio.Core.UI.OSG;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.PresentationTools.Properties;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    ///  Opens a long section presentation
    /// </summary>
    public class LongSectionPresentationOpener : SectionPresentationOpenerBase
    {
        /// <summary>
        /// Written by the most recent InitiateWindow call and read by FinishWindowCreation; it
        /// stays false until InitiateWindow sets it.
        /// </summary>
        private bool m_initiateWindowOk;

        public LongSectionPresentationOpener()
            : base(new LongSectionTaskSerializer())
        {
        }

        protected override Cyvovo.Core.UI.UiWindowDefinition GetWindowDefinition()
        {
            // The window type's full name is the key that the window manager looks definitions up
            // by.
            string windowDefName = typeof(OSGLongSectionWindow).ToString();
            Cyvovo.Core.Application.ApplicationBase app = Cyvovo.Core.Application.ApplicationBase.Instance;
            Cyvovo.Core.UI.UiWindowDefinition definition = app.UI.WindowManager.FindWindowDefinitionByType(windowDefName);
            if (definition == null)
            {
                throw new InvalidOperationException("Window definition for LongSection not found (" + windowDefName + ")");
            }

            return definition;
        }


        public override void UpdateWindow(Cyvovo.Core.UI.GraphicalWindow window, QuadriTaskDefinition presentationTask, PresentationTaskSerializerBase serializer)
        {
            if (window == null) throw new ArgumentNullException("window");
            if (presentationTask == null) throw new ArgumentNullException("presentationTask");
            if (serializer == null) throw new ArgumentNullException("serializer");
            var sectionWindow = window as ISectionRenderTarget;
            if (sectionWindow != null)
            {
                var baseLine = sectionWindow.SectionModel.BaseLineItem;
                // Changes the baseline the window already shows, in place; a serializer or
                // baseline of another type becomes null here, and UpdateBaseLineInModel throws
                // ArgumentNullException.
                UpdateBaseLineInModel(serializer as LongSectionTaskSerializer, baseLine as LongSectionBaseLine);
                // A feature baseline whose query did not resolve to exactly one geometry is logged
                // as deleted, yet the window is still refreshed.
                if (baseLine == null || (!baseLine.IsSketchedBaseLine && (baseLine.RefToGeometry == null)))
                {
                    Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(presentationTask.Name + ": " + Resources.LongSection_BaseLineDeleted);
                }

                // Assigning the property to itself runs its setter again with the same model after
                // the in-place baseline change.
                sectionWindow.SectionModel = sectionWindow.SectionModel;  
                base.UpdateWindow(window, presentationTask, serializer); 
            }
        }

        protected override void InitiateWindow(Cyvovo.Core.UI.GraphicalWindow window, PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, QuadriModel model)
        {
            // Base setup runs before the baseline checks, so the window exists even when they
            // fail.
            base.InitiateWindow(window, serializer, presentationTask, model);

            m_initiateWindowOk = true;
            LongSectionTaskSerializer task = serializer as LongSectionTaskSerializer;
            LongSectionBaseLine cs;
            // Without a feature query or a sketched line no baseline can be built, so the flag is
            // cleared and the base completion will be skipped.
            if (task.BaselineForSelectedFeature == null && task.BaselineForSketchedFeature == null)
            {
                Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(window.Text + ": " + Resources.LongSection_BaseLineError);
                m_initiateWindowOk = false;
                return;
            }
            cs = CreateOrFindBaselineInModel(task, model, presentationTask);
            // A sketched baseline is always usable, while a feature baseline needs RefToGeometry
            // set.
            if (cs == null || (!cs.IsSketchedBaseLine && (cs.RefToGeometry == null)))
            {
                m_initiateWindowOk = false;
                if (cs == null)
                    Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(window.Text + ": " + Resources.LongSection_BaseLineError);
                else
                    Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(window.Text + ": " + Resources.LongSection_BaseLineDeleted);
                return;
            }
            var sectionWindow = window as ISectionRenderTarget;
            // A window that is not a section render target receives no section model, but the flag
            // stays true.
            if (sectionWindow != null)
                sectionWindow.SectionModel = ISectionModel.FromBaseLineObjectItem(cs, LongSectionSettings.Default.DefaultLeftOffset, LongSectionSettings.Default.DefaultRightOffset);
        }

        /// <summary>
        /// Returns the first temporary LongSectionBaseLine whose Identifier matches the task's
        /// TaskTypeID. Serializer values are applied only to a newly created one; a found baseline
        /// is returned unchanged. The result is never null.
        /// </summary>
        public static LongSectionBaseLine CreateOrFindBaselineInModel(LongSectionTaskSerializer taskSz, QuadriModel model, QuadriTaskDefinition presentationTask)
        {
            TemporaryModelQuery tq = new TemporaryModelQuery();
            var tempObjectSet = model.TemporaryObjects.RunTemporaryModelQuery(tq);
            LongSectionBaseLine cs = null;
            bool baseLineModelFound = false;
            for (int i = 0; i < tempObjectSet.Count; i++)
            {
                LongSectionBaseLine thisCrossSectionBaseLineModel = tempObjectSet.GetItem(i) as LongSectionBaseLine;
                // The null-conditional passes over temporary objects that are not long-section
                // baselines.
                if (thisCrossSectionBaseLineModel?.Identifier == presentationTask.TaskTypeID)
                {
                    cs = thisCrossSectionBaseLineModel;
                    baseLineModelFound = true;
                    break;
                }
            }
            if (!baseLineModelFound)
            {
                cs = new LongSectionBaseLine(model);
                cs.Identifier = presentationTask.TaskTypeID;

                // Registering it lets a later call with the same TaskTypeID reuse this baseline
                // instead of creating another.
                model.TemporaryObjects.AddTemporaryObject(cs);

                UpdateBaseLineInModel(taskSz, cs);
            }

            return cs;
        }

        protected override void FinishWindowCreation(UiWindowBase window, QuadriTaskDefinition presentationTask)
        {
            // Completion runs only after InitiateWindow attached a usable baseline.
            if (m_initiateWindowOk)
            {
                base.FinishWindowCreation(window, presentationTask);
            }
        }


        private static void UpdateBaseLineInModel(LongSectionTaskSerializer taskSz, LongSectionBaseLine ls)
        {
            if (taskSz == null) throw new ArgumentNullException("taskSz");
            if (ls == null) throw new ArgumentNullException("ls");
            // All property changes below are made between BeginUpdate and EndUpdate.
            ls.BeginUpdate();

            if (!taskSz.SketchedBaseLine)
            {
                ls.IsSketchedBaseLine = false;
                // Feature mode drops any sketched line, so the baseline carries only the
                // referenced geometry.
                ls.SketchedBaseLine = null;
                // The stored query runs against the baseline's own model; exactly one match is
                // required, and a null set, no match or several matches clear RefToGeometry.
                IObjectSet baseLineGeom = ls.Model.RunQuery(taskSz.BaselineForSelectedFeature);
                if (baseLineGeom != null && baseLineGeom.Count == 1)
                {
                    IObjectItem baseline = baseLineGeom.GetItem(0) as IObjectItem;
                    if (baseline != null)
                    {
                        // A single item that is not an IObjectItem leaves RefToGeometry at its
                        // previous value.
                        ls.RefToGeometry = baseline;
                    }
                }
                else
                {
                    // Description -> baseline is undefined/deleted
                    ls.RefToGeometry = null;
                }
            }
            else
            {
                ls.SketchedBaseLine = taskSz.BaselineForSketchedFeature;
                ls.IsSketchedBaseLine = true;
            }

            // An unset start means 0 in metre mode, otherwise the start chainage converted to
            // metres. A set start is used as is in metre mode (Start 40 gives FromOffset 40) and
            // is converted with ChainageToMeter in chainage mode.
            if (taskSz.Start == SectionToolOptionsBase.DefaultValue())
            {
                ls.FromOffset = taskSz.StartEndInMeter ? 0 : ls.ChainageToMeter(ls.StartChainage());
            }
            else
                ls.FromOffset = !taskSz.StartEndInMeter ? ls.ChainageToMeter(taskSz.Start) : taskSz.Start;

            if (taskSz.End == SectionToolOptionsBase.DefaultValue())
            {
                // An unset end extends to the whole baseline length in either unit mode.
                ls.ToOffset = ls.LengthOfBaseLine();
            }
            else
                ls.ToOffset = !taskSz.StartEndInMeter ? ls.ChainageToMeter(taskSz.End) : taskSz.End;


            // Forward depth goes to SectionsDepthLeft and Backward to SectionsDepthRight; no
            // interval or widths are taken from the serializer for long sections.
            ls.SectionsDepthLeft = taskSz.Forward;
            ls.SectionsDepthRight = taskSz.Backward;

            ls.EndUpdate();
        }


    }
}
