// Stand-in for the host's service registry (Cyvovo.Core): services registered by type and found
// again by that type.
using System;
using System.Collections.Generic;

namespace Cyvovo.Core.Application
{
    public partial class ServiceManager
    {
        private readonly Dictionary<Type, object> m_Services = new Dictionary<Type, object>();

        public void AddService(Type serviceType, object service)
        {
            lock (m_Services)
                m_Services[serviceType] = service;
        }

        /// <summary>
        /// The service registered under the type; null when none is.
        /// </summary>
        public object GetService(Type serviceType)
        {
            lock (m_Services)
            {
                object service;
                return m_Services.TryGetValue(serviceType, out service) ? service : null;
            }
        }
    }
}
