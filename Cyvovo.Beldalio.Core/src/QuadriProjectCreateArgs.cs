using Cyvovo.Core.CoordinateOperations;
using Cyvovo.Core.UnitConfiguration;
using System.Collections.Generic;

namespace Cyvovo.Beldalio.Core
{
    /// <summary>
    /// This class defines the initial state of a newly durable-created @see QuadriProject.
    /// </summary>
    public class QuadriProjectCreateArgs : IQuadriProjectConfiguration
    {
        /// <summary>
        /// The numeric values are explicit, so 0 always means BFILDI and 1 always means SQLITE_V1.
        /// </summary>
        public enum QuadriModelStorageFormat 
        { 
            /// <summary>
            /// Origos default storage format, using BFILDI / BFP1.
            /// </summary>
            BFILDI = 0, 

            /// <summary>
            /// Quadri Model format using sqlite
            /// </summary>
            SQLITE_V1 = 1
        }

        // default owner and producer
        static private string m_DefaultOwner = "Qg4";
        /// <summary>
        /// These statics are mutable process-wide defaults. A change affects only instances
        /// constructed afterwards, because the constructors copy the values.
        /// </summary>
        static private string m_DefaultProducer = "Beldalio";

        // default type registry selection
        static private int m_DefaultTypeRegistryId = 0;

        // default storage format
        static private QuadriModelStorageFormat m_DefaultStorageFormat = QuadriModelStorageFormat.BFILDI;

        // default task storage is TaskDb instead of SQLite
        static private bool m_DefaultUseSqliteTaskStorage = false;

        /// <summary>
        /// METRE is the model unit system that the constructors without a unit argument pass in.
        /// The MILLIMETRE initializer on m_unitSystem is therefore always overwritten.
        /// </summary>
        static private UnitSystem m_ModelUnitSystem = UnitSystem.METRE;
        
        private ICrsData m_crsData;

        private int m_typeRegistryId;
        private string m_typeRegistryOwner = null;
        private string m_typeRegistryProducer = null;

        private string m_fileName = null;
        /// <summary>
        /// A value of null means no extra ref-link attribute types. Per the FeatureTypes
        /// documentation, this set changes which feature types a project exposes.
        /// </summary>
        private HashSet<int> m_refLinkPartAttributeTypeIds = null;

        private UnitSystem m_unitSystem = UnitSystem.MILLIMETRE;
        
        /// <summary>
        /// This default is exposed as a static property, but none of the constructors here copy it
        /// into an instance.
        /// </summary>
        private static QuadriTaskLoadingMethod m_DefaultTaskLoadingMethod = QuadriTaskLoadingMethod.ALL;

        private bool m_useSqliteTaskStorage;

        /// <summary>
        /// Every constructor overwrites this initializer with DefaultStorageFormat.
        /// </summary>
        private QuadriModelStorageFormat m_storageFormat = QuadriModelStorageFormat.BFILDI;


        /// <summary>
        /// Constructs a @see QuadriProjectCreateArgs based on the arguments.
        /// </summary>
        /// <param name="crs">The CRS to be used - @see ICrsData </param>
        /// <param name="typeRegistryId">The ID of the type registry to use - see getAvailableTypeRegistryIds</param>
        /// <param name="typeRegistryOwner">The data owner of the type registry</param>
        /// <param name="typeRegistryProducer">The producer for the type registry</param>
        public QuadriProjectCreateArgs(ICrsData crs, int typeRegistryId, string typeRegistryOwner, string typeRegistryProducer, UnitSystem modelUnitSystem)
        {
            // Every constructor ends up here. The mutable static defaults for task storage and
            // storage format are read at construction time, so they are fixed per instance.
            CRS = crs;
            TypeRegistryId = typeRegistryId;
            Owner = typeRegistryOwner;
            Producer = typeRegistryProducer;
            // The instance's task storage flag copies the static default at the moment of
            // construction.
            UseSqliteTaskStorage = DefaultUseSqliteTaskStorage;
            ModelUnitSystem = modelUnitSystem;
            StorageFormat = DefaultStorageFormat;
        }

        /// <summary>
        /// Constructs a @see QuadriProjectCreateArgs based on the arguments.
        /// </summary>
        /// <param name="crs">The CRS to be used - @see ICrsData </param>
        /// <param name="typeRegistryId">The ID of the type registry to use - see getAvailableTypeRegistryIds</param>
        /// <param name="typeRegistryOwner">The data owner of the type registry</param>
        /// <param name="typeRegistryProducer">The producer for the type registry</param>
        public QuadriProjectCreateArgs(ICrsData crs, int typeRegistryId, string typeRegistryOwner, string typeRegistryProducer)
            : this(crs, typeRegistryId, typeRegistryOwner, typeRegistryProducer, m_ModelUnitSystem)
        {
        }

        /// <summary>
        /// Constructs a @see QuadriProjectCreateArgs with default type registry (Generic) and no CRS.
        /// </summary>
        public QuadriProjectCreateArgs()
            : this(null, QuadriProjectCreateArgs.m_DefaultTypeRegistryId, QuadriProjectCreateArgs.m_DefaultOwner, QuadriProjectCreateArgs.m_DefaultProducer, m_ModelUnitSystem)
        {
        }

        /// <summary>
        /// Gets/sets the CRS for the new model
        /// </summary>
        public ICrsData CRS
        {
            get { return m_crsData; }
            set { m_crsData = value; }
        }

        /// <summary>
        /// Gets/sets the type registry ID for the new model
        /// </summary>
        public int TypeRegistryId
        {
            get { return m_typeRegistryId; }
            set { m_typeRegistryId = value; }
        }

        /// <summary>
        /// Gets/sets the type registry owner for the new model
        /// </summary>
        public string Owner
        {
            get { return m_typeRegistryOwner; }
            set { m_typeRegistryOwner = value; }
        }

        /// <summary>
        /// Gets/sets the type registry producer for the new model
        /// </summary>
        public string Producer
        {
            get { return m_typeRegistryProducer; }
            set { m_typeRegistryProducer = value; }
        }

        /// <summary>
        /// Gets the unit system for the new model
        /// </summary>
        public UnitSystem ModelUnitSystem
        {
            get { return m_unitSystem; }
            // The setter is private, so the unit system can only be chosen when the object is
            // constructed.
            private set { m_unitSystem = value; }
        }
        
        /// <summary>
        /// Gets/sets the default type registry owner for the new model.
        /// Using "Qg4" as default.
        /// </summary>
        public static string DefaultOwner
        {
            get { return m_DefaultOwner; }
            set { m_DefaultOwner = value; }
        }

        /// <summary>
        /// Gets/sets the type registry producer for the new model.
        /// Using "Beldalio" as default.
        /// </summary>
        public static string DefaultProducer
        {
            get { return m_DefaultProducer; }
            set { m_DefaultProducer = value; }
        }

        /// <summary>
        /// Gets/sets the type registry ID for the new model
        /// </summary>
        public static int DefaultTypeRegistryId
        {
            get { return m_DefaultTypeRegistryId; }
            set { m_DefaultTypeRegistryId = value; }
        }

        /// <summary>
        /// Gets/sets use of the sqlite DB as task storage. Default is false.
        /// </summary>
        public static bool DefaultUseSqliteTaskStorage
        {
            get { return m_DefaultUseSqliteTaskStorage; }
            set { m_DefaultUseSqliteTaskStorage = value; }
        }

        /// <summary>
        /// Default: QuadriTaskLoadingMethod.ALL.
        /// </summary>
        public static QuadriTaskLoadingMethod DefaultTaskLoadingMethod
        {
            get { return m_DefaultTaskLoadingMethod; }
            set { m_DefaultTaskLoadingMethod = value; }
        }

        /// <summary>
        /// Gets the primary file name for quadri model file.
        /// </summary>
        public string TypeRegistryFileName
        {
            get { return m_fileName; }
            set { m_fileName = value; }
        }

        /// <summary>
        /// Additional attribute types can be set as unit type attributes and by this 
        /// can participate in external ref. link matching.
        /// 
        /// Note that only the following types suited:
        /// Text, integer(1|2|4), Word(1|2|4), uuid, hash, Object(1|2|4). 
        /// </summary>
        public virtual HashSet<int> RefLinkPartAttributeTypeIds
        {
            // The set is stored and returned by reference, so a caller changing it afterwards also
            // changes these args.
            get { return m_refLinkPartAttributeTypeIds; }
            set { m_refLinkPartAttributeTypeIds = value; }
        }

        /// <summary>
        /// Whether the tasks for this project should be written to a Sqlite db.
        /// Default setting is false.
        /// </summary>
        public bool UseSqliteTaskStorage
        {
            get { return this.m_useSqliteTaskStorage; }
            set { this.m_useSqliteTaskStorage = value; }
        }

        /// <summary>
        /// TYpe of storage format for the project. At the moment BFILDI (Quadri native project DB) or SQLite storage is supported.
        /// </summary>
        public QuadriModelStorageFormat StorageFormat 
        {
            get { return m_storageFormat; }
            set { m_storageFormat = value; } 
        }


        /// <summary>
        /// DefaultStorageFormat is BFILDI 
        /// </summary>
        public static QuadriModelStorageFormat DefaultStorageFormat
        {
            get { return m_DefaultStorageFormat;  }
            set { m_DefaultStorageFormat = value; }
        }
    }
}
