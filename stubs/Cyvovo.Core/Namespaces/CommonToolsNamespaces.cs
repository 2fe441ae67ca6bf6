// Stand-in for host namespaces that the AFP part (001) imports but whose types it does not call;
// see EmptyNamespaces.cs.
namespace Cyvovo.CommonTools { }
namespace Cyvovo.CommonTools.Geometry { }
