// Stand-in for the host's query interface (Cyvovo.Core).
namespace Cyvovo.Core.Model
{
    public interface IQuery
    {
    }
}
