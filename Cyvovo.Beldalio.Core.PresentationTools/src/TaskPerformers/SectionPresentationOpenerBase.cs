/*
 * Extends the presentation opener so that open windows of this opener's type refresh after the
 * data manager reports a batch update. For each window tied to a task of this serializer's tag,
 * the handler checks whether the window includes any updated model. If it does, the handler
 * reinitializes the shared serializer with that task and calls UpdateWindow. All updated models
 * are wrapped in BeginUpdate and EndUpdate around the whole pass.
 */
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Execution;
using Cyvovo.Core.Model;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI;
using Cyvovo.Core.UI.Forms;
using Cyvovo.Beldalio.Core.IO;

namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    /// <summary>
    /// Base class for SectionX-presentations
    /// </summary>
    public abstract class SectionPresentationOpenerBase : PresentationOpenerBase
    {
        protected SectionPresentationOpenerBase(SectionTaskSerializerBase taskSerializer) : base(taskSerializer)
        {
        
            
            // Subscribed in the constructor, so refreshes start as soon as the opener exists.
            ApplicationBase.DataManager.BatchUpdatesPerformed += DataManager_BatchUpdatesPerformed;
        }
        private void DataManager_BatchUpdatesPerformed(object sender, ModelListEventArgs e)
        {
            var presentationWindows = ApplicationBase.Instance.UI.WindowManager.FindAllWindowsByType(
                GetWindowDefinition().WindowType.ToString());

            foreach (var iModel in e.ObjectModelList)
            {
                var item = (QuadriModel)iModel;
                // Every updated model enters update mode before any window is refreshed and leaves
                // it only after all windows are done.
                item.BeginUpdate();
            }

            bool stopUpdatingWindows = false;
            foreach (UiWindowBase existingWindow in presentationWindows)
            {
                if (stopUpdatingWindows)
                    break;

                TaskIdentifier identifier = existingWindow.Tag as TaskIdentifier;
                if (identifier == null)
                {
                    continue;
                }

                // The task is resolved through the binder's opened-presentation list, so windows
                // whose task is not registered there are skipped.
                QuadriTaskDefinition taskDefinition = m_CurrentBinder.Presentations.FindTask(identifier);
                if (taskDefinition == null
                    || taskDefinition.TaskTypeTag != m_Serializer.Tag)
                {
                    continue;
                }

                GraphicalWindow geoWindow = existingWindow as GraphicalWindow;

                if (geoWindow == null)
                {
                    continue;
                }


                // Stops at the first included model, so each window is refreshed at most once per
                // batch even when several of its models changed.
                foreach (QuadriModel updatedModel in e.ObjectModelList)
                {
                    if (geoWindow.IsModelIncluded(updatedModel))
                    {
                        m_Serializer.InitializeNormal(taskDefinition);
                        this.UpdateWindow(geoWindow, taskDefinition, m_Serializer);
                        break;
                    }
                }
            }


            foreach (var iModel in e.ObjectModelList)
            {
                var item = (QuadriModel)iModel;
                item.EndUpdate();
            }

        }

     
    }
}
