// Stand-in for host namespaces that part 001 imports but whose types it does not call.
namespace Cyvovo.Core.Query { }
namespace Cyvovo.Core.Resources { }
namespace Cyvovo.Core.Settings { }
namespace Cyvovo.Core.AttributeHandling { }
namespace Cyvovo.Core.Geometric { }
namespace Cyvovo.Core.Geometry { }
namespace Cyvovo.Core.Interaction { }
namespace Cyvovo.Core.Math.Distance { }
namespace Cyvovo.Core.Math.NetworkCalcs { }
namespace Cyvovo.Core.Math.Geometries { }
namespace Cyvovo.Core.UI.FeatureSearch { }
namespace Cyvovo.Core.UI.Controls { }
namespace Cyvovo.Core.UI.Dialogs { }
namespace Cyvovo.Core.UI.ValidationRules { }
namespace Cyvovo.Core.UI.Context { }
namespace Cyvovo.Core.UI.Attributes { }
namespace Cyvovo.Core.Application.Selection { }
