// Stand-in for the host's task-performer registry interface (Cyvovo.Core).
namespace Cyvovo.Core.Model
{
    public interface ITaskPerformerRegistry
    {
    }
}
