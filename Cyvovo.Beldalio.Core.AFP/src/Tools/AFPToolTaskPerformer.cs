/*
 * Runs the AFP tool as a batch task for any task definition whose type tag matches the
 * serializer's, and records which features the run touches. PerformTask initializes the serializer
 * and points the shared options at the task's model. It listens to that model's add, remove and
 * update events only while AFPTool.RunAsBatch runs, and the handlers feed the affected objects
 * into the options' result features. Once the batch returns, the collected features become the
 * result query of the task's last execution.
 */
using System;
using Cyvovo.Core.Model;
using Beldalio.Core.IO.TaskSerializers;

namespace Cyvovo.Beldalio.Core.AFP.Tools
{
    class AFPToolTaskPerformer : ITaskPerformer
    {
        protected readonly AFPTaskSerializer m_Serializer;
        protected AFPToolOptions m_options = new AFPToolOptions();

        public AFPToolTaskPerformer()
        {
            m_Serializer = new AFPTaskSerializer();
        }

        /// <summary>
        /// A null definition yields false rather than throwing; otherwise the task's type tag must
        /// equal Tag, which is the serializer definition's tag.
        /// </summary>
        public bool CanPerformTask(QuadriTaskDefinition taskDefinition)
        {
            return taskDefinition != null && taskDefinition.TaskTypeTag == Tag;
        }

        public TaskTypeDefinition Definition
        {
            get { return m_Serializer.Definition; }
        }

        public void PerformTask(QuadriTaskDefinition taskDefinition)
        {
            if (taskDefinition == null)
                throw new ArgumentNullException("taskDefinition");

            var qmodel = taskDefinition.Model;
            // A task without a model is skipped silently: the serializer is not initialized and no
            // result query is set.
            if (qmodel == null)
                return;

            m_Serializer.Initialize(taskDefinition);
            m_options.CurrentModel = qmodel;

            try
            {
                qmodel.ObjectsAdded += Model_ObjectsAdded;
                qmodel.ObjectsRemoved += Model_ObjectsRemoved;
                qmodel.ObjectsUpdated += Model_ObjectsUpdated;

                AFPTool.RunAsBatch(m_options, m_Serializer, taskDefinition);
            }
            finally
            {
                // Detaching in finally keeps the handlers off the model even when RunAsBatch
                // throws; in that case the exception leaves before the result query below is set.
                qmodel.ObjectsAdded -= Model_ObjectsAdded;
                qmodel.ObjectsRemoved -= Model_ObjectsRemoved;
                qmodel.ObjectsUpdated -= Model_ObjectsUpdated;
            }

            if (taskDefinition.LastExecution != null) {
                var qfeatq = new QuadriFeatureQuery(qmodel.ModelId);
                // With SelectAll off, the query selects only the features gathered in
                // m_options.ResultFeatures during the run.
                qfeatq.SelectAll = false;
                qfeatq.SetFeatureInstances(m_options.ResultFeatures);
                taskDefinition.LastExecution.ResultQuery = qfeatq;
            }
        }

        private void Model_ObjectsUpdated(object sender, ObjectModelEventArgs e)
        {
            m_options.UpdateResultFeature(e.ObjectCollection, false);
        }

        private void Model_ObjectsRemoved(object sender, ObjectModelEventArgs e)
        {
            // Removed objects pass true to UpdateResultFeature; added and updated objects pass
            // false.
            m_options.UpdateResultFeature(e.ObjectCollection, true);
        }

        private void Model_ObjectsAdded(object sender, ObjectModelEventArgs e)
        {
            m_options.UpdateResultFeature(e.ObjectCollection, false);
        }

        public bool Prepare(TaskPerformerPrepareMode mode, QuadriTaskDefinition taskDefinition)
        {
            return false;
        }

        public QuadriTaskDefinition TaskBeingPerformed
        {
            get { return null; }
        }

        public string Tag
        {
            get { return m_Serializer.Definition.Tag; }
        }

        public TaskPerformerVerb Verb
        {
            get { return TaskPerformerVerb.Edit; }
        }
    }
}
