// Stand-in for the host's object-set interface (Cyvovo.Core).
namespace Cyvovo.Core.Model
{
    public interface IObjectSet
    {
        IModel Model { get; }

        int Count { get; }

        IObjectBase GetItem(int index);
    }
}
