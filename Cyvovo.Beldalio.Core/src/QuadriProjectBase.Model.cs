using System;
using System.Collections.Generic;
using System.Globalization;
using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.Math;

namespace Cyvovo.Beldalio.Core
{
    /// <summary>
    /// The project's work on its model: queries, counts, validation, cleanup and coordinate
    /// operations. The in-memory model keeps no change state, so every object counts as dirty.
    /// </summary>
    public abstract partial class QuadriProjectBase
    {
        protected QuadriModel m_Model;

        /// <summary>
        /// The native project refers back to the model until the project is released.
        /// </summary>
        protected unsafe QuadriProjectBase(QuadriModel model)
        {
            m_Model = model;
            m_Project = nvdb.Project.New(model);
        }

        /// <summary>
        /// The model this project belongs to.
        /// </summary>
        public QuadriModel Model
        {
            get
            {
                EnsureNotDisposed();
                return m_Model;
            }
        }

        /// <summary>
        /// The attribute type groups of the type registry.
        /// </summary>
        public QuadriAttributeTypeGroupCollection AttributeTypeGroups
        {
            get
            {
                EnsureNotDisposed();
                if (null == m_AttributeTypeGroups)
                    m_AttributeTypeGroups = new QuadriAttributeTypeGroupCollection(m_Model.AttributeTypeGroupList);
                return m_AttributeTypeGroups;
            }
        }

        private unsafe void releaseDelayedNativeResources()
        {
            if (m_Project != null)
            {
                nvdb.Project.Delete(m_Project);
                m_Project = null;
            }
        }

        /// <summary>
        /// Gets all feature types of the type registry.
        /// </summary>
        public QuadriFeatureTypeSet GetCompleteFeatureTypeSet()
        {
            EnsureNotDisposed();
            return new QuadriFeatureTypeSet(m_Model.FeatureTypeList);
        }

        /// <summary>
        /// Rebuilds the project extent from the points of all features. Without force an existing
        /// extent is kept.
        /// </summary>
        public void UpdateGeoIndex(bool force)
        {
            if (m_BoundingBox != null && !force)
                return;

            var box = new BoundingBox3D();
            foreach (QuadriFeatureItem feature in m_Model.FeatureList)
                foreach (Point3D point in feature.Points)
                    box.Add(point);
            m_BoundingBox = box;
        }

        /// <summary>
        /// Gets the features that the query selects. All features are held in memory, so both
        /// sources give the same result.
        /// </summary>
        public unsafe QuadriFeatureSet GetFeatures(QuadriFeatureQuery query, bool fromMemory)
        {
            EnsureNotDisposed();
            List<QuadriFeatureItem> features = m_Model.FeatureList.FindAll(query.Matches);
            return newFeatureSet(features);
        }

        /// <summary>
        /// Gets all features of the project.
        /// </summary>
        public QuadriFeatureSet GetCompleteFeatureSet()
        {
            EnsureNotDisposed();
            return newFeatureSet(new List<QuadriFeatureItem>(m_Model.FeatureList));
        }

        /// <summary>
        /// Gets all net elements of the project.
        /// </summary>
        public unsafe QuadriNetElementSet GetCompleteNetElementSet()
        {
            EnsureNotDisposed();
            var netElements = new List<QuadriNetElementItem>(m_Model.NetElementList);
            return new QuadriNetElementSet(m_Model, this, QuadriBaseSet.NewPool(), nvdb.GenericSet.New(netElements));
        }

        /// <summary>
        /// Gets a native set holding the one feature with the id, in the given pool; null when
        /// there is no such feature.
        /// </summary>
        internal unsafe nvdb.FeatureSet* GetFeatureSetForSingleFeature(int featureId, nvdb.ObjectPool* pool, bool fromMemory)
        {
            QuadriFeatureItem feature = m_Model.FeatureList.Find(f => f.FeatureId == featureId);
            if (feature == null)
                return null;

            pool->ObjectCount++;
            return (nvdb.FeatureSet*)nvdb.GenericSet.New(new List<QuadriFeatureItem> { feature });
        }

        /// <summary>
        /// Gets the number of features in the project.
        /// </summary>
        public int GetFeatureCount(bool fromMemory)
        {
            EnsureNotDisposed();
            return m_Model.FeatureList.Count;
        }

        /// <summary>
        /// Gets the features that are placed on a deleted net element, and the ids of those
        /// deleted net elements.
        /// </summary>
        public QuadriFeatureSet GetFeaturesConnectedToDeletedNetElements(out List<int> deletedNetElementIDs)
        {
            EnsureNotDisposed();
            var deleted = new HashSet<int>();
            foreach (QuadriNetElementItem netElement in m_Model.NetElementList)
                if (netElement.IsDeleted)
                    deleted.Add(netElement.NetElementId);

            var features = new List<QuadriFeatureItem>();
            var pointedTo = new List<int>();
            foreach (QuadriFeatureItem feature in m_Model.FeatureList)
            {
                List<int> ids = feature.NetElementIds.FindAll(deleted.Contains);
                if (ids.Count == 0)
                    continue;
                features.Add(feature);
                foreach (int id in ids)
                    if (!pointedTo.Contains(id))
                        pointedTo.Add(id);
            }
            deletedNetElementIDs = pointedTo;
            return newFeatureSet(features);
        }

        /// <summary>
        /// Transforms the points of every feature. A feature counts when all its points were
        /// transformed; the model holds no flags, so includeFlags adds nothing.
        /// </summary>
        public int TryCoordinateOperation(CoordinateOperation coordOp, bool includeFlags)
        {
            EnsureNotDisposed();
            int done = 0;
            foreach (QuadriFeatureItem feature in m_Model.FeatureList)
            {
                bool ok = true;
                foreach (Point3D point in feature.Points)
                {
                    double x = 0, y = 0, z = 0;
                    if (coordOp.Transform(point.X, point.Y, point.Z, ref x, ref y, ref z))
                    {
                        point.X = x;
                        point.Y = y;
                        point.Z = z;
                    }
                    else
                    {
                        ok = false;
                    }
                }
                if (ok)
                    done++;
            }
            UpdateGeoIndex(true);
            return done;
        }

        /// <summary>
        /// A feature of an unknown feature type is fatal; a value of an attribute type that its
        /// feature type lacks, or that does not parse as its value type, is an error. Read-only
        /// objects are not held by the in-memory model.
        /// </summary>
        public bool ValidateDataSet(bool dirtyOnly, bool updateFlags, bool includeUnchanged, bool validateReadOnlyObjects, out bool foundFatal)
        {
            EnsureNotDisposed();
            foundFatal = false;
            bool valid = true;
            foreach (QuadriFeatureItem feature in m_Model.FeatureList)
            {
                if (feature.FeatureType == null)
                {
                    m_Log.ErrorFormat("Feature {0} has the unknown feature type {1}.", feature.FeatureId, feature.FeatureTypeId);
                    foundFatal = true;
                    valid = false;
                    continue;
                }
                foreach (QuadriBaseAttribute attribute in feature.Attributes.All)
                {
                    QuadriAttributeType type = feature.FeatureType.AttributeTypes.Find(t => t.Id == attribute.AttributeTypeId);
                    if (type == null)
                    {
                        m_Log.ErrorFormat("Feature {0}: attribute type {1} is not part of feature type {2}.", feature.FeatureId, attribute.AttributeTypeId, feature.FeatureType.Name);
                        valid = false;
                    }
                    else if (!isValidValue(type.ValueType, attribute.Text))
                    {
                        m_Log.ErrorFormat("Feature {0}: '{1}' is not a valid {2} value of {3}.", feature.FeatureId, attribute.Text, QuadriAttributeValueTypeNames.ToFileName(type.ValueType), type.Name);
                        valid = false;
                    }
                }
            }
            if (updateFlags)
                UpdateGeoIndex(true);
            return valid;
        }

        /// <summary>
        /// Removes objects as the flags say. Given ids limit the cleanup to those features and net
        /// elements; null means all of them.
        /// </summary>
        public void Cleanup(QuadriProjectCleanupFlag projectCleanupFlag, bool cleanupReadOnlyObject, ICollection<int> featureIds, ICollection<int> netElementIds)
        {
            EnsureNotDisposed();
            Predicate<QuadriFeatureItem> inFeatures = f => featureIds == null || featureIds.Contains(f.FeatureId);

            if ((projectCleanupFlag & QuadriProjectCleanupFlag.RemoveIncompletedObject) != 0)
                m_Model.FeatureList.RemoveAll(f => inFeatures(f) && f.FeatureType == null);

            var removedNetElements = new HashSet<int>();
            if ((projectCleanupFlag & QuadriProjectCleanupFlag.DeletedNetElements) != 0)
            {
                foreach (QuadriNetElementItem netElement in m_Model.NetElementList)
                    if (netElement.IsDeleted && (netElementIds == null || netElementIds.Contains(netElement.NetElementId)))
                        removedNetElements.Add(netElement.NetElementId);
                m_Model.NetElementList.RemoveAll(n => removedNetElements.Contains(n.NetElementId));
            }

            var existing = new HashSet<int>();
            foreach (QuadriNetElementItem netElement in m_Model.NetElementList)
                existing.Add(netElement.NetElementId);
            foreach (QuadriFeatureItem feature in m_Model.FeatureList)
            {
                feature.NetElementIds.RemoveAll(removedNetElements.Contains);
                if ((projectCleanupFlag & QuadriProjectCleanupFlag.RemoveInvalidAssociation) != 0 && inFeatures(feature))
                    feature.NetElementIds.RemoveAll(id => !existing.Contains(id));
            }
            InvalidateFeatureTypesWithDirtyFeatures();
        }

        /// <summary>
        /// Gets the id of the type registry the project was made with.
        /// </summary>
        public int GetTypeRegistryId()
        {
            return m_Model.TypeRegistryId;
        }

        private unsafe QuadriFeatureSet newFeatureSet(List<QuadriFeatureItem> features)
        {
            return new QuadriFeatureSet(m_Model, this, QuadriBaseSet.NewPool(), (nvdb.FeatureSet*)nvdb.GenericSet.New(features));
        }

        private static bool isValidValue(QuadriAttributeValueType valueType, string text)
        {
            switch (valueType)
            {
            case QuadriAttributeValueType.Integer:
                return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
            case QuadriAttributeValueType.Double:
                return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            case QuadriAttributeValueType.Date:
                return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
            default:
                return true;
            }
        }
    }
}
