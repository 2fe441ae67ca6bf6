using System;
using System.Threading;
using Cyvovo.Core.Log;
using Cyvovo.Core.Model;

namespace Cyvovo.Beldalio.Core
{
    /// <summary>
    /// Parameters used when opening a project using the QuadriTypeRegistryLoader
    /// Besides the parameters set in this class the Project uses the following settings 
    /// from the QuadriTypeRegistryLoader.
    /// StoreQuadriModelInSqlite
    /// </summary>
    public class QuadriConfigurationParams
    {
        /// <summary>
        /// All fields start as null, false or the enum's zero value. The loader has to treat an
        /// unset value as meaning "not provided".
        /// </summary>
        private IDataManager m_dataManager = null;
        private Version m_applicationVersion = null;
        private string m_applicationName = null;
        private ITaskPerformerRegistry m_taskPerformerRegistry = null;
        private bool m_readOnlyAccess = false;
        private bool m_purgeDatabaseOnLoad = false;
        private IUserLoggerProvider m_userLoggerProvider = null;
        private Thread m_mainThread = null;
        private bool m_useSqliteTaskStorage = false;
        /// <summary>
        /// This field has no explicit initializer, so it starts as the enum member with value 0.
        /// </summary>
        private QuadriTaskLoadingMethod m_taskLoadingMethod;
        /// <summary>
        /// Per the class summary, the loader's own StoreQuadriModelInSqlite setting takes
        /// precedence over this one.
        /// </summary>
        private bool m_storeQuadriModelInSqlite = false;

        /// <summary>
        /// The Cyvovo model used by the project.
        /// </summary>
        public IDataManager DataManager
        {
            get { return m_dataManager; }
            set { m_dataManager = value; }
        }

        /// <summary>
        /// The version of the application used in the project loading.
        /// </summary>
        public Version ApplicationVersion
        {
            get { return m_applicationVersion; }
            set { m_applicationVersion = value; }
        }

        /// <summary>
        /// The name of the application used in the project loading.
        /// </summary>
        public string ApplicationName
        {
            get { return m_applicationName; }
            set { m_applicationName = value; }
        }

        /// <summary>
        /// The task performer registry to be used by the project to perform automatic tasks.
        /// </summary>
        public ITaskPerformerRegistry TaskPerformerRegistry
        {
            get { return m_taskPerformerRegistry; }
            set { m_taskPerformerRegistry = value; }
        }
        
        /// <summary>
        /// Set this option for zero or limited write access to the project.
        /// If changes are made in the read only database the project is unable to save those changes.
        /// Currently this setting is only valid if using a <tt>QuadriTypeRegistryLoader</tt> with a writeable
        /// database and lock mode other than Complete.
        /// This property is superseded by same property in <tt>QuadriTypeRegistryLoader</tt>
        /// </summary>
        public bool ReadOnlyAccess
        {
            // This flag has an effect only under the conditions listed above. Otherwise the
            // loader's own setting decides.
            get { return m_readOnlyAccess; }
            set { m_readOnlyAccess = value; }
        }
        
        /// <summary>
        /// Purges the project on load, all information about net elements will be deleted.
        /// The original project file will not be changed.
        /// This should generally be used for cleanup after installing a
        /// network or corrupt data.
        /// This property is superseded by same property in <tt>QuadriTypeRegistryLoader</tt>
        /// </summary>
        public bool PurgeDatabaseOnLoad
        {
            // When this is true, net element information is deleted on load. The project file
            // itself is left unchanged.
            get { return m_purgeDatabaseOnLoad; }
            set { m_purgeDatabaseOnLoad = value; }
        }

        /// <summary>
        /// The provider for getting the user logger.
        /// </summary>
        public IUserLoggerProvider UserLoggerProvider
        {
            get { return m_userLoggerProvider; }
            set { m_userLoggerProvider = value; }
        }

        /// <summary>
        /// The main thread of the application.
        /// </summary>
        public System.Threading.Thread MainThread
        {
            // Holds the application's main thread so the project can tell which thread it is
            // running on. A value of null means none was given.
            get { return m_mainThread; }
            set { m_mainThread = value; }
        }

        /// <summary>
        /// Stores tasks in a SQLite DB instead of the default task.db.
        /// </summary>
        public bool UseSqliteTaskStorage
        {
            get { return m_useSqliteTaskStorage; }
            set { m_useSqliteTaskStorage = value; }
        }

        /// <summary>
        /// Defines how much task will be loaded into the QuadriProjectModel upon loading it.
        /// </summary>
        public QuadriTaskLoadingMethod TaskLoadingMethod
        {
            get { return m_taskLoadingMethod; }
            set { m_taskLoadingMethod = value; }
        }

        /// <summary>
        /// Enables SQlite storing of the Quadri features and NetElements. This property is superseded by same property in <tt>QuadriTypeRegistryLoader</tt> 
        /// </summary>
        public bool StoreQuadriModelInSqlite
        {
            get { return m_storeQuadriModelInSqlite; }
            set { m_storeQuadriModelInSqlite = value; }
        }

        /// <summary>
        /// Initialize a new instance of parameters used when openina a project in QuadriTypeRegistryLoader
        /// </summary>
        public QuadriConfigurationParams()
        {
        }
    }
}
