/*
 * Opens a cross-section presentation. It finds the OSGCrossSectionWindow definition, attaches a
 * CrossSectionBaseLine held among the model's temporary objects to the window's section model, and
 * copies the task serializer's baseline source, start and end offsets, section spacing and widths
 * onto that baseline. InitiateWindow finds or creates the baseline through
 * CreateOrFindBaselineInModel and records in m_initiateWindowOk whether the baseline is usable.
 * FinishWindowCreation completes creation only when that flag is true. UpdateWindow later
 * reapplies the serializer to the baseline already shown, and UpdateBaseLineInModel is where every
 * serializer value reaches the baseline.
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
    ///  Opens a cross section presentation
    /// </summary>
    public class CrossSectionPresentationOpener : SectionPresentationOpenerBase
    {
        /// <summary>
        /// Set by the most recent InitiateWindow call and read by FinishWindowCreation; it is false
        /// until InitiateWindow sets it, so base completion is skipped until a usable baseline has
        /// been attached.
        /// </summary>
        private bool m_initiateWindowOk;

        public CrossSectionPresentationOpener()
            : base(new CrossSectionTaskSerializer())
        {
        }

        protected override Cyvovo.Core.UI.UiWindowDefinition GetWindowDefinition()
        {
            // The window type's full name is the key that window definitions are looked up by.
            string windowDefName = typeof(OSGCrossSectionWindow).ToString();
            
            Cyvovo.Core.Application.ApplicationBase app = Cyvovo.Core.Application.ApplicationBase.Instance;
            Cyvovo.Core.UI.UiWindowDefinition definition = app.UI.WindowManager.FindWindowDefinitionByType(windowDefName);
            if (definition == null)
            {
                // A missing registration is raised as an exception instead of returning null to
                // the caller.
                throw new InvalidOperationException("Window definition for CrossSection not found (" + windowDefName + ")");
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
                // Applies the serializer to the baseline object the window already shows, changing
                // it in place; a serializer or baseline of another type becomes null here, and
                // UpdateBaseLineInModel then throws ArgumentNullException.
                UpdateBaseLineInModel(serializer as CrossSectionTaskSerializer, baseLine as CrossSectionBaseLine);
                // A non-sketched baseline whose feature query did not yield exactly one geometry
                // has no RefToGeometry; this is logged as deleted, but the window is still
                // refreshed below.
                if (baseLine == null || (!baseLine.IsSketchedBaseLine && (baseLine.RefToGeometry == null)))
                {
                    Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(presentationTask.Name + ": " + Resources.CrossSection_BaseLineDeleted);
                }

                // Assigning the property to itself runs its setter again with the same model, now
                // that its baseline was changed in place.
                sectionWindow.SectionModel = sectionWindow.SectionModel;  
                base.UpdateWindow(window, presentationTask, serializer);  
            }
        }

        protected override void InitiateWindow(Cyvovo.Core.UI.GraphicalWindow window, PresentationTaskSerializerBase serializer, QuadriTaskDefinition presentationTask, QuadriModel model)
        {
            // Base setup runs first, so the window is prepared even when the baseline checks below
            // fail.
            base.InitiateWindow(window, serializer, presentationTask, model);
            
            m_initiateWindowOk = true;
            // The cast throws InvalidCastException if a serializer of another type is passed.
            CrossSectionTaskSerializer task = (CrossSectionTaskSerializer)serializer;
            CrossSectionBaseLine cs;
            // With neither a feature query nor a sketched line there is nothing to build a
            // baseline from, so the flag is cleared and FinishWindowCreation skips the base
            // completion.
            if (task.BaselineForSelectedFeature == null && task.BaselineForSketchedFeature == null)
            {
                Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(window.Text + ": " + Resources.CrossSection_BaseLineError);
                m_initiateWindowOk = false;
                return;
            }
            cs = CreateOrFindBaselineInModel(task, model, presentationTask);
            // Same usability test as in UpdateWindow: a sketched baseline is accepted as it is,
            // while a feature baseline needs a resolved geometry reference.
            if (cs == null || (!cs.IsSketchedBaseLine && (cs.RefToGeometry == null)))
            {
                m_initiateWindowOk = false;
                if (cs == null)
                    Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(window.Text + ": " + Resources.CrossSection_BaseLineError);
                else
                    Cyvovo.Core.Application.ApplicationBase.GetUserLogger(GetType()).Fatal(window.Text + ": " + Resources.CrossSection_BaseLineDeleted);
                return;
            }
            var sectionWindow = window as ISectionRenderTarget;
            // A window that is not a section render target gets no section model, but still counts
            // as successfully initiated.
            if (sectionWindow != null)
                sectionWindow.SectionModel = ISectionModel.FromBaseLineObjectItem(cs, CrossSectionSettings.Default.DefaultLeftOffset, CrossSectionSettings.Default.DefaultRightOffset);
        }

        /// <summary>
        /// Reuses the first temporary CrossSectionBaseLine whose Identifier equals the task's
        /// TaskTypeID. Only a newly created baseline receives the serializer values here; a found
        /// one is returned unchanged. The result is never null.
        /// </summary>
        public static CrossSectionBaseLine CreateOrFindBaselineInModel(CrossSectionTaskSerializer taskSz, QuadriModel model, QuadriTaskDefinition presentationTask)
        {
            TemporaryModelQuery tq = new TemporaryModelQuery();
            var tempObjectSet = model.TemporaryObjects.RunTemporaryModelQuery(tq);
            CrossSectionBaseLine cs = null;
            bool baseLineModelFound = false;
            for (int i = 0; i < tempObjectSet.Count; i++)
            {
                CrossSectionBaseLine thisCrossSectionBaseLineModel = tempObjectSet.GetItem(i) as CrossSectionBaseLine;
                // The null-conditional skips temporary objects of other types, whose cast yields
                // null.
                if (thisCrossSectionBaseLineModel?.Identifier == presentationTask.TaskTypeID)
                {
                    cs = thisCrossSectionBaseLineModel;
                    baseLineModelFound = true;
                    break;
                }
            }
            if (!baseLineModelFound)
            {
                cs = new CrossSectionBaseLine(model);
                cs.Identifier = presentationTask.TaskTypeID;

                // Registering it as a temporary object lets a later call for the same TaskTypeID
                // find this baseline instead of creating another.
                model.TemporaryObjects.AddTemporaryObject(cs);

                UpdateBaseLineInModel(taskSz, cs);
            }

            return cs;
        }

        protected override void FinishWindowCreation(UiWindowBase window, QuadriTaskDefinition presentationTask)
        {
            // Skips the base completion when InitiateWindow found no usable baseline.
            if (m_initiateWindowOk)
            {
                base.FinishWindowCreation(window, presentationTask);
            }
        }


        private static void UpdateBaseLineInModel(CrossSectionTaskSerializer taskSz, CrossSectionBaseLine cs)
        {
            if (taskSz == null) throw new ArgumentNullException("taskSz");
            if (cs == null) throw new ArgumentNullException("cs");
            // All property changes below happen between BeginUpdate and EndUpdate.
            cs.BeginUpdate();

            if (!taskSz.SketchedBaseLine)
            {
                cs.IsSketchedBaseLine = false;
                IObjectSet baseLineGeom = cs.Model.RunQuery(taskSz.BaselineForSelectedFeature);
                // Only a result of exactly one item is taken as the baseline geometry; a null set,
                // or zero or several matches, clears RefToGeometry.
                if (baseLineGeom != null && baseLineGeom.Count == 1)
                {
                    IObjectItem baseline = baseLineGeom.GetItem(0) as IObjectItem;
                    if (baseline != null)
                    {
                        // If the single item is not an IObjectItem, RefToGeometry keeps its
                        // previous value.
                        cs.RefToGeometry = baseline;
                    }
                }
                else
                {
                    // Description -> baseline is undefined/deleted
                    cs.RefToGeometry = null;
                }
            }
            else
            {
                cs.SketchedBaseLine = taskSz.BaselineForSketchedFeature;
                cs.IsSketchedBaseLine = true;
            }

            // The default marker means "from the start": in metre mode the offset is 0, otherwise
            // it is the baseline's start chainage converted to metres. A set value is used
            // directly in metre mode (Start 25 gives FromOffset 25) and is passed through
            // ChainageToMeter in chainage mode.
            if (taskSz.Start == SectionToolOptionsBase.DefaultValue())
            {
                cs.FromOffset = taskSz.StartEndInMeter ? 0 : cs.ChainageToMeter(cs.StartChainage());
            }      
            else
                cs.FromOffset = !taskSz.StartEndInMeter ? cs.ChainageToMeter(taskSz.Start) : taskSz.Start;

            if (taskSz.End == SectionToolOptionsBase.DefaultValue())
            {
                // An unset end runs to the full baseline length in either unit mode.
                cs.ToOffset = cs.LengthOfBaseLine();
            }           
            else
                cs.ToOffset = !taskSz.StartEndInMeter ? cs.ChainageToMeter(taskSz.End) : taskSz.End;


            // Forward and Backward set the section depths, Distance sets the interval between
            // sections, and Left and Right set the widths.
            cs.SectionsDepthForward = taskSz.Forward;
            cs.SectionsDepthBackward = taskSz.Backward;
            cs.SectionsInterval = taskSz.Distance;
            cs.SectionsWidthLeft = taskSz.Left;
            cs.SectionsWidthRight = taskSz.Right;

            cs.EndUpdate();
        }


    }
}
