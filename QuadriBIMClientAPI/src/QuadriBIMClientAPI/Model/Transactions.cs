using System;
using System.Collections.Generic;
using System.Linq;

namespace QuadriBIMClientAPI.Model
{
	public enum ChangeTypeEnum
	{
		UNCHANGED,
		ADDED,
		UPDATED,
		DELETED,
		Delete = DELETED,
	}

	public enum LockTypeEnum
	{
		TASK_LOCK,
		Reserve = TASK_LOCK,
	}

	public class Feature
	{
		public int Id { get; set; }
		public ChangeTypeEnum ChangeType { get; set; }
	}

	public class NetElement
	{
		public int Id { get; set; }
		public ChangeTypeEnum ChangeType { get; set; }
	}

	/// <summary>
	/// The features of one type that a transaction changed; in a lock, a locked task type.
	/// </summary>
	public class FeatureType
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public LockTypeEnum LockType { get; set; }
		public Boolean Updateable { get; set; }
		public List<Feature> FeatureList { get; set; } = new List<Feature>();
	}

	public class NetElementType
	{
		public string Name { get; set; }
		public List<NetElement> NetElementList { get; set; } = new List<NetElement>();
	}

	public class Transaction
	{
		public int Id { get; set; }
		public string TransactionDate { get; set; }
		public string UserName { get; set; }
		public string TaskDescription { get; set; }
		public List<TaskType> TaskTypeList { get; set; } = new List<TaskType>();
		public List<FeatureType> FeatureTypeList { get; set; } = new List<FeatureType>();
		public List<NetElementType> NetElementTypeList { get; set; } = new List<NetElementType>();

		public Boolean IsEmpty()
		{
			return TaskTypeList.Count == 0 && FeatureTypeList.Count == 0 && NetElementTypeList.Count == 0;
		}
	}

	/// <summary>
	/// The transactions shared by others since a workset's last receive.
	/// </summary>
	public class ServerUpdates
	{
		public List<Transaction> TransactionList { get; set; } = new List<Transaction>();

		public Boolean IsEmpty()
		{
			return TransactionList.All(t => t.IsEmpty());
		}
	}

	/// <summary>
	/// The locks of one workset.
	/// </summary>
	public class LockWrapper
	{
		public int LockId { get; set; }
		public string UserName { get; set; }
		public List<FeatureType> FeatureTypes { get; set; } = new List<FeatureType>();
	}

	/// <summary>
	/// What a share of selected items sends: null sends everything.
	/// </summary>
	public class ItemsToShare
	{
		public List<int> TaskTypeIDs { get; set; } = new List<int>();
		public HashSet<int> FeatureIDs { get; set; } = new HashSet<int>();
		public HashSet<int> NetElementIDs { get; set; } = new HashSet<int>();
	}
}
