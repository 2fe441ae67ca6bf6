// Stand-in for the host's environment (Cyvovo.Core): the folder the application runs from, where
// its extensions keep their shipped files.
using System;

namespace Cyvovo.Core.Application
{
    public partial class EnvironmentBase
    {
        public static string AppPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
