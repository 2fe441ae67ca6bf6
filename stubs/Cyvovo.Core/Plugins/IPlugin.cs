// Stand-in for the host's plug-in contract (Cyvovo.Core.Plugins): a plug-in made by its type name.
namespace Cyvovo.Core.Plugins
{
    public interface IPlugin
    {
    }
}
