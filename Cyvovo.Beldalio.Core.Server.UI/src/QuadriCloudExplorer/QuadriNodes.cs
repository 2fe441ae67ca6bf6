/*
 * Defines the tree nodes the explorer shows for a Quadri server entity, a server model and two
 * kinds of info entry. Each node keeps its tag cast to the model type and takes its text, tooltip
 * and image key from it. The Text setters ignore writes, so the shown text follows the model. The
 * entity and model nodes grey their branch text while the server is not connected or the model
 * schema is unavailable. Both sort their children alphanumerically and expand when a child is
 * added.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using log4net;
using Beldalio.Core.Server.Model.GeodeticParameters;
using Cyvovo.Core.UI.VisualNodes;
using Cyvovo.Beldalio.Core.Resources;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
    public class QuadriCloudEntityNode : NodeBase
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Matches runs of whitespace, line breaks included, so the about text collapses onto one
        /// line in the tooltip.
        /// </summary>
        private static readonly Regex m_sWhitespace = new Regex(@"\s+");

        public QuadriCloudEntityNode(object tag)
            : base(tag)
        {
            ServerEntity = tag as ServerEntity;
            // Starts grey; setting IsConnected switches it to normal text once the connection
            // state is known.
            BranchForeColor = SystemColors.GrayText;
        }

        protected ServerEntity ServerEntity { get; set; }

        public override string Text
        {
            get { return ServerEntity.Name; }
            set { }
        }

        private string MakeTooltipQuadriInfo()
        {
            // Example: the about text "A\n  B" becomes "A B". An empty or null about text falls
            // back to the generic resource text.
            if(!string.IsNullOrEmpty(ServerEntity.QuadriAboutText))
            {
                return m_sWhitespace.Replace(ServerEntity.QuadriAboutText, " ");
            }

            return Resource1.ToolTip_Quadri_DCM_Connection;
        }

        public override string ToolTip
        {
            get 
            {
                // Reads the entity's live IsConnected, while the branch colour follows this node's
                // own IsConnected flag.
                return ServerEntity.IsConnected ? MakeTooltipQuadriInfo() : Resource1.ToolTip_Quadri_DCM_Connection; 
            }
        }

        /// <summary>
        /// Set from outside, by QuadriCloudEntityModelBuilder when the active entity changes; it
        /// never reads ServerEntity.IsConnected itself.
        /// </summary>
        bool m_IsConnected = false;
        public bool IsConnected
        {
            get { return m_IsConnected; }
            set 
            { 
                m_IsConnected = value;
                BranchForeColor = m_IsConnected ? SystemColors.WindowText : SystemColors.GrayText;
                m_Log.DebugFormat("Node IsConnected {0}", m_IsConnected);
            }
        }

        public override RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        public override void RegisterImages()
        {
            // The key registered here must match the ImageKey returned below.
            NodeBase.RegisterImageKey("quadricloudentitynode_16", ConfigurationResources.QuadriDCMEntity_24);
        }

        public override string ImageKey
        {
            get { return "quadricloudentitynode_16"; }
        }

        public override ChildSortType ChildrenSortType
        {
            get
            {
                return ChildSortType.AlphaNumerical;
            }
        }

        public override bool AutoExpandOnChildAdded
        {
            get
            {
                return true;
            }
        }
    }

    public class QuadriCloudModelNode : NodeBase
    {
        public QuadriCloudModelNode(object tag)
            : base(tag)
        {
            ServerModel = tag as ServerModel;
            OverrideParentForeColor = true;

            if(ServerModel!=null)
            {
                if (!ServerModel.ModelSchemaIsAvailable)
                    BranchForeColor = SystemColors.GrayText;
            }
        }

        protected ServerModel ServerModel { get; set; }

        public override string Text
        {
            get
            {
                if (ServerModel == null) return string.Empty;

                // The colour is refreshed on each read of Text, so it follows schema availability
                // without any event.
                BranchForeColor = ServerModel.ModelSchemaIsAvailable ? SystemColors.WindowText : SystemColors.GrayText;

                return ServerModel.ModelName;
            }
            set { }
        }

        public override string ToolTip
        {
            get
            {
                ServerEntity _entity = ServerModel.ServerEntity;
                string _QuadriAboutText = Resource1.ToolTip_Quadri_DCM_Model;

                if(_entity != null && !string.IsNullOrEmpty(_entity.QuadriAboutText))
                {
                    const string sPrefix = "Brimeto Quadri ";
                    // The prefix is used only for its length, 15 characters, and the resource text
                    // is not checked to start with it. A 20-character resource text keeps its last
                    // 5 characters after the about text; one of 15 or fewer is appended whole.
                    int endIx = sPrefix.Length;

                    _QuadriAboutText = string.Format("{0} {1}", _entity.QuadriAboutText,
                    (endIx < _QuadriAboutText.Length) ? _QuadriAboutText.Substring(endIx) : _QuadriAboutText);
                }

                // Tooltip lines are the about text and then the schema comments. For an
                // unavailable schema, a blank line follows and then the model name joined with the
                // unavailable resource text.
                string _status = ServerModel.ModelSchemaComments;
                
                if (ServerModel.ModelSchemaIsAvailable) 
                {
                    return string.Format("{0}\n{1}", _QuadriAboutText, _status);
                }
                else
                {
                    string _notAvail = ServerModel.ModelName + Resource1.ToolTip__is_currently_unavailable;
                    return string.Format("{0}\n{1}\n\n{2}", _QuadriAboutText, _status, _notAvail);
                }

            }
        }

        public override RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        public override void RegisterImages()
        {
            NodeBase.RegisterImageKey("quadricloudmodelnode_16", ConfigurationResources.QuadriDCMModel_24);
        }

        public override string ImageKey
        {
            get { return "quadricloudmodelnode_16"; }
        }

        public override ChildSortType ChildrenSortType
        {
            get
            {
                return ChildSortType.AlphaNumerical;
            }
        }

        public override bool AutoExpandOnChildAdded
        {
            get
            {
                return true;
            }
        }
    }

    class QuadriCloudModelInfoNode : NodeBase
    {
        public QuadriCloudModelInfoNode(object tag)
            : base(tag)
        {
            ServerModelInfo = tag as ServerModelInfo;
        }

        protected ServerModelInfo ServerModelInfo { get; private set; }

        public override string Text
        {
            get
            {
                // The text is whatever ServerModelInfo.ToString returns; the node has no tooltip
                // and no image.
                return ServerModelInfo.ToString();
            }
            set { }
        }

        public override string ToolTip
        {
            get { return string.Empty; }
        }

        public override RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        /// <summary>
        /// No image is registered, which matches the empty ImageKey.
        /// </summary>
        public override void RegisterImages()
        {
            
        }

        public override string ImageKey
        {
            get { return string.Empty; }
        }
    }

    class QuadriCloudProjectInfoNode : NodeBase
    {
        public QuadriCloudProjectInfoNode(object tag)
            : base(tag)
        {
            ServerProjectInfoModel = tag as ServerProjectInfoModel;
        }

        protected ServerProjectInfoModel ServerProjectInfoModel { get; private set; }

        public override string Text
        {
            // Shows the info's status text; like the model info node, this node has no tooltip or
            // image.
            get { return ServerProjectInfoModel.StatusText; }
            set { }
        }

        public override string ToolTip
        {
            get { return string.Empty; }
        }

        public override RenderHint RenderHint
        {
            get { return RenderHint.None; }
        }

        public override void RegisterImages()
        {

        }

        public override string ImageKey
        {
            get { return string.Empty; }
        }
    }
}
