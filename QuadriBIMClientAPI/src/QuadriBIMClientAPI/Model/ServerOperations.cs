using System;
using System.Runtime.Serialization;

namespace QuadriBIMClientAPI.Model
{
	public delegate void QuadriLowSpaceWarningDelegate(string warningText);

	public delegate Boolean SSLWarningDelegate(ServerProperties connection, string sslMessage);

	public enum ServerOperationEnum
	{
		LogOnToArchive,
		DOWNLOAD_QUADRI_MODEL,
		Release,
		RESERVE,
		/// <summary>
		/// The reserve operation by its other name (reserve and receive transactions use it).
		/// </summary>
		Reserve = RESERVE,
		RESERVE_CHECKIN,
		SHARE,
		/// <summary>
		/// A share: saving the workset's changes on the server.
		/// </summary>
		SaveExisting = SHARE,
		UNSHARE,
	}

	public enum ServerOperationStatusCodeEnum
	{
		NOT_INITIATED,
		OK,
		Ok = OK,
		UpdatesArrivedButNoLoss,
		OkWithChangesLost,
		PartialLockSuccess,
		LockConflict,
	}

	public enum NvdbExceptionType
	{
		Unknown,
		Cancelled,
		COULD_NOT_CONNECT_TO_SERVER,
		ObserverTeamAlreadyOpen,
		SAVE_FATAL,
		SAVE_FATAL_WITH_LOGFILE,
		SAVE_FATAL_ATTRIBUTES,
		SAVE_FATAL_LOG_INFINITY,
		TimeoutException,
	}

	public enum ExceptionHandling
	{
		Fatal,
		Attachment,
		AttachmentWarning,
		Beldalio,
		BeldalioNoCloseFormAfterMessageBox,
		SimpleToplevelNotification,
		Cancelled,
		Warning,
	}

	/// <summary>
	/// One server operation, named for the log; its id goes with every call it makes.
	/// </summary>
	public class Operation
	{
		private readonly string m_Name;
		private readonly Guid m_Id = Guid.NewGuid();

		public Operation(string name)
		{
			m_Name = name;
		}

		public override string ToString()
		{
			return m_Name + " " + m_Id.ToString("N").Substring(0, 8);
		}
	}

	/// <summary>
	/// A failed server call. Data holds the project, organization, operation and model schema the
	/// call was made for.
	/// </summary>
	[Serializable]
	public class ServerAccessException : Exception
	{
		public const string TCPS_Project_ID = "TCPS.ProjectId";
		public const string TCPS_Organization_ID = "TCPS.OrganizationId";
		public const string Operation_ID = "OperationId";
		public const string Model_SchemaName = "ModelSchemaName";

		public ServerAccessException(string message, NvdbExceptionType type, ExceptionHandling handling, string operationId, ServerProperties properties)
			: base(message)
		{
			nvdbExceptionType = type;
			exceptionHandling = handling;
			detailedMessage = message;
			logfileName = "";
			Data[TCPS_Project_ID] = properties?.TcpsProjectId ?? "";
			Data[TCPS_Organization_ID] = properties?.TcpsOrganizationId ?? "";
			Data[Operation_ID] = operationId ?? "";
			Data[Model_SchemaName] = properties?.ModelSchemaName ?? "";
		}

		protected ServerAccessException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public NvdbExceptionType nvdbExceptionType { get; private set; }
		public ExceptionHandling exceptionHandling { get; private set; }
		public string detailedMessage { get; private set; }
		public string logfileName { get; private set; }
	}

	public class Event
	{
		public string Message { get; set; }
	}

	public class ValidationError
	{
		public string OracleErrorMessage { get; set; }
	}

	public delegate void SetProgressDelegate(double progress);

	public delegate void SetMessageDelegate(Event message);

	public delegate void SetValidationErrorDelegate(ValidationError validationError);

	/// <summary>
	/// Passes the server's progress, messages and validation errors on to the client.
	/// </summary>
	public class ServerCallback
	{
		private static readonly ServerCallback s_Instance = new ServerCallback();

		public static ServerCallback Instance()
		{
			return s_Instance;
		}

		public event SetProgressDelegate SetProgressEvent;
		public event SetMessageDelegate SetMessageEvent;
		public event SetValidationErrorDelegate SetValidationErrorEvent;

		internal void setProgress(double progress)
		{
			SetProgressEvent?.Invoke(progress);
		}

		internal void setMessage(string message)
		{
			SetMessageEvent?.Invoke(new Event { Message = message });
		}
	}

	public static class ServerManagerFactory
	{
		private static ServerManager s_Instance;

		public static ServerManager Instance()
		{
			return s_Instance ?? (s_Instance = new ServerManager());
		}
	}
}
