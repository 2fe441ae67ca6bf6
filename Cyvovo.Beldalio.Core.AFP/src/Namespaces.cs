// The automatic feature producer's own namespaces that its files import but whose types none of
// them calls. An empty namespace is not written to the assembly, so they are declared here.
namespace Beldalio.Core.AFP { }
namespace Cyvovo.Beldalio.Core.AFP.Commands { }
namespace Cyvovo.Beldalio.Core.AFP.PublicInterface { }
namespace Cyvovo.Beldalio.Core.AFP.Strategy { }
