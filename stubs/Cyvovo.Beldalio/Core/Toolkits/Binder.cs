// Stand-in for the application services (Cyvovo.Beldalio.Core): the binder the user works in now,
// as the tools reach it (Binder.Current.ActiveModel); null when no binder is open.
namespace Cyvovo.Beldalio.Core
{
    public static class Binder
    {
        public static Toolkits.QuadriBinder Current
        {
            get { return global::Cyvovo.Beldalio.Beldalio.CurrentBinder; }
        }
    }
}
