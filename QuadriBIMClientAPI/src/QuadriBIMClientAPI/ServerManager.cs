/*
 * Re-raises the Login singleton's SSL and low-space warnings through ServerManager's own events.
 * The constructor subscribes to those warnings and Dispose unsubscribes them. The "callbacks from
 * native code" members forward to raise_ helpers, and the helpers that return a value give false
 * when no handler is attached. ServerOperationInProgress is a static reference count: each
 * instance created marks an operation as running, and disposing the last outstanding instance
 * clears the flag that IsServerOperationInProgress reports.
 */
using System;

using QuadriBIMClientAPI.Model;
using QuadriBIMClientAPI.Utils;

namespace QuadriBIMClientAPI
{
	/// <summary>
	/// This class provides the server management.
	/// </summary>
	public partial class ServerManager : MarshalByRefObject, ServerManagerInterface, IDisposable
	{


		#region Constructors etc.

		public ServerManager()
		{
			 // While subscribed, the Login singleton holds a reference to this instance, so it
			 // stays reachable until Dispose removes these handlers.
			 QuadriBIMClientAPI.Login.Instance.SSLWarning += new SSLWarningDelegate(onSSLWarning);
			 QuadriBIMClientAPI.Login.Instance.QuadriLowSpaceWarning += new QuadriLowSpaceWarningDelegate(onQuadriLowSpaceWarning);
		}

		private void unregisterLoginEvents()
		{
			 // Delegate equality compares target and method, so a fresh delegate here removes the
			 // one added in the constructor.
			 QuadriBIMClientAPI.Login.Instance.SSLWarning -= new SSLWarningDelegate(onSSLWarning);
			 QuadriBIMClientAPI.Login.Instance.QuadriLowSpaceWarning -= new QuadriLowSpaceWarningDelegate(onQuadriLowSpaceWarning);
		}
		#endregion Constructors etc.

		#region Dispose stuff

		/// <summary>
		/// Only managed work is done, so a call with disposing set to false does nothing.
		/// </summary>
		protected virtual void Dispose(Boolean disposing)
		{
			if (disposing) {
				unregisterLoginEvents();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion Dispose stuff

		/// <summary>
		/// This method shuts down the API.
		/// </summary>
		public virtual void shutDown()
		{
			NCoreObjects.Instance.shutDown();
		}

		public virtual Boolean IsServerOperationInProgress()
		{
			return ServerOperationInProgress.IsServerOperationInProgress();
		}

		/// <summary>
		/// GC.KeepAlive keeps this instance reachable until the native call has returned, so it
		/// cannot be collected partway through.
		/// </summary>
		public virtual void timingLogStop()
		{
			nativeTimingLogStop();
			GC.KeepAlive(this);
		}

		public virtual void timingLogSubOperationEnd()
		{
			nativeTimingLogSubOperationEnd();
			GC.KeepAlive(this);
		}

		public virtual event CredentialsRequiredDelegate CredentialsRequired;

		protected virtual void raise_CredentialsRequired(ref string value0, ref string value1)
		{
			// Copying the event to a local first keeps a subscriber that unsubscribes between the
			// null check and the call from causing a null invocation.
			CredentialsRequiredDelegate handler = CredentialsRequired;
			if (handler != null)
				handler(ref value0, ref value1);
		}

		public virtual event ConnectionChangedDelegate ConnectionChanged;

		protected virtual void raise_ConnectionChanged(ServerProperties value0, ServerProperties value1)
		{
			ConnectionChangedDelegate handler = ConnectionChanged;
			if (handler != null)
				handler(value0, value1);
		}

		public virtual event SSLWarningDelegate SSLWarning;

		/// <summary>
		/// Gives the handler's answer, or false when nobody subscribed; with several subscribers
		/// only the last handler's return value comes back.
		/// </summary>
		protected virtual Boolean raise_SSLWarning(ServerProperties value0, string value1)
		{
			SSLWarningDelegate handler = SSLWarning;
			if (handler != null) {
				return handler(value0, value1);
			}
			else {
				return false;
			}
		}

		public virtual event QuadriLowSpaceWarningDelegate QuadriLowSpaceWarning;

		protected virtual void raise_QuadriLowSpaceWarning(string value0)
		{
			QuadriLowSpaceWarningDelegate handler = QuadriLowSpaceWarning;
			if (handler != null)
				handler(value0);
		}

		public virtual event LoginTokenDelegate LoginTokenRequired;

		protected virtual Boolean raise_LoginTokenRequired(ref string value0, ref string value1)
		{
			LoginTokenDelegate handler = LoginTokenRequired;
			if (handler != null) {
				return handler(ref value0, ref value1);
			}
			else {
				return false;
			}
		}

		public virtual event GetProxySettingsDelegate GetProxySettings;

		/// <summary>
		/// The handler fills in the proxy state, host, port, authentication flag and credentials
		/// through the ref parameters, and its result says whether it supplied them.
		/// </summary>
		protected virtual Boolean raise_GetProxySettings(ref ushort value0, ref string value1, ref int value2, ref Boolean value3, ref string value4, ref string value5)
		{
			GetProxySettingsDelegate handler = GetProxySettings;
			if (handler != null) {
				return handler(ref value0, ref value1, ref value2, ref value3, ref value4, ref value5);
			}
			else {
				return false;
			}
		}

		public virtual void getData(string localModelFileName, ServerProject serverProject, SelectionCriteriaAdv selectionCriteria, string operationId)
		{
			getData(localModelFileName, serverProject, selectionCriteria, (CheckCancelDelegate)null, operationId); // no callback function given
		}

		/// <summary>
		/// Passes a null project to the five-argument getData overload, along with a null cancel
		/// callback.
		/// </summary>
		public virtual void getData(string localModelFileName, SelectionCriteriaAdv selectionCriteria, string operationId)
		{
			getData(localModelFileName, (ServerProject)null, selectionCriteria, (CheckCancelDelegate)null, operationId);
		}

		public virtual void setUserLog(object log)
		{
			// The 'as' cast yields null for anything that is not an ILog, so such arguments are
			// ignored without error.
			log4net.ILog logger = log as log4net.ILog;
			if (!(logger is null)) {
				Login.Instance.setUserLog(logger);
			}
		}

		/// <summary>
		/// A system admin passes for any project without checking its user list. Otherwise the
		/// logged-in user's id is compared by string equality with each project user's Id.
		/// serverProject must be non-null on this path.
		/// </summary>
		public virtual Boolean loggedInUserAllowedInProject(ServerProject serverProject)
		{
			if (isLoggedInUserSystemAdmin()) {
				return true;
			}

			string userId;
            userId = loggedInUser();

			foreach (User user in serverProject.UserList) {
				if (userId == user.Id) {
					return true;
				}
			}

			return false;
		}

		#region Callbacks from native code

		public Boolean onLoginTokenRequired(ref string userID, ref string idToken)
		{
			return raise_LoginTokenRequired(ref userID, ref idToken);
		}

		public Boolean onGetProxySettings(ref ushort proxyState, ref string proxyName, ref int proxyPort, ref Boolean useAuthentication, ref string username, ref string password)
		{
			return raise_GetProxySettings(ref proxyState, ref proxyName, ref proxyPort, ref useAuthentication, ref username, ref password);
		}

		public virtual Boolean isShareAsync()
		{
			return Login.Instance.isShareAsync();
		}

		public virtual Boolean isBackgroundReceiveSupported()
		{
			return Login.Instance.isBackgroundReceiveSupported();
		}

		private unsafe string BuildCommunicationErrorMessage(std.NodePointer* nativeMsg)
		{
			string serverName = Login.Instance.getSelectedServerProperties().ServerName;
			string port = Login.Instance.getSelectedServerProperties().Port;
			string appName = Login.Instance.getSelectedServerProperties().ApplicationName;
			string proto;

			if (Login.Instance.getSelectedServerProperties().UseSSL) {
				proto = "https";
			}
			else {
				proto = "http";
			}

			string slash = "/";
			string doubleDot = ":";
			string doubleSlash = "://";

			string locatorUrl = Environment.NewLine + proto + doubleSlash + serverName + doubleDot + port + slash + appName;

			return string.Format(Utilities.fromNativeString(nativeMsg), locatorUrl);
		}

		/// <summary>
		/// Handler subscribed to Login.Instance in the constructor, so Login's warning reaches this
		/// class's SSLWarning subscribers.
		/// </summary>
		private Boolean onSSLWarning(ServerProperties connection, string __unnamed001)
		{
			return raise_SSLWarning(connection, __unnamed001);
		}

		private void onQuadriLowSpaceWarning(string warningtext)
		{
			raise_QuadriLowSpaceWarning(warningtext);
		}
		#endregion

	}

	/// <summary>
	/// Meant to be held in a using block around a server call. The counter and flag are static, so
	/// they are shared by all instances.
	/// </summary>
	public class ServerOperationInProgress : IDisposable
	{
		private static Boolean m_ServerOperationInProgress = false;
		private static int m_Counter = 0;

		public ServerOperationInProgress()
		{
			m_ServerOperationInProgress = true;
			++m_Counter;
		}

		private void release()
		{
			--m_Counter;

			// The flag is cleared only when the last outstanding instance is released. For
			// example, with two nested operations the first release takes the counter from 2 to 1
			// and leaves the flag true, and the second release takes it to 0 and clears it.
			if (m_Counter == 0) {
				m_ServerOperationInProgress = false;
			}
		}

		public static  Boolean IsServerOperationInProgress()
		{
			return m_ServerOperationInProgress;
		}

		protected virtual void Dispose(Boolean disposing)
		{
			if (disposing) {
				release();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
