// Stand-in for the model server: the records it keeps. A server instance is a folder under the
// folder the QUADRI_SERVER_FOLDER setting names, one per application name of a server entity:
//
//   <folder>/<ApplicationName>/server.xml          written by the administrator:
//     <Server About="..." Build="...">
//       <User Id="anna" Name="Anna Berg" Password="secret" Admin="false"/>
//       <Archive Schema="Q_0" Name="Roads" Description="..." Guid="..." Available="true"
//                Library="EPSG" CoordSys="25832" VerticalCrs="5941" CompoundCrs="0"/>
//       <Project Archive="Q_0" Id="10" Name="E6" Description="..." Users="anna bob"
//                AreaOfInterest="x,y x,y x,y" Properties="FeatureCatalogueId=...;UnitSystem=SI"/>
//       <TaskType Archive="Q_0" Id="20" Name="Design" DesignTask="true"/>
//     </Server>
//   <folder>/<ApplicationName>/<Schema>/model.xml  the stored model (the model file format)
//   <folder>/<ApplicationName>/<Schema>/state.xml  worksets, locks, transactions and tasks, kept
//                                                   by the server
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuadriServer
{
    [XmlRoot("Server")]
    public class ServerData
    {
        [XmlAttribute] public string About = "";
        [XmlAttribute] public string Build = "";
        [XmlElement("User")] public List<ServerUser> Users = new List<ServerUser>();
        [XmlElement("Archive")] public List<ServerArchive> Archives = new List<ServerArchive>();
        [XmlElement("Project")] public List<ServerProjectRecord> Projects = new List<ServerProjectRecord>();
        [XmlElement("TaskType")] public List<ServerTaskTypeRecord> TaskTypes = new List<ServerTaskTypeRecord>();
    }

    public class ServerUser
    {
        [XmlAttribute] public string Id;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Password = "";
        [XmlAttribute] public bool Admin;
    }

    public class ServerArchive
    {
        [XmlAttribute] public string Schema;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Description = "";
        [XmlAttribute] public string Guid = "";
        [XmlAttribute] public bool Available = true;
        [XmlAttribute] public string Library = "EPSG";
        [XmlAttribute] public int CoordSys;
        [XmlAttribute] public int VerticalCrs;
        [XmlAttribute] public int CompoundCrs;
    }

    public class ServerTaskTypeRecord
    {
        [XmlAttribute] public string Archive;
        [XmlAttribute] public int Id;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string Description = "";
        [XmlAttribute] public bool DesignTask;
    }

    public class ServerProjectRecord : ServerTaskTypeRecord
    {
        /// <summary>The ids of the users allowed in the project, separated by spaces.</summary>
        [XmlAttribute] public string Users = "";
        /// <summary>The corners of the area of interest: "x,y x,y ...".</summary>
        [XmlAttribute] public string AreaOfInterest = "";
        [XmlAttribute] public bool Incomplete;
        /// <summary>The project's properties: "key=value;key=value".</summary>
        [XmlAttribute] public string Properties = "";
    }

    [XmlRoot("State")]
    public class ArchiveState
    {
        [XmlAttribute] public int NextId = 1;
        [XmlElement("Workset")] public List<Workset> Worksets = new List<Workset>();
        [XmlElement("Transaction")] public List<ServerTransaction> Transactions = new List<ServerTransaction>();
        [XmlElement("Task")] public List<ServerTask> Tasks = new List<ServerTask>();

        public int TakeId()
        {
            return NextId++;
        }
    }

    /// <summary>A downloaded copy of an archive; its locks are task-type ids.</summary>
    public class Workset
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public string User;
        [XmlElement("Lock")] public List<int> TaskTypeLocks = new List<int>();
    }

    public class ServerTransaction
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public DateTime Date;
        [XmlAttribute] public string User;
        [XmlAttribute] public int Workset;
        [XmlAttribute] public string Description = "";
        [XmlElement("TaskType")] public List<int> TaskTypeIds = new List<int>();
        [XmlElement("Change")] public List<FeatureChange> Changes = new List<FeatureChange>();
    }

    public enum ChangeKind
    {
        Added,
        Updated,
        Deleted,
    }

    public class FeatureChange
    {
        /// <summary>"Feature" or "NetElement".</summary>
        [XmlAttribute] public string Element;
        [XmlAttribute] public int Id;
        [XmlAttribute] public int TypeId;
        [XmlAttribute] public string TypeName = "";
        [XmlAttribute] public ChangeKind Kind;
    }

    public class ServerTask
    {
        [XmlAttribute] public int Id;
        [XmlAttribute] public int ProjectId;
        [XmlAttribute] public string Title;
        [XmlAttribute] public string Description = "";
    }
}
