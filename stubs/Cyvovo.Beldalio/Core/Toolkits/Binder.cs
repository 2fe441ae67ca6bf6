// Stand-in for the application services (Cyvovo.Beldalio.Core): the binder as the tools name it; the
// binder the user works in now is Binder.Current (see IO.Binder), null when no binder is open.
namespace Cyvovo.Beldalio.Core
{
    public abstract class Binder : IO.Binder
    {
    }
}
