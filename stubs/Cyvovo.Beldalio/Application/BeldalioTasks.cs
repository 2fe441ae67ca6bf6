// Stand-in for the application services (Cyvovo.Beldalio): the application's task-performer
// registry, also registered as a host service.
using Cyvovo.Beldalio.Core;
using Cyvovo.Core.Application;

namespace Cyvovo.Beldalio
{
    public static partial class Beldalio
    {
        private static readonly object s_RegistryLock = new object();
        private static TaskPerformerRegistry s_TaskPerformerRegistry;

        public static ITaskPerformerRegistry TaskPerformerRegistry
        {
            get
            {
                lock (s_RegistryLock)
                {
                    if (s_TaskPerformerRegistry == null)
                    {
                        s_TaskPerformerRegistry = new TaskPerformerRegistry();
                        ServiceManager.Instance.AddService(typeof(TaskPerformerRegistry), s_TaskPerformerRegistry);
                    }
                    return s_TaskPerformerRegistry;
                }
            }
        }
    }
}
