// Stand-in for the host's data manager (Cyvovo.Core): the open models and the active one.
using System;
using System.Collections.Generic;

namespace Cyvovo.Core.Model
{
    public class DataManager : IDataManager
    {
        private readonly List<IModel> m_Models = new List<IModel>();
        private IModel m_ActiveModel;

        public event EventHandler ActiveModelChanged;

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
    }
}
