// Stand-in for the host's access-manager interface (Cyvovo.Core): sign-in state, the session and
// the licence check.
namespace Cyvovo.Core.AccessManagement
{
    public interface IAccessManager
    {
        bool IsSignedIn { get; }

        bool IsLicensed { get; }

        AccessSession CurrentSession { get; }
    }
}
