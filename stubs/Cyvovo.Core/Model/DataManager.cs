// Stand-in for the host's data manager (Cyvovo.Core): the open models, the active one and the
// current model set.
using System;
using System.Collections.Generic;
using Cyvovo.Core.Collections;

namespace Cyvovo.Core.Model
{
    public partial class DataManager : IDataManager
    {
        private readonly ObservableCollection<IModel> m_Models = new ObservableCollection<IModel>();
        private IModel m_ActiveModel;

        public DataManager()
        {
            m_Models.CollectionChanged += ModelsCollectionChanged;
        }

        public event EventHandler ActiveModelChanged;

        public event EventHandler ModelsChanged;

        /// <summary>
        /// Removing the active model leaves no model active.
        /// </summary>
        public IList<IModel> Models
        {
            get { return m_Models; }
        }

        /// <summary>
        /// Setting a model that is not open yet opens it.
        /// </summary>
        public IModel ActiveModel
        {
            get { return m_ActiveModel; }
            set
            {
                if (value != null && !m_Models.Contains(value))
                    m_Models.Add(value);
                m_ActiveModel = value;
                ActiveModelChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The set the open models belong to; null when there is none.
        /// </summary>
        public IModelSet CurrentModelSet { get; set; }

        private void ModelsCollectionChanged(object sender, ObservableCollectionEventArgs<IModel> e)
        {
            if (e.ChangeType == CollectionChangeType.Removed && e.ChangedItem == m_ActiveModel)
                ActiveModel = null;
            ModelsChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
