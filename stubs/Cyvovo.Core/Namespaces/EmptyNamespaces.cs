// Stand-in for host namespaces that the parts import but whose types no part calls. An empty
// namespace is not written to an assembly, so each part that imports one compiles this file.
namespace Cyvovo.Core.Exceptions { }
namespace Cyvovo.Core.UnitTransformation { }
namespace Cyvovo.Core.Selection { }
namespace Cyvovo.Core.UI.Progress { }
