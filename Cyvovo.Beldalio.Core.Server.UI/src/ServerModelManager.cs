using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using log4net;

namespace Cyvovo.Beldalio.Core.Server.UI
{
    /// <summary>
    /// The configured server connections (one ServerEntity per *.Server.xml file) and the entity
    /// and server model the user works with. One instance per process.
    /// </summary>
    public class ServerModelManager
    {
        private static readonly ILog m_Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly ServerModelManager m_Instance = new ServerModelManager();

        private readonly ServerEntityCollection m_ServerEntities = new ServerEntityCollection();
        private readonly Dictionary<ServerEntity, DateTime> m_LoadedFileTimes = new Dictionary<ServerEntity, DateTime>();
        private ServerEntity m_ActiveServerEntity;

        private ServerModelManager()
        {
        }

        public static ServerModelManager Instance
        {
            get { return m_Instance; }
        }

        public ServerEntityCollection ServerEntities
        {
            get { return m_ServerEntities; }
        }

        /// <summary>
        /// The entity whose connection changed last. ActiveServerEntityChanged is raised on every
        /// set, also for the same entity, because its connection state is what listeners show.
        /// </summary>
        public ServerEntity ActiveServerEntity
        {
            get { return m_ActiveServerEntity; }
            set
            {
                m_ActiveServerEntity = value;
                ActiveServerEntityChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler ActiveServerEntityChanged;

        /// <summary>
        /// Raised after LoadServerEntities has brought the list in step with the files.
        /// </summary>
        public event EventHandler ServerEntitiesChanged;

        public ServerModel ActiveServerModelModel { get; set; }

        /// <summary>
        /// Reads the *.Server.xml files again. An entity whose file is unchanged since it was read
        /// is kept, with its connection; entities of removed or changed files are replaced.
        /// Files that cannot be read are skipped.
        /// </summary>
        public void LoadServerEntities()
        {
            var kept = new List<ServerEntity>();
            foreach (Utilities.FileProperties file in Utilities.MakeListOfServerPropertiesFiles())
            {
                DateTime written = File.GetLastWriteTimeUtc(file.FullFileName);
                ServerEntity entity = m_ServerEntities.FirstOrDefault(e => string.Equals(e.ServerFileName, file.FullFileName, StringComparison.OrdinalIgnoreCase));
                DateTime loaded;
                if (entity == null || !m_LoadedFileTimes.TryGetValue(entity, out loaded) || loaded != written)
                {
                    entity = new ServerEntity(file);
                    if (entity.ServerProperties == null)
                    {
                        m_Log.WarnFormat("Server connection file '{0}' could not be read", file.FullFileName);
                        continue;
                    }
                }
                m_LoadedFileTimes[entity] = written;
                kept.Add(entity);
            }

            foreach (ServerEntity old in m_ServerEntities.Where(e => !kept.Contains(e)).ToList())
            {
                if (old.IsConnected)
                {
                    old.LogOff();
                }
                m_ServerEntities.Remove(old);
                m_LoadedFileTimes.Remove(old);
                if (old == m_ActiveServerEntity)
                {
                    m_ActiveServerEntity = null;
                }
            }

            foreach (ServerEntity entity in kept.Where(e => !m_ServerEntities.Contains(e)))
            {
                m_ServerEntities.Add(entity);
            }

            m_Log.DebugFormat("{0} server connections loaded", m_ServerEntities.Count);
            ServerEntitiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
