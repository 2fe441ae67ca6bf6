// Stand-in for the model server, in process: one server instance kept in a folder (see
// ServerData.cs for the layout). It signs users in, lists archives and projects, hands out copies
// of a stored model as worksets, keeps task-type locks per workset, records shares as transactions
// and returns the transactions since a given one. Every call reads and writes the folder, so two
// clients on the same folder see each other's work.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace QuadriServer
{
    public class ServerUnavailableException : Exception
    {
        public ServerUnavailableException(string message) : base(message)
        {
        }
    }

    public class ModelServer
    {
        /// <summary>The setting that names the folder holding the server instances.</summary>
        public const string FolderSetting = "QUADRI_SERVER_FOLDER";

        public static string Folder
        {
            get { return Environment.GetEnvironmentVariable(FolderSetting) ?? Path.Combine(Path.GetTempPath(), "QuadriServer"); }
        }

        /// <summary>
        /// Opens the server instance that a server entity names. Only this machine serves.
        /// </summary>
        public static ModelServer Open(string serverName, string applicationName)
        {
            bool thisMachine = string.Equals(serverName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(serverName, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase);
            string folder = Path.Combine(Folder, applicationName ?? "");
            if (!thisMachine || !File.Exists(Path.Combine(folder, "server.xml")))
                throw new ServerUnavailableException(string.Format("No model server '{0}' on '{1}'.", applicationName, serverName));
            return new ModelServer(folder);
        }

        public ModelServer(string folder)
        {
            ServerFolder = folder;
        }

        public string ServerFolder { get; private set; }

        public ServerData Data
        {
            get { return Load<ServerData>(Path.Combine(ServerFolder, "server.xml")) ?? new ServerData(); }
        }

        public void SaveData(ServerData data)
        {
            Save(Path.Combine(ServerFolder, "server.xml"), data);
        }

        /// <summary>
        /// The user with this id and password, or null.
        /// </summary>
        public ServerUser SignIn(string userId, string password)
        {
            return Data.Users.FirstOrDefault(u => u.Id == userId && u.Password == (password ?? ""));
        }

        public ServerArchive Archive(string schema)
        {
            return Data.Archives.FirstOrDefault(a => a.Schema == schema);
        }

        public string ModelFile(string schema)
        {
            return Path.Combine(ServerFolder, schema, "model.xml");
        }

        public ArchiveState State(string schema)
        {
            return Load<ArchiveState>(Path.Combine(ServerFolder, schema, "state.xml")) ?? new ArchiveState();
        }

        public void SaveState(string schema, ArchiveState state)
        {
            Save(Path.Combine(ServerFolder, schema, "state.xml"), state);
        }

        /// <summary>
        /// Copies the stored model to the local file and opens a workset for it.
        /// </summary>
        public Workset Download(string schema, string user, string localFile, out int lastTransactionId)
        {
            File.Copy(ModelFile(schema), localFile, true);
            ArchiveState state = State(schema);
            var workset = new Workset { Id = state.TakeId(), User = user };
            state.Worksets.Add(workset);
            SaveState(schema, state);
            lastTransactionId = state.Transactions.Count == 0 ? 0 : state.Transactions.Max(t => t.Id);
            return workset;
        }

        public void CloseWorkset(string schema, int worksetId)
        {
            ArchiveState state = State(schema);
            state.Worksets.RemoveAll(w => w.Id == worksetId);
            SaveState(schema, state);
        }

        /// <summary>
        /// Locks the task types for the workset. A task type another workset holds is not taken;
        /// those come back as conflicts.
        /// </summary>
        public List<int> Reserve(string schema, int worksetId, IEnumerable<int> taskTypeIds, out List<Workset> conflicts)
        {
            ArchiveState state = State(schema);
            Workset workset = FindWorkset(state, worksetId);
            var granted = new List<int>();
            conflicts = new List<Workset>();
            foreach (int id in taskTypeIds)
            {
                Workset holder = state.Worksets.FirstOrDefault(w => w.Id != worksetId && w.TaskTypeLocks.Contains(id));
                if (holder != null)
                {
                    if (!conflicts.Contains(holder))
                        conflicts.Add(holder);
                    continue;
                }

                if (!workset.TaskTypeLocks.Contains(id))
                    workset.TaskTypeLocks.Add(id);
                granted.Add(id);
            }

            SaveState(schema, state);
            return granted;
        }

        /// <summary>
        /// Frees the workset's locks on the task types; null frees them all.
        /// </summary>
        public void Release(string schema, int worksetId, ICollection<int> taskTypeIds)
        {
            ArchiveState state = State(schema);
            FindWorkset(state, worksetId).TaskTypeLocks.RemoveAll(id => taskTypeIds == null || taskTypeIds.Contains(id));
            SaveState(schema, state);
        }

        /// <summary>
        /// Stores the workset's changes to features and net elements (all, or those whose ids are
        /// given) in the stored model and records them as a transaction. Returns null when nothing
        /// changed. What the transactions the workset has not received changed is theirs, not the
        /// workset's: it is left as they stored it.
        /// </summary>
        public ServerTransaction Share(string schema, int worksetId, string user, string description, string localFile, ICollection<int> featureIds, ICollection<int> netElementIds, IEnumerable<int> taskTypeIds, IEnumerable<ServerTransaction> notReceived)
        {
            XDocument local = XDocument.Load(localFile);
            XDocument stored = XDocument.Load(ModelFile(schema));
            var transaction = new ServerTransaction { Date = DateTime.UtcNow, User = user, Workset = worksetId, Description = description ?? "" };
            transaction.TaskTypeIds.AddRange(taskTypeIds ?? Enumerable.Empty<int>());
            HashSet<string> theirs = Changed(notReceived);
            Merge(stored.Root, local.Root, "Feature", featureIds, theirs, transaction.Changes);
            Merge(stored.Root, local.Root, "NetElement", netElementIds, theirs, transaction.Changes);
            if (transaction.Changes.Count == 0)
                return null;

            stored.Save(ModelFile(schema));
            ArchiveState state = State(schema);
            transaction.Id = state.TakeId();
            state.Transactions.Add(transaction);
            SaveState(schema, state);
            return transaction;
        }

        /// <summary>
        /// The features and net elements in which the local model file differs from the stored model,
        /// but for those the transactions not received changed.
        /// </summary>
        public List<FeatureChange> Compare(string schema, string localFile, IEnumerable<ServerTransaction> notReceived)
        {
            XElement local = XDocument.Load(localFile).Root;
            XElement stored = XDocument.Load(ModelFile(schema)).Root;
            var changes = new List<FeatureChange>();
            HashSet<string> theirs = Changed(notReceived);
            Merge(stored, local, "Feature", null, theirs, changes);
            Merge(stored, local, "NetElement", null, theirs, changes);
            return changes;
        }

        public List<ServerTransaction> TransactionsSince(string schema, int transactionId)
        {
            return State(schema).Transactions.Where(t => t.Id > transactionId).OrderBy(t => t.Id).ToList();
        }

        /// <summary>
        /// The stored state of what the transactions changed: a Package element holding the
        /// features and net elements as they are now (a deleted one is absent).
        /// </summary>
        public XElement Package(string schema, IEnumerable<ServerTransaction> transactions)
        {
            XElement stored = XDocument.Load(ModelFile(schema)).Root;
            var package = new XElement("Package");
            foreach (FeatureChange change in transactions.SelectMany(t => t.Changes))
            {
                XElement current = Find(stored, change.Element, change.Id);
                if (current != null && Find(package, change.Element, change.Id) == null)
                    package.Add(new XElement(current));
            }

            return package;
        }

        /// <summary>
        /// Brings the changes of the transactions from a package into the local model file.
        /// </summary>
        public static void ApplyPackage(XElement package, IEnumerable<ServerTransaction> transactions, string localFile)
        {
            XDocument local = XDocument.Load(localFile);
            foreach (FeatureChange change in transactions.SelectMany(t => t.Changes))
            {
                Find(local.Root, change.Element, change.Id)?.Remove();
                XElement current = Find(package, change.Element, change.Id);
                if (current != null)
                    local.Root.Add(new XElement(current));
            }

            local.Save(localFile);
        }

        public int NewTask(string schema, int projectId, string title, string description)
        {
            ArchiveState state = State(schema);
            var task = new ServerTask { Id = state.TakeId(), ProjectId = projectId, Title = title, Description = description ?? "" };
            state.Tasks.Add(task);
            SaveState(schema, state);
            return task.Id;
        }

        /// <summary>
        /// Keeps a copy of the archive's model and state; RollBack puts it back.
        /// </summary>
        public int BeginTransaction(string schema)
        {
            ArchiveState state = State(schema);
            int id = state.TakeId();
            SaveState(schema, state);
            string copy = Path.Combine(ServerFolder, schema, "transaction-" + id);
            Directory.CreateDirectory(copy);
            File.Copy(ModelFile(schema), Path.Combine(copy, "model.xml"));
            File.Copy(Path.Combine(ServerFolder, schema, "state.xml"), Path.Combine(copy, "state.xml"));
            return id;
        }

        public void Commit(string schema, int transactionId)
        {
            string copy = Path.Combine(ServerFolder, schema, "transaction-" + transactionId);
            if (Directory.Exists(copy))
                Directory.Delete(copy, true);
        }

        public void RollBack(string schema, int transactionId)
        {
            string copy = Path.Combine(ServerFolder, schema, "transaction-" + transactionId);
            if (!Directory.Exists(copy))
                return;
            File.Copy(Path.Combine(copy, "model.xml"), ModelFile(schema), true);
            File.Copy(Path.Combine(copy, "state.xml"), Path.Combine(ServerFolder, schema, "state.xml"), true);
            Directory.Delete(copy, true);
        }

        private static Workset FindWorkset(ArchiveState state, int worksetId)
        {
            Workset workset = state.Worksets.FirstOrDefault(w => w.Id == worksetId);
            if (workset == null)
                throw new InvalidOperationException("Unknown workset " + worksetId + ".");
            return workset;
        }

        private static XElement Find(XElement root, string element, int id)
        {
            return root.Elements(element).FirstOrDefault(e => (int)e.Attribute("id") == id);
        }

        private static HashSet<string> Changed(IEnumerable<ServerTransaction> transactions)
        {
            return new HashSet<string>(transactions.SelectMany(t => t.Changes).Select(c => c.Element + c.Id));
        }

        private static void Merge(XElement stored, XElement local, string element, ICollection<int> ids, HashSet<string> skip, List<FeatureChange> changes)
        {
            var localById = local.Elements(element).ToDictionary(e => (int)e.Attribute("id"));
            var storedById = stored.Elements(element).ToDictionary(e => (int)e.Attribute("id"));
            foreach (int id in localById.Keys.Union(storedById.Keys).Where(i => (ids == null || ids.Contains(i)) && !skip.Contains(element + i)).ToList())
            {
                localById.TryGetValue(id, out XElement mine);
                storedById.TryGetValue(id, out XElement theirs);
                if (mine != null && theirs != null && XNode.DeepEquals(mine, theirs))
                    continue;

                ChangeKind kind = theirs == null ? ChangeKind.Added : mine == null ? ChangeKind.Deleted : ChangeKind.Updated;
                XElement changed = mine ?? theirs;
                int typeId = (int?)changed.Attribute("type") ?? 0;
                string typeName = (string)stored.Elements("FeatureType").FirstOrDefault(t => (int)t.Attribute("id") == typeId)?.Attribute("name") ?? element;
                changes.Add(new FeatureChange { Element = element, Id = id, TypeId = typeId, TypeName = typeName, Kind = kind });
                theirs?.Remove();
                if (mine != null)
                    stored.Add(new XElement(mine));
            }
        }

        private static T Load<T>(string file) where T : class
        {
            if (!File.Exists(file))
                return null;
            using (var stream = File.OpenRead(file))
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private static void Save<T>(string file, T data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
                new XmlSerializer(typeof(T)).Serialize(stream, data);
        }
    }
}
