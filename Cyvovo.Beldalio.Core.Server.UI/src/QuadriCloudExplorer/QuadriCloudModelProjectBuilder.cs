/*
 * Builds and maintains the project nodes under a ServerModel node. BuildAll logs on to the model
 * and returns either a single info node, when the model's info carries status text, or one node
 * per server project. After that, the model's events keep the tree current: the task-tree changing
 * and changed events remove and rebuild the non-local projects, the local-project events add and
 * remove local ones, and InfoChanged swaps the info node. InsideBuildAll keeps the task-tree
 * changed handler from adding nodes while BuildAll builds them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.UI.VisualNodes;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    public class QuadriCloudModelProjectBuilder : NodeChildBuilderBase
    {
        private static readonly ILog m_Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// True only while BuildAll runs; checked by ServerModelEventTaskTreeChanged.
        /// </summary>
        private bool InsideBuildAll { get; set; }

        public override ICollection<NodeBase> BuildAll(object parent, NodeFactory factory)
        {
            InsideBuildAll = true;
            try
            {
                Cursor cur = Cursor.Current;
                List<NodeBase> nodes = new List<NodeBase>();
                ServerModel model = parent as ServerModel;

                if (model != null)
                {
                    try
                    {
                        Operation operation = new Operation("LogOnToModel");
                        m_Log.Info($"Log on to server model. Operation = {operation}");
                        bool result = model.LogOn(operation);
                        if (!result)
                        {
                            m_Log.Warn($"LogOn to model {model.ModelName} failed!");
                            // Don't stop the user, just to be able log logged on after logon has failed.
                        }
                    }
                    catch (Exception Exc)
                    {
                        // The exception is logged and rethrown. The finally block still clears
                        // InsideBuildAll, but the cursor change below has not happened yet.
                        m_Log.Error("LogOn failed with an unknown exception!", Exc);
                        throw;
                    }

                    // The cursor is saved after LogOn and set to the wait cursor while
                    // ServerProjects and the nodes are fetched, then restored before returning.
                    cur = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;

                    var projects = model.ServerProjects;
                    // Any status text on the model's info replaces the whole project list with a
                    // single info node; the projects are read but not shown in that case.
                    if (model.Info.StatusText != string.Empty)
                    {
                        NodeBase nodeBase = factory.Build(model.Info);
                        nodes.Add(nodeBase);
                    }
                    else
                    {
                        // One node per project; a project the factory cannot build yields null and
                        // is dropped.
                        nodes.AddRange(projects.Select(new Func<ServerProjectModel, NodeBase>(factory.Build)).Where((NodeBase node) => node != null));
                    }
                }

                Cursor.Current = cur;
                return nodes;
            }
            finally
            {
                InsideBuildAll = false;
            }
        }

        protected override void RegisterParentEventHandlers(object parent)
        {
            // The base registration runs first, then five model events are subscribed. Each needs
            // its matching removal in UnregisterParentEventHandlers.
            base.RegisterParentEventHandlers(parent);
            ServerModel model = parent as ServerModel;
            if (model != null)
            {
                model.InfoChanged += new EventHandler<ServerInfoEventArgs>(ServerModelInfoChanged);
                model.LocalProjectAdded += new EventHandler<LocalProjectEventArgs>(ServerModelEventLocalProjectAdded);
                model.LocalProjectRemoved += new EventHandler<LocalProjectEventArgs>(ServerModelEventLocalProjectRemoved);
                model.TaskTreeChanging += new EventHandler(ServerModelTaskTreeChanging);
                model.TaskTreeChanged += new EventHandler(ServerModelEventTaskTreeChanged);
            }
        }

        private void ServerModelInfoChanged(object sender, ServerInfoEventArgs e)
        {
            // ServerProjectInfoModel.Empty stands for no info node, so a real old info is removed
            // before a real new one is added.
            if (e.OldInfo != ServerProjectInfoModel.Empty)
            {
                m_Log.Debug("Info changed remove");
                Factory.TearDownAndRemoveChild(sender, e.OldInfo);
            }
            if (e.NewInfo != ServerProjectInfoModel.Empty)
            {
                m_Log.Debug("Info changed add");
                Factory.BuildAndAddChild(sender, e.NewInfo);
            }
        }

        /// <summary>
        /// Removes the handlers subscribed in Register, InfoChanged included.
        /// </summary>
        protected override void UnregisterParentEventHandlers(object parent)
        {
            base.UnregisterParentEventHandlers(parent);
            ServerModel model = parent as ServerModel;
            if (model != null)
            {
                model.InfoChanged -= new EventHandler<ServerInfoEventArgs>(ServerModelInfoChanged);
                model.LocalProjectAdded -= new EventHandler<LocalProjectEventArgs>(ServerModelEventLocalProjectAdded);
                model.LocalProjectRemoved -= new EventHandler<LocalProjectEventArgs>(ServerModelEventLocalProjectRemoved);
                model.TaskTreeChanging -= new EventHandler(ServerModelTaskTreeChanging);
                model.TaskTreeChanged -= new EventHandler(ServerModelEventTaskTreeChanged);
            }
        }

        private void ServerModelTaskTreeChanging(object sender, EventArgs e)
        {
            m_Log.Debug("ServerModelTaskTreeChanging");
            ServerModel model = sender as ServerModel;

            if (model != null)
            {
                // Runs before the task tree is replaced, while ServerProjects still lists the
                // projects whose nodes are shown. Only non-local projects are removed here,
                // because local project nodes come and go through the LocalProjectAdded and
                // LocalProjectRemoved handlers.
                var items = model.ServerProjects;
                foreach (ServerProjectModel item in items)
                {
                    if (!(item.IsLocalProject))
                    {
                        Factory.TearDownAndRemoveChild(model, item);
                    }
                }
            }
        }

        private void ServerModelEventTaskTreeChanged(object sender, EventArgs e)
        {
            // Skipped during BuildAll, which returns these nodes itself; building them here too
            // would duplicate them.
            if (InsideBuildAll)
                return;

            ServerModel model = sender as ServerModel;

            if (model != null)
            {
                var items = model.ServerProjects;
                foreach (ServerProjectModel item in items)
                {
                    if (!(item.IsLocalProject))
                    {
                        List<NodeBase> nodes = Factory.BuildAndAddChild(model, item);
                    }
                    else
                    {
                        // The server project list is expected to hold no local projects. Finding
                        // one throws with its task type name and stops the remaining projects from
                        // being added.
                        throw new Exception($"Found a Local Project! Shall not be local projects in this list. See --> {item.TaskType.Name}");
                    }
                }
            }
        }

        private void ServerModelEventLocalProjectRemoved(object sender, LocalProjectEventArgs e)
        {
            ServerModel model = sender as ServerModel;
            // A null item list is ignored. Of the items, only ServerProjectModel instances have
            // nodes here, so other task types are skipped.
            if (model != null && e.Items != null)
            {
                foreach (ServerProjectTaskType item in e.Items)
                {
                    if (item is ServerProjectModel)
                    {
                        Factory.TearDownAndRemoveChild(sender, item);
                    }
                }
            }
        }

        private void ServerModelEventLocalProjectAdded(object sender, LocalProjectEventArgs e)
        {
            ServerModel model = sender as ServerModel;
            if (model == null)
            {
                return;
            }

            // Mirrors the removal handler: only ServerProjectModel items get a node.
            foreach (ServerProjectTaskType item in e.Items)
            {
                if (item is ServerProjectModel)
                {
                    Factory.BuildAndAddChild(model, item);
                }
            }
        }

        public override Type ParentType
        {
            get { return typeof(ServerModel); }
        }

        public override bool HasChildren(object parent, NodeFactory factory)
        {
            ServerModel model = parent as ServerModel;
            // Children are offered only for a model whose schema is available.
            return model != null && model.ModelSchemaIsAvailable;
        }
    }
}
