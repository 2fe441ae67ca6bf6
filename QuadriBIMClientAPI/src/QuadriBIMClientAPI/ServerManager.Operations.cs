/*
 * Connects to a model server and runs workset operations against it. These cover copying a model
 * into a local model file, reserving and releasing task types, sharing local changes as
 * transactions, and receiving transactions others shared, along with server transactions, tasks
 * and a timing log. Every operation gets the server through server(), which reads it from
 * Login.Instance and throws when nobody is signed in. Most operations find the model schema
 * through schema(), from the workset's properties or else the selected connection. A workset's
 * SynchronizationId is the last transaction it has seen: pendingTransactions lists what came after
 * it, and receive moves it forward. The static helpers at the end turn server records into the
 * client types TaskType, LockWrapper and ServerUpdates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Cyvovo.Beldalio.Core;
using QuadriBIMClientAPI.Model;
using QuadriServer;

namespace QuadriBIMClientAPI
{
	/// <summary>
	/// The server operations. Each call goes to the server the selected connection names, for the
	/// model schema of the workset (or of the connection).
	/// </summary>
	public partial class ServerManager
	{
		/// <summary>
		/// Static, so every ServerManager instance writes its timing lines to the same logger.
		/// </summary>
		private static readonly log4net.ILog m_TimingLog = log4net.LogManager.GetLogger("QuadriBIMClientAPI.Timing");
		/// <summary>
		/// The bottom stopwatch times the whole run begun by timingLogStart, and each sub-operation
		/// pushes one above it. nativeTimingLogSubOperationEnd never pops the bottom one;
		/// nativeTimingLogStop pops them all.
		/// </summary>
		private readonly Stack<Stopwatch> m_TimingWatches = new Stack<Stopwatch>();
		/// <summary>
		/// One background receive thread per model file name. Every access locks this dictionary,
		/// so two calls for the same file cannot both start threads without one replacing the
		/// other.
		/// </summary>
		private readonly Dictionary<string, Thread> m_BackgroundReceivers = new Dictionary<string, Thread>();
		/// <summary>
		/// Id of the transaction that beginTransaction opened, which commitTransaction commits and
		/// resets to 0. A second beginTransaction before a commit overwrites it.
		/// </summary>
		private int m_OpenTransactionId;

		#region Connection

		/// <summary>
		/// Opens the server named in serverProperties and signs in with the credentials. Returns
		/// false when the sign-in yields no user. An unavailable server becomes a
		/// ServerAccessException of kind COULD_NOT_CONNECT_TO_SERVER with warning handling.
		/// </summary>
		public virtual Boolean connect(string userName, string password, ServerProperties serverProperties, string operationId)
		{
			// Both values go by ref, so handlers of the credentials-required event can supply the
			// user name and password together.
			if (string.IsNullOrEmpty(userName)) {
				raise_CredentialsRequired(ref userName, ref password);
			}

			ModelServer server;
			try {
				server = ModelServer.Open(serverProperties.ServerName, serverProperties.ApplicationName);
			}
			catch (ServerUnavailableException e) {
				throw new ServerAccessException(e.Message, NvdbExceptionType.COULD_NOT_CONNECT_TO_SERVER, ExceptionHandling.Warning, operationId, serverProperties);
			}

			// Both sign-in paths end in signIn, which records the connection change.
			return signIn(serverProperties, server, server.SignIn(userName, password));
		}

		/// <summary>
		/// Signs in without a password, as single sign-on does once the identity provider has
		/// answered: the user the token names, else the connection's user.
		/// </summary>
		internal Boolean connectWithToken(ServerProperties serverProperties, string operationId)
		{
			// The connection's user is the default; the token handler may replace it with the user
			// its token names.
			string userId = serverProperties.UserName;
			string idToken = "";
			raise_LoginTokenRequired(ref userId, ref idToken);

			ModelServer server = ModelServer.Open(serverProperties.ServerName, serverProperties.ApplicationName);
			// The user is found only by id among the server's users, and no password is checked.
			// An unknown id gives a null user, so signIn returns false.
			return signIn(serverProperties, server, server.Data.Users.FirstOrDefault(u => u.Id == userId));
		}

		private Boolean signIn(ServerProperties serverProperties, ModelServer server, ServerUser user)
		{
			if (user == null) {
				return false;
			}

			// The previous selection must be read before Login.Instance.signIn replaces it, so the
			// ConnectionChanged event gets both the old and the new connection.
			ServerProperties previous = Login.Instance.getSelectedServerProperties();
			// The connection keeps the signed-in user's id, which may differ from the name that
			// was typed or the token's user.
			serverProperties.UserName = user.Id;
			Login.Instance.signIn(serverProperties, server, user);
			raise_ConnectionChanged(previous, serverProperties);
			return true;
		}

		/// <summary>
		/// Compares only the server and application names, not the user or the schema. A null on
		/// either side gives false.
		/// </summary>
		public virtual Boolean isConnected(ServerProperties serverProperties, string operationId)
		{
			ServerProperties selected = Login.Instance.getSelectedServerProperties();
			return selected != null && serverProperties != null &&
				selected.ServerName == serverProperties.ServerName &&
				selected.ApplicationName == serverProperties.ApplicationName;
		}

		public virtual void logout()
		{
			ServerProperties previous = Login.Instance.getSelectedServerProperties();
			Login.Instance.signOut();
			// The event is raised only when a connection was selected, with null as the new
			// connection.
			if (previous != null) {
				raise_ConnectionChanged(previous, null);
			}
		}

		public virtual ServerProperties getSelectedServerProperties()
		{
			return Login.Instance.getSelectedServerProperties();
		}

		public virtual string loggedInUser()
		{
			// Gives an empty string rather than null when nobody is signed in, as does
			// loggedInUserName.
			return Login.Instance.User?.Id ?? "";
		}

		public virtual string loggedInUserName()
		{
			return Login.Instance.User?.Name ?? "";
		}

		public virtual User createLoggedInUser()
		{
			return new User { Id = loggedInUser(), Name = loggedInUserName() };
		}

		public virtual Boolean isLoggedInUserSystemAdmin()
		{
			return Login.Instance.User != null && Login.Instance.User.Admin;
		}

		public virtual QuadriInstanceInfo getQuadriInstanceInfo()
		{
			// server(null) throws when not signed in, so this cannot describe a server without a
			// session.
			ServerData data = server(null).Data;
			return new QuadriInstanceInfo { AboutTxt = data.About, BuildVersionTxt = data.Build, ShareSelectedTasksSupport = true };
		}

		#endregion Connection

		#region Models and projects

		public virtual Dictionary<string, ModelSchemaInfo> getModelSchemaInfos(string operationId)
		{
			// Keyed by schema. Two archives with the same schema make ToDictionary throw an
			// ArgumentException.
			return server(operationId).Data.Archives.ToDictionary(a => a.Schema,
				a => new ModelSchemaInfo { ModelName = a.Name, Description = a.Description, IsAvailable = a.Available });
		}

		public virtual Archive getArchive(string operationId)
		{
			ModelServer modelServer = server(operationId);
			// schema(null) always takes the selected connection's schema.
			ServerArchive archive = modelServer.Archive(schema(null));
			if (archive == null) {
				return null;
			}

			return new Archive {
				NCoreVersion = (string)XDocument.Load(modelServer.ModelFile(archive.Schema)).Root.Attribute("streamVersion") ?? "",
				GUID = archive.Guid,
				Name = archive.Name,
				Description = archive.Description,
				CRS = new CoordRefSystem { Library = archive.Library, CoordSys = archive.CoordSys, VerticalCRS = archive.VerticalCrs, CompoundCRS = archive.CompoundCrs },
			};
		}

		/// <summary>
		/// The task-type tree of the selected model: a root with a "Projects" folder and a
		/// "Design tasks" folder; with projectsOnly, the projects folder alone.
		/// </summary>
		public virtual TaskTypeTree taskTypeGetTree(Boolean includeInvisible, Boolean projectsOnly, string operationId)
		{
			ServerData data = server(operationId).Data;
			string archive = schema(null);
			var projects = new TaskTypeTree { ThisTaskType = new TaskType { Name = "Projects" } };
			// Only projects whose Archive equals the current schema are listed.
			foreach (ServerProjectRecord project in data.Projects.Where(p => p.Archive == archive)) {
				projects.ChildTrees.Add(new TaskTypeTree { ThisTaskType = toServerProject(project, data) });
			}

			if (projectsOnly) {
				return projects;
			}

			// Every task type of the archive lands under this folder, whatever its own DesignTask
			// flag; toTaskType still sets each one's use case from that flag.
			var designTasks = new TaskTypeTree { ThisTaskType = new TaskType { Name = "Design tasks", DotNetUseCase = UseCase.DesignTask } };
			foreach (ServerTaskTypeRecord taskType in data.TaskTypes.Where(t => t.Archive == archive)) {
				designTasks.ChildTrees.Add(new TaskTypeTree { ThisTaskType = toTaskType(new TaskType(), taskType) });
			}

			// The root is named after the schema.
			var root = new TaskTypeTree { ThisTaskType = new TaskType { Name = archive } };
			root.ChildTrees.Add(projects);
			root.ChildTrees.Add(designTasks);
			return root;
		}

		public virtual TaskType taskTypeGet(int taskTypeId, string operationId)
		{
			ServerData data = server(operationId).Data;
			// Projects are searched first, so an id used by both a project and a task type returns
			// the project. The result is null when neither has it.
			ServerProjectRecord project = data.Projects.FirstOrDefault(p => p.Id == taskTypeId);
			if (project != null) {
				return toServerProject(project, data);
			}

			ServerTaskTypeRecord taskType = data.TaskTypes.FirstOrDefault(t => t.Id == taskTypeId);
			return taskType == null ? null : toTaskType(new TaskType(), taskType);
		}

		/// <summary>
		/// Stores the project's name, description and user list on the server.
		/// </summary>
		public virtual void taskTypeUpdate(ServerProject project, string operationId)
		{
			ModelServer modelServer = server(operationId);
			ServerData data = modelServer.Data;
			// First throws InvalidOperationException when no project has this id.
			ServerProjectRecord record = data.Projects.First(p => p.Id == project.Id);
			record.Name = project.Name;
			record.Description = project.Description ?? "";
			// Stored as ids separated by spaces, the form toServerProject splits again.
			record.Users = string.Join(" ", project.UserList.Select(u => u.Id));
			// Saves the whole server data, not just this record.
			modelServer.SaveData(data);
		}

		/// <summary>
		/// The server's type registry when it is newer than the local model's, else null. The
		/// server's model file is named in tregFileName.
		/// </summary>
		public virtual TypeRegistryInfo getTypeRegistryInfoIfUpgraded(string quadriModelName, ref string tregFileName, string operationId)
		{
			// The server's copy of the model for the workset's schema, compared with the local
			// model file.
			string storedModel = server(operationId).ModelFile(schema(quadriModelName));
			XElement stored = XDocument.Load(storedModel).Root;
			// A missing typeRegistry attribute counts as 0 on either side.
			int serverRegistry = (int?)stored.Attribute("typeRegistry") ?? 0;
			// Example: server 6 against local 5 gives a registry with Id 6 and Version "6". Server
			// 5 against local 5, or 5 against 6, gives null.
			if (serverRegistry <= ((int?)XDocument.Load(modelFile(quadriModelName)).Root.Attribute("typeRegistry") ?? 0)) {
				return null;
			}

			// Set only on an upgrade; otherwise tregFileName keeps what the caller passed.
			tregFileName = storedModel;
			// The date is the server file's last write time in UTC, as yyyy-MM-dd.
			return new TypeRegistryInfo { Id = serverRegistry, Name = (string)stored.Attribute("name"), Standard = "", Version = serverRegistry.ToString(CultureInfo.InvariantCulture), Date = File.GetLastWriteTimeUtc(storedModel).ToString("yyyy-MM-dd") };
		}

		#endregion Models and projects

		#region Worksets

		/// <summary>
		/// Copies the server's model to the workset's model file and opens a workset for it; the
		/// workset's ids are set in worksetProperties.
		/// </summary>
		public virtual ServerOperationStatusCodeEnum downloadQuadriModel(string quadriModelFullName, ServerProperties worksetProperties, CoordRefSystem worksetCRS, Boolean sqLiteTaskStorage, ref List<LockWrapper> lockList, string operationId)
		{
			// The using block disposes the in-progress marker even when a step throws.
			using (new ServerOperationInProgress()) {
				ModelServer modelServer = server(operationId);
				// lastTransaction is the newest transaction already in the downloaded model.
				Workset workset = modelServer.Download(worksetProperties.ModelSchemaName, loggedInUser(), modelFile(quadriModelFullName), out int lastTransaction);
				worksetProperties.WorksetId = workset.Id;
				// Starting synchronization there means pendingTransactions lists only transactions
				// shared after this download.
				worksetProperties.SynchronizationId = lastTransaction;
				// Keeps the previous guid when the server has no archive for the schema.
				worksetProperties.ModelGuid = modelServer.Archive(worksetProperties.ModelSchemaName)?.Guid ?? worksetProperties.ModelGuid;
				// Read after the workset is opened, so the list includes it.
				lockList = getListOfLocksIDsOnly(operationId);
				ServerCallback.Instance().setProgress(100.0);
				return ServerOperationStatusCodeEnum.OK;
			}
		}

		public virtual void unlockModel(string quadriModelName, ServerProperties worksetProperties, string operationId)
		{
			server(operationId).CloseWorkset(worksetProperties.ModelSchemaName, worksetProperties.WorksetId);
		}

		public virtual List<int> getListOfLockIds(string operationId)
		{
			// A lock id is a workset id, one per open workset.
			return server(operationId).State(schema(null)).Worksets.Select(w => w.Id).ToList();
		}

		public virtual List<LockWrapper> getListOfLocksIDsOnly(string operationId)
		{
			ModelServer modelServer = server(operationId);
			ServerData data = modelServer.Data;
			// The data is read once and reused for every user-name lookup.
			return modelServer.State(schema(null)).Worksets.Select(w => toLockWrapper(w, data)).ToList();
		}

		/// <summary>
		/// Reserves (or, with release, frees) the task types for the workset. A task type that
		/// another workset holds is refused; its holders come back in conflictingLocks. With
		/// checkConflictingLocksOnly nothing is taken; the status tells whether others hold some
		/// or all of them. In the workset's task tree the task types taken become writable and
		/// those freed read-only.
		/// </summary>
		public virtual ServerOperationStatusCodeEnum reserve(string quadriModelName, ServerProperties worksetProperties, IntPtr taskManager, Boolean release, List<int> taskTypeIds,
			ref ServerUpdates serverUpdates, ref List<LockWrapper> lockList, ref List<LockWrapper> conflictingLocks, Dictionary<int, List<int>> lostPredecessors,
			Boolean checkConflictingLocksOnly, string operationId, Boolean implicitOperation)
		{
			// Exactly one of three branches runs: release, check only, or reserve.
			using (new ServerOperationInProgress()) {
				ModelServer modelServer = server(operationId);
				string archive = worksetProperties.ModelSchemaName;
				ServerData data = modelServer.Data;
				var status = ServerOperationStatusCodeEnum.OK;
				QuadriTaskTree taskTree = QuadriTaskTree.FromTaskManagerPtr(taskManager);
				if (release) {
					modelServer.Release(archive, worksetProperties.WorksetId, taskTypeIds);
					// Released task types become read-only, and the status stays OK.
					setReadOnly(taskTree, taskTypeIds, true);
				}
				else if (checkConflictingLocksOnly) {
					// The workset's own locks are never counted as conflicts.
					List<Workset> holders = modelServer.State(archive).Worksets
						.Where(w => w.Id != worksetProperties.WorksetId && w.TaskTypeLocks.Intersect(taskTypeIds).Any()).ToList();
					conflictingLocks = holders.Select(w => toLockWrapper(w, data)).ToList();
					if (holders.Count > 0) {
						// Example: asking for [1,2] when others hold only 1 gives
						// PartialLockSuccess; when they hold both, LockConflict.
						status = taskTypeIds.All(id => holders.Any(w => w.TaskTypeLocks.Contains(id))) ? ServerOperationStatusCodeEnum.LockConflict : ServerOperationStatusCodeEnum.PartialLockSuccess;
					}
				}
				else {
					// Only the granted ids become writable. The conflicts are the worksets holding
					// the refused ones.
					List<int> granted = modelServer.Reserve(archive, worksetProperties.WorksetId, taskTypeIds, out List<Workset> conflicts);
					conflictingLocks = conflicts.Select(w => toLockWrapper(w, data)).ToList();
					setReadOnly(taskTree, granted, false);
					if (conflicts.Count > 0) {
						// Some granted gives PartialLockSuccess; none granted gives LockConflict.
						status = granted.Count > 0 ? ServerOperationStatusCodeEnum.PartialLockSuccess : ServerOperationStatusCodeEnum.LockConflict;
					}
				}

				// Pending updates are computed in all three branches, so the caller always learns
				// of transactions it has not received.
				serverUpdates = toServerUpdates(pendingTransactions(modelServer, worksetProperties), data);
				// Only a plain OK becomes UpdatesArrivedButNoLoss; a conflict status is kept even
				// when updates are pending.
				if (status == ServerOperationStatusCodeEnum.OK && !serverUpdates.IsEmpty()) {
					status = ServerOperationStatusCodeEnum.UpdatesArrivedButNoLoss;
				}

				lockList = getListOfLocksIDsOnly(operationId);
				return status;
			}
		}

		#endregion Worksets

		#region Share and receive

		/// <summary>
		/// Shares the workset's changes (all, or the items given) as one transaction. The task
		/// types shared are those given, else those the workset holds. The features and net
		/// elements shared are no longer changed in the workset's model. Those others changed since
		/// the workset's last receive are not the workset's changes: they are not shared.
		/// </summary>
		public virtual void saveExistingQuadriModel(string quadriModelName, ServerProperties worksetProperties, IntPtr taskManager, Boolean logInstances, string description,
			ItemsToShare itemsToShare, Dictionary<int, int> taskTypeIdChangeDictionary, string operationId)
		{
			using (new ServerOperationInProgress()) {
				ModelServer modelServer = server(operationId);
				string archive = worksetProperties.ModelSchemaName;
				// With no itemsToShare, or no task type ids in it, the task types come from the
				// locks of this workset.
				List<int> taskTypeIds = itemsToShare?.TaskTypeIDs ??
					modelServer.State(archive).Worksets.Where(w => w.Id == worksetProperties.WorksetId).SelectMany(w => w.TaskTypeLocks).ToList();
				ServerTransaction transaction = modelServer.Share(archive, worksetProperties.WorksetId, loggedInUser(), description, modelFile(quadriModelName),
					itemsToShare?.FeatureIDs, itemsToShare?.NetElementIDs, taskTypeIds, pendingTransactions(modelServer, worksetProperties));
				// A null transaction means the server found nothing to share.
				ServerCallback.Instance().setMessage(transaction == null ? "Nothing to share." : "Shared as transaction " + transaction.Id + ".");
				QuadriTaskTree taskTree = QuadriTaskTree.FromTaskManagerPtr(taskManager);
				// FromTaskManagerPtr can give null, and then no local items are marked.
				if (transaction != null && taskTree != null) {
					markShared(taskTree.Model.Project, transaction.Changes);
				}
				// Sharing never renumbers task types here, so each shared id maps to itself.
				if (taskTypeIdChangeDictionary != null) {
					foreach (int id in taskTypeIds) {
						taskTypeIdChangeDictionary[id] = id;
					}
				}
			}
		}

		/// <summary>
		/// Marks the task types that other worksets hold as conflicting, with the holders' ids.
		/// </summary>
		public virtual void downloadResultObjectsToTaskTypes(string modelName, ServerProperties worksetProperties, ref Dictionary<int, HashSet<int>> conflictingTaskTypeIds,
			ref Dictionary<int, HashSet<int>> unfinishedTaskTypes, string operationId)
		{
			// Null dictionaries are created; entries already present are kept and added to.
			// unfinishedTaskTypes is never filled here.
			conflictingTaskTypeIds = conflictingTaskTypeIds ?? new Dictionary<int, HashSet<int>>();
			unfinishedTaskTypes = unfinishedTaskTypes ?? new Dictionary<int, HashSet<int>>();
			foreach (Workset workset in server(operationId).State(worksetProperties.ModelSchemaName).Worksets.Where(w => w.Id != worksetProperties.WorksetId)) {
				foreach (int taskTypeId in workset.TaskTypeLocks) {
					// Example: worksets 7 and 9 both holding task type 3 give {3: {7, 9}}.
					if (!conflictingTaskTypeIds.TryGetValue(taskTypeId, out HashSet<int> holders)) {
						conflictingTaskTypeIds[taskTypeId] = holders = new HashSet<int>();
					}

					holders.Add(workset.Id);
				}
			}
		}

		/// <summary>
		/// What a share of the task types sends: the task types without conflicts and the features
		/// and net elements changed in the local model that the last executions of those task
		/// types produced (all changed ones without a task manager).
		/// </summary>
		public virtual ItemsToShare getShareDependencies(string modelName, IntPtr taskManager, List<int> taskTypeIds, Dictionary<int, HashSet<int>> conflictingTaskTypeIds,
			Dictionary<int, HashSet<int>> unfinishedTaskTypes)
		{
			var items = new ItemsToShare();
			// A task type listed in either dictionary is left out. Example: [1,2,3] with 2
			// conflicting gives [1,3].
			items.TaskTypeIDs.AddRange(taskTypeIds.Where(id => !conflictingTaskTypeIds.ContainsKey(id) && !unfinishedTaskTypes.ContainsKey(id)));
			QuadriTaskTree taskTree = QuadriTaskTree.FromTaskManagerPtr(taskManager);
			// Keys carry the element kind, "Feature" + id or "NetElement" + id, so a feature and a
			// net element with the same number stay apart. This matches change.Element + change.Id
			// below.
			var results = new HashSet<string>();
			foreach (QuadriTaskExecution execution in taskTree == null ? Enumerable.Empty<QuadriTaskExecution>() : taskTree.TaskIndex.All.OfType<QuadriTaskDefinition>()
				.Where(d => items.TaskTypeIDs.Contains(d.TaskTypeID) && d.LastExecution != null).Select(d => d.LastExecution)) {
				if (execution.ResultQuery != null) {
					results.UnionWith(execution.Definition.Model.Project.GetFeatures(execution.ResultQuery, true).GetFeaturesIdList().Select(id => "Feature" + id));
				}
				if (execution.NetElementResultQuery != null) {
					results.UnionWith(execution.NetElementResultQuery.GetNetElementInstancesFromRefLinkSections().Select(id => "NetElement" + id));
				}
			}

			// Compares the local model file with the server's model, taking account of the
			// transactions the workset has not received.
			foreach (FeatureChange change in server(null).Compare(schema(modelName), modelFile(modelName), pendingTransactions(server(null), Utils.Utilities.getWorksetProperties(modelName)))) {
				// Without a task tree every change is shared. Any element other than "Feature"
				// goes to the net element list.
				if (taskTree == null || results.Contains(change.Element + change.Id)) {
					(change.Element == "Feature" ? items.FeatureIDs : items.NetElementIDs).Add(change.Id);
				}
			}

			return items;
		}

		public virtual ServerOperationStatusCodeEnum getTransactionLog(string quadriModelName, ServerProperties worksetProperties, ref ServerUpdates serverUpdates, string operationId)
		{
			// Overload for callers that do not need the lock list; it is discarded.
			List<LockWrapper> lockList = null;
			return getTransactionLog(quadriModelName, worksetProperties, ref serverUpdates, ref lockList, operationId);
		}

		/// <summary>
		/// The transactions others shared since the workset's last receive, without receiving them.
		/// </summary>
		public virtual ServerOperationStatusCodeEnum getTransactionLog(string quadriModelName, ServerProperties worksetProperties, ref ServerUpdates serverUpdates, ref List<LockWrapper> lockList, string operationId)
		{
			ModelServer modelServer = server(operationId);
			// Reads only and leaves SynchronizationId as it is.
			serverUpdates = toServerUpdates(pendingTransactions(modelServer, worksetProperties), modelServer.Data);
			lockList = getListOfLocksIDsOnly(operationId);
			return ServerOperationStatusCodeEnum.OK;
		}

		/// <summary>
		/// Brings the transactions others shared since the last receive into the local model file
		/// and moves the workset's synchronization id on.
		/// </summary>
		public virtual ServerOperationStatusCodeEnum receive(string quadriModelName, ServerProperties worksetProperties, IntPtr taskManager, ref ServerUpdates serverUpdates,
			ref List<LockWrapper> lockList, Dictionary<int, List<int>> lostPredecessors, string operationId, Boolean implicitOperation)
		{
			using (new ServerOperationInProgress()) {
				ModelServer modelServer = server(operationId);
				// Others' transactions since the last receive; the workset's own are left out.
				List<ServerTransaction> transactions = pendingTransactions(modelServer, worksetProperties);
				XElement package;
				using (var backgroundReceive = new BackgroundReceivePrimaryThread(worksetProperties)) {
					// A package fetched in the background is used when readValidPackage gives one,
					// and then the transactions it returns replace the list. A null result keeps
					// the list.
					transactions = backgroundReceive.readValidPackage(quadriModelName, transactions.Count, out package) ?? transactions;
				}

				// Without a background package, the package is built on the server from the
				// pending transactions.
				ModelServer.ApplyPackage(package ?? modelServer.Package(worksetProperties.ModelSchemaName, transactions), transactions, modelFile(quadriModelName));
				// Includes the workset's own transactions, which were not applied, so the
				// synchronization id also passes them. Example: at 10, with own 11 and other 12,
				// only 12 is applied and the id becomes 12.
				List<ServerTransaction> all = modelServer.TransactionsSince(worksetProperties.ModelSchemaName, worksetProperties.SynchronizationId);
				// With no newer transactions the id is unchanged.
				if (all.Count > 0) {
					worksetProperties.SynchronizationId = all.Max(t => t.Id);
				}

				// The updates describe only the transactions that were applied.
				serverUpdates = toServerUpdates(transactions, modelServer.Data);
				lockList = getListOfLocksIDsOnly(operationId);
				return ServerOperationStatusCodeEnum.OK;
			}
		}

		/// <summary>
		/// Receives every interval on a background thread and keeps the last package in the
		/// workset's background-receive folder; a new call for the same model replaces the thread.
		/// </summary>
		public virtual void backgroundReceive(string quadriFilename, ServerProperties worksetProperties, int backgroundReceiveIntervalMinutes, string operationId)
		{
			lock (m_BackgroundReceivers) {
				if (m_BackgroundReceivers.TryGetValue(quadriFilename, out Thread running)) {
					// Interrupting the old thread throws ThreadInterruptedException at its next
					// sleep or blocking wait; the catch ends it quietly.
					running.Interrupt();
				}

				// Each pass fetches, then sleeps for the interval, so the first fetch runs at
				// once.
				var thread = new Thread(() => {
					try {
						using (var primary = new BackgroundReceivePrimaryThread(worksetProperties)) {
							while (true) {
								primary.fetch(server(operationId), quadriFilename);
								Thread.Sleep(TimeSpan.FromMinutes(backgroundReceiveIntervalMinutes));
							}
						}
					}
					catch (ThreadInterruptedException) {
					}
				}) { IsBackground = true, Name = "Background receive " + Path.GetFileName(quadriFilename) };
				// Replaces any earlier entry for this file.
				m_BackgroundReceivers[quadriFilename] = thread;
				thread.Start();
			}
		}

		public virtual void getData(string localModelFileName, ServerProject serverProject, SelectionCriteriaAdv selectionCriteria, CheckCancelDelegate checkCancel, string operationId)
		{
			// Overwrites the local file with the whole server model for the connection's schema.
			File.Copy(server(operationId).ModelFile(schema(null)), localModelFileName, true);
		}

		#endregion Share and receive

		#region Transactions and tasks

		/// <summary>
		/// Begins a server transaction: revisionBefore is the last shared transaction, transactionId
		/// the one that commitTransaction or rollbackTransaction ends.
		/// </summary>
		public virtual void beginTransaction(ServerOperationEnum operation, ref int revisionBefore, ref int transactionId, string operationId)
		{
			ModelServer modelServer = server(operationId);
			List<ServerTransaction> shared = modelServer.State(schema(null)).Transactions;
			// 0 when nothing has been shared yet, else the highest shared transaction id.
			revisionBefore = shared.Count == 0 ? 0 : shared.Max(t => t.Id);
			// Also stored in the field, because commitTransaction takes no id.
			transactionId = m_OpenTransactionId = modelServer.BeginTransaction(schema(null));
		}

		public virtual void commitTransaction(string operationId)
		{
			server(operationId).Commit(schema(null), m_OpenTransactionId);
			m_OpenTransactionId = 0;
		}

		public virtual void rollbackTransaction(int transactionId, string operationId)
		{
			// An id of 0 means no transaction was opened, so nothing is rolled back.
			if (transactionId != 0) {
				server(operationId).RollBack(schema(null), transactionId);
			}
		}

		public virtual int newTask(int projectId, string title, string description, string operationId)
		{
			// Returns the id the server gives the new task.
			return server(operationId).NewTask(schema(null), projectId, title, description);
		}

		public virtual Model.Task getTask(int taskId, string operationId)
		{
			ServerTask task = server(operationId).State(schema(null)).Tasks.FirstOrDefault(t => t.Id == taskId);
			// Null when no task has this id.
			return task == null ? null : new Model.Task { Id = task.Id, ProjectId = task.ProjectId, Title = task.Title, Description = task.Description };
		}

		/// <summary>
		/// Throws when the workset's model file cannot be read as a model.
		/// </summary>
		public virtual void checkIfDatabaseIsCorrupted(string fileName)
		{
			try {
				// fileName is a model name; modelFile adds the extension.
				if (XDocument.Load(modelFile(fileName)).Root?.Name != "Model") {
					throw new InvalidDataException("The root element is not a model.");
				}
			}
			catch (Exception e) when (e is System.Xml.XmlException || e is InvalidDataException || e is IOException) {
				// Reported as fatal with an empty operation id.
				throw new ServerAccessException(fileName + " is corrupted: " + e.Message, NvdbExceptionType.SAVE_FATAL, ExceptionHandling.Fatal, "", getSelectedServerProperties());
			}
		}

		#endregion Transactions and tasks

		#region Progress and timing log

		public virtual void progressReset()
		{
			ServerCallback.Instance().setProgress(0.0);
		}

		public virtual void timingLogStart(string header, int totalNumberOfSteps, string operationId)
		{
			m_TimingLog.InfoFormat("{0}: {1} steps ({2})", header, totalNumberOfSteps, operationId);
			// Stopwatches left from an earlier run are dropped without logging.
			m_TimingWatches.Clear();
			m_TimingWatches.Push(Stopwatch.StartNew());
		}

		public virtual void timingLogSubOperationBegin(string userMessage, string devMessage)
		{
			m_TimingLog.InfoFormat("{0} [{1}]", userMessage, devMessage);
			m_TimingWatches.Push(Stopwatch.StartNew());
		}

		private void nativeTimingLogSubOperationEnd()
		{
			// The bottom stopwatch is kept for nativeTimingLogStop, so an extra end call logs
			// nothing.
			if (m_TimingWatches.Count > 1) {
				m_TimingLog.InfoFormat("Sub-operation done in {0} ms", m_TimingWatches.Pop().ElapsedMilliseconds);
			}
		}

		private void nativeTimingLogStop()
		{
			// Example: start, one sub-operation begin, then stop logs two "Done" lines, the
			// sub-operation's first and the whole run's last.
			while (m_TimingWatches.Count > 0) {
				m_TimingLog.InfoFormat("Done in {0} ms", m_TimingWatches.Pop().ElapsedMilliseconds);
			}
		}

		#endregion Progress and timing log

		#region Helpers

		private ModelServer server(string operationId)
		{
			ModelServer modelServer = Login.Instance.Server;
			if (modelServer == null) {
				// Every operation that reaches the server fails this way when nobody is signed in.
				throw new ServerAccessException("Not logged on to a model server.", NvdbExceptionType.COULD_NOT_CONNECT_TO_SERVER, ExceptionHandling.Warning, operationId, null);
			}

			return modelServer;
		}

		/// <summary>
		/// The model file of a workset: a model name is the workset's path without ".QuadriModel".
		/// </summary>
		internal static string modelFile(string quadriModelName)
		{
			// Example: a name "Track" gives "Track.QuadriModel".
			return quadriModelName + ".QuadriModel";
		}

		/// <summary>
		/// The model schema of a workset (from its *.Server.xml), else of the connection.
		/// </summary>
		private string schema(string quadriModelName)
		{
			// A null name, or a workset without properties or schema, falls back to the selected
			// connection's schema.
			ServerProperties workset = quadriModelName == null ? null : Utils.Utilities.getWorksetProperties(quadriModelName);
			return workset?.ModelSchemaName ?? Login.Instance.getSelectedServerProperties().ModelSchemaName;
		}

		private static void markShared(QuadriProject project, List<FeatureChange> changes)
		{
			QuadriFeatureSet features = project.GetCompleteFeatureSet();
			QuadriNetElementSet netElements = project.GetCompleteNetElementSet();
			foreach (FeatureChange change in changes) {
				// Features are looked up by id, only for changes of kind "Feature".
				QuadriFeatureItem feature = change.Element == "Feature" ? features.GetItemFromID(change.Id) : null;
				if (feature != null) {
					feature.FeatureState = QuadriItemServerState.Unchanged;
				}

				// Net elements are scanned by index for each change, and every entry with the id
				// is marked, not only the first.
				for (int index = 0; change.Element == "NetElement" && index < netElements.Count; index++) {
					if (netElements.GetItem(index).NetElementId == change.Id) {
						netElements.GetItem(index).NetElementState = QuadriItemServerState.Unchanged;
					}
				}
			}
		}

		private static void setReadOnly(QuadriTaskTree taskTree, ICollection<int> taskTypeIds, Boolean readOnly)
		{
			if (taskTree == null) {
				return;
			}

			// The task root is added to the index so it too can change state when its id is
			// listed.
			foreach (QuadriTaskType taskType in taskTree.TaskIndex.All.Prepend(taskTree.Model.TaskRoot).Where(t => taskTypeIds.Contains(t.TaskTypeID))) {
				taskType.ReadOnly = readOnly;
			}
		}

		private static List<ServerTransaction> pendingTransactions(ModelServer modelServer, ServerProperties worksetProperties)
		{
			// Example: at synchronization 10 for workset 4, the server's transactions after 10
			// except those workset 4 shared.
			return modelServer.TransactionsSince(worksetProperties.ModelSchemaName, worksetProperties.SynchronizationId)
				.Where(t => t.Workset != worksetProperties.WorksetId).ToList();
		}

		/// <summary>
		/// Generic so that a ServerProject gets the same fields and keeps its own type.
		/// </summary>
		private static T toTaskType<T>(T taskType, ServerTaskTypeRecord record) where T : TaskType
		{
			taskType.Id = record.Id;
			taskType.Name = record.Name;
			taskType.Description = record.Description;
			taskType.DotNetUseCase = record.DesignTask ? UseCase.DesignTask : UseCase.None;
			return taskType;
		}

		private static ServerProject toServerProject(ServerProjectRecord record, ServerData data)
		{
			ServerProject project = toTaskType(new ServerProject(), record);
			project.Incomplete = record.Incomplete;
			// The guid is null when no archive has the project's schema.
			project.ServerGuid = data.Archives.FirstOrDefault(a => a.Schema == record.Archive)?.Guid;
			// A user id the server does not know keeps its id as its name.
			project.UserList = record.Users.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(id => new User { Id = id, Name = data.Users.FirstOrDefault(u => u.Id == id)?.Name ?? id }).ToList();
			ServerArchive archive = data.Archives.FirstOrDefault(a => a.Schema == record.Archive);
			if (archive != null) {
				project.SelectionCrit.CoordRefSys = new CoordRefSystem { Library = archive.Library, CoordSys = archive.CoordSys, VerticalCRS = archive.VerticalCrs, CompoundCRS = archive.CompoundCrs };
			}

			var area = new Polygon2DListOfPoints();
			// Corners are "x,y" pairs separated by spaces, read with the invariant culture.
			// Example: "0,0 10,0 10,5" gives three points. A corner without a comma throws
			// IndexOutOfRangeException.
			foreach (string corner in record.AreaOfInterest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
				string[] xy = corner.Split(',');
				area.PointList.Add(new GeoPoint { X = double.Parse(xy[0], CultureInfo.InvariantCulture), Y = double.Parse(xy[1], CultureInfo.InvariantCulture) });
			}

			project.SelectionCrit.AreaOfInterest = area;
			// Example: "a=1;b;c=x=y" gives a→"1", b→"", c→"x=y". A repeated key makes ToDictionary
			// throw.
			project.TaskTypeProperties = record.Properties.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(p => p.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
			return project;
		}

		private static LockWrapper toLockWrapper(Workset workset, ServerData data)
		{
			// Every task type the workset holds is shown as an updateable task lock. The user's id
			// stands in when no name is known.
			return new LockWrapper {
				LockId = workset.Id,
				UserName = data.Users.FirstOrDefault(u => u.Id == workset.User)?.Name ?? workset.User,
				FeatureTypes = workset.TaskTypeLocks.Select(id => new FeatureType { Id = id, LockType = LockTypeEnum.TASK_LOCK, Updateable = true }).ToList(),
			};
		}

		private static ServerUpdates toServerUpdates(IEnumerable<ServerTransaction> transactions, ServerData data)
		{
			var updates = new ServerUpdates();
			foreach (ServerTransaction shared in transactions) {
				// Dates use the round-trip "o" format, so they can be parsed back exactly.
				var transaction = new Transaction {
					Id = shared.Id,
					TransactionDate = shared.Date.ToString("o", CultureInfo.InvariantCulture),
					UserName = data.Users.FirstOrDefault(u => u.Id == shared.User)?.Name ?? shared.User,
					TaskDescription = shared.Description,
					TaskTypeList = shared.TaskTypeIds.Select(id => new TaskType { Id = id, ChangeType = ChangeTypeEnum.UPDATED }).ToList(),
				};
				// Feature changes are grouped by type id, and each type takes its name from its
				// first change.
				foreach (var group in shared.Changes.Where(c => c.Element == "Feature").GroupBy(c => c.TypeId)) {
					transaction.FeatureTypeList.Add(new FeatureType {
						Id = group.Key,
						Name = group.First().TypeName,
						FeatureList = group.Select(c => new Feature { Id = c.Id, ChangeType = toChangeType(c.Kind) }).ToList(),
					});
				}

				// All net element changes go under one type named "NetElement", added only when
				// there are any.
				List<FeatureChange> netElements = shared.Changes.Where(c => c.Element == "NetElement").ToList();
				if (netElements.Count > 0) {
					transaction.NetElementTypeList.Add(new NetElementType {
						Name = "NetElement",
						NetElementList = netElements.Select(c => new NetElement { Id = c.Id, ChangeType = toChangeType(c.Kind) }).ToList(),
					});
				}

				updates.TransactionList.Add(transaction);
			}

			return updates;
		}

		private static ChangeTypeEnum toChangeType(ChangeKind kind)
		{
			// Any kind other than Added or Deleted counts as UPDATED.
			return kind == ChangeKind.Added ? ChangeTypeEnum.ADDED : kind == ChangeKind.Deleted ? ChangeTypeEnum.DELETED : ChangeTypeEnum.UPDATED;
		}

		#endregion Helpers
	}
}
