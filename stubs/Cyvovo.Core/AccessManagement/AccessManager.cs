// Stand-in for the host's access manager (Cyvovo.Core): signing in gives a session with a fresh
// access token; the licence check stays in force and always refuses.
using System;

namespace Cyvovo.Core.AccessManagement
{
    public class AccessManager : IAccessManager
    {
        public bool IsSignedIn
        {
            get { return CurrentSession != null; }
        }

        /// <summary>
        /// No licence is ever granted.
        /// </summary>
        public bool IsLicensed
        {
            get { return false; }
        }

        /// <summary>
        /// Null while nobody is signed in.
        /// </summary>
        public AccessSession CurrentSession { get; private set; }

        public void SignIn(string userName)
        {
            CurrentSession = new AccessSession(userName, Guid.NewGuid().ToString("N"));
        }

        public void SignOut()
        {
            CurrentSession = null;
        }
    }

    public class AccessSession
    {
        public AccessSession(string userName, string accessToken)
        {
            UserName = userName;
            Access_token = accessToken;
        }

        public string UserName { get; private set; }

        public string Access_token { get; private set; }
    }
}
