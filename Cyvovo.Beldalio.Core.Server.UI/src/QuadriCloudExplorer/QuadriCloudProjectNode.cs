/*
 * Adapts a server project model for display as a tree node in the cloud explorer. The node's label
 * comes from the project's task type name, and the tooltip is built from a resource text plus the
 * server's about text. Local projects get a block render hint, and the node's children are sorted
 * alphabetically, ignoring case.
 */
using QuadriBIMClientAPI.Model;
using Cyvovo.Core.UI.VisualNodes;
using Cyvovo.Beldalio.Core.Server.UI.Resources;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
  public class QuadriCloudProjectNode : NodeBase
  {
    public QuadriCloudProjectNode(object tag)
      : base(tag)
    {
      // The tag is kept only if it is a ServerProjectModel; any other tag leaves this null, so
      // Text then returns null.
      ServerProjectModel = tag as ServerProjectModel;
    }

    protected ServerProjectModel ServerProjectModel
    {
      get;
      set;
    }

    public override string Text
    {
      get
      {
        // Null-conditional access lets a node without a model or task type show a null label
        // instead of throwing.
        return ServerProjectModel?.TaskType?.Name;
      }
      set
      {
        // Without a task type there is nowhere to store the name, so the new value is dropped.
        if (ServerProjectModel.TaskType != null)
        {
          ServerProjectModel.TaskType.Name = value;
        }
      }
    }

    public override string ToolTip
    {
      get
      {
        var entity = ServerProjectModel.ServerModel.ServerEntity;
        var tooltip = Resource1.ToolTip_Quadri_DCM_Project;
        // The resource text is used unchanged unless the server entity supplies non-empty about
        // text.
        if (entity != null && !string.IsNullOrEmpty(entity.QuadriAboutText))
        {
          var pre = "Brimeto Quadri ";
          // Drops as many leading characters as the 15-character prefix has, then puts the about
          // text in their place; a tooltip no longer than the prefix is kept whole.
          var s = pre.Length < tooltip.Length ? tooltip.Substring(pre.Length) : tooltip;
          tooltip = string.Format("{0} {1}", entity.QuadriAboutText, s);
        }

        return tooltip;
      }
    }

    public override Cyvovo.Core.UI.VisualNodes.RenderHint RenderHint
    {
      get
      {
        // Local projects are drawn with a block hint; every other project gets no hint.
        return ServerProjectModel.IsLocalProject ? RenderHint.NodeBlock : RenderHint.None;
      }
    }

    public override void RegisterImages()
    {
      RegisterImageKey("quadricloudprojectnode_16", ConfigurationResources.QuadriDCMProject_24);
    }

    public override string ImageKey
    {
      get { return "quadricloudprojectnode_16"; }
    }

    public override ChildSortType ChildrenSortType
    {
      get
      {
        return ChildSortType.AlphaInsensitive;
      }
    }
  }
}
