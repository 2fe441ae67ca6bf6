// Stand-in for the host's object interface (Cyvovo.Core): what can be selected.
namespace Cyvovo.Core.Model
{
    public interface IObjectBase
    {
    }
}
