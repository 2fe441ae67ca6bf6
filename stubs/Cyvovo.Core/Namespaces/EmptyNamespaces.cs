// Stand-in for host namespaces that the parts import but whose types no part calls. An empty
// namespace is not written to an assembly, so each part that imports one compiles this file.
namespace Cyvovo.Core.Exceptions { }
namespace Cyvovo.Core.UnitTransformation { }
namespace Cyvovo.Core.UI.Progress { }
namespace Cyvovo.Core.UI.UserControls { }
namespace Cyvovo.Core.UI.DataWindows { }
namespace Cyvovo.Core.UI.DataWindows.FlexWindow { }
namespace Cyvovo.Core.UI.Forms.UserControls { }
namespace Cyvovo.Core.TypeDef { }
namespace Cyvovo.Core.Process { }
namespace Cyvovo.Core.IO { }
namespace Cyvovo.Core.Configuration { }
namespace Cyvovo.Core.Utility { }
namespace Cyvovo.Core.VectorSymbols.Resources { }
namespace Cyvovo.Core.VectorSymbols.Resources.Symbols { }
namespace Cyvovo.Core.Newtonsoft.Json { }
namespace Cyvovo.Core.Newtonsoft.Json.Linq { }
namespace Cyvovo.Core.Newtonsoft.Json.Converters { }
