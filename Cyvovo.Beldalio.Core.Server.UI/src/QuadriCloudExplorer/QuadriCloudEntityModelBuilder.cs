/*
 * Builds and maintains the ServerModel child nodes of a ServerEntity node in the Quadri explorer
 * tree. BuildAll logs the entity on and returns one node per server model. After that, the
 * entity's events keep the tree in step: the changing event tears down the current model nodes,
 * the changed event builds nodes for the new list, and InfoChanged swaps the info node.
 * InsideBuildAll makes the changed handler stand aside while BuildAll builds the same children.
 * The active-entity event of the shared ServerModelManager updates the connection colour of the
 * matching entity node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Beldalio.Core.QuadriModel;
using Beldalio.Core.UI.QuadriExplorer;
using log4net;
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.UI.VisualNodes;
using Cyvovo.Core.UI.DataWindows.FlexWindow;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    public class QuadriCloudEntityModelBuilder : NodeChildBuilderBase
    {
        private static readonly ILog m_log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public QuadriCloudEntityModelBuilder()
        {
            // Subscribed on the shared singleton once per builder, not per parent, so it fires for
            // whichever entity becomes active.
            ServerModelManager.Instance.ActiveServerEntityChanged += ActiveServerEntityChanged;
        }

        protected override void RegisterParentEventHandlers(object parent)
        {
            if (!(parent is ServerEntity))
            {
                return;
            }

            ServerEntity serverEntity = parent as ServerEntity;
            // Each subscription here needs its matching removal in UnregisterParentEventHandlers,
            // or the entity keeps this builder reachable and the handler keeps firing.
            serverEntity.InfoChanged += new EventHandler<EntityInfoEventArgs>(EntityInfoChanged);
            serverEntity.ServerModelsChanged += new EventHandler(EntityServerModelsChanged);
            serverEntity.ServerModelsChanding += new EventHandler(EntityServerModelsChanding);
        }

        private void EntityInfoChanged(object sender, EntityInfoEventArgs e)
        {
            // Null and ServerModelInfo.Empty both mean there is no info node, so only a real old
            // info is removed and only a real new info is added. The old node goes first, so a
            // replaced info never shows twice.
            if (e.OldInfo != null && e.OldInfo != ServerModelInfo.Empty)
            {
                m_log.Debug("Info changed remove");
                Factory.TearDownAndRemoveChild(sender, e.OldInfo);
            }
            if (e.NewInfo != null && e.NewInfo != ServerModelInfo.Empty)
            {
                m_log.Debug("Info changed add");
                Factory.BuildAndAddChild(sender, e.NewInfo);
            }
        }

        private void EntityServerModelsChanding(object sender, EventArgs e)
        {
            if (sender is ServerEntity)
            {
                ServerEntity serverEntity = sender as ServerEntity;
                List<ServerModel> models = serverEntity.ServerModels;
                if (models != null)
                {
                    // Runs before the model list is replaced, while ServerModels still holds the
                    // models whose nodes are in the tree, so each of those nodes can be found and
                    // removed.
                    foreach (ServerModel model in models)
                    {
                        Factory.TearDownAndRemoveChild(serverEntity, model);
                    }
                }
            }
        }

        protected override void UnregisterParentEventHandlers(object parent)
        {
            if (!(parent is ServerEntity))
            {
                return;
            }

            ServerEntity serverEntity = parent as ServerEntity;
            // Removal with a new delegate instance works because delegates compare equal by target
            // and method.
            serverEntity.InfoChanged -= new EventHandler<EntityInfoEventArgs>(EntityInfoChanged);
            serverEntity.ServerModelsChanged -= new EventHandler(EntityServerModelsChanged);
            serverEntity.ServerModelsChanding -= new EventHandler(EntityServerModelsChanding);
        }

        private void EntityServerModelsChanged(object sender, EventArgs e)
        {
            // While BuildAll runs it returns the model nodes itself, so building them here as well
            // would add them twice.
            if (InsideBuildAll)
                return;

            if (sender is ServerEntity)
            {
                ServerEntity serverEntity = sender as ServerEntity;
                List<ServerModel> models = serverEntity.ServerModels;
                if (serverEntity.ServerModels.Count > 0)
                {
                    foreach (ServerModel model in models)
                    {
                        Factory.BuildAndAddChild(serverEntity, model);
                    }
                }
            }
        }

        public override ICollection<NodeBase> BuildAll(object parent, NodeFactory factory)
        {
            InsideBuildAll = true;
            try
            {
                List<NodeBase> list = new List<NodeBase>();
                ServerEntity serverEntity = parent as ServerEntity;

                if (serverEntity != null)
                {
                    Operation operation = new Operation("LogOnToModel");
                    m_log.Info($"Log on to server model. Operation = {operation}");
                    // The returned dialog result is used below to tell a cancelled or aborted
                    // log-on apart from a connection that failed.
                    DialogResult result = serverEntity.LogOn(operation, false);

                    List<ServerModel> models = serverEntity.ServerModels;

                    if (models.Count > 0)
                    {
                        // Nodes are built for whatever models the entity holds after LogOn, even
                        // when the connection failed; a null from factory.Build is dropped.
                        list.AddRange(models.Select(new Func<ServerModel, NodeBase>(factory.Build)).Where((NodeBase node) => node != null));
                    }

                    // The error box shows only when the user neither cancelled nor aborted and the
                    // entity is still not connected, so a user cancel stays silent.
                    if (DialogResult.Cancel != result && DialogResult.Abort != result && !serverEntity.IsConnected)
                    {
                        m_log.Error("Could not connect to server '" + serverEntity.ServerName + "'.");
                        string message = string.Format(ResourceDialogStrings.CouldNotConnectToServer, serverEntity.ServerName);
                        MessageBox.Show(message, ResourceDialogStrings.Error, MessageBoxButtons.OK,
                            MessageBoxIcon.Hand);
                    }
                }
                return list;
            }
            finally
            {
                // Reset in finally so that an exception from LogOn or Build cannot leave the
                // changed handler switched off.
                InsideBuildAll = false;
            }
        }

        private void ActiveServerEntityChanged(object sender, EventArgs e)
        {
            ServerEntity entity = ServerModelManager.Instance.ActiveServerEntity;
            if (entity != null)
            {
                // The first node found for the active entity is taken as its entity node, and
                // setting IsConnected recolours it.
                List<NodeBase> nodes = Factory.FindNodes(entity);
                if (nodes!=null)
                {
                    //Find current node and invalidate it
                    var node = nodes[0] as QuadriCloudEntityNode;
                    node.IsConnected = entity.IsConnected;
                }
            }
        }

        public override Type ParentType
        {
            get { return typeof(ServerEntity); }
            
        }

        public override bool HasChildren(object parent, NodeFactory factory)
        {
            ServerEntity serverEntity = parent as ServerEntity;
            if (serverEntity == null)
            {
                return false;
            }
            // Any ServerEntity reports children without contacting the server; which models exist
            // is only known once BuildAll has logged on.
            return true;
        }

        /// <summary>
        /// True only while BuildAll is running; read by EntityServerModelsChanged.
        /// </summary>
        private bool InsideBuildAll { get; set; }
    }
}
