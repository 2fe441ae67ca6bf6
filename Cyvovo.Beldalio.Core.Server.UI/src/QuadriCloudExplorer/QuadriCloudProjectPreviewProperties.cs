/*
 * Builds the read-only property sheet shown when a cloud project is previewed, filled from a task
 * type. The constructor resets the display fields, copies the task type's name, description,
 * selection criteria, users and id, and then derives the CRS, the area-of-interest text, the type
 * registry and the CRS unit. It then fetches the task type again from the server with a
 * "DownloadUnit" operation to read the unit system. The CRS property is editable through a type
 * editor, and each assignment is passed on to an optional callback.
 */
using log4net;
using QuadriBIMClientAPI.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using Cyvovo.Core.CoordinateOperations;
using CrsPackage = Cyvovo.Core.CoordinateOperations.CrsPackage;

namespace Cyvovo.Beldalio.Core.Server.UI.QuadriCloudExplorer
{
  public class QuadriCloudProjectPreviewProperties : QuadriCloudPreviewProperties
  {
    private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    private CRSWrapper m_crs;

    public QuadriCloudProjectPreviewProperties(TaskType taskType, string typeRegistryString)
    {
      if (taskType == null)
      {
        throw new ArgumentNullException("taskType");
      }

      // Init must run first, because SetWhere appends to Location and expects it to start empty.
      Init();

      Name = taskType.Name;
      QuadriCloudProjectPreviewProperties_Description = taskType.Description;
      SelectionCriteria = taskType.SelectionCrit;
      UserList = taskType.UserList;
      TaskId = taskType.Id;

      // This goes through the CRS property setter, but SetCRSAction cannot be set before the
      // constructor returns, so no callback fires here.
      SetCRS(SelectionCriteria);
      SetWhere(SelectionCriteria);
      SetTypeRegistry(typeRegistryString);
      SetUnits(SelectionCriteria.CoordRefSys);

      var operation = new Operation("DownloadUnit");
      // The server is queried again, because the unit system is read from the properties that the
      // DownloadUnit operation returns. A null result leaves the default of SI.
      var getTaskType = QuadriBIMClientAPI.Model.ServerManagerFactory.Instance().taskTypeGet(taskType.Id, operation.ToString());
      SetUnitSystem(getTaskType?.TaskTypeProperties);


    }

    private void Init()
    {
      this.QuadriCloudProjectPreviewProperties_CRS = null;
      this.QuadriCloudProjectPreviewProperties_TypeRegistry = string.Empty;
      this.QuadriCloudProjectPreviewProperties_Location = string.Empty;
      this.QuadriCloudProjectPreviewProperties_CRS_Unit = string.Empty;
      this.QuadriCloudProjectPreviewProperties_UnitSystem = string.Empty;
    }

    private void SetTypeRegistry(string typeRegistryString)
    {
      this.QuadriCloudProjectPreviewProperties_TypeRegistry = typeRegistryString;
    }

    private void SetCRS(SelectionCriteriaBase selectionCrit)
    {
      this.QuadriCloudProjectPreviewProperties_CRS = new CRSWrapper(selectionCrit);
    }

    private void SetWhere(SelectionCriteriaBase selectionCrit)
    {
      // Only a point-list polygon is shown; any other area type leaves Location empty.
      if (selectionCrit.AreaOfInterest is Polygon2DListOfPoints)
      {
        Polygon2DListOfPoints polygon = selectionCrit.AreaOfInterest as Polygon2DListOfPoints;
        foreach (GeoPoint geoPoint in polygon.PointList)
        {
          // Each point is written with at most two decimals and ends in a tab, so (1.234, 5) gives
          // "1.23 5\t".
          this.QuadriCloudProjectPreviewProperties_Location +=
            string.Format("{0:0.##} {1:0.##}\t", geoPoint.X, geoPoint.Y);
        }
        this.QuadriCloudProjectPreviewProperties_Location = this.QuadriCloudProjectPreviewProperties_Location.TrimEnd(Environment.NewLine.ToCharArray());
      }
    }

    /// <summary>
    /// Copies the client model's CRS ids, library and packages into the core world reference
    /// system. A null package list gives an empty list.
    /// </summary>
    internal static Cyvovo.Core.CoordinateOperations.WorldReferenceSystem ToWorldReferenceSystem(QuadriBIMClientAPI.Model.CoordRefSystem crs)
    {
      List<CrsPackage> crsPackages = new List<CrsPackage>();

      if (null != crs.CrsPackages)
      {
        foreach (var blob in crs.CrsPackages)
        {
          var newPackage = new CrsPackage
          {
            TypeOfBlob = blob.TypeOfBlob,
            Blob = blob.Blob
          };
          crsPackages.Add(newPackage);
        }
      }

      var projSys = new Cyvovo.Core.CoordinateOperations.WorldReferenceSystem
      {
        ProjectedCrsId = crs.CoordSys,
        VerticalCrsId = crs.VerticalCRS,
        CompoundCrsId = crs.CompoundCRS,
        Library = crs.Library,
        CrsPackages = crsPackages
      };

      return projSys;
    }

    private void SetUnits(QuadriBIMClientAPI.Model.CoordRefSystem crs)
    {
      // If GetInfo, the projection or the unit is missing, Unit is null and the unit text stays
      // empty.
      var Unit = ToWorldReferenceSystem(crs).GetInfo()?.Projection?.Unit;
      if (Unit.HasValue)
      {
        this.QuadriCloudProjectPreviewProperties_CRS_Unit = Unit.Value.Translated();
      }
    }


    /// <summary>
    /// Maps the server's unit system code to a localized display name.
    /// </summary>
    private void SetUnitSystem(Dictionary<string, string> taskTypeProperties)
    {
      //Default unit system is SI
      var unitSystem = "SI";

      if (null != taskTypeProperties)
      {
        foreach (KeyValuePair<string, string> item in taskTypeProperties)
        {
          //Operation model reference - service format for DownloadUnit determines key string
          if (item.Key == "UnitSystem")
          {
            // Only the first "UnitSystem" entry counts; the rest are not read.
            unitSystem = item.Value;
            break;
          }
        }
      }

      // The code is appended to a fixed resource key, so "SI" looks up
      // "QuadriCloudProjectPreviewProperties_UnitSystem_SI". Any code without a matching resource
      // shows the Unknown text.
      var unitSystemName = Resource1.ResourceManager.GetString("QuadriCloudProjectPreviewProperties_UnitSystem_" + unitSystem);
      if (string.IsNullOrEmpty(unitSystemName))
      {
        unitSystemName = Resource1.QuadriCloudProjectPreviewProperties_UnitSystem_Unknown;
      }

      this.QuadriCloudProjectPreviewProperties_UnitSystem = unitSystemName;
    }

    /// <summary>
    /// The CRS type editor lets the user pick another CRS in the property grid.
    /// </summary>
    [Editor(typeof(CRSTypeEditor), typeof(UITypeEditor))]
    public CRSWrapper QuadriCloudProjectPreviewProperties_CRS
    {
      get
      {
        return this.m_crs;
      }
      set
      {
        this.m_crs = value;
        // The callback is optional; while it is unset, a new CRS is only stored.
        if (this.SetCRSAction != null)
        {
          this.SetCRSAction(this.m_crs);
        }
      }
    }

    public string QuadriCloudProjectPreviewProperties_CRS_Unit { get; private set; }

    public string QuadriCloudProjectPreviewProperties_UnitSystem { get; private set; }

    public string QuadriCloudProjectPreviewProperties_Description { get; private set; }

    public string QuadriCloudProjectPreviewProperties_Location { get; private set; }

    public string QuadriCloudProjectPreviewProperties_TypeRegistry { get; private set; }

    /// <summary>
    /// The Browsable(false) members are hidden from the property grid but still readable from code.
    /// </summary>
    [Browsable(false)]
    public int TaskId { get; private set; }

    [Browsable(false)]
    public List<User> UserList { get; private set; }

    [Browsable(false)]
    public string Name { get; private set; }

    [Browsable(false)]
    public Action<CRSWrapper> SetCRSAction { get; set; }

    [Browsable(false)]
    public SelectionCriteriaBase SelectionCriteria { get; private set; }

    [Browsable(false)]
    public Regions? Region { get; private set; }
  }

  public abstract class QuadriCloudPreviewProperties
  {
    protected QuadriCloudPreviewProperties()
    {
    }
  }
}
