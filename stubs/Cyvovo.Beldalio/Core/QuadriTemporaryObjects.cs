// Stand-in for the model engine (Cyvovo.Beldalio.Core): temporary objects of a model, which are
// drawn with it but never saved (server locks, ...), and the query that lists them.
using System.Collections.Generic;
using System.Linq;

namespace Cyvovo.Beldalio.Core
{
    public abstract class QuadriTemporaryObject
    {
        protected QuadriTemporaryObject(QuadriModel model)
        {
            Model = model;
        }

        public QuadriModel Model { get; private set; }

        public bool Enabled { get; set; }
    }

    /// <summary>
    /// A lock another workset holds on the server, with the feature types it may update.
    /// </summary>
    public class TemporaryLockObject : QuadriTemporaryObject
    {
        private readonly HashSet<int> m_UpdateableFeatureTypeIds;

        public TemporaryLockObject(QuadriModel model, int lockId, string userName, IEnumerable<int> updateableFeatureTypeIds)
            : base(model)
        {
            LockId = lockId;
            UserName = userName;
            m_UpdateableFeatureTypeIds = new HashSet<int>(updateableFeatureTypeIds ?? Enumerable.Empty<int>());
        }

        public int LockId { get; private set; }

        public string UserName { get; private set; }

        public bool InConflict { get; set; }

        public bool HasUpdateableFeatures
        {
            get { return m_UpdateableFeatureTypeIds.Count > 0; }
        }

        /// <summary>
        /// Two locks conflict when both may update a feature type.
        /// </summary>
        public bool CheckIfInConflict(TemporaryLockObject other)
        {
            return other != null && m_UpdateableFeatureTypeIds.Overlaps(other.m_UpdateableFeatureTypeIds);
        }
    }

    /// <summary>
    /// A boundary drawn with the model, such as a project's area of interest.
    /// </summary>
    public class TempBoundaryObject : QuadriTemporaryObject
    {
        public TempBoundaryObject(QuadriModel model, Cyvovo.Core.Math.Polygon2D boundary)
            : base(model)
        {
            Boundary = boundary;
        }

        public Cyvovo.Core.Math.Polygon2D Boundary { get; private set; }
    }

    /// <summary>
    /// Selects every temporary object of a model.
    /// </summary>
    public partial class TemporaryModelQuery
    {
    }

    public class QuadriTemporaryObjectSet
    {
        private readonly List<QuadriTemporaryObject> m_Items;

        internal QuadriTemporaryObjectSet(List<QuadriTemporaryObject> items)
        {
            m_Items = items;
        }

        public int Count
        {
            get { return m_Items.Count; }
        }

        public QuadriTemporaryObject GetItem(int index)
        {
            return m_Items[index];
        }
    }

    public class QuadriTemporaryObjects
    {
        private readonly List<QuadriTemporaryObject> m_Objects = new List<QuadriTemporaryObject>();

        internal QuadriTemporaryObjects()
        {
        }

        public void AddTemporaryObject(QuadriTemporaryObject temporaryObject)
        {
            if (!m_Objects.Contains(temporaryObject))
                m_Objects.Add(temporaryObject);
        }

        public void RemoveTemporaryObject(QuadriTemporaryObject temporaryObject)
        {
            m_Objects.Remove(temporaryObject);
        }

        public QuadriTemporaryObjectSet RunTemporaryModelQuery(TemporaryModelQuery query)
        {
            return new QuadriTemporaryObjectSet(new List<QuadriTemporaryObject>(m_Objects));
        }
    }
}
