using System;

namespace QuadriBIMClientAPI.Model
{
	public enum ProxyState : ushort
	{
		NoProxy,
		SystemProxy,
		ManualProxy,
	}

	public enum SSOLoginProviders
	{
		QMM,
	}

	/// <summary>
	/// The settings of one server connection, as kept in a *.Server.xml file. A workset (a
	/// downloaded model) keeps its own copy with the workset, project and synchronization ids.
	/// </summary>
	[Serializable]
	public class ServerProperties
	{
		public string Alias { get; set; } = "";
		public string ServerName { get; set; } = "";
		public string Port { get; set; } = "";
		public string ApplicationName { get; set; } = "";
		public Boolean UseSSL { get; set; }
		public Boolean UseSSOLogin { get; set; }
		public SSOLoginProviders SSOLoginProvider { get; set; }
		public string QMMName { get; set; } = "";
		public string UserName { get; set; } = "";
		public string ModelSchemaName { get; set; } = "";
		public string ModelGuid { get; set; } = "";
		public int ProjectId { get; set; }
		public int WorksetId { get; set; }
		public int SynchronizationId { get; set; }
		public string TcpsOrganizationId { get; set; } = "";
		public string TcpsProjectId { get; set; } = "";
		public int TimeoutReserve { get; set; }
		public int TimeoutShare { get; set; }
		public ProxyState ProxySetting { get; set; }
		public string ProxyName { get; set; } = "";
		public string ProxyPort { get; set; } = "";

		public ServerProperties Copy()
		{
			return (ServerProperties)MemberwiseClone();
		}
	}
}
