// Stand-in for the model engine (Cyvovo.Beldalio.Core): the options and task serializer of the
// property-set tool. The options collect the objects added, changed and removed while the tool is
// active; the serializer stores the features the tool last changed.
using System.Collections.Generic;
using Cyvovo.Core.Model;
using Cyvovo.Core.Tools;

namespace Cyvovo.Beldalio.Core
{
    public class AddPropertyToolOptions : ToolOptions
    {
        private readonly List<IObjectBase> m_AddedObjects = new List<IObjectBase>();
        private readonly List<IObjectBase> m_ModifiedObjects = new List<IObjectBase>();

        public IList<IObjectBase> AddedObjects
        {
            get { return m_AddedObjects.AsReadOnly(); }
        }

        public IList<IObjectBase> ModifiedObjects
        {
            get { return m_ModifiedObjects.AsReadOnly(); }
        }

        /// <summary>
        /// Records objects as added (isNew) or changed; an object already recorded stays as it is.
        /// </summary>
        public void AddObjects(ObjectCollection objects, bool isNew)
        {
            if (objects == null)
                return;
            bool changed = false;
            foreach (IObjectBase obj in objects)
            {
                if (m_AddedObjects.Contains(obj) || m_ModifiedObjects.Contains(obj))
                    continue;
                (isNew ? m_AddedObjects : m_ModifiedObjects).Add(obj);
                changed = true;
            }
            if (changed)
                NotifyChange();
        }

        public void RemoveObjects(ObjectCollection objects)
        {
            if (objects == null)
                return;
            bool changed = false;
            foreach (IObjectBase obj in objects)
                changed |= m_AddedObjects.Remove(obj) | m_ModifiedObjects.Remove(obj);
            if (changed)
                NotifyChange();
        }

        public override void Reset()
        {
            m_AddedObjects.Clear();
            m_ModifiedObjects.Clear();
            NotifyChange();
        }
    }

    public class AddPropertyToolTaskSerializer : TaskSerializerBase
    {
        public const string TAG = "PropertySetTool";

        private static readonly TaskPropertyDefinition m_LastModifiedFeatures = new TaskPropertyDefinition(
            "LAST_MODIFIED_FEATURES", "Modified features", "The features the tool changed", TaskPropertyType.SelectionProperty);

        protected override TaskTypeDefinition InitializeDefinition()
        {
            return new TaskTypeDefinition(TAG, "Set properties", "Sets properties on features", null, null, new[] { m_LastModifiedFeatures });
        }

        /// <summary>
        /// The features the task's tool changed last; null when the serializer reads no task.
        /// </summary>
        public QuadriSelection LastModifiedFeatures
        {
            get { return IsInitialized ? GetSelection(m_LastModifiedFeatures) : null; }
            set { SetSelection(m_LastModifiedFeatures, value); }
        }
    }
}
