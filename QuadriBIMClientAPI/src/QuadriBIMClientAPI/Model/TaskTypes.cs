using System;
using System.Collections.Generic;

namespace QuadriBIMClientAPI.Model
{
	public enum UseCase
	{
		None,
		DesignTask,
	}

	public enum Regions
	{
		Default,
	}

	public class User
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}

	public class GeoPoint
	{
		public double X { get; set; }
		public double Y { get; set; }
	}

	public class Polygon2D
	{
	}

	public class Polygon2DListOfPoints : Polygon2D
	{
		public List<GeoPoint> PointList { get; set; } = new List<GeoPoint>();
	}

	public class CrsPackage
	{
		public string TypeOfBlob { get; set; }
		public byte[] Blob { get; set; }
	}

	public class CoordRefSystem
	{
		public string Library { get; set; } = "";
		public int CoordSys { get; set; }
		public int VerticalCRS { get; set; }
		public int CompoundCRS { get; set; }
		public List<CrsPackage> CrsPackages { get; set; }

		/// <summary>
		/// A system without a horizontal EPSG code is a local, arbitrary one.
		/// </summary>
		public Boolean IsArbitrary
		{
			get { return CoordSys == 0 && (CrsPackages == null || CrsPackages.Count == 0); }
		}
	}

	public class SelectionCriteriaBase
	{
		public CoordRefSystem CoordRefSys { get; set; }
		public Polygon2D AreaOfInterest { get; set; }
	}

	public class SelectionCriteria : SelectionCriteriaBase
	{
	}

	/// <summary>
	/// A model on the server (an archive): its schema's model and coordinate system.
	/// </summary>
	public class Archive
	{
		public string GUID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public CoordRefSystem CRS { get; set; }
		/// <summary>The model core's stream version of the archive's data; empty when not known.</summary>
		public string NCoreVersion { get; set; }
	}

	public class ModelSchemaInfo
	{
		public string ModelName { get; set; }
		public string Description { get; set; }
		public Boolean IsAvailable { get; set; }
	}

	public class TaskType
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public SelectionCriteria SelectionCrit { get; set; } = new SelectionCriteria();
		public List<User> UserList { get; set; } = new List<User>();
		public Dictionary<string, string> TaskTypeProperties { get; set; } = new Dictionary<string, string>();
		public ChangeTypeEnum ChangeType { get; set; }
		public UseCase DotNetUseCase { get; set; }
		public Boolean IsInvisible { get; set; }
	}

	/// <summary>
	/// A project on the server: a task type with its users, coordinate system and area of interest.
	/// </summary>
	public class ServerProject : TaskType
	{
		public Boolean Incomplete { get; set; }
		public string ServerGuid { get; set; }
	}

	public class TaskTypeTree
	{
		public TaskType ThisTaskType { get; set; }
		public List<TaskTypeTree> ChildTrees { get; set; } = new List<TaskTypeTree>();
	}

	public class Task
	{
		public int Id { get; set; }
		public int ProjectId { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
	}

	public class QuadriInstanceInfo
	{
		public string AboutTxt { get; set; }
		public string BuildVersionTxt { get; set; }
		public Boolean ShareSelectedTasksSupport { get; set; }
	}

	/// <summary>
	/// The server's type registry, when it is newer than a local model's.
	/// </summary>
	public class TypeRegistryInfo
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public string Standard { get; set; }
		public string Version { get; set; }
		public string Date { get; set; }
	}
}
