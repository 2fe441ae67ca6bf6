/*
 * Maps each Quadri explorer model type to the tree node that shows it, with one builder each for
 * ServerEntity, ServerModel, ServerModelInfo, ServerProjectModel and ServerProjectInfoModel. Every
 * builder checks the object with CanBuildObject and wraps it in a new node, or returns null for
 * any other object. The child builders drop those nulls when they collect nodes. ObjectType names
 * the same type that CanBuildObject tests.
 */
using System;
using System.Windows.Forms;
using log4net;
using Cyvovo.Core.UI.VisualNodes;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    /// <summary>
    /// Wraps a ServerEntity in a QuadriCloudEntityNode. The factory argument is not used, and a new
    /// node is made on every call.
    /// </summary>
    public class QuadriCloudEntityBuilder : NodeBuilderBase
    {
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                ServerEntity entity = obj as ServerEntity;
                QuadriCloudEntityNode entityNode = new QuadriCloudEntityNode(entity);
                return entityNode;
            }

            return null;
        }

        public override Type ObjectType
        {
            get { return typeof(ServerEntity); }
        }

        public override bool CanBuildObject(object obj)
        {
            return obj is ServerEntity;
        }
    }

    /// <summary>
    /// Wraps a ServerModel in a QuadriCloudModelNode, which greys itself while the model schema is
    /// unavailable.
    /// </summary>
    public class QuadriCloudModelBuilder : NodeBuilderBase
    {
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                ServerModel model = obj as ServerModel;
                QuadriCloudModelNode modelNode = new QuadriCloudModelNode(model);
                return modelNode;
            }

            return null;
        }

        public override Type ObjectType
        {
            get { return typeof(ServerModel); }
        }

        public override bool CanBuildObject(object obj)
        {
            return obj is ServerModel;
        }
    }

    /// <summary>
    /// Wraps a ServerModelInfo in an info node whose text is the info's ToString;
    /// QuadriCloudEntityModelBuilder adds such nodes on InfoChanged.
    /// </summary>
    public class QuadriCloudModelInfoBuilder : NodeBuilderBase
    {
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                ServerModelInfo model = obj as ServerModelInfo;
                QuadriCloudModelInfoNode infoNode = new QuadriCloudModelInfoNode(model);
                return infoNode;
            }

            return null;
        }

        public override Type ObjectType
        {
            get { return typeof(ServerModelInfo); }
        }

        public override bool CanBuildObject(object obj)
        {
            return obj is ServerModelInfo;
        }
    }

    /// <summary>
    /// Wraps a ServerProjectModel in a QuadriCloudProjectNode; QuadriCloudModelProjectBuilder uses
    /// it for both server and local projects.
    /// </summary>
    public class QuadriCloudProjectBuilder : NodeBuilderBase
    {
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                ServerProjectModel project = obj as ServerProjectModel;
                QuadriCloudProjectNode projectNode = new QuadriCloudProjectNode(project);
                return projectNode;
            }

            return null;
        }

        public override Type ObjectType
        {
            get { return typeof(ServerProjectModel); }
        }

        public override bool CanBuildObject(object obj)
        {
            return obj is ServerProjectModel;
        }
    }

    /// <summary>
    /// Wraps a ServerProjectInfoModel in an info node that shows its StatusText and has no tooltip
    /// or image.
    /// </summary>
    public class QuadriCloudProjectInfoBuilder : NodeBuilderBase
    {
        public override NodeBase Build(object obj, NodeFactory factory)
        {
            if (CanBuildObject(obj))
            {
                ServerProjectInfoModel model = obj as ServerProjectInfoModel;
                QuadriCloudProjectInfoNode infoNode = new QuadriCloudProjectInfoNode(model);
                return infoNode;
            }

            return null;
        }

        public override Type ObjectType
        {
            get { return typeof(ServerProjectInfoModel); }
        }

        public override bool CanBuildObject(object obj)
        {
            return obj is ServerProjectInfoModel;
        }
    }
}
