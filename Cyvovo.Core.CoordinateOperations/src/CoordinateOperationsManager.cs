/*
 * Keeps one lazily created manager that wraps a native manager pointer. The first call to Instance
 * runs the private constructor, which builds a plugin folder path from the assembly location and
 * passes it to Initialize. Native and Initialized then report the state that call left behind.
 * IsTglAvailable creates the instance first, so the native query runs only after initialization
 * has been attempted.
 */
using QuadriBIM.CoordinateReferenceSystem.Operations.native;
using System.IO;
using System.Reflection;

namespace Cyvovo.Core.CoordinateOperations
{
    public partial class CoordinateOperationsManager
    {
        public static CoordinateOperationsManager Instance()
        {
            if (m_Instance == null)
            {
                m_Instance = new CoordinateOperationsManager();
            }
            return m_Instance;
        }

        public static bool IsTglAvailable()
        {
            // The result is discarded; the call only makes sure the constructor and its Initialize
            // step have run.
            Instance();
            return QuadriBIM.CoordinateReferenceSystem.Operations.native.CoordinateOperationsManager.IsTglAvailable();
        }

        public unsafe QuadriBIM.CoordinateReferenceSystem.Operations.native.CoordinateOperationsManager* Native
        {
            get
            {
                return m_Native;
            }
        }
        public virtual bool Initialized { get { return m_Initialized; } }

        private CoordinateOperationsManager()
        {
            // Initialized reads false unless Initialize sets it.
            m_Initialized = false;

            string directoryPath;

            // Two GetDirectoryName calls climb from the assembly file to its folder's parent, e.g.
            // C:\App\bin\X.dll gives C:\App, then
            // C:\App\3rdParty\Quadri\Plugins\CoordinateOperations.
            directoryPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
            directoryPath = directoryPath + @"\3rdParty\Quadri\Plugins" + @"\CoordinateOperations";

            Initialize(directoryPath);
            
        }

        private unsafe QuadriBIM.CoordinateReferenceSystem.Operations.native.CoordinateOperationsManager* m_Native;
        private bool m_Initialized;

        private static CoordinateOperationsManager m_Instance = null;
    }

}
