// Stand-in for model engine and application namespaces that the parts import but whose types no
// part calls. An empty namespace is not written to an assembly, so each part that imports one
// compiles this file. (Cyvovo.Beldalio.Core.Application is left out: it would hide
// System.Windows.Forms.Application from code under Cyvovo.Beldalio.Core.)
namespace QuadriModel { }
namespace QuadriBimModel { }
namespace QuadriRestApiModels { }
namespace CyvovoWebServices { }
namespace CyvovoWebServices.Error { }
namespace CyvovoServerInterface { }
namespace Cyvovo.FeatureModel { }
namespace Beldalio.Core.RestAPIClient { }
namespace Beldalio.Core.QuadriModel { }
namespace Beldalio.Core.UI.QuadriExplorer { }
namespace Beldalio.Core.Server.Model.GeodeticParameters { }
namespace Cyvovo.Beldalio.QuadriModel { }
namespace Cyvovo.Beldalio.QuadriDCM { }
namespace Cyvovo.Beldalio.Core.QuadriDCM { }
namespace Cyvovo.Beldalio.Forms { }
namespace Cyvovo.Beldalio.Tools.UI { }
namespace Cyvovo.Beldalio.Data { }
namespace Cyvovo.Beldalio.Core.Configuration { }
namespace Cyvovo.Beldalio.Core.UI.ErrorActions { }
namespace Cyvovo.Beldalio.Core.Bim360Plug { }
