using System;
using System.IO;
using System.Reflection;
using V3SerialLibrary;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// What the program knows of itself: its folders, its serial number and activation, the
	/// modules the serial unlocks and the registration state. The values are kept in the shared
	/// product-info file (V3SerialLibrary.ProductInfoFile) under the product's name.
	/// </summary>
	public sealed class ProductInfo
	{
		#region Fields
		/// <summary>
		/// The product's name in the product-info file.
		/// </summary>
		public const string PRODUCT_NAME = "Argus";

		private static ProductInfoFile mInfoFile;
		private static object mLock = new object();
		#endregion

		private ProductInfo()
		{
		}

		/// <summary>
		/// The product's entry of the product-info file, read on first use; the entry is written
		/// with this build's version when the file holds another.
		/// </summary>
		private static ProductInfoFile InfoFile
		{
			get
			{
				lock (mLock)
				{
					if (mInfoFile == null)
					{
						ProductInfoFile file = new ProductInfoFile(PRODUCT_NAME);
						file.ReadInfoFile();
						string version = typeof(ProductInfo).Assembly.GetName().Version.ToString();
						if (file.Version != version)
							file.Version = version;
						mInfoFile = file;
					}
					return mInfoFile;
				}
			}
		}

		#region Paths
		/// <summary>
		/// The folder of the running program.
		/// </summary>
		public static string ExecutablePath
		{
			get
			{
				Assembly entry = Assembly.GetEntryAssembly();
				return Path.GetDirectoryName((entry != null ? entry : typeof(ProductInfo).Assembly).Location);
			}
		}

		/// <summary>
		/// The folder the program is installed in: the installer's folder when it exists, else the
		/// folder of the running program.
		/// </summary>
		public static string InstallPath
		{
			get
			{
				string installDirectory = InfoFile.InstallDirectory;
				if (installDirectory.Length > 0 && Directory.Exists(installDirectory))
					return installDirectory;
				return ExecutablePath;
			}
		}

		/// <summary>
		/// The user's data folder of the product (databases, state, logs).
		/// </summary>
		public static string DataPath
		{
			get { return EnsureDirectory(InfoFile.DatabaseDirectory); }
		}

		/// <summary>
		/// The layouts shipped with the program.
		/// </summary>
		public static string DefaultLayoutsPath
		{
			get { return Path.Combine(InstallPath, "Layouts"); }
		}

		/// <summary>
		/// The user's own layouts.
		/// </summary>
		public static string LayoutsPath
		{
			get { return EnsureDirectory(Path.Combine(DataPath, "Layouts")); }
		}

		/// <summary>
		/// The user's profiles (profiles.xml and a layouts folder per profile).
		/// </summary>
		public static string ProfilesPath
		{
			get { return EnsureDirectory(Path.Combine(DataPath, "Profiles")); }
		}

		/// <summary>
		/// Where CriticalSection records locks held too long.
		/// </summary>
		public static string DeadlockPath
		{
			get { return EnsureDirectory(Path.Combine(DataPath, "Deadlocks")); }
		}

		/// <summary>
		/// Where program updates are downloaded to.
		/// </summary>
		public static string UpdateDownloadPath
		{
			get { return EnsureDirectory(Path.Combine(DataPath, "Updates")); }
		}

		/// <summary>
		/// The help file in the install folder, where the help updates save it.
		/// </summary>
		public static string HelpFile
		{
			get { return Path.Combine(InstallPath, "Help.chm"); }
		}

		public static bool HelpFileExists
		{
			get { return File.Exists(HelpFile); }
		}

		public static string HelpVersion
		{
			get { return InfoFile.HelpVersion; }
			set { InfoFile.HelpVersion = value; }
		}

		private static string EnsureDirectory(string path)
		{
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
			return path;
		}
		#endregion

		#region Serial and activation
		public static string SerialNumber
		{
			get { return InfoFile.SerialNumber; }
			set { InfoFile.SerialNumber = value; }
		}

		/// <summary>
		/// True when the stored serial is one of this product and version.
		/// </summary>
		public static bool ValidSerialNumber
		{
			get { return InfoFile.SerialValid; }
		}

		/// <summary>
		/// True when the stored activation code activates the serial on this computer.
		/// </summary>
		public static bool ValidActivationCode
		{
			get { return InfoFile.ActivationValid; }
		}

		public static bool IsDemo
		{
			get { return InfoFile.IsDemo; }
		}

		public static bool IsBeta
		{
			get { return InfoFile.IsBeta; }
		}

		public static bool IsTrial
		{
			get { return InfoFile.IsTrial; }
		}

		/// <summary>
		/// The activation code kept for the serial; the activation window stores the code the
		/// activation service gave once it activates the serial on this computer.
		/// </summary>
		public static string ActivationCode
		{
			get { return InfoFile.ActivationCode; }
			set { InfoFile.ActivationCode = value; }
		}

		/// <summary>
		/// Days of a trial serial's period (0 when the serial is no trial or names no period).
		/// </summary>
		public static int TrialPeriodDays
		{
			get { return InfoFile.ExtractTrialPeriodDays(); }
		}

		/// <summary>
		/// True until the program has finished its first start on this computer.
		/// </summary>
		public static bool IsFirstRun
		{
			get { return InfoFile.FirstRun; }
		}

		public static string GetS63IDCodeFromProdInfoFile()
		{
			return InfoFile.S63ID;
		}

		public static void SetS63IDCode(string code)
		{
			InfoFile.S63ID = code;
		}
		#endregion

		#region Modules
		public static bool WeatherModuleAssociated
		{
			get { return InfoFile.WeatherModuleAssociated; }
		}

		public static bool DockingModuleAssociated
		{
			get { return InfoFile.DockingModuleAssociated; }
		}

		public static bool ChartUpdaterModuleAssociated
		{
			get { return InfoFile.ChartUpdaterModuleAssociated; }
		}

		public static bool TidesCurrentModuleAssociated
		{
			get { return InfoFile.TidesCurrentModuleAssociated; }
		}

		public static bool ZenriTixMAXProModuleAssociated
		{
			get { return InfoFile.ZenriTixMaxModuleAssociated; }
		}

		public static bool ROTModuleAssociated
		{
			get { return InfoFile.ROTModuleAssociated; }
		}
		#endregion

		#region Registration, updates and charts
		public static bool IsRegistered
		{
			get { return InfoFile.Registered; }
		}

		public static bool IsNeverRegister
		{
			get { return InfoFile.DoNotRegister; }
		}

		public static void SetRegisteredToTrue()
		{
			InfoFile.Registered = true;
		}

		public static void SetNeverRegisterToTrue()
		{
			InfoFile.DoNotRegister = true;
		}

		/// <summary>
		/// The day the registration reminder shows again; empty when none is set.
		/// </summary>
		public static string ReminderDate
		{
			get { return InfoFile.ReminderDate == DateTime.MinValue ? string.Empty : InfoFile.ReminderDate.ToString(); }
			set { InfoFile.ReminderDate = Convert.ToDateTime(value); }
		}

		/// <summary>
		/// When updates were last looked for; empty when never.
		/// </summary>
		public static string GetLastUpdate()
		{
			return InfoFile.LastUpdate == DateTime.MinValue ? string.Empty : InfoFile.LastUpdate.ToString();
		}

		public static void SetLastUpdate(string lastUpdate)
		{
			InfoFile.LastUpdate = Convert.ToDateTime(lastUpdate);
		}

		public static void SetFirstRunToFalse()
		{
			InfoFile.FirstRun = false;
		}

		public static bool AreChartsInstalled()
		{
			return InfoFile.ChartsInstalled;
		}

		public static bool AreChartsImported()
		{
			return InfoFile.ChartsImported;
		}

		public static void SetChartsImported()
		{
			InfoFile.ChartsImported = true;
		}

		public static string GetChartDirectory()
		{
			return InfoFile.ChartDirectory;
		}
		#endregion
	}
}
