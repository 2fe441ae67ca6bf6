// Stand-in for engine task namespaces that the AFP part (001) imports but whose types it does not
// call. Kept apart: compiled into a part that uses System.Threading.Tasks.Task under
// Cyvovo.Beldalio (006) it would hide that type, so only 001 compiles this folder.
namespace Cyvovo.Beldalio.Task { }
namespace Cyvovo.Beldalio.Task.Document { }
