/*
 * Abstract base that pairs a ServerModel with a TaskType, either as a local project or as a server
 * project being edited. A local project takes its name from the caller and its coordinate system
 * from the server archive; a server project takes its id and name from the task type. Attaching a
 * QuadriModel puts a temporary boundary object, built from the task type's area of interest, into
 * that model. Replacing or detaching the model first removes that boundary and any lock objects
 * from the old one. IsActive changes raise Changed.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Cyvovo.Core;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.UI;
using QuadriBIMClientAPI.Model;
using Polygon2D = Cyvovo.Core.Math.Polygon2D;
using Cyvovo.Core.Application;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    public abstract class ServerProjectTaskType
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public enum ProjectState
        {
            Local,
            EditServerProject
        }


        public ProjectState State { get; set; }

        /// <summary>
        /// Used only for local projects; a server project reports TaskType.Id instead.
        /// </summary>
        private int m_ParentTaskId;
        private QuadriModel m_Model;
        /// <summary>
        /// Non-null means a boundary object is currently added to m_Model;
        /// RemoveBoundingBoxFromModel resets it to null.
        /// </summary>
        private TempBoundaryObject m_BoundingBox;
        private readonly Collection<TemporaryLockObject> m_Locks = new Collection<TemporaryLockObject>();
        private bool m_IsActive;

        /// <summary>
        /// taskType is not checked. In Local state it must be non-null and have SelectionCrit set,
        /// because the constructor writes both. It also contacts the server to read the archive's
        /// CRS.
        /// </summary>
        protected ServerProjectTaskType(ServerModel serverModel, TaskType taskType, Operation operation,
                                                  ProjectState state = ProjectState.EditServerProject,
                                                  string name = "")
        {
            if (serverModel == null)
            {
                throw new ArgumentNullException("serverModel");
            }

            State = state;
            ServerModel = serverModel;
            TaskType = taskType;

            
            if (state == ProjectState.Local)
            {
                TaskType.Name = name;

                Archive tmpArchive = ServerManagerFactory.Instance().getArchive(operation.ToString());
                TaskType.SelectionCrit.CoordRefSys = tmpArchive.CRS;


            }
        }

        internal ServerModel ServerModel { get; private set; }

        internal bool IsLocalProject
        {
            get
            {
                return (State == ProjectState.Local);
            }
        }

        /// <summary>
        /// Example: a server project with TaskType.Id 17 returns 17, and setting the value throws.
        /// A local project returns whatever was last set, 0 by default.
        /// </summary>
        public int ParentTaskId
        {
            get
            {
                if (IsLocalProject == false)
                    return TaskType.Id;
                else
                    return m_ParentTaskId;
            }
            set
            {
                if (IsLocalProject == true)
                    m_ParentTaskId = value;
                else
                    throw new System.ArgumentException("Is a server model cannot edit taskid");
            }
        }

        public TaskType TaskType { get; set; }

        /// <summary>
        /// Throws in Local state. Returns null when TaskType is not a ServerProject.
        /// </summary>
        public ServerProject Project
        {
            get
            {
                if (State == ProjectState.Local)
                {
                    throw new FormatException("Cannot access the Project property while in new or file export state");
                }
                return TaskType as ServerProject;
            }
        }


        /// <summary>
        /// Both the name (ordinal, so case-sensitive) and the id must match. "Road" and "road" with
        /// the same id do not match.
        /// </summary>
        public bool IsWrapperForProject(ServerProject serverProject)
        {
            if (serverProject == null)
            {
                return false;
            }
            if (TaskType == null)
            {
                return false;
            }
            return String.CompareOrdinal(TaskType.Name, serverProject.Name) == 0 &&
                    TaskType.Id == serverProject.Id;
        }



        /// <summary>
        /// This is separate from TaskType.SelectionCrit; the boundary polygon is built only from
        /// the task type's criteria.
        /// </summary>
        public SelectionCriteria SelectionCrit { get; set; }

        public QuadriModel Model
        {
            get
            {
                return m_Model;
            }
            // Removal has to come before the field changes, because it works on the model held in
            // m_Model. Setting null removes the objects and adds nothing.
            set
            {
                RemoveTemporaryDrawingObjects();
                m_Model = value;
                AssignBoundingBoxToModel(m_Model);
            }
        }

        /// <summary>
        /// Callers fill this collection; this class never adds the locks to a model, it only
        /// removes them. Removal does not clear the collection.
        /// </summary>
        public Collection<TemporaryLockObject> ServerLocks
        {
            get
            {
                return m_Locks;
            }
        }



        /// <summary>
        /// Leaves m_BoundingBox null, so the next model assignment builds a new boundary.
        /// </summary>
        public void RemoveTemporaryDrawingObjects()
        {
            if (m_Model != null)
            {
                RemoveBoundingBoxFromModel(m_Model);
                RemoveServerLocksFromModel(m_Model);
            }
        }

        private void RemoveServerLocksFromModel(QuadriModel model)
        {
            if (model == null)
            {
                return;
            }

            foreach (TemporaryLockObject serverLock in m_Locks)
                model.TemporaryObjects.RemoveTemporaryObject(serverLock);
            
        }

        private void AssignBoundingBoxToModel(QuadriModel model)
        {
            if (model == null || TaskType == null)
            {
                return;
            }


            // Skipping an existing boundary keeps the model from getting a second copy.
            if (m_BoundingBox == null)
            {
                // Reads the task type directly, since Project throws for a local project.
                Polygon2D poly = FindBoundingPolygon(TaskType as ServerProject);

                m_BoundingBox = new TempBoundaryObject(model, poly);
                model.TemporaryObjects.AddTemporaryObject(m_BoundingBox);
                m_BoundingBox.Enabled = true;
            }
        }

        private void RemoveBoundingBoxFromModel(QuadriModel model)
        {
            if (model == null || m_BoundingBox == null)
            {
                return;
            }

            // The object is removed from the model before it is disabled, and the reference is
            // cleared so a later assignment can create a new one.
            model.TemporaryObjects.RemoveTemporaryObject(m_BoundingBox);
            m_BoundingBox.Enabled = false;
            m_BoundingBox = null;
        }

        /// <summary>
        /// Returns an empty polygon when the task type is not a ServerProject or has no selection
        /// criteria, so a boundary object is still created and added.
        /// </summary>
        private Polygon2D FindBoundingPolygon(ServerProject project)
        {
            Polygon2D poly = new Polygon2D();
            if (project == null)
            {
                return poly;
            }
           
            SelectionCriteria crit = ((TaskType)project).SelectionCrit;
            if (crit == null)
            {
                return poly;
            }
            return ServerUI.ConvertPolygon(crit.AreaOfInterest);
        }

        public string Description
        {
            get
            {
                return "Get Visual preview presentation from the server.";
            }
        }
        /// <summary>
        /// Returns a new collection each call, empty when no model is attached.
        /// </summary>
        public Collection<IQuery> FindQueries()
        {
            Collection<IQuery> queries = new Collection<IQuery>();
            if (Model != null)
            {
                List<IQuery> foundQueries = Model.CreateDefaultQueries();
            
                foreach (IQuery query in foundQueries)
                {
                    queries.Add(query);
                }
            }
            return queries;
        }

        public bool IsActive
        {

            get
            {
                return m_IsActive;
            }
            // Changed fires only when the value actually flips.
            internal set
            {
                if (value != m_IsActive)
                {
                    m_IsActive = value;
                    NotifyChanged();
                }
            }
        }

        public event EventHandler Changed;
        private void NotifyChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }
    }
}
