using System;
using Cyvovo.Core;
using Cyvovo.Core.Application;
using Cyvovo.Core.Selection;
using Cyvovo.Core.UI;
using Cyvovo.Beldalio.Core.IO;
using Cyvovo.Core.Execution;
using Cyvovo.Core.UI.Forms;
using System.Windows.Forms;
using Cyvovo.Core.Model;


namespace Cyvovo.Beldalio.Core.PresentationTools.TaskPerformers
{
    internal class ViewpointPresentationOpener : ITaskPerformer
    {
        #region Marshalling data

        /// <summary>
        /// Holds the viewpoint task itself; the task it points to is handled by the second
        /// serializer below.
        /// </summary>
        protected readonly ViewpointPresentationTaskSerializer m_Serializer;
        private QuadriTaskDefinition m_viewPresentationTask;
        private PresentationTaskSerializerBase m_viewPresentationTaskSerializer;

        #endregion

        #region Property implementations

        /// <summary>
        /// Gets the task being performed (if any)
        /// </summary>
        public QuadriTaskDefinition TaskBeingPerformed
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the verb of the performer
        /// </summary>
        public TaskPerformerVerb Verb
        {
            get { return TaskPerformerVerb.Run; }
        }

        /// <summary>
        /// Gets the task type definition.
        /// </summary>
        /// <value>The definition.</value>
        public TaskTypeDefinition Definition
        {
            get { return m_Serializer.Definition; }
        }

        /// <summary>
        /// Gets the task type tag this performer handles
        /// </summary>
        public string Tag
        {
            get { return m_Serializer.Definition.Tag; }
        }

        #endregion

        #region Public constructors

        /// <summary>
        /// Basic constructor
        /// </summary>
        public ViewpointPresentationOpener()
        {
            m_Serializer = new ViewpointPresentationTaskSerializer();
            m_viewPresentationTask = null;
            m_viewPresentationTaskSerializer = null;
        }

        #endregion

         private QuadriTaskDefinition GetViewPresentationTaskDefinition()
        {
            ViewpointPresentationTaskSerializer serializer = m_Serializer;
            // Null until PerformTask has initialized the serializer, since the ViewTaskID comes
            // from the loaded viewpoint task.
            if (serializer == null || !serializer.IsInitialized)
            {
                return null;
            }
            if (Beldalio.CurrentBinder == null)
            {
                return null;
            }
            QuadriModel binderActiveModel = Beldalio.CurrentBinder.ActiveModel;
            if (binderActiveModel == null)
            {
                return null;
            }
            // The ID is looked up in the active model only, so a viewpoint that points into any
            // other model finds nothing.
            QuadriTaskDefinition quadriTaskDefinition = binderActiveModel.TaskRoot.TaskIndex.FindTaskType(serializer.ViewTaskID) as QuadriTaskDefinition;
            return quadriTaskDefinition;
        }

        private void EnsureViewPresentationTaskAndSerializer()
        {
            // Overwritten on every call, so nothing from an earlier viewpoint carries over.
            m_viewPresentationTask = GetViewPresentationTaskDefinition();
            if (m_viewPresentationTask != null)
            {
                // Only 3D and plan presentations get a serializer; for any other type the previous
                // serializer is kept unchanged.
                if (m_viewPresentationTask.TaskTypeTag == "3D_PRESENTATION")
                {
                    m_viewPresentationTaskSerializer = new VRPresentationTaskSerializer();
                }
                else if (m_viewPresentationTask.TaskTypeTag == "PLAN_PRESENTATION")
                {
                    m_viewPresentationTaskSerializer = new PlanPresentationTaskSerializer();
                }

                // Initialized from the last execution of the target task; never uninitialized
                // here.
                m_viewPresentationTaskSerializer?.Initialize(m_viewPresentationTask.LastExecution);
            }
        }

        /// <summary>
        /// Performs a task. This method performs this complete task.
        /// </summary>
        /// <param name="taskDefinition">The task definition to run</param>
        /// <exception cref="ArgumentNullException">Thrown on <paramref name="taskDefinition"/> is null.</exception>
        /// <exception cref="InvalidOperationException">Thrown if opener cannot work on the task binder (no current binder set)</exception>
        public void PerformTask(QuadriTaskDefinition taskDefinition)
        {
            if (taskDefinition == null)
            {
                throw new ArgumentNullException("taskDefinition");
            }

            if (Beldalio.CurrentBinder == null)
            {
                throw new InvalidOperationException("No current binder");
            }

            m_Serializer.InitializeNormal(taskDefinition);



            // Must run after InitializeNormal, since the view task lookup reads the loaded
            // ViewTaskID.
            EnsureViewPresentationTaskAndSerializer();

            // Open pres window, update data
            SavePresentation.OpenGraphicPresenationWindow(m_viewPresentationTask);
            // Assumes the window just opened is the active one; GotoSight does nothing if it is
            // not an IZoom or if no sight is stored.
            PresentationOpenerBase.GotoSight(ApplicationBase.Instance.UI.WindowManager.FindActiveWindow() as IZoom, m_Serializer.SightXmlData);

            // Released only after the sight data has been read.
            m_Serializer.Uninitialize();
        }

        /// <summary>
        /// Indicates if this opener can perform a task with the given definition
        /// </summary>
        /// <param name="taskDefinition">The definition to check if task performer can perform it</param>
        /// <returns>True if a task with this definition can be performed by this performer</returns>
        public bool CanPerformTask(QuadriTaskDefinition taskDefinition)
        {
            return Beldalio.CurrentBinder != null && taskDefinition != null && taskDefinition.TaskTypeTag == this.Tag;
        }

        public bool Prepare(TaskPerformerPrepareMode mode, QuadriTaskDefinition taskDefinition)
        {
            return false; 
        }
    }
}
