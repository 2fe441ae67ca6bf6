/*
 * Wraps one server connection for the UI. It logs on and off through the shared
 * ServerManagerFactory instance, downloads the server's task tree, and turns the visible
 * ServerProject nodes the user may enter into ServerProjectModel wrappers. It also tracks unsaved
 * local projects. Settings come either from a ServerProperties object or from a server file that
 * is read when LogOn first finds no properties. The project list is built on demand: reading
 * ServerProjects downloads the tree when none is cached, and LogOff drops the cache so the next
 * read fetches it again. Rebuilds, info changes and local project additions or removals are
 * reported through events.
 */
using System;
using System.Net.Http;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Caching;
using System.Windows.Forms;
using System.Xml.Serialization;
using log4net;
using Newtonsoft.Json;
using Beldalio.Core.Configuration;
using Beldalio.Core.Resources;
using Beldalio.Core.RestAPIClient;
using QuadriModel;
using QuadriBimModel;
using Cyvovo.Core.Application;
using Cyvovo.Core.Model;
using Cyvovo.Core.Process;
using Cyvovo.Core.VectorSymbols.Resources;
using Cyvovo.Core.VectorSymbols.Resources.Symbols;
using CyvovoServerInterface;
using QuadriBIMClientAPI.Model;
using System.Threading.Tasks;


namespace Cyvovo.Beldalio.Core.Server.UI
{
   /// <summary>
   /// Event data that carries the ServerModel it concerns.
   /// </summary>
   public class ServerModelEventArgs : EventArgs
   {
      private ServerModel m_ServerModel;

      public ServerModelEventArgs(ServerModel serverModel)
      {
         m_ServerModel = serverModel;
      }

      public ServerModel ServerModel
      {
         get { return m_ServerModel; }
      }
   }

   public class ServerModelCollection : Cyvovo.Core.Collections.ObservableCollection<ServerModel>
   {
   }

   public class ServerModel 
   {
      /// <summary>
      /// Logger keyed to the declaring type.
      /// </summary>
      private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
      private Cyvovo.Beldalio.Core.Server.UI.Utilities.FileProperties m_FileProperty;
      private bool m_LoggedOn;
      /// <summary>
      /// Set by PrepareForLogOn or a successful LogOn, and cleared only by LogOff(false), so it can
      /// stay true while IsLoggedOn is false.
      /// </summary>
      private bool m_HasBeenLoggedOnSuccessfullyInThisSession;
      private TaskTypeTree m_ServerProjectTree;
      private TaskTypeTree m_ServerTaskTree;
      /// <summary>
      /// Status shown when no projects are available; it starts as the empty info.
      /// </summary>
      private ServerProjectInfoModel m_Info = ServerProjectInfoModel.Empty;
      private ServerProjectModel m_ActiveProject;
      private readonly List<ServerProjectModel> m_ServerProjects = new List<ServerProjectModel>();
      /// <summary>
      /// Projects created locally and not yet saved; its CollectionChanged event is forwarded as
      /// LocalProjectAdded and LocalProjectRemoved.
      /// </summary>
      private readonly ObservableCollection<ServerProjectTaskType> m_LocalProjects = new ObservableCollection<ServerProjectTaskType>();
      private string m_SchemaName = "";
      private string m_ModelName = "";
      private string m_ModelSchemaComments = "";
      private string m_LastErrorMessage = "";
      private string m_RecentlyUsedUserName = "";
      private string m_RecentlyUsedPassword = "";

      /// <summary>
      /// Both public constructors chain here, so each instance subscribes to the local project
      /// collection; Cleanup undoes the subscription.
      /// </summary>
      internal ServerModel()
      {
         m_HasBeenLoggedOnSuccessfullyInThisSession = false;
         m_LocalProjects.CollectionChanged += LocalProjectsCollectionChanged;
      }

      internal void Cleanup()
      {
         m_LocalProjects.CollectionChanged -= LocalProjectsCollectionChanged;
      }

      /// <summary>
      /// The file is not read here; LogOn loads ServerProperties from it when they are still null.
      /// </summary>
      public ServerModel(Utilities.FileProperties fileProperty)
         : this()
      {
         m_FileProperty = fileProperty;
      }

      /// <summary>
      /// Proxy values are copied from BeldalioConfiguration now, and LogOn copies them again before
      /// each connect.
      /// </summary>
      public ServerModel(ServerProperties serverProperties)
         : this()
      {
         ServerProperties = serverProperties;
         ServerProperties.ProxySetting = (ProxyState)BeldalioConfiguration.ProxySetting;
         ServerProperties.ProxyName =  BeldalioConfiguration.ProxyName;
         ServerProperties.ProxyPort = BeldalioConfiguration.ProxyPort.ToString();
      }

      public ServerProperties ServerProperties { get; private set; }

      /// <summary>
      /// Only Add and Remove are forwarded, so a Reset, Replace or Move of the local projects
      /// raises no event.
      /// </summary>
      private void LocalProjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         if (e.Action == NotifyCollectionChangedAction.Add)
         {
            OnLocalProjectAdded(new LocalProjectEventArgs(e.NewItems));
         }
         else if (e.Action == NotifyCollectionChangedAction.Remove)
         {
            OnLocalProjectRemoved(new LocalProjectEventArgs(e.OldItems));
         }
      }

      /// <summary>
      /// The file name wins over ServerProperties.ServerName; for example "Main.Server.xml" gives
      /// "Main". Each Replace removes every occurrence of its text, not only a suffix, and
      /// "&lt;Empty&gt;" is returned when there is neither a file nor properties.
      /// </summary>
      public string ServerName
      {
         get
         {
            string name = "<Empty>";
            if (ServerProperties != null)
            {
               name = ServerProperties.ServerName;
            }
            if (m_FileProperty != null)
            {
               name = m_FileProperty.FileName.Replace(".Server", "").Replace(".xml", "");
            }
            return name;
         }
      }

      public string LastErrorMessage 
      {
         get { return m_LastErrorMessage; }
      }

      /// <summary>
      /// Stores the credentials and marks the session as logged on before any connection is tried,
      /// so HasBeenLoggedOnSuccessfullyInThisSession is true even if the following LogOn fails.
      /// </summary>
      public void PrepareForLogOn(string userName, string password)
      {
         m_RecentlyUsedUserName = userName;
         m_RecentlyUsedPassword = password;
         m_HasBeenLoggedOnSuccessfullyInThisSession = true;

         ServerManagerFactory.Instance().setUserLog(
            ApplicationBase.GetUserLogger(MethodBase.GetCurrentMethod().DeclaringType));
      }

      public bool LogOn(Operation operation)
      {
         // With single sign-on no credentials are needed; otherwise the user name must be
         // non-empty and the password only non-null, so an empty password is accepted.
         bool logOnAllowed = ServerProperties.UseSSOLogin || (!string.IsNullOrEmpty(RecentlyUsedUserName) && RecentlyUsedPassword != null);
         return logOnAllowed && LogOn(operation, RecentlyUsedUserName, RecentlyUsedPassword);
      }

      /// <summary>
      /// Clears the last error, then ensures ServerProperties exist and carry the current proxy
      /// settings before connecting. It returns the connection state and sets LastErrorMessage when
      /// the file is missing or a handled ServerAccessException occurs.
      /// </summary>
      public bool LogOn(Operation operation, string userName, string password)
      {
         m_LastErrorMessage = "";
         if (ServerProperties == null)
         {
            ServerProperties = Cyvovo.Beldalio.Core.Server.UI.Utilities.ReadServerPropertiesFromFile(m_FileProperty.FullFileName);
            if (ServerProperties == null)
            {
               m_LastErrorMessage = "Could not find the file: " + m_FileProperty.FullFileName;
               return false;
            }
         }
         ServerProperties.ProxySetting = (ProxyState)BeldalioConfiguration.ProxySetting;
         ServerProperties.ProxyName = BeldalioConfiguration.ProxyName;
         ServerProperties.ProxyPort = BeldalioConfiguration.ProxyPort.ToString();

         // An empty schema name in the properties is filled from SchemaName, which the caller must
         // set beforehand.
         if (string.IsNullOrEmpty(ServerProperties.ModelSchemaName))
         {
            ServerProperties.ModelSchemaName = m_SchemaName;
         }

         ApplicationBase.Instance.MainForm.Cursor = Cursors.WaitCursor;
         try
         {
            // When the schema is unavailable no connect is tried and m_LoggedOn keeps its previous
            // value, which is what the method then returns.
            if (!ModelSchemaIsAvailable)
            {
               m_Log.Warn($"Model '{ModelName}' isn't available logon skipped");
            }
            else
            {
               if (ServerProperties.UseSSOLogin)
               {
                  m_LoggedOn = Utilities.DoSingleSignOnLogin(ServerProperties, operation, out _, true);
               }
               else
               {
                  m_LoggedOn = ServerManagerFactory.Instance().connect(userName, password, ServerProperties, operation.ToString());
               }

               if (m_LoggedOn)
               {

                  m_Log.DebugFormat("LogOn To Server {0}", ModelName);
                  /* Hent serverProperties fra Server Manageren der kan indeholde nye værdier som vi skal gemme i *.Server
                   * eksempelvis ServerVersion. Det giver ikke mening at opdatere ServerVersion i ServerProperties udfra den lokale version
                   * da den har andet værdi pga den er baseret på UC versionen.
                   */
                  ServerProperties serverProperties = ServerManagerFactory.Instance().getSelectedServerProperties();
                  // Only models built from a file write the returned properties back; models built
                  // from a ServerProperties object keep them in memory only.
                  if (m_FileProperty != null)
                  {
                     Utilities.SaveServerPropertiesToFile(m_FileProperty.FullFileName, serverProperties);
                  }

                  // The credentials are remembered only after a successful connect, so
                  // LogOn(Operation) can later reconnect with them.
                  m_RecentlyUsedUserName = userName;
                  m_RecentlyUsedPassword = password;
                  m_HasBeenLoggedOnSuccessfullyInThisSession = true;
               }
            }
         }
         catch (ServerAccessException sae)
         {
            m_Log.Error("ServerAccessException!", sae);
            // Exceptions that the shared handler does not accept are rethrown unchanged; accepted
            // ones become a false result with the message kept.
            if (!ServerOperations.HandleServerAccessException(sae))
            {
               throw;
            }
            m_LastErrorMessage = sae.Message;
            m_LoggedOn = false;
         }
         finally
         {
            // The finally block restores the cursor even when the exception is rethrown.
            ApplicationBase.Instance.MainForm.Cursor = Cursors.Default;
         }
         return m_LoggedOn;
      }

      /// <summary>
      /// The server is called only when logged on. Clearing both trees and the project list makes
      /// the next ServerProjects read download again. The method returns true in every case.
      /// </summary>
      public bool LogOff(bool keepAsActive = true)
      {
         if (m_LoggedOn)
         {
            ServerManagerFactory.Instance().logout();
            m_LoggedOn = false;
            m_ServerProjectTree = null;
            m_ServerTaskTree = null;
            m_ServerProjects.Clear();
         }

         if (!keepAsActive)
         {
            m_HasBeenLoggedOnSuccessfullyInThisSession = false;
         }

         return true;
      }

      /// <summary>
      /// Walks the tree depth first. A node is wrapped only if its type is exactly ServerProject
      /// (subclasses do not match), it is not invisible, and the logged-in user is allowed in it.
      /// The walk still descends into the children of nodes that were skipped.
      /// </summary>
      private void CreateServerProjectModels(TaskTypeTree serverTaskTree, Operation operation)
      {
         if ((serverTaskTree.ThisTaskType).GetType() == typeof(ServerProject) &&
             !serverTaskTree.ThisTaskType.IsInvisible)
         {
            ServerProject serverProject = serverTaskTree.ThisTaskType as ServerProject;
            if (ServerManagerFactory.Instance().loggedInUserAllowedInProject(serverProject))
            {
               ServerProjectModel projectModel = new ServerProjectModel(this, serverProject, operation);
               m_ServerProjects.Add(projectModel);
            }
         }

         foreach (TaskTypeTree childTree in serverTaskTree.ChildTrees)
         {
            CreateServerProjectModels(childTree, operation);
         }
      }

      /// <summary>
      /// Looks only at the direct children of the cached task tree. It returns the first DesignTask
      /// id, or 0 when none matches or no tree has been downloaded.
      /// </summary>
      internal int GetTaskTypeIdChildDesignTask()
      {
         if (m_ServerTaskTree != null)
         {
            return (from taskTypeTree in m_ServerTaskTree.ChildTrees
                    where taskTypeTree.ThisTaskType.DotNetUseCase == UseCase.DesignTask
                    select taskTypeTree.ThisTaskType.Id).FirstOrDefault();
         }
         return 0;
      }

      /// <summary>
      /// Fetches the task tree only when none is cached or reload is true, and rebuilds the project
      /// list from it. IsInsideDownload stays set for the whole call, so the ServerProjects getter
      /// does not start a nested download.
      /// </summary>
      internal void Download(bool reload = false)
      {
         IsInsideDownload = true;
         try
         {
            Operation operation = new Operation("GetTaskTree");
            m_Log.DebugFormat(string.Format("Task tree update start. Operation = {0}", operation));

            // These early returns leave m_ServerTaskTree null, so every later ServerProjects read
            // calls Download again.
            if (SchemaName == "")
            {
               m_Log.Warn("Schema Name empty!");
               return;
            }
            if (!ModelSchemaIsAvailable)
            {
               m_Log.Warn("Model Schema not avaliable!");
               return;
            }

            if (m_ServerTaskTree == null || reload)
            {
               Stopwatch stopWatch = new Stopwatch();
               stopWatch.Start();

               try
               {
                  m_ServerTaskTree = ServerManagerFactory.Instance().taskTypeGetTree(false, false, operation.ToString());
                  m_Log.DebugFormat("Task tree updated ({0} ms)", stopWatch.ElapsedMilliseconds);
                  // A tree whose root has exactly two children, both without children of their
                  // own, counts as having no projects, the same as a null tree.
                  if (m_ServerTaskTree == null ||
                      (m_ServerTaskTree.ChildTrees.Count == 2
                        && m_ServerTaskTree.ChildTrees[0].ChildTrees.Count == 0
                        && m_ServerTaskTree.ChildTrees[1].ChildTrees.Count == 0)
                     )
                  {
                     m_ServerProjects.Clear();
                     Info = new ServerProjectInfoModel(Resource1.No_Projects_Found);
                  }
                  else
                  {
                     // Observers get TaskTreeChanging before the list is cleared and
                     // TaskTreeChanged after it is rebuilt.
                     OnTaskTreeChanging(EventArgs.Empty);
                     m_ServerProjects.Clear();
                     CreateServerProjectModels(m_ServerTaskTree, operation);
                     OnTaskTreeChanged(EventArgs.Empty);
                  }
               }
               catch (Exception)
               {
                  m_ServerProjects.Clear();
                  Info = new ServerProjectInfoModel(Resource1.No_Projects_Found);
               }
            }
         }
         finally
         {
            IsInsideDownload = false;
         }
      }

      /// <summary>
      /// Reads the current list directly and never triggers a download.
      /// </summary>
      public bool FoundServerProjects
      {
         get { return m_ServerProjects.Any(); }
      }

      internal event EventHandler<ServerInfoEventArgs> InfoChanged;

      private void OnInfoChanged(ServerInfoEventArgs e)
      {
         // The delegate is copied to a local before the null check, so a handler removed in
         // between cannot cause a null call.
         EventHandler<ServerInfoEventArgs> handler = InfoChanged;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      internal ServerProjectInfoModel Info
      {
         get { return m_Info; }
         // The event is raised with the old and new value before the field changes, and it is
         // raised even when the value is the same.
         set
         {
            OnInfoChanged(new ServerInfoEventArgs(m_Info, value));
            m_Info = value;
         }
      }

      /// <summary>
      /// Fills the separate project tree and rebuilds the list from it without raising
      /// TaskTreeChanging or TaskTreeChanged. The task tree stays uncached, so a later
      /// ServerProjects read still runs Download and rebuilds the list again. A null result leaves
      /// the current list untouched.
      /// </summary>
      internal void DownloadProjectTree(Operation operation)
      {
         if (SchemaName == "")
         {
            return;
         }
         if (!ModelSchemaIsAvailable)
         {
            return;
         }

         m_ServerProjectTree = ServerManagerFactory.Instance().taskTypeGetTree(false, true, operation.ToString());
         if (m_ServerProjectTree != null)
         {
            var project = m_ServerProjectTree.ThisTaskType as ServerProject;
            int count = m_ServerProjectTree.ChildTrees.Count;
            m_ServerProjects.Clear();
            CreateServerProjectModels(m_ServerProjectTree, operation);
         }
      }

      /// <summary>
      /// May block on a server call the first time it is read, or after LogOff, because it runs
      /// Download when no task tree is cached.
      /// </summary>
      public ReadOnlyCollection<ServerProjectModel> ServerProjects
      {
         get
         {
            if (m_ServerTaskTree == null && !IsInsideDownload)
            {
               Download();
            }
            return m_ServerProjects.AsReadOnly();
         }
      }

      protected bool IsInsideDownload { get; set; }

      public bool IsLoggedOn
      {
         get { return m_LoggedOn; }
      }

      public bool HasBeenLoggedOnSuccessfullyInThisSession
      {
         get { return m_HasBeenLoggedOnSuccessfullyInThisSession; }
      }

      public Utilities.FileProperties FileProperty
      {
         get { return m_FileProperty; }
      }

      /// <summary>
      /// Keeps IsActive in step: the old project is cleared, the new one is set, and assigning the
      /// current project again does nothing. Null deactivates without activating anything.
      /// </summary>
      public ServerProjectModel ActiveProject
      {
         get { return m_ActiveProject; }
         internal set
         {
            if (value != m_ActiveProject)
            {
               if (m_ActiveProject != null)
               {
                  m_ActiveProject.IsActive = false;
               }
               m_ActiveProject = value;
               if (m_ActiveProject != null)
               {
                  m_ActiveProject.IsActive = true;
               }
            }
         }
      }

      public string SchemaName
      {
         get { return m_SchemaName; }
         set { m_SchemaName = value; }
      }

      public string ModelName
      {
         get { return m_ModelName; }
         set { m_ModelName = value; }
      }

      public bool ModelSchemaIsAvailable { get; set; }

      public string ModelSchemaComments
      {
         get { return m_ModelSchemaComments; }
         set { m_ModelSchemaComments = value; }
      }

      /// <summary>
      /// Goes through ServerProjects, so it can trigger a download. It returns null when no wrapper
      /// matches.
      /// </summary>
      public ServerProjectModel FindServerModelForProject(ServerProject serverProject)
      {
         ReadOnlyCollection<ServerProjectModel> projects = ServerProjects;
         return projects.FirstOrDefault(serverProjectModel => serverProjectModel.IsWrapperForProject(serverProject));
      }

      public string RecentlyUsedUserName
      {
         get { return m_RecentlyUsedUserName; }
      }

      public string RecentlyUsedPassword
      {
         get { return m_RecentlyUsedPassword; }
      }

      /// <summary>
      /// Empty text when projects exist, otherwise the "no projects" resource; it never triggers a
      /// download.
      /// </summary>
      public string StatusText
      {
         get
         {
            if (!FoundServerProjects)
            {
               return Resource1.No_Projects_Found;
            }
            return string.Empty;
         }
      }

      /// <summary>
      /// The name is chosen before the project is added, so it does not count itself. Adding it
      /// raises LocalProjectAdded. Server projects, or local ones without a TaskType, are rejected
      /// with FormatException.
      /// </summary>
      public void NewServerProject(ServerProjectModel projectModel)
      {
         if (projectModel.IsLocalProject && projectModel.TaskType != null)
         {
            projectModel.TaskType.Name = GetNameNewProject();
            Info = ServerProjectInfoModel.Empty;
            m_LocalProjects.Add(projectModel);
            return;
         }
         throw new FormatException("Only local projects allowed");
      }

      private string GetNameNewProject()
      {
         string defaultName = Resource1.NewProjectDefaultName.Trim();
         // Counts server projects whose name starts with the default name plus every local
         // ServerProjectModel, then adds 1. With the default "New Project", two server projects
         // "New Project 1" and "New Project 2", and one local project, the count is 1 + 2 + 1 = 4,
         // giving "New Project 4".
         int count = 1 + m_ServerProjects.Count(serverProjectModel => serverProjectModel.TaskType.Name.StartsWith(defaultName)) + m_LocalProjects.OfType<ServerProjectModel>().Count();
         return string.Format("{0} {1}", defaultName, count);
      }

      public bool HasUnSavedProjects
      {
         // True while any local project has not been removed with RemoveNewServerProjectModel.
         get { return m_LocalProjects.Count > 0; }
      }
      public ServerEntity ServerEntity { get; set; }

      /// <summary>
      /// Raises Changed so listeners can refresh after a server operation.
      /// </summary>
      internal void ServerOperationSuccessful()
      {
         NotifyChanged();
      }

      public event EventHandler Changed;
      internal event EventHandler<LocalProjectEventArgs> LocalProjectAdded;
      internal event EventHandler<LocalProjectEventArgs> LocalProjectRemoved;

      internal event EventHandler TaskTreeChanged;
      internal event EventHandler TaskTreeChanging;
      internal void OnTaskTreeChanging(EventArgs e)
      {
         EventHandler handler = TaskTreeChanging;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      internal void OnTaskTreeChanged(EventArgs e)
      {
         EventHandler handler = TaskTreeChanged;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      private void OnLocalProjectAdded(LocalProjectEventArgs e)
      {
         EventHandler<LocalProjectEventArgs> handler = LocalProjectAdded;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      private void OnLocalProjectRemoved(LocalProjectEventArgs e)
      {
         EventHandler<LocalProjectEventArgs> handler = LocalProjectRemoved;
         if (handler != null)
         {
            handler(this, e);
         }
      }

      private void NotifyChanged()
      {
         if (Changed != null)
         {
            Changed(this, new EventArgs());
         }
      }

      /// <summary>
      /// Does nothing for a project that is not in the local list; a removal raises
      /// LocalProjectRemoved through the collection handler.
      /// </summary>
      public void RemoveNewServerProjectModel(ServerProjectTaskType project)
      {
         if (m_LocalProjects.Contains(project))
         {
            m_Log.DebugFormat("Removing new temp model {0}", project.TaskType.Name);
            m_LocalProjects.Remove(project);
         }
      }
   }

   /// <summary>
   /// Holds the NewItems list of an Add or the OldItems list of a Remove.
   /// </summary>
   class LocalProjectEventArgs : EventArgs
   {
      public LocalProjectEventArgs(IList newItems)
      {
         Items = newItems;
      }

      internal IList Items { get; private set; }
   }

   /// <summary>
   /// Adds no behaviour of its own; by default it opens a server project for editing with an empty
   /// name, and it exposes the base type through IQueryProvider.
   /// </summary>
   public class ServerProjectModel : ServerProjectTaskType, Cyvovo.Core.Model.IQueryProvider
   {
      public ServerProjectModel(ServerModel serverModel, TaskType taskType, Operation operation, ProjectState state = ProjectState.EditServerProject, string name = "") : base(serverModel, taskType, operation, state, name)
      {
      }
   }
}
