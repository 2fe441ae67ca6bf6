// Stand-in for the model engine (Cyvovo.Beldalio.Core): an in-memory model of feature types,
// attribute types, features, net elements and tasks, with its project, read from and saved to a
// model file (see QuadriModelReader). A model is a server workset when a server-properties file
// (<model file>.Server.xml) lies beside it; the server client may rewrite the model file (receive),
// and what it wrote is taken into the model before the next save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    public partial class QuadriModel : Cyvovo.Core.Model.IModel, IDisposable
    {
        private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(QuadriModel));
        private static int m_NextModelId = 1;

        /// <summary>
        /// The model format version that new model files get.
        /// </summary>
        public const int CurrentModelVersion = 1;

        private const string BackupExtension = "zQuadriModelBackup";

        private int m_UpdateLevel;
        private bool m_ResetModifiedAfterEndUpdate;
        private bool m_Disposed;
        private string m_DiskText;
        private Dictionary<string, XElement> m_DiskItems = new Dictionary<string, XElement>();

        public QuadriModel(string name)
        {
            ModelId = m_NextModelId++;
            Name = name;
            TaskTree = new QuadriTaskTree(this);
            TaskLocks = new QuadriTaskLocks(this);
            TemporaryObjects = new QuadriTemporaryObjects();
            NewTaskRoot();
            Project = new QuadriProject(this);
        }

        #region Application-wide state and callbacks

        /// <summary>
        /// The application works read-only: nothing may be reserved, shared or deleted.
        /// </summary>
        public static bool ReadOnly { get; set; }

        /// <summary>
        /// Set while a share to the server runs.
        /// </summary>
        public static bool IsSharingToServer { get; set; }

        /// <summary>
        /// Asked when a server workset needs a type registry that is not in the local cache.
        /// </summary>
        public static TypeRegistryNeededDelegate ServerTypeRegistryNeededCallback;

        /// <summary>
        /// Asked when a local model needs a type registry that is not in the local cache; by
        /// default it looks for a model file with that registry beside the model and caches it.
        /// </summary>
        public static TypeRegistryNeededDelegate LocalTypeRegistryNeededCallback = TypeRegistryCache.FindBeside;

        /// <summary>
        /// Called with the file name before a server workset is opened; false refuses the open.
        /// </summary>
        public static Func<string, bool> ModelPreValidationCallback;

        /// <summary>
        /// Called with the file name after a server workset was opened.
        /// </summary>
        public static Func<string, bool> ServerModelOpenedCallback;

        /// <summary>
        /// Called with the file name when a server workset is closed (disposed).
        /// </summary>
        public static Func<string, bool> ServerModelClosedCallback;

        #endregion

        #region Opening

        /// <summary>
        /// Reads a model file (see QuadriModelReader) and fills the project's buffers, as opening a
        /// model does. A server workset is opened only when ModelPreValidationCallback allows it;
        /// otherwise null is returned.
        /// </summary>
        public static QuadriModel Open(string fileName)
        {
            bool fromServer = IsFromServer(fileName);
            if (fromServer && ModelPreValidationCallback != null && !ModelPreValidationCallback(fileName))
            {
                m_Log.WarnFormat("Opening the workset {0} was refused.", fileName);
                return null;
            }

            string text = File.ReadAllText(fileName);
            XElement root = XDocument.Parse(text).Root;
            var model = new QuadriModel((string)root.Attribute("name") ?? Path.GetFileNameWithoutExtension(fileName));
            model.FileName = fileName;
            QuadriModelReader.Load(model, root);
            model.TookFromDisk(text);
            model.EnsureTypeRegistry(root);
            model.Project.RunDefaultQueries();

            if (fromServer)
                ServerModelOpenedCallback?.Invoke(fileName);
            return model;
        }

        /// <summary>
        /// Opens a model file made with Info.CreateNew (or any model file).
        /// </summary>
        public static QuadriModel CreateFromExisting(string fileName)
        {
            return Open(fileName);
        }

        /// <summary>
        /// True when a server-properties file lies beside the model file: "&lt;file&gt;.Server.xml"
        /// or the same without the model file's extension.
        /// </summary>
        public static bool IsFromServer(string modelFileName)
        {
            return ServerFileOf(modelFileName) != null;
        }

        public bool IsFromServer()
        {
            return FileName != null && IsFromServer(FileName);
        }

        internal static string ServerFileOf(string modelFileName)
        {
            if (string.IsNullOrEmpty(modelFileName))
                return null;
            foreach (string candidate in new[] { modelFileName + ".Server.xml", Path.ChangeExtension(modelFileName, null) + ".Server.xml" })
            {
                if (File.Exists(candidate))
                    return candidate;
            }
            return null;
        }

        /// <summary>
        /// The server the workset comes from; null for a model that is not a workset.
        /// </summary>
        public QuadriServerSource ServerSource
        {
            get
            {
                string serverFile = ServerFileOf(FileName);
                return serverFile == null ? null : new QuadriServerSource(serverFile);
            }
        }

        #endregion

        public int ModelId { get; private set; }

        public string Name { get; set; }

        public string FileName { get; set; }

        public QuadriProject Project { get; private set; }

        public QuadriTaskRoot TaskRoot { get; private set; }

        public QuadriTaskTree TaskTree { get; private set; }

        public QuadriModelInformation Information
        {
            get { return new QuadriModelInformation(this); }
        }

        /// <summary>
        /// The queries a new window of the model shows: all its features.
        /// </summary>
        public List<Cyvovo.Core.Model.IQuery> CreateDefaultQueries()
        {
            return new List<Cyvovo.Core.Model.IQuery> { new QuadriFeatureQuery(ModelId) };
        }

        public QuadriTaskLocks TaskLocks { get; private set; }

        public QuadriTemporaryObjects TemporaryObjects { get; private set; }

        /// <summary>
        /// Changed in memory since the model was read or saved.
        /// </summary>
        public bool Modified { get; private set; }

        internal int TypeRegistryId { get; set; }

        internal string StreamVersion { get; set; }

        internal QuadriModelCategory Category { get; set; }

        internal int ModelVersion { get; set; } = CurrentModelVersion;

        /// <summary>
        /// The FeatureCatalogue element of the model file, or null.
        /// </summary>
        internal XElement Catalogue { get; set; }

        internal WorldReferenceSystem Crs { get; set; }

        internal List<Point3D> AreaOfInterest { get; } = new List<Point3D>();

        internal List<QuadriFeatureTypeItem> FeatureTypeList { get; } = new List<QuadriFeatureTypeItem>();

        internal Dictionary<int, QuadriAttributeType> AttributeTypeList { get; } = new Dictionary<int, QuadriAttributeType>();

        internal List<QuadriAttributeTypeGroup> AttributeTypeGroupList { get; } = new List<QuadriAttributeTypeGroup>();

        internal List<QuadriFeatureItem> FeatureList { get; } = new List<QuadriFeatureItem>();

        /// <summary>
        /// Features deleted in this workset whose deletion is not shared yet.
        /// </summary>
        internal List<QuadriFeatureItem> DeletedFeatureList { get; } = new List<QuadriFeatureItem>();

        internal List<QuadriNetElementItem> NetElementList { get; } = new List<QuadriNetElementItem>();

        public bool IsDisposed
        {
            get { return m_Disposed; }
        }

        internal QuadriTaskRoot NewTaskRoot()
        {
            TaskRoot = new QuadriTaskRoot(this);
            return TaskRoot;
        }

        internal void MarkModified()
        {
            Modified = true;
        }

        internal void FindFeature(int? featureId, Action<QuadriFeatureItem> action)
        {
            QuadriFeatureItem feature = featureId == null ? null : FeatureList.Find(f => f.FeatureId == featureId.Value);
            if (feature != null)
                action(feature);
        }

        internal void FindNetElement(int? netElementId, Action<QuadriNetElementItem> action)
        {
            QuadriNetElementItem netElement = netElementId == null ? null : NetElementList.Find(n => n.NetElementId == netElementId.Value);
            if (netElement != null)
                action(netElement);
        }

        /// <summary>
        /// A new id for a task type that is not on the server yet (below every id in use).
        /// </summary>
        internal int NewLocalTaskTypeId()
        {
            return Math.Min(0, TaskTree.TaskIndex.All.Select(t => t.TaskTypeID).DefaultIfEmpty(0).Min()) - 1;
        }

        #region Updates

        public void BeginUpdate()
        {
            m_UpdateLevel++;
        }

        public void EndUpdate()
        {
            if (m_UpdateLevel > 0)
                m_UpdateLevel--;
            if (m_UpdateLevel == 0 && m_ResetModifiedAfterEndUpdate)
            {
                m_ResetModifiedAfterEndUpdate = false;
                Modified = false;
            }
        }

        /// <summary>
        /// Clears the modified flag when the outermost update ends.
        /// </summary>
        public void ResetModifiedFlagAfterEndUpdate()
        {
            m_ResetModifiedAfterEndUpdate = true;
        }

        #endregion

        #region Local changes

        /// <summary>
        /// True when the workset holds changes that are not shared: changed, inserted or deleted
        /// features and net elements, and new, changed or deleted task types.
        /// </summary>
        public bool HasDataToShare
        {
            get
            {
                if (FeatureList.Any(f => f.FeatureState != QuadriItemServerState.Unchanged) || DeletedFeatureList.Count > 0
                    || NetElementList.Any(n => n.NetElementState != QuadriItemServerState.Unchanged))
                    return true;
                bool tasksChanged = TaskRoot.IsNew || TaskRoot.IsUpdated || TaskRoot.Children.Deleted.Count > 0;
                TaskRoot.ForEachSubTaskType(t =>
                {
                    var taskType = (QuadriTaskType)t;
                    tasksChanged |= taskType.IsNew || taskType.IsUpdated
                        || ((taskType as QuadriTaskFolder)?.Children.Deleted.Count ?? (taskType as QuadriCompositeTaskDefinition)?.Children.Deleted.Count ?? 0) > 0;
                });
                return tasksChanged;
            }
        }

        /// <summary>
        /// The ids of the features and net elements flagged read-only in this workset.
        /// </summary>
        public void GetAllReadOnlyObjects(List<int> features, List<int> netElements)
        {
            features.AddRange(FeatureList.Where(f => QuadriFlags.IsSet(f.Flags, QuadriFlags.ReadOnly)).Select(f => f.FeatureId));
            netElements.AddRange(NetElementList.Where(n => QuadriFlags.IsSet(n.Flags, QuadriFlags.ReadOnly)).Select(n => n.NetElementId));
        }

        /// <summary>
        /// Marks everything as shared: no changed objects, no pending deletions, no new or changed
        /// task types. The model is saved.
        /// </summary>
        public void SetAllChangesShared()
        {
            foreach (QuadriFeatureItem feature in FeatureList)
                feature.FeatureState = QuadriItemServerState.Unchanged;
            foreach (QuadriNetElementItem netElement in NetElementList)
                netElement.NetElementState = QuadriItemServerState.Unchanged;
            DeletedFeatureList.Clear();
            ClearTaskChanges(TaskRoot, TaskRoot.Children);
            Save();
        }

        private static void ClearTaskChanges(QuadriTaskType taskType, QuadriTaskChildren children)
        {
            taskType.IsNew = false;
            taskType.IsUpdated = false;
            if (children == null)
                return;
            children.Deleted.Clear();
            foreach (QuadriTaskType child in children.Live)
                ClearTaskChanges(child, (child as QuadriTaskFolder)?.Children ?? (child as QuadriCompositeTaskDefinition)?.Children);
        }

        /// <summary>
        /// Takes in what the server client wrote to the model file since it was last read or
        /// saved, so the list of changes to share is current.
        /// </summary>
        public void ReloadChangesToShare()
        {
            MergeChangesFromDisk();
        }

        #endregion

        #region Saving, backup and rollback

        public string GetModelPath()
        {
            return FileName;
        }

        /// <summary>
        /// Writes the model to its file, after taking in what the server client wrote there.
        /// </summary>
        public void Save()
        {
            if (FileName == null)
                throw new InvalidOperationException("The model " + Name + " has no file.");
            MergeChangesFromDisk();
            XDocument document = QuadriModelWriter.ToXml(this);
            string directory = Path.GetDirectoryName(Path.GetFullPath(FileName));
            Directory.CreateDirectory(directory);
            document.Save(FileName);
            TookFromDisk(File.ReadAllText(FileName));
            Modified = false;
        }

        /// <summary>
        /// The local save of a server transaction.
        /// </summary>
        public void QuadriDCMTransactionControlSave()
        {
            Save();
        }

        internal static string BackupFileOf(string modelFileName)
        {
            return Path.ChangeExtension(modelFileName, BackupExtension);
        }

        /// <summary>
        /// Copies the model file to its backup (the state last agreed with the server). With
        /// loadTaskListFromFile the task tree is read again from the file.
        /// </summary>
        public void MakeBackup(bool loadTaskListFromFile)
        {
            File.Copy(FileName, BackupFileOf(FileName), true);
            if (loadTaskListFromFile)
                QuadriModelReader.LoadTasks(this, XDocument.Load(FileName).Root);
        }

        /// <summary>
        /// Puts the backup of the model file back in its place, when there is one.
        /// </summary>
        public static void RollBack(string modelFileName)
        {
            string backup = BackupFileOf(modelFileName);
            if (File.Exists(backup))
                File.Copy(backup, modelFileName, true);
        }

        /// <summary>
        /// Drops what changed in memory and reads the model file again. While the file is locked
        /// the handler is asked (with the file name) whether to try again.
        /// </summary>
        public void RollbackAndReload(Func<string, bool> lockedFileHandler)
        {
            string text;
            while (true)
            {
                try
                {
                    text = File.ReadAllText(FileName);
                    break;
                }
                catch (IOException e)
                {
                    m_Log.Warn("Cannot read " + FileName, e);
                    if (lockedFileHandler == null || !lockedFileHandler(FileName))
                        throw;
                }
            }
            XElement root = XDocument.Parse(text).Root;
            QuadriModelReader.Load(this, root);
            TookFromDisk(text);
            Modified = false;
        }

        private static Dictionary<string, XElement> DiskItems(XElement root)
        {
            var items = new Dictionary<string, XElement>();
            foreach (XElement e in root.Elements("Feature"))
                items["F" + (int)e.Attribute("id")] = e;
            foreach (XElement e in root.Elements("NetElement"))
                items["N" + (int)e.Attribute("id")] = e;
            return items;
        }

        /// <summary>
        /// Remembers the file as it was read or written, to see later what others wrote there.
        /// </summary>
        private void TookFromDisk(string text)
        {
            m_DiskText = text;
            m_DiskItems = DiskItems(XDocument.Parse(text).Root);
        }

        /// <summary>
        /// Features and net elements that changed in the file since it was last read or written
        /// (the server client's receive writes there) replace those in memory, unless they were
        /// changed here too.
        /// </summary>
        private void MergeChangesFromDisk()
        {
            if (m_DiskText == null || FileName == null || !File.Exists(FileName))
                return;
            string text = File.ReadAllText(FileName);
            if (text == m_DiskText)
                return;

            XElement root = XDocument.Parse(text).Root;
            Dictionary<string, XElement> now = DiskItems(root);
            foreach (string key in now.Keys.Union(m_DiskItems.Keys).ToList())
            {
                now.TryGetValue(key, out XElement current);
                m_DiskItems.TryGetValue(key, out XElement before);
                if (current != null && before != null && XNode.DeepEquals(current, before))
                    continue;
                int id = int.Parse(key.Substring(1));
                if (key[0] == 'F')
                {
                    QuadriFeatureItem local = FeatureList.Find(f => f.FeatureId == id);
                    if ((local != null && local.FeatureState != QuadriItemServerState.Unchanged) || DeletedFeatureList.Any(f => f.FeatureId == id))
                        continue;
                    if (local != null)
                        FeatureList.Remove(local);
                    if (current != null)
                        FeatureList.Add(QuadriModelReader.ParseFeature(this, current));
                }
                else
                {
                    QuadriNetElementItem local = NetElementList.Find(n => n.NetElementId == id);
                    if (local != null && local.NetElementState != QuadriItemServerState.Unchanged)
                        continue;
                    if (local != null)
                        NetElementList.Remove(local);
                    if (current != null)
                        NetElementList.Add(QuadriModelReader.ParseNetElement(current).OwnedBy(this));
                }
            }
            m_DiskText = text;
            m_DiskItems = now;
            m_Log.InfoFormat("Took the changes written to {0} into the model.", FileName);
        }

        #endregion

        #region Type registry

        /// <summary>
        /// A model file that names a type registry but holds no feature types takes them from the
        /// local cache; a registry missing there is asked for through the callbacks.
        /// </summary>
        private void EnsureTypeRegistry(XElement root)
        {
            if (TypeRegistryId <= 0 || FeatureTypeList.Count > 0)
                return;
            XElement registry = TypeRegistryCache.Load(TypeRegistryId);
            if (registry == null)
            {
                var args = new RequiredTypeRegistryArgs(Path.ChangeExtension(Path.GetFullPath(FileName), null), TypeRegistryId);
                TypeRegistryNeededDelegate callback = IsFromServer() ? ServerTypeRegistryNeededCallback ?? LocalTypeRegistryNeededCallback : LocalTypeRegistryNeededCallback;
                if (callback != null && callback(args))
                    registry = TypeRegistryCache.Load(TypeRegistryId);
            }
            if (registry == null)
            {
                m_Log.WarnFormat("The type registry {0} of {1} is not in the local cache.", TypeRegistryId, FileName);
                return;
            }
            QuadriModelReader.LoadFeatureTypes(this, registry);
        }

        /// <summary>
        /// Moves the model to another type registry: the feature types (and catalogue) are taken
        /// from the registry file, which is kept in the local cache; the model is saved and read
        /// again.
        /// </summary>
        public void PatchTypeRegistryIdAndReloadModel(int typeRegistryId, string typeRegistryFileName)
        {
            XElement registry = XDocument.Load(typeRegistryFileName).Root;
            TypeRegistryCache.Store(typeRegistryId, registry);
            TypeRegistryId = typeRegistryId;
            QuadriModelReader.LoadFeatureTypes(this, registry);
            XElement catalogue = registry.Element("FeatureCatalogue");
            Catalogue = catalogue == null ? null : new XElement(catalogue);
            Modified = true;
            Save();
            RollbackAndReload(null);
            m_Log.InfoFormat("{0} now uses the type registry {1}.", FileName, typeRegistryId);
        }

        #endregion

        public void Dispose()
        {
            if (m_Disposed)
                return;
            m_Disposed = true;
            if (IsFromServer())
                ServerModelClosedCallback?.Invoke(FileName);
            TaskLocks.Unlock();
            TaskTree.Release();
            Project.Dispose();
        }

        public override string ToString()
        {
            return Name ?? Path.GetFileNameWithoutExtension(FileName);
        }

        /// <summary>
        /// A task type is in the task tree under more than one parent.
        /// </summary>
        public class ModelDoubleParentException : Exception
        {
            public ModelDoubleParentException(string message)
                : base(message)
            {
            }
        }

        /// <summary>
        /// The header of a model file: its internal stream version (the version of the engine's
        /// storage that wrote it) and how it was made.
        /// </summary>
        public sealed class Info : IDisposable
        {
            private const string CompiledInternalStreamVersion = "4.120";
            private readonly string m_FileName;
            private readonly XDocument m_Document;

            private Info(string fileName, XDocument document)
            {
                m_FileName = fileName;
                m_Document = document;
            }

            public static string GetCompiledInternalStreamVersion()
            {
                return CompiledInternalStreamVersion;
            }

            /// <summary>
            /// The stream version the file was written with; null when it names none.
            /// </summary>
            public static string GetInternalStreamVersionFromFile(string fileName)
            {
                return (string)XDocument.Load(fileName).Root.Attribute("streamVersion");
            }

            public static void SetInternalStreamVersionInFile(string fileName, string version)
            {
                XDocument document = XDocument.Load(fileName);
                document.Root.SetAttributeValue("streamVersion", version);
                document.Save(fileName);
            }

            /// <summary>
            /// Writes a new, empty model file; an existing file is replaced only with overwrite.
            /// </summary>
            public static Info CreateNew(string fileName, QuadriModelCategory category, object applicationVersion, int modelVersion, bool overwrite)
            {
                if (File.Exists(fileName) && !overwrite)
                    throw new IOException("The model file " + fileName + " exists.");
                var root = new XElement("Model", new XAttribute("name", Path.GetFileNameWithoutExtension(fileName)), new XAttribute("typeRegistry", 0),
                    new XAttribute("modelVersion", modelVersion), new XAttribute("application", applicationVersion?.ToString() ?? ""));
                if (category != QuadriModelCategory.Local)
                    root.Add(new XAttribute("category", category));
                var info = new Info(fileName, new XDocument(root));
                string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
                Directory.CreateDirectory(directory);
                info.Save();
                return info;
            }

            public string InternalStreamVersion
            {
                get { return (string)m_Document.Root.Attribute("streamVersion"); }
                set { m_Document.Root.SetAttributeValue("streamVersion", value); }
            }

            public void Save()
            {
                m_Document.Save(m_FileName);
            }

            public void Dispose()
            {
            }
        }
    }

    public partial class QuadriProject : QuadriProjectBase
    {
        internal QuadriProject(QuadriModel model)
            : base(model)
        {
        }

        public FeatureCatalogueInfo FeatureCatalogue
        {
            get
            {
                XElement c = m_Model.Catalogue;
                return new FeatureCatalogueInfo(m_Model.TypeRegistryId, (string)c?.Attribute("name") ?? m_Model.Name, (string)c?.Attribute("standard") ?? "",
                    (string)c?.Attribute("version") ?? m_Model.TypeRegistryId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    (string)c?.Attribute("date") ?? "", (string)c?.Attribute("owner") ?? "", (string)c?.Attribute("producer") ?? "");
            }
        }

        /// <summary>
        /// The coordinate reference system of the model; undefined when the model names none.
        /// </summary>
        public ICrsData CRS
        {
            get { return m_Model.Crs ?? new WorldReferenceSystem(); }
        }

        /// <summary>
        /// The features deleted in this workset whose deletion is not shared yet.
        /// </summary>
        public QuadriFeatureSet GetDeletedFeatureSet()
        {
            EnsureNotDisposed();
            return NewFeatureSet(new List<QuadriFeatureItem>(m_Model.DeletedFeatureList));
        }

        public QuadriNetElementSet GetDeletedNetElementSet()
        {
            EnsureNotDisposed();
            return NewNetElementSet(m_Model.NetElementList.FindAll(n => n.IsDeleted));
        }

        public QuadriNetElementSet GetNetElements(QuadriNetElementQuery query, bool fromMemory)
        {
            EnsureNotDisposed();
            return NewNetElementSet(m_Model.NetElementList.FindAll(n => query.NetElementIds.Contains(n.NetElementId)));
        }

        public QuadriNetElementSet GetNetElementSetFromIds(QuadriModel model, IEnumerable<int> netElementIds)
        {
            EnsureNotDisposed();
            var ids = new HashSet<int>(netElementIds ?? Enumerable.Empty<int>());
            return NewNetElementSet(model.NetElementList.FindAll(n => ids.Contains(n.NetElementId)));
        }

        /// <summary>
        /// The changed (inserted, updated) features and net elements flagged
        /// UnderConstructionPersistable, which must not be shared.
        /// </summary>
        public void GetChangedUnderConstructionPersistableObjects(out List<int> features, out List<int> netElements)
        {
            features = m_Model.FeatureList.Where(f => f.FeatureState != QuadriItemServerState.Unchanged && QuadriFlags.IsSet(f.Flags, QuadriFlags.UnderConstructionPersistable))
                .Select(f => f.FeatureId).ToList();
            netElements = m_Model.NetElementList.Where(n => n.NetElementState != QuadriItemServerState.Unchanged && QuadriFlags.IsSet(n.Flags, QuadriFlags.UnderConstructionPersistable))
                .Select(n => n.NetElementId).ToList();
        }

        /// <summary>
        /// Validates every feature and net element of the project (see QuadriProjectBase); the
        /// results are kept in LastValidationResults.
        /// </summary>
        public new bool ValidateDataSet(bool dirtyOnly, bool updateFlags, bool includeUnchanged, out bool foundFatal)
        {
            base.ValidateDataSet(dirtyOnly, updateFlags, includeUnchanged, out foundFatal);
            var results = QuadriValidator.ValidateFeatures(m_Model.FeatureList);
            results.AddRange(QuadriValidator.ValidateNetElements(m_Model, m_Model.NetElementList));
            LastValidationResults = results;
            return QuadriValidator.Evaluate(results, out foundFatal);
        }

        private unsafe QuadriFeatureSet NewFeatureSet(List<QuadriFeatureItem> features)
        {
            return new QuadriFeatureSet(m_Model, this, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(features));
        }

        private unsafe QuadriNetElementSet NewNetElementSet(List<QuadriNetElementItem> netElements)
        {
            return new QuadriNetElementSet(m_Model, this, QuadriBaseSet.NewPool(), nvdb.GenericSet.New(netElements));
        }
    }

    /// <summary>
    /// The server a workset comes from, as its server-properties file names it.
    /// </summary>
    public class QuadriServerSource
    {
        internal QuadriServerSource(string serverFileName)
        {
            FileName = serverFileName;
            Properties = new QuadriServerSourceProperties(XDocument.Load(serverFileName).Root);
        }

        public string FileName { get; private set; }

        public QuadriServerSourceProperties Properties { get; private set; }
    }

    public class QuadriServerSourceProperties
    {
        internal QuadriServerSourceProperties(XElement root)
        {
            TcpsProjectId = (string)root.Element("TcpsProjectId") ?? "";
        }

        /// <summary>
        /// The cloud project the workset is linked to; empty for none.
        /// </summary>
        public string TcpsProjectId { get; private set; }
    }

    /// <summary>
    /// The local cache of type registries: one file per registry id, in the model file format
    /// (its FeatureType elements and FeatureCatalogue are the registry).
    /// </summary>
    internal static class TypeRegistryCache
    {
        internal static string PathOf(int typeRegistryId)
        {
            return Path.Combine(Cyvovo.Beldalio.BeldalioConfiguration.TypeRegistryFolder, typeRegistryId + ".xml");
        }

        internal static XElement Load(int typeRegistryId)
        {
            string file = PathOf(typeRegistryId);
            return File.Exists(file) ? XDocument.Load(file).Root : null;
        }

        internal static void Store(int typeRegistryId, XElement modelRoot)
        {
            var registry = new XElement("Model", new XAttribute("typeRegistry", typeRegistryId), modelRoot.Elements("FeatureCatalogue"), modelRoot.Elements("FeatureType"));
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(typeRegistryId)));
            registry.Save(PathOf(typeRegistryId));
        }

        /// <summary>
        /// Looks beside the model for a model file of the registry that holds its feature types,
        /// and caches it.
        /// </summary>
        internal static bool FindBeside(RequiredTypeRegistryArgs args)
        {
            string folder = Path.GetDirectoryName(args.ProjectName);
            if (folder == null || !Directory.Exists(folder))
                return false;
            foreach (string file in Directory.GetFiles(folder))
            {
                XElement root;
                try
                {
                    root = XDocument.Load(file).Root;
                }
                catch (Exception e) when (e is System.Xml.XmlException || e is IOException || e is UnauthorizedAccessException)
                {
                    continue;
                }
                if (root?.Name == "Model" && (int?)root.Attribute("typeRegistry") == args.TypeRegistryId && root.Elements("FeatureType").Any())
                {
                    Store(args.TypeRegistryId, root);
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Facts kept with a model: its area of interest (an empty one reads as null).
    /// </summary>
    public partial class QuadriModelInformation
    {
        private readonly QuadriModel m_Model;

        internal QuadriModelInformation(QuadriModel model)
        {
            m_Model = model;
        }

        public Polygon2D AreaOfInterest
        {
            get
            {
                if (m_Model.AreaOfInterest.Count == 0)
                    return null;
                var polygon = new Polygon2D();
                polygon.AddRange(m_Model.AreaOfInterest.Select(p => new Point2D(p.X, p.Y)));
                return polygon;
            }
            set
            {
                m_Model.AreaOfInterest.Clear();
                if (value != null)
                    m_Model.AreaOfInterest.AddRange(value.Select(p => new Point3D(p.X, p.Y, 0)));
                m_Model.MarkModified();
            }
        }
    }
}
