using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using Cyvovo.Beldalio.Core;
using QuadriBIMClientAPI.Model;

namespace QuadriBIMClientAPI.Utils
{
	/// <summary>
	/// Server-properties files (a server entity's *.Server.xml, a workset's
	/// &lt;model&gt;.Server.xml), sign-on and status helpers.
	/// </summary>
	public class Utilities
	{
		private static readonly log4net.ILog m_Log = log4net.LogManager.GetLogger(typeof(Utilities));
		private static readonly XmlSerializer s_Serializer = new XmlSerializer(typeof(ServerProperties));

		public class FileProperties
		{
			public string FullFileName { get; set; }
			public string FileName { get; set; }
		}

		/// <summary>
		/// The folder of the server entities' *.Server.xml files.
		/// </summary>
		public static string ServerPropertiesFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Beldalio", "Servers"); }
		}

		public static List<FileProperties> MakeListOfServerPropertiesFiles()
		{
			var files = new List<FileProperties>();
			if (Directory.Exists(ServerPropertiesFolder)) {
				foreach (string file in Directory.GetFiles(ServerPropertiesFolder, "*.Server.xml")) {
					files.Add(new FileProperties { FullFileName = file, FileName = Path.GetFileName(file) });
				}
			}

			return files;
		}

		/// <summary>
		/// The server properties in the file, or null when it is missing or cannot be read.
		/// </summary>
		public static ServerProperties ReadServerPropertiesFromFile(string fullFileName)
		{
			try {
				using (var stream = File.OpenRead(fullFileName)) {
					return (ServerProperties)s_Serializer.Deserialize(stream);
				}
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is InvalidOperationException) {
				m_Log.Warn("Cannot read server properties from " + fullFileName, e);
				return null;
			}
		}

		public static void SaveServerPropertiesToFile(string fullFileName, ServerProperties serverProperties)
		{
			using (var stream = File.Create(fullFileName)) {
				s_Serializer.Serialize(stream, serverProperties);
			}
		}

		public static void SaveWorksetServerPropertiesToFile(string fileName, ServerProperties serverProperties)
		{
			SaveServerPropertiesToFile(fileName, serverProperties);
		}

		public static void SaveWorksetServerPropertiesToFile(QuadriModel model, ServerProperties serverProperties)
		{
			SaveServerPropertiesToFile(GetQuadriModelNameFromQuadriModel(model) + ".Server.xml", serverProperties);
		}

		/// <summary>
		/// The workset properties kept beside a downloaded model, or null for a model that is not a
		/// workset.
		/// </summary>
		public static ServerProperties getWorksetProperties(string quadriModelName)
		{
			string fileName = quadriModelName + ".Server.xml";
			return File.Exists(fileName) ? ReadServerPropertiesFromFile(fileName) : null;
		}

		public static ServerProperties getWorksetProperties(QuadriModel model)
		{
			return getWorksetProperties(GetQuadriModelNameFromQuadriModel(model));
		}

		/// <summary>
		/// The model name the server operations take: the model file's path without its
		/// extension (".QuadriModel").
		/// </summary>
		public static string GetQuadriModelNameFromQuadriModel(QuadriModel model)
		{
			return Path.ChangeExtension(model.FileName, null);
		}

		/// <summary>
		/// Single sign-on: the identity provider is not asked; the user the server properties name
		/// is signed in.
		/// </summary>
		public static Boolean DoSingleSignOnLogin(ServerProperties serverProperties, Operation operation, out Boolean loginAborted, Boolean interactive)
		{
			loginAborted = false;
			return ServerManagerFactory.Instance().connectWithToken(serverProperties, operation.ToString());
		}

		public static void DoSingleSignOnLogoff(ServerProperties serverProperties)
		{
			ServerManagerFactory.Instance().logout();
		}

		/// <summary>
		/// True when the operation may go on; a failed one is logged for the model.
		/// </summary>
		public static Boolean CheckErrorCode(ServerOperationStatusCodeEnum statusCode, string quadriModelName)
		{
			switch (statusCode) {
				case ServerOperationStatusCodeEnum.OK:
				case ServerOperationStatusCodeEnum.UpdatesArrivedButNoLoss:
				case ServerOperationStatusCodeEnum.OkWithChangesLost:
				case ServerOperationStatusCodeEnum.PartialLockSuccess:
					return true;
				default:
					m_Log.WarnFormat("Server operation on {0} ended with {1}", quadriModelName, statusCode);
					return false;
			}
		}

		/// <summary>
		/// Deletes the folder and everything in it; what cannot be deleted is added to failed.
		/// </summary>
		public static void DeletePathRecursiveWithCallback(string path, List<string> failed)
		{
			foreach (string directory in Directory.GetDirectories(path)) {
				DeletePathRecursiveWithCallback(directory, failed);
			}

			foreach (string file in Directory.GetFiles(path)) {
				try {
					File.SetAttributes(file, FileAttributes.Normal);
					File.Delete(file);
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
					failed.Add(file);
				}
			}

			try {
				Directory.Delete(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException) {
				failed.Add(path);
			}
		}

		public static unsafe string fromNativeString(std.NodePointer* nativeString)
		{
			return nativeString->Value == 0 ? "" : Marshal.PtrToStringAnsi((IntPtr)nativeString->Value);
		}
	}
}
