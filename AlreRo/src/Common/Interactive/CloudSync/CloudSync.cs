using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Net;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.CloudSync
{
	/// <summary>
	/// Keeps objects in step with the user's cloud account: an FTP folder (CloudPath, signed in with
	/// Username/Password, TLS when mEncryptedFtp) holding a folder per kind of object (the managers'
	/// PluralName: "Corridors", "Marks" …) with one object file (.nso) per published object. A local
	/// copy of the account's files is kept under NavStoragePath; a sync downloads the files that are
	/// new or newer on the server and puts their objects into the managers, replacing the local
	/// object of the same name.
	/// </summary>
	public class CloudSync
	{
		#region Fields
		/// <summary>Used while the profile names no cloud folder.</summary>
		private static readonly string sDefaultCloudPath = ConfigurationSettings.AppSettings["CloudSyncPath"];

		private static string mCloudPath;
		public static string Username = "";
		public static string Password = "";
		public static bool SyncOnStartup;
		/// <summary>Whether the connection to the cloud folder is TLS-encrypted (FTPS).</summary>
		public static bool mEncryptedFtp;
		/// <summary>True while a sync runs; the sync actions are disabled meanwhile.</summary>
		public static bool sCloudSyncInProgress;
		#endregion

		private CloudSync()
		{
		}

		#region Properties
		/// <summary>
		/// The account's folder on the server (ftp://host:port/folder/); appSettings "CloudSyncPath"
		/// when the profile sets none.
		/// </summary>
		public static string CloudPath
		{
			get { return String.IsNullOrEmpty(mCloudPath) ? sDefaultCloudPath : mCloudPath; }
			set { mCloudPath = value; }
		}

		/// <summary>The local copy of the account's files, ending in a separator.</summary>
		public static string NavStoragePath
		{
			get { return Path.Combine(ProductInfo.DataPath, "CloudStorage") + "\\"; }
		}
		#endregion

		#region Methods
		/// <summary>The file an object of the name is published in.</summary>
		public static string GetFilename(string name)
		{
			foreach (char c in Path.GetInvalidFileNameChars())
				name = name.Replace(c, '_');
			return name + ".nso";
		}

		/// <summary>
		/// Publishes the corridor as an administrator's object under the signed-in account. On
		/// failure the corridor is given back its former cloud state. False when it failed.
		/// </summary>
		public static bool UploadCorridorToCloud(Corridor corridor, bool addNewOnFailure)
		{
			bool oldAdminState = corridor.IsCloudAdmin;
			string oldUsername = corridor.CloudUsername;
			string oldPassword = corridor.CloudPassword;
			DateTime oldLastPublished = corridor.LastPublished;
			string oldFilename = corridor.CloudLastFileName;

			corridor.IsCloudAdmin = true;
			corridor.CloudUsername = Username;
			corridor.CloudPassword = Password;
			corridor.LastPublished = DateTime.UtcNow;
			corridor.CloudLastFileName = GetFilename(corridor.Name);
			string dirname = NavStoragePath + GetFolder(corridor) + "\\";
			Directory.CreateDirectory(dirname);
			bool result = ExportBin.ExportBin.Export(corridor, dirname + corridor.CloudLastFileName)
				&& UploadProjectedShapeToCloud(corridor, addNewOnFailure, oldFilename);
			if (!result)
			{
				corridor.IsCloudAdmin = oldAdminState;
				corridor.CloudUsername = oldUsername;
				corridor.CloudPassword = oldPassword;
				corridor.LastPublished = oldLastPublished;
				corridor.CloudLastFileName = oldFilename;
			}
			return result;
		}

		/// <summary>
		/// Uploads the shape's file (already written to the local copy as CloudLastFileName) into its
		/// kind's folder. With addNewOnFailure a missing folder is made on the server and the upload
		/// tried again. The file of a former name (oldFilename) is then deleted on the server and
		/// locally. False when the upload failed.
		/// </summary>
		public static bool UploadProjectedShapeToCloud(ProjectedShape shape, bool addNewOnFailure, string oldFilename)
		{
			string folder = GetFolder(shape);
			string local = NavStoragePath + folder + "\\" + shape.CloudLastFileName;
			try
			{
				try
				{
					Upload(local, folder + "/" + shape.CloudLastFileName);
				}
				catch (WebException)
				{
					if (!addNewOnFailure)
						throw;
					Request(folder, WebRequestMethods.Ftp.MakeDirectory).Close();
					Upload(local, folder + "/" + shape.CloudLastFileName);
				}
				if (!String.IsNullOrEmpty(oldFilename) && oldFilename != shape.CloudLastFileName)
				{
					// The shape is published; a former file that can't be deleted only stays behind.
					try
					{
						Request(folder + "/" + oldFilename, WebRequestMethods.Ftp.DeleteFile).Close();
					}
					catch (WebException e)
					{
						ErrorLog.Add(e, "CloudSync: former file " + oldFilename + " not deleted");
					}
					File.Delete(NavStoragePath + folder + "\\" + oldFilename);
				}
				return true;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "CloudSync.UploadProjectedShapeToCloud " + shape.Name);
				return false;
			}
		}

		/// <summary>
		/// Syncs with the account (nothing while another sync runs or no cloud folder is set): each
		/// file on the server that the local copy lacks, or has older, is downloaded and its objects
		/// put into their managers. The time of a completed sync is kept in the program state
		/// ("LastCloudSync").
		/// </summary>
		public static void CheckCorridorCloudStorage()
		{
			if (sCloudSyncInProgress || String.IsNullOrEmpty(CloudPath))
				return;
			sCloudSyncInProgress = true;
			try
			{
				foreach (string folder in List(""))
				{
					Directory.CreateDirectory(NavStoragePath + folder);
					foreach (string file in List(folder))
					{
						string local = NavStoragePath + folder + "\\" + file;
						string remote = folder + "/" + file;
						using (FtpWebResponse response = Request(remote, WebRequestMethods.Ftp.GetDateTimestamp))
						{
							if (File.Exists(local) && File.GetLastWriteTimeUtc(local) >= response.LastModified.ToUniversalTime())
								continue;
						}
						using (WebResponse response = Request(remote, WebRequestMethods.Ftp.DownloadFile))
						using (Stream stream = File.Create(local))
							response.GetResponseStream().CopyTo(stream);
						bool applyToAll = true;
						bool replace = true;
						foreach (ProjectedShape shape in FileImporter.ReadObjectFile(local))
							ProjectedShapeImporter.Import(shape, ref applyToAll, ref replace);
					}
				}
				ProgramState state = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
				if (state != null)
					state["LastCloudSync"] = DateTime.Now;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "CloudSync.CheckCorridorCloudStorage");
			}
			finally
			{
				sCloudSyncInProgress = false;
			}
		}

		/// <summary>
		/// Drops the local changes to the shapes: each is taken from its manager and its local file
		/// deleted, then a sync brings back the account's version.
		/// </summary>
		public static void RevertObjectsByRemovalAndResync(ProjectedShape[] shapes)
		{
			foreach (ProjectedShape shape in shapes)
			{
				ProjectedShapeManager manager = shape.Manager as ProjectedShapeManager;
				if (manager != null)
					manager.Delete(shape);
				string local = NavStoragePath + GetFolder(shape) + "\\" + GetFilename(shape.Name);
				if (File.Exists(local))
					File.Delete(local);
			}
			CheckCorridorCloudStorage();
		}

		/// <summary>The folder of the shape's kind: its manager's plural name ("Corridors").</summary>
		private static string GetFolder(ProjectedShape shape)
		{
			ProjectedShapeManager manager = shape.Manager as ProjectedShapeManager ?? ProjectedShapeImporter.GetManager(shape);
			return manager != null ? manager.PluralName : shape.GetType().Name + "s";
		}

		private static FtpWebRequest Create(string path, string method)
		{
			FtpWebRequest request = (FtpWebRequest)WebRequest.Create(CloudPath.TrimEnd('/') + "/" + path);
			request.Method = method;
			request.Credentials = new NetworkCredential(Username, Password);
			request.EnableSsl = mEncryptedFtp;
			request.UsePassive = true;
			request.KeepAlive = false;
			return request;
		}

		private static FtpWebResponse Request(string path, string method)
		{
			return (FtpWebResponse)Create(path, method).GetResponse();
		}

		private static void Upload(string local, string path)
		{
			FtpWebRequest request = Create(path, WebRequestMethods.Ftp.UploadFile);
			using (Stream stream = request.GetRequestStream())
			using (Stream file = File.OpenRead(local))
				file.CopyTo(stream);
			request.GetResponse().Close();
		}

		/// <summary>The names in the folder of the account ("" for its top).</summary>
		private static ArrayList List(string path)
		{
			ArrayList names = new ArrayList();
			using (FtpWebResponse response = Request(path == "" ? "" : path + "/", WebRequestMethods.Ftp.ListDirectory))
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
					if (line.Trim().Length > 0)
						names.Add(Path.GetFileName(line.Trim().TrimEnd('/')));
			}
			return names;
		}
		#endregion
	}
}
