using System;
using log4net;
using QuadriBIMClientAPI.Model;
using QuadriServer;

namespace QuadriBIMClientAPI
{
	public delegate void CredentialsRequiredDelegate(ref string userId, ref string password);

	public delegate void ConnectionChangedDelegate(ServerProperties oldConnection, ServerProperties newConnection);

	public delegate Boolean LoginTokenDelegate(ref string userId, ref string idToken);

	public delegate Boolean GetProxySettingsDelegate(ref ushort proxyState, ref string proxyName, ref int proxyPort, ref Boolean useAuthentication, ref string username, ref string password);

	/// <summary>
	/// Asked now and then during a long server call; true cancels it.
	/// </summary>
	public delegate Boolean CheckCancelDelegate();

	public interface ServerManagerInterface
	{
	}

	/// <summary>
	/// The selection criteria of a data download: a project's area and coordinate system.
	/// </summary>
	public class SelectionCriteriaAdv : SelectionCriteriaBase
	{
	}

	/// <summary>
	/// The login session: the selected server connection and the signed-in user.
	/// </summary>
	public class Login
	{
		private static readonly Login s_Instance = new Login();
		private ILog m_UserLog = LogManager.GetLogger(typeof(Login));

		public static Login Instance
		{
			get { return s_Instance; }
		}

		public event SSLWarningDelegate SSLWarning;

		public event QuadriLowSpaceWarningDelegate QuadriLowSpaceWarning;

		internal ServerProperties SelectedServerProperties { get; private set; }

		internal ModelServer Server { get; private set; }

		internal ServerUser User { get; private set; }

		public void setUserLog(ILog log)
		{
			m_UserLog = log;
		}

		public Boolean isShareAsync()
		{
			return false;
		}

		public Boolean isBackgroundReceiveSupported()
		{
			return true;
		}

		public ServerProperties getSelectedServerProperties()
		{
			return SelectedServerProperties;
		}

		/// <summary>
		/// Asks the subscriber whether to trust the certificate; without one, it is declined.
		/// </summary>
		public Boolean fireSSLWarning(string subject, string issuer)
		{
			SSLWarningDelegate handler = SSLWarning;
			return handler != null && handler(SelectedServerProperties, string.Format("{0} ({1})", subject, issuer));
		}

		internal void signIn(ServerProperties properties, ModelServer server, ServerUser user)
		{
			SelectedServerProperties = properties;
			Server = server;
			User = user;
			m_UserLog.InfoFormat("Signed in to {0}/{1} as {2}", properties.ServerName, properties.ApplicationName, user.Id);
		}

		internal void signOut()
		{
			SelectedServerProperties = null;
			Server = null;
			User = null;
		}
	}

	/// <summary>
	/// The objects the native core keeps for the process: the streaming toolkit among them.
	/// </summary>
	public class NCoreObjects
	{
		private static readonly NCoreObjects s_Instance = new NCoreObjects();

		public static NCoreObjects Instance
		{
			get { return s_Instance; }
		}

		public void shutDown()
		{
			Login.Instance.signOut();
		}
	}
}
