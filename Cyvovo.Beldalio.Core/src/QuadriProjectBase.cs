using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Cyvovo.Core;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Exceptions;
using Cyvovo.Core.Log;
using Cyvovo.Core.Math;
using Cyvovo.Core.Model;
using Cyvovo.Core.UnitConfiguration;
using Cyvovo.Core.UnitTransformation;

namespace Cyvovo.Beldalio.Core
{
    /// <summary>
    /// A Quadri project.
    /// </summary>
    public abstract partial class QuadriProjectBase : QuadriBase, IFeatureTypeIndex, IAttributeTypeIndex
    {
        /// <summary>
        /// One logger is shared by all project instances; RunDefaultQueries and logTypeRegistryId
        /// write to it.
        /// </summary>
        static private log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(QuadriProjectBase));

        private bool m_AutomaticValidation = false;

        /// <summary>
        /// Raw pointer into the native project. It is read only through ProjectPtr and
        /// NativeProject, and both of them check for disposal first.
        /// </summary>
        protected unsafe nvdb.Project* m_Project = null;

        protected BoundingBox3D m_BoundingBox = null;

        protected QuadriFeatureTypeGroupCollection m_FeatureTypeGroups = null;
        protected QuadriAttributeTypeGroupCollection m_AttributeTypeGroups = null;

        protected QuadriSubModelManager m_subModelManager = null;

        internal System.Collections.Generic.Dictionary<int, string> m_IdToFeatureString;

        protected unsafe QuadriProjectObserver* m_QuadriProjectObserver = null;
        protected bool m_ResumingNotifications = false;
        protected int m_geographicalMemoryIndexGridSize;

        private bool m_IsWritable = true;

        /// <summary>
        /// A null value means the set is invalidated and has to be computed again;
        /// InvalidateFeatureTypesWithDirtyFeatures resets it to null.
        /// </summary>
        protected HashSet<int> m_FeatureTypesWithDirtyFeatures = null;

        /// <summary>
        /// Built lazily on the first read of FeatureTypes and cached after that. Nothing in this
        /// file resets it, so later changes to the feature type set do not show up here.
        /// </summary>
        private Cyvovo.Core.Collections.ReadOnlyDictionary<int, QuadriFeatureTypeItem> m_ReadOnlyFeatureTypes = null;
        private Cyvovo.Core.Collections.ReadOnlyDictionary<int, QuadriFeatureTypeItem> m_WritableFeatureTypes = null;
        private QuadriShapeAttributeTypeSet m_shapeAttributeTypes = null;
        private Cyvovo.Core.Collections.ReadOnlyDictionary<int, QuadriAttributeType> m_ReadOnlyAttributeTypes = null;
        private FeatureCatalogueInfo m_FeatureCatalogueInfo = null;

        /// <summary>
        /// Frees the managed wrappers around native type groups and then releases the delayed
        /// native resources. It does nothing if the instance is already disposed, so it can be
        /// called twice without freeing anything twice.
        /// </summary>
        private void disposeNativeResources()
        {
            if (IsDisposed() == false)
            {
                // Each group is set to null after disposal so that a later call cannot dispose it
                // again.
                if (null != m_FeatureTypeGroups)
                {
                    m_FeatureTypeGroups.Dispose();
                    m_FeatureTypeGroups = null;
                }
                if (null != m_AttributeTypeGroups)
                {
                    m_AttributeTypeGroups.Dispose();
                    m_AttributeTypeGroups = null;
                }
                // This runs last, after the type group wrappers that may still refer to native
                // data are gone.
                releaseDelayedNativeResources();
            }
        }

        /// <summary>
        /// The pointer to the native Quadri project.
        /// </summary>
        public unsafe System.IntPtr ProjectPtr
        {
            get
            {
                // The check comes before the pointer is wrapped, so callers never get an IntPtr to
                // a project that has been freed.
                EnsureNotDisposed();
                System.IntPtr ptr = new System.IntPtr(m_Project);
                return ptr;
            }
        }

        /// <summary>
        /// The feature types in the project stored as a Dictionary Id to Own type.
        /// This list can changed if the project contains readonly features and H9 database files.
        /// The FeatureTypes changes depending on what QuadriProjectCreateArgs.RefLinkPartAttributeTypeIds 
        /// are used when creating the project.
        /// </summary>
        /// <value>a read only dictionary with the feature types</value>
        public virtual Cyvovo.Core.Collections.ReadOnlyDictionary<int, QuadriFeatureTypeItem> FeatureTypes
        {
            get
            {
                EnsureNotDisposed();
                // The lookup is built once. Dictionary.Add throws if the set holds two items with
                // the same FeatureTypeId.
                if (null == m_ReadOnlyFeatureTypes)
                {
                    QuadriFeatureTypeSet featTypeSet = GetCompleteFeatureTypeSet();

                    // The capacity is presized to the item count so the dictionary never has to
                    // grow while it is filled.
                    System.Collections.Generic.Dictionary<int, QuadriFeatureTypeItem> featureTypes = new System.Collections.Generic.Dictionary<int, QuadriFeatureTypeItem>(featTypeSet.Count);
                    for (int i = 0; i < featTypeSet.Count; i++)
                    {
                        QuadriFeatureTypeItem item = featTypeSet.GetItem(i);
                        featureTypes.Add(item.FeatureTypeId, item);
                    }
                    m_ReadOnlyFeatureTypes = new Cyvovo.Core.Collections.ReadOnlyDictionary<int, QuadriFeatureTypeItem>(featureTypes);
                }
                return m_ReadOnlyFeatureTypes;
            }
        }

        /// <summary>
        /// If this property is set all modifications to the quadri model will automatically be validated.
        /// The default value is false.
        /// </summary>
        public bool AutomaticValidation
        {
            get { return m_AutomaticValidation; }
            set { m_AutomaticValidation = value; }
        }

        /// <summary>
        /// The size in metres of the grid used by the geographical memory index. This property can only be set 
        /// in the Feature manager.
        /// </summary>
        public int GeographicalMemoryIndexGridSize
        {
            get { return m_geographicalMemoryIndexGridSize; }
            set 
            {
                // An assignment with the same value returns early, which skips a full geo index
                // rebuild.
                if (m_geographicalMemoryIndexGridSize != value) 
                {
                    m_geographicalMemoryIndexGridSize = value;
                    // A change of grid size makes the existing geo index cells invalid, so the
                    // index is rebuilt here.
                    UpdateGeoIndex(true);
                }
            }
        }

        /// <summary>
        /// Gets a QuadriFeatureSet containing all Features of the given type.
        /// Since the result is unbounded, extra care must be taken when using this method
        /// to avoid memory issues.
        /// 
        /// Limits the search on whether the features are already in memory or not.
        /// It is much faster to get the Committed features if the features are already in memory.
        /// </summary>
        /// <param name="featureTypeId"> The ID of the featurty type to query for.</param>
        /// <param name="fromMemory"> Flag whether to search the in-memory features or the commited features.</param>
        /// <returns>A FeatureSet for the queried FeatureType. Null if there is a problem with the query.</returns>
        public QuadriFeatureSet GetFeaturesByType(int featureTypeId, bool fromMemory)
        {
            QuadriFeatureQuery query = new QuadriFeatureQuery(Model.ModelId);
            // SelectAll is turned off so that only the single feature type added below is queried,
            // and all of its locations are selected.
            query.SelectAll = false;
            query.SelectAllLocations = true;

            QuadriFeatureTypeItem type = query.SelectedFeatureTypes.Add(featureTypeId);
            // FullType asks for every feature of the type. This is the unbounded result that the
            // summary warns about.
            type.SelectionMode = FeatureTypeSelectionMode.FullType;

            return GetFeatures(query, fromMemory);
        }

        /// <summary>
        /// Gets a QuadriFeatureItem based on the featur id
        /// </summary>
        /// <param name="featureId"> The ID of the feature to query for.</param>
        /// <returns>A FeatureItem for the queried FeatureId. Null if the feature id does not exist in the featured set</returns>
        public unsafe QuadriFeatureItem GetFeatureItemFromId(int featureId)
        {
            // The pool is allocated on the unmanaged heap and given to the returned feature set.
            // It is freed on the path that returns null.
            nvdb.ObjectPool* pool = (nvdb.ObjectPool*)Marshal.AllocHGlobal(sizeof(nvdb.ObjectPool));
            *pool = new nvdb.ObjectPool();
            nvdb.FeatureSet* fset = GetFeatureSetForSingleFeature(featureId, pool, true);

            if (fset != null)
            {
                QuadriFeatureSet feats = new QuadriFeatureSet(Model, this, pool, fset);
                // Keeps this project reachable until the native calls are done, so the finalizer
                // cannot release m_Project while fset is still in use.
                GC.KeepAlive(this);
                return feats.GetItemFromID(featureId);
            }
            Marshal.FreeHGlobal(new System.IntPtr(pool));
            GC.KeepAlive(this);
            return null;
        }


        /// <summary>
        /// Gets the number of features in the project.
        /// </summary>
        /// <returns></returns>
        public int GetFeatureCount()
        {
            // The argument false is passed on to the overload that takes a flag.
            return GetFeatureCount(false);
        }

        /// <summary>
        /// Gets the number of FeatureTypes
        /// </summary>
        /// <returns></returns>
        public int GetFeatureTypeCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets the number of flags in the project.
        /// <returns></returns>
        ///</summary>
        public int GetPointCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets the number of task types in the project.
        /// <returns></returns>
        ///</summary>
        public int GetTaskTypeCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets the number of summary tasks in the project.
        /// <returns></returns>
        ///</summary>
        public int GetSummaryTaskCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets the number of tasks in the project.
        /// <returns></returns>
        ///</summary>
        public int GetTaskCount()
        {
            // Only tasks are counted here, as task definitions under the task root. The other
            // count methods in this file always return 0.
            return m_Model.TaskRoot.CountDefinitions();
        }

        /// <summary>
        /// Gets the number of network links in the project.
        /// <returns></returns>
        ///</summary>
        public int GetNetworkLinkCount()
        {
            return 0;
        }

        /// <summary>
        /// Gets the number of network nodes in the project.
        /// <returns></returns>
        ///</summary>
        public int GetNetworkNodeCount()
        {
            return 0;
        }

        /// <summary>
        /// Tries to perform a @see CoordinateOperation on the features and potential flags of the model.
        /// The result is undefined if the CoordinateOperation fails.
        /// Note that no CRS transformation is fixed for the file after this operation.
        /// </summary> 
        /// <param name="coordOp">the CoordinateOperation</param>
        /// <returns>the number of features, tasks and points that this model has been succefully performed for.</returns>
        public int TryCoordinateOperation(CoordinateOperation coordOp)
        {
            // The argument true is passed on to the overload that takes a flag.
            return TryCoordinateOperation(coordOp, true);
        }

        /// <summary>
        /// All dirty datasets are validated when calling this method.
        /// Validation includes updating geoIndex, updating geometry flags and other validation checks defined for
        /// each FeatureType and U_AttributeType. During the validation all system attributes will be calculated.
        /// For features the following system attributes might be set; geoIndex, Z_Min, Z_Max, fileName,
        /// sheetName and SegIndex. For U_AttributeTypes of type geometry the following system attributes
        /// might be set when saving Z_Min, Z_Max, geoIndex, geomType.
        /// </summary>
        /// <returns>True if the validation does not contain any Error or Fatal messages.</returns>
        public bool ValidateDataSet(bool dirtyOnly, bool updateFlags, bool includeUnchanged, out bool foundFatal)
        {
            // validateReadOnlyObjects is passed as false, so read-only objects are never validated
            // through this overload.
            return ValidateDataSet(dirtyOnly, updateFlags, includeUnchanged, false, out foundFatal);
        }
        /// <summary>
        /// Calls ValidateDataSet with includeUnchanged and validateReadOnlyObjects set to false.
        /// </summary>
        /// <returns>True if the validation does not contain any Error or Fatal messages.</returns>
        public bool ValidateDataSet(bool dirtyOnly, bool updateFlags)
        {
            bool foundFatal;
            return ValidateDataSet(dirtyOnly, updateFlags, false, false, out foundFatal);
        }

        /// <summary>
        /// Calls ValidateDataSet with includeUnchanged and validateReadOnlyObjects set to true.
        /// </summary>
        /// <returns>True if the validation does not contain any Error or Fatal messages.</returns>
        public bool ValidateDataSetIncludingUnchangedAndReadOnlyObjects(bool dirtyOnly, bool updateFlags)
        {
            bool foundFatal;
            return ValidateDataSet(dirtyOnly, updateFlags, true, true, out foundFatal);

        }
        /// <summary>
        /// Fetch a larger set of features and network elements and fill up the in memory and geographical buffers
        /// </summary>

        public void RunDefaultQueries()
        {
            // A single stopwatch times both fetches. It is restarted between them so that each log
            // line reports only its own fetch.
            var watch = System.Diagnostics.Stopwatch.StartNew();

            var fs = GetCompleteFeatureSet();

            // fs.Count is read before the null-conditional dispose, so a null result throws here
            // rather than being skipped.
            m_Log.DebugFormat("DefaultQueries fetched {0} features in {1}", fs.Count, watch.Elapsed);

            // The sets are only fetched to fill the in-memory and geographical buffers, so they
            // are disposed right after logging.
            fs?.Dispose();

            watch.Restart();

            var ne = GetCompleteNetElementSet();
            m_Log.DebugFormat("DefaultQueries fetched {0} net elements in {1}", ne.Count, watch.Elapsed);
            ne?.Dispose();
        }
        
        
        /// <summary>
        /// Enables you to configure the cleanup during close/dispose of the Project.
        /// </summary>
        public void Cleanup(QuadriProjectCleanupFlag projectCleanupFlag, bool cleanupReadOnlyObject)
        {
            // Neither of the two extra arguments is given here; null is passed for both.
            Cleanup(projectCleanupFlag, cleanupReadOnlyObject, null, null);
        }


        /// <summary>
        /// These are bit flags meant to be combined. For example, 1 | 4 removes incomplete objects
        /// and invalid associations but leaves outside objects in place.
        /// </summary>
        [Flags]
        public enum QuadriProjectCleanupFlag : uint
        {
            RemoveIncompletedObject = 1u,
            RemoveOutsideObject = 2u,
            RemoveInvalidAssociation = 4u,
            DeletedNetElements = 8u
        }

        /// <summary>
        /// The pointer to the native Quadri project.
        /// </summary>
        internal unsafe nvdb.Project * NativeProject
        {
            get 
            {
                EnsureNotDisposed();
                return m_Project;
            }
        }

        internal void InvalidateFeatureTypesWithDirtyFeatures()
        {
            m_FeatureTypesWithDirtyFeatures = null;
        }

        /// <summary>
        /// Manage the projects submodels
        /// </summary>
        internal QuadriSubModelManager SubModelManager
        {
            get
            {
                // Created lazily without any locking, so two threads reading this at the same time
                // could each build a manager.
                if (null == m_subModelManager)
                {
                    m_subModelManager = new QuadriSubModelManager();
                }
                return m_subModelManager;
            }
        }

        /// <summary>
        /// Logs type registry id and, if it is not the current one (0), the actual type registry id
        /// </summary>
        /// <param name="typeRegistryId">The type registry id to log</param>
        protected void logTypeRegistryId(int typeRegistryId)
        {
            // Zero is the marker for the current registry, so the actual id is queried and logged
            // only when an explicit id was given.
            if (typeRegistryId == 0) // 0 = current TypeRegistryId
                m_Log.InfoFormat("Setting typereg versionid: {0} [Current]", typeRegistryId);
            else
            {
                int log_validateTypeRegistryId = GetTypeRegistryId();
                m_Log.InfoFormat("Setting typereg versionid: {0}, actual typregistry versionid is: {1}.", typeRegistryId, log_validateTypeRegistryId);
            }
        }

        /// <summary>
        /// Dispose all resources held by this instance.
        /// </summary>
        /// <param name="disposing">Indicates whether this is a safe dispose or it is occuring from finalization.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // An explicit dispose frees the managed wrappers and then the native resources. The
            // finally block makes sure the base class is disposed even if that throws.
            if (disposing)
            {
                try
                {
                    disposeNativeResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // During finalization other managed objects may already be finalized, so only the
                // delayed native resources are released and the wrappers are not touched.
                try
                {
                    // must be called first
                    releaseDelayedNativeResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
