// Stand-in for host namespaces that the laser-data import parts (007, 008) import but whose types
// they do not call; compiled into each part that imports one (see EmptyNamespaces.cs).
namespace Cyvovo.Core.Tracing { }
