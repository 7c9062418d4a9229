/*
 * Keeps one product's licence, registration and directory settings in a shared XML file under the
 * common application-data folder. The file is held in a typed ProductInfoData set whose Products
 * table has one row per product name. ReadInfoFile copies the row matching the constructor's name
 * into private fields, then decodes version, modules, user code and custom data from a real
 * serial. Most public setters store their field and call SaveInfoFile, which updates or adds that
 * row and rewrites the whole file after moving the previous copy to a .backup file.
 * Module-association queries decode the serial through V3SerialInterface and cache their results,
 * and static members read product names and install directories straight from the file.
 */
using Xenocode.Client;
using Xenocode.Client.Attributes;
using System;
using System.Collections;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Security;
using System.Security.AccessControl;

using WebsiteSerialLibrary;
using V3SerialLibrary.DataSets;


namespace V3SerialLibrary
{
	/// <summary>
	/// An instance is bound to one product name for its lifetime; its fields are the in-memory copy
	/// of that product's row, and the loaded data set also carries every other product's rows so a
	/// save writes them back unchanged.
	/// </summary>
	public class ProductInfoFile
	{
		public const string ALRERO_REGKEY = @"Software\AlreRo";
		/// <summary>
		/// Column names of the Products table. ReadInfoFile, SaveInfoFile and the static readers
		/// index rows by these strings, so renaming one stops existing files from being read into
		/// that field.
		/// </summary>
		public const string PRODUCT_NAME_KEY = @"ProductName";
		public const string SERIAL_KEY = @"SerialNumber";
		public const string ACTIVATION_KEY = @"ActivationCode";
		public const string REGISTRATION_KEY = @"RegistrationCode";
		public const string INSTALL_DIR_KEY = @"InstallDirectory";
		public const string VERSION_KEY = @"Version";
		public const string FIRST_RUN_KEY = @"FirstRun";
		public const string REGISTERED_KEY = @"Registered";
		public const string REMINDER_DATE_KEY = @"ReminderDate";
		public const string DO_NOT_REGISTER_KEY = @"DoNotRegister";
		public const string LAST_UPDATE_KEY = @"LastUpdate";
		public const string DATABASE_DIR_KEY = @"DatabaseDirectory";
		public const string MAINTENENCE_KEY = @"VerifyDatabase";
		public const string CHARTS_IMPORTED_KEY = @"ChartsImported";
		public const string CHARTS_INSTALLED_KEY = @"ChartsInstalled";
		public const string CHART_DIR_KEY = @"ChartDirectory";
		public const string HELP_VERSION_KEY = @"HelpVersion";
		public const string S63ID_KEY = @"S63ID";
		public const string S63_Permit_File = @"S63PermitFileLocation";
		public const string S63_Product_File = @"S63ProductFileLocation";
		public const string ZENRITIX_CHARTS_KEY = @"ZenriTixDemoChartsDirectory";

		/// <summary>
		/// InfoFileDirectory and InfoFilePath build the same folder and file names from their own
		/// literals, so changing these constants alone does not move the file.
		/// </summary>
		public const string ALRERO_DATABASE_FOLDER = @"AlreRo Technology Inc";
		public const string PRODUCT_INFO_FILENAME = @"AlreRoProducts.xml";
		public const string PROGRAM_FILES_FOLDER_BASE = @"AlreRo\Products";
		/// <summary>
		/// Returned by AssociatedModuleString when the serial is exactly DEMO; the BETA string
		/// below is returned for a serial of exactly BETA.
		/// </summary>
		public const string DEMO_MODULES_STRING = @"MCDT";
		public const string BETA_MODULES_STRING = @"MCDGT";

		private ProductInfoData mProductDataSet;
		/// <summary>
		/// Returned as is, not copied, by AssociatedModuleNames for a DEMO serial, so a caller that
		/// changes an element changes it for every instance.
		/// </summary>
		public static string[] DEMO_MODULES_NAMES = new string[] {
			@"ZenriTixAddOn",
			@"ChartDownloaderAddOn",
			@"DockingAddOn",
			@"TidesAndCurrentsAddOn"
		};
		public static string[] BETA_MODULES_NAMES = new string[] {
			@"ZenriTixAddOn",
			@"ChartDownloaderAddOn",
			@"DockingAddOn",
			@"WeatherAddOn",
			@"TidesAndCurrentsAddOn"
		};

		[RenameSymbol(false)]
		public bool SerialExtractionFailed;
		[RenameSymbol(false)]
		public bool ActivationExtractionFailed;
		/// <summary>
		/// Set when a read throws or finds no row for this product; while it is true ReadInfoFile
		/// returns false without touching the file again.
		/// </summary>
		public bool FileOpenFailed;

		private string mProductName;
		private string mSerialNumber;
		/// <summary>
		/// Filled during ReadInfoFile from whichever row carries the second product name tested in
		/// its loop, independent of this instance's product.
		/// </summary>
		private string mArgusSerialNumber;
		private string mVersion;
		/// <summary>
		/// Cache for AssociatedModuleString; null means not yet computed.
		/// </summary>
		private string mAssociatedModules;
		private string[] mAssociatedModuleNames;
		private string mActivationCode;
		private string mS63ID;
		private string mS63PermitFileLocation;
		private string mS63ProductFileLocation;

		private string mInstallDirectory;
		private string mRegistrationCode;
		private string mHelpVersion;
		private string mDatabaseDirectory;
		private string mChartDirectory;
		/// <summary>
		/// Static, so one value is shared by every instance; it holds the decrypted form, and a
		/// read of any product's row replaces it.
		/// </summary>
		private static string mVerifyMaintenance = @"Valid";

		/// <summary>
		/// Replaced by the user number decoded from a real serial in ReadInfoFile.
		/// </summary>
		private int mUserCode = DefaultUserCode;
		private string mCustomData;

		private bool mRegistered;
		private bool mDoNotRegister;
		private bool mChartsImported;
		private bool mChartsInstalled;
		private bool mFirstRun = true;
		/// <summary>
		/// DateTime.MinValue marks a date that has never been set.
		/// </summary>
		private DateTime mLastUpdate = DateTime.MinValue;
		private DateTime mReminderDate = DateTime.MinValue;

		private string mZenriTixDemoChartsDirectory;

		/// <summary>
		/// Each module has a pair: the Associated flag holds the answer and the Verified flag says
		/// whether that answer is cached.
		/// </summary>
		private bool mWeatherModAssociated;
		private bool mWeatherVerified;
		private bool mDockingModAssociated;
		private bool mDockingVerified;
		private bool mChartUpdaterModAssociated;
		private bool mChartUpdaterVerified;
		private bool mTidesCurrentsModAssociated;
		private bool mTidesCurrentsVerified;
		private bool mMAXProModAssociated;
		private bool mMAXProVerified;
		private bool mROTModAssociated;
		private bool mROTVerified;

		/// <summary>
		/// Does not read the file; the defaults below read ProductName, so mProductName must be
		/// assigned first.
		/// </summary>
		public ProductInfoFile(string productName)
		{
			if (productName == null || productName.Equals(string.Empty))
			{
				throw new Exception("Cannot produce ProductInfoFile with no product name");
			}

			mProductName = productName;

			mDatabaseDirectory = DefaultDatabaseDirectory;
			mInstallDirectory = DefaultInstallDirectory;
			mChartDirectory = DefaultChartDirectory;
		}

		public ProductInfoFile(string productName, string generatedVersion)
		{
			if (productName == null || productName.Equals(string.Empty))
			{
				throw new Exception("Cannot produce ProductInfoFile with no product name");
			}

			mProductName = productName;

			mDatabaseDirectory = DefaultDatabaseDirectory;
			mInstallDirectory = DefaultInstallDirectory;
			mChartDirectory = DefaultChartDirectory;

			if (!Version.Equals(generatedVersion))
			{
				// This is a lot easier than trying to convince the reading algorithm
				// of the input version.
				Version = generatedVersion;
			}
		}

		[RenameSymbol(false)]
		public static string InfoFileDirectory
		{
			get
			{
				// CommonApplicationData is shared by all users, for example C:\ProgramData on
				// current Windows.
				string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				path += @"\AlreRo Technology Inc";

				// Each read of this property creates the folder when it is missing, so even
				// InfoFileExists has that side effect.
				if (!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}

				return path;
			}
		}

		[RenameSymbol(false)]
		public static string InfoFilePath
		{
			get
			{
				return InfoFileDirectory + @"\AlreRoProducts.xml";
			}
		}

		[RenameSymbol(false)]
		public static bool InfoFileExists
		{
			get
			{
				FileInfo info = new FileInfo(InfoFilePath);
				return info.Exists;
			}
		}

		[RenameSymbol(false)]
		public bool ReadInfoFile()
		{
			return ReadInfoFile(InfoFilePath);
		}

		[RenameSymbol(false)]
		public bool ReadInfoFile(string filepath)
		{
			try
			{
				if (InfoFileExists && !FileOpenFailed)
				{
					ProductInfoData infoset = new ProductInfoData();
					try
					{
						infoset.ReadXml(filepath);
					}
					catch (System.Xml.XmlException e)
					{
						// The original file was likely corrupted, and the program closed before the new
						// one was overwritten.  Try using the backup.
						if (!File.Exists(filepath + ".backup"))
						{
							// Rethrowing lands in the outer catch, which marks FileOpenFailed and
							// clears the data set.
							throw e;
						}
						
						infoset = new ProductInfoData();
						infoset.ReadXml(filepath + ".backup");
					}

					if (infoset == null)
					{
						FileOpenFailed = true;
						return false;
					}

					// The set is kept even if the product row is missing below, so a later save
					// adds this product beside the existing ones instead of discarding them.
					this.ProductDataSet = infoset;

					DataRow desiredRow = null;
					// Every row is scanned; with duplicate names the last matching row wins.
					foreach (DataRow row in this.ProductDataSet.Products.Rows)
					{
						if (mProductName.Equals(row[PRODUCT_NAME_KEY]))
						{
							desiredRow = row;
						}
						if ("Argus".Equals(row[PRODUCT_NAME_KEY]))
						{
							mArgusSerialNumber = row[SERIAL_KEY] as string;
						}
					}

					if (desiredRow == null)
					{
						FileOpenFailed = true;
						return false;
					}

					// Indexing a DataRow gives DBNull.Value rather than null for an empty cell, so
					// these tests pass for empty cells and the as string cast then yields null.
					if (desiredRow[SERIAL_KEY] != null)
					{
						mSerialNumber = desiredRow[SERIAL_KEY] as string;
					}

					if (desiredRow[VERSION_KEY] != null)
					{
						mVersion = desiredRow[VERSION_KEY] as string;
					}

					if (desiredRow[ACTIVATION_KEY] != null)
					{
						mActivationCode = desiredRow[ACTIVATION_KEY] as string;
					}

					if (desiredRow[REGISTRATION_KEY] != null)
					{
						mRegistrationCode = desiredRow[REGISTRATION_KEY] as string;
					}

					if (desiredRow[INSTALL_DIR_KEY] != null)
					{
						mInstallDirectory = desiredRow[INSTALL_DIR_KEY] as string;
					}

					if (desiredRow[FIRST_RUN_KEY] != null)
					{
						// An empty cell here is DBNull, and casting it to bool throws, which fails
						// the whole read through the outer catch.
						mFirstRun = (bool)desiredRow[FIRST_RUN_KEY];
					}

					if (desiredRow[REGISTERED_KEY] != null)
					{
						mRegistered = (bool)desiredRow[REGISTERED_KEY];
					}

					if (desiredRow[REMINDER_DATE_KEY] != null)
					{
						mReminderDate = Conversions.StringToDate(desiredRow[REMINDER_DATE_KEY] as string);
					}

					if (desiredRow[DO_NOT_REGISTER_KEY] != null)
					{
						mDoNotRegister = (bool)desiredRow[DO_NOT_REGISTER_KEY];
					}

					if (desiredRow[LAST_UPDATE_KEY] != null)
					{
						mLastUpdate = Conversions.StringToDate(desiredRow[LAST_UPDATE_KEY] as string);
					}

					if (desiredRow[MAINTENENCE_KEY] != null && desiredRow[MAINTENENCE_KEY].ToString().Length > 0)
					{
						// The column is stored encrypted by SaveInfoFile and
						// AddProductInformation; an empty cell keeps the current shared value.
						mVerifyMaintenance = Encryption.Decrypt(desiredRow[MAINTENENCE_KEY].ToString());
					}

					// These two test for DBNull.Value, so an empty cell leaves the flag at its
					// default of false instead of throwing.
					if (desiredRow[CHARTS_IMPORTED_KEY] != DBNull.Value)
					{
						mChartsImported = (bool)desiredRow[CHARTS_IMPORTED_KEY];
					}

					if (desiredRow[CHARTS_INSTALLED_KEY] != DBNull.Value)
					{
						mChartsInstalled = (bool)desiredRow[CHARTS_INSTALLED_KEY];
					}

					if (desiredRow[CHART_DIR_KEY] != null)
					{
						mChartDirectory = desiredRow[CHART_DIR_KEY] as string;
					}

					if (desiredRow[HELP_VERSION_KEY] != null)
					{
						mHelpVersion = desiredRow[HELP_VERSION_KEY] as string;
					}

					if (desiredRow[S63ID_KEY] != null)
					{
						mS63ID = desiredRow[S63ID_KEY] as string;
					}

					if (desiredRow[S63_Permit_File] != null)
					{
						mS63PermitFileLocation = desiredRow[S63_Permit_File] as string;
					}

					if (desiredRow[S63_Product_File] != null)
					{
						mS63ProductFileLocation = desiredRow[S63_Product_File] as string;
					}

					// Only a real serial is decoded; DEMO and BETA carry no encoded data. The
					// version is taken from the serial only when the file gave none.
					if (mSerialNumber != null && !mSerialNumber.Equals(string.Empty) && !IsDemo && !IsBeta)
					{
						// If we're ok, read the stuff from the serial number.
						if (mVersion == null)
						{
							mVersion = V3SerialInterface.ExtractVersion(mSerialNumber);
						}
						mAssociatedModules = V3SerialInterface.ExtractModules(mSerialNumber);
						this.mUserCode = V3SerialInterface.ExtractUser(mSerialNumber);
						this.mCustomData = V3SerialInterface.ExtractCustom(mSerialNumber);
					}

					// Only a ZenriTix table holding exactly one row is read. With no rows or several,
					// the chart directory keeps its default.
					if (this.ProductDataSet.ZenriTix != null && this.ProductDataSet.ZenriTix.Rows.Count == 1)
					{
						DataRow zenriTixDataRow = this.ProductDataSet.ZenriTix.Rows[0];
						if (zenriTixDataRow[ZENRITIX_CHARTS_KEY] != null)
						{
							this.ZenriTixChartDirectory = zenriTixDataRow[ZENRITIX_CHARTS_KEY] as string;
						}
					}

					return true;
				}
			}
			catch
			{
				this.FileOpenFailed = true;
			}

			// Reached when the file is absent or a step threw; the next access to ProductDataSet
			// loads the file again.
			this.ProductDataSet = null;

			return false;
		}

		[RenameSymbol(false)]
		public bool SaveInfoFile()
		{
			return SaveInfoFile(InfoFilePath);
		}

		[RenameSymbol(false)]
		public bool SaveInfoFile(string filepath)
		{
			DataRow desiredRow = null;
			foreach (DataRow row in this.ProductDataSet.Products.Rows)
			{
				if (mProductName.Equals(row[PRODUCT_NAME_KEY]))
				{
					desiredRow = row;
				}
			}

			if (desiredRow == null)
			{
				// VerifyMaintenence is passed in plain form; AddProductInformation encrypts it for
				// the row.
				AddProductInformation(ProductName, Version, SerialNumber, ActivationCode,
					InstallDirectory, FirstRun, Registered, ReminderDate,
					DoNotRegister, RegistrationCode, LastUpdate,
					DatabaseDirectory, VerifyMaintenence, ChartsImported,
					ChartsInstalled, ChartDirectory, HelpVersion,
					this.mS63ID, this.S63PermitFileLocation,
					this.S63ProductFileLocation);
			}
			else
			{
				// Dates go through Conversions.DateToString so ReadInfoFile can parse them back
				// with StringToDate.
				desiredRow[SERIAL_KEY] = SerialNumber;
				desiredRow[VERSION_KEY] = Version;
				desiredRow[ACTIVATION_KEY] = ActivationCode;
				desiredRow[REGISTRATION_KEY] = RegistrationCode;
				desiredRow[INSTALL_DIR_KEY] = InstallDirectory;
				desiredRow[FIRST_RUN_KEY] = FirstRun;
				desiredRow[REGISTERED_KEY] = Registered;
				desiredRow[REMINDER_DATE_KEY] = Conversions.DateToString(ReminderDate);
				desiredRow[DO_NOT_REGISTER_KEY] = DoNotRegister;
				desiredRow[LAST_UPDATE_KEY] = Conversions.DateToString(LastUpdate);
				desiredRow[DATABASE_DIR_KEY] = DatabaseDirectory;
				desiredRow[MAINTENENCE_KEY] = Encryption.Encrypt(VerifyMaintenence);
				desiredRow[CHARTS_IMPORTED_KEY] = ChartsImported;
				desiredRow[CHARTS_INSTALLED_KEY] = ChartsInstalled;
				desiredRow[CHART_DIR_KEY] = ChartDirectory;
				desiredRow[HELP_VERSION_KEY] = HelpVersion;
				// The field is written rather than the S63ID getter, so the row keeps the
				// encrypted form.
				desiredRow[S63ID_KEY] = this.mS63ID;
				desiredRow[S63_Permit_File] = this.S63PermitFileLocation;
				desiredRow[S63_Product_File] = this.S63ProductFileLocation;
			}

			ProductInfoData.ZenriTixRow zenriTixDataRow;
			if (this.ProductDataSet.ZenriTix != null && this.ProductDataSet.ZenriTix.Rows.Count == 1)
			{
				zenriTixDataRow = this.ProductDataSet.ZenriTix.Rows[0] as ProductInfoData.ZenriTixRow;
				zenriTixDataRow[ZENRITIX_CHARTS_KEY] = this.ZenriTixChartDirectory;
			}
			else
			{
				// Any ZenriTix row count other than one leads to another row being added. This branch
				// also uses the raw field, which can be null, rather than the ZenriTixChartDirectory
				// default.
				this.ProductDataSet.ZenriTix.AddZenriTixRow(this.mZenriTixDemoChartsDirectory);
			}


			// With no path, only the in-memory set changes and the method still returns true.
			if (filepath != null && !filepath.Equals(string.Empty))
			{
				try
				{
					// The old backup is removed and the current file renamed to .backup before
					// writing, so a write cut short leaves a backup that ReadInfoFile falls back
					// to when the main file will not parse. Failures of either step are ignored.
					File.Delete(filepath + ".backup");
				}
				catch (IOException) { }
				catch (ArgumentException) { }
				catch (UnauthorizedAccessException) { }
				
				try 
				{
					if (File.Exists(filepath))
					{
						File.Move(filepath, filepath + ".backup");
					}
				}
				catch (IOException) { }
				catch (ArgumentException) { }
				catch (UnauthorizedAccessException) { }


				try
				{
					this.ProductDataSet.WriteXml(filepath);
					// Runs after every successful write, so the shared file stays writable for
					// other users.
					V3SerialInterface.SetWritePermissionForAll(filepath);
				}
				catch (SecurityException)
				{
					try 
					{
						V3SerialInterface.SetWritePermissionForAll(filepath);
					}
					catch (UnauthorizedAccessException)
					{
						MessageBox.Show("Unable to write to AlreRoProducts.xml. The program will now shutdown, please run " +
							"the program as Administrator ('Right-click'....'Run As Administrator') atleast " +
							"once to set correct permissions on this file.", "AlreRoProducts.xml Permission Error");
						
						// Ends the whole process; callers never get control back.
						Environment.Exit(Environment.ExitCode);
					}
				}
				catch (Exception e)
				{
					MessageBox.Show("Error writing to AlreRoProducts.xml.  Please contact AlreRo Support.\n " +
						" Error Message: " + e.Message, "AlreRoProducts.xml Permission Error");
					Environment.Exit(Environment.ExitCode);
				}
			}
			return true;
		}

		[RenameSymbol(false)]
		public void EnsureDemoAtLeast()
		{
			if (SerialNumber.Equals(string.Empty))
			{
				SerialNumber = @"DEMO";
			}
		}

		/// <summary>
		/// The data set loads lazily. If this product's entry in an existing file cannot be read,
		/// the file's rows are used as they stand, so a save keeps the other products' rows; only
		/// a missing or unloadable file gives a new empty set with one default ZenriTix row.
		/// </summary>
		private ProductInfoData ProductDataSet
		{
			get
			{
				if (mProductDataSet != null)
				{
					return mProductDataSet;
				}
				else
				{
					if (ProductInfoFile.InfoFileExists)
					{
						ReadInfoFile(InfoFilePath);
						if (mProductDataSet == null)
						{
							try
							{
								ProductInfoData infoset = new ProductInfoData();
								infoset.ReadXml(InfoFilePath);
								mProductDataSet = infoset;
							}
							catch (Exception)
							{
								CreateNewProductDataSet();
							}
						}
					}
					else
					{
						CreateNewProductDataSet();
					}
				}
				return mProductDataSet;
			}

			set
			{
				mProductDataSet = value;
			}
		}

		/// <summary>
		/// The one ZenriTix row lets SaveInfoFile update that row instead of adding one.
		/// </summary>
		private void CreateNewProductDataSet()
		{
			mProductDataSet = new ProductInfoData();
			mProductDataSet.ZenriTix.AddZenriTixRow(DefaultZenriTixDemoChartsDirectory);
		}

		#region File Writing

		[RenameSymbol(false)]
		public void AddProductInformation(string productName, string version, string serial,
			string activation, string installDirectory, bool firstRun, bool registered,
			DateTime reminderDate, bool doNotRegister, string registrationCode, DateTime lastUpdate,
			string databaseDirectory, string validMaintenence, bool chartsImported, bool chartsInstalled,
			string chartDirectory, string helpVersion, string s63id, string s63PermitFile, string s63ProductFile)
		{
			if (productName == null)
			{
				throw new ArgumentException(@"Could not add product info to file because product name null");
			}

			if (serial == null)
			{
				serial = string.Empty;
			}
			if (activation == null)
			{
				activation = string.Empty;
			}
			if (installDirectory == null)
			{
				installDirectory = string.Empty;
			}
			if (version == null)
			{
				version = string.Empty;
			}
			if (registrationCode == null)
			{
				registrationCode = string.Empty;
			}
			if (databaseDirectory == null)
			{
				databaseDirectory = string.Empty;
			}
			else if (databaseDirectory.Equals(@"default"))
			{
				databaseDirectory = DefaultDatabaseDirectory;
			}

			if (validMaintenence == null)
			{
				validMaintenence = @"Valid";
			}

			if (helpVersion == null)
			{
				helpVersion = string.Empty;
			}

			// A row is always added here, with no check for an existing row of the same name;
			// SaveInfoFile only calls this when none was found. The maintenance value is stored
			// encrypted, as SaveInfoFile stores it and ReadInfoFile reads it.
			this.ProductDataSet.Products.AddProductsRow(productName, version, serial, activation,
				installDirectory, firstRun, registered, Conversions.DateToString(reminderDate), doNotRegister,
				registrationCode, Conversions.DateToString(lastUpdate), databaseDirectory, Encryption.Encrypt(validMaintenence),
				chartsImported, chartsInstalled, chartDirectory, helpVersion, s63id, s63PermitFile, s63ProductFile);

			if (productName.Equals(ProductName))
			{
				mVersion = version;
				mSerialNumber = serial;
				mActivationCode = activation;
				mInstallDirectory = installDirectory;
				mFirstRun = firstRun;
				mRegistered = registered;
				mReminderDate = reminderDate;
				mDoNotRegister = doNotRegister;
				mRegistrationCode = registrationCode;
				mLastUpdate = lastUpdate;
				mDatabaseDirectory = databaseDirectory;
				// This sets the shared static value, visible to every instance. chartDirectory is
				// written to the row only; mChartDirectory is not changed.
				mVerifyMaintenance = validMaintenence;
				mChartsImported = chartsImported;
				mChartsInstalled = chartsInstalled;
				mHelpVersion = helpVersion;
				mS63ID = s63id;
				mS63PermitFileLocation = s63PermitFile;
				mS63ProductFileLocation = s63ProductFile;
			}
		}
		#endregion

		#region Serial/Product Information Getters

		[RenameSymbol(false)]
		public string ProductName
		{
			get
			{
				if (mProductName != null)
				{
					return mProductName;
				}
				if (SerialSet)
				{
					return V3SerialInterface.ExtractProductName(SerialNumber);
				}
				return string.Empty;
			}
		}

		[RenameSymbol(false)]
		public char Type
		{
			get
			{
				if (SerialNumber != null && !SerialNumber.Equals(string.Empty) && !IsDemo && !IsBeta)
				{
					return V3SerialInterface.ExtractType(SerialNumber);
				}
				return DefaultType;
			}
		}

		[RenameSymbol(false)]
		public string Version
		{
			get
			{
				// Generate this, so if the serial is blown away, we won't look for the old version.
				if (mVersion != null && !mVersion.Equals(string.Empty))
				{
					return mVersion;
				}

				return @"3.0.0.0";
			}
			// Like most setters in this class, it rewrites the whole file at once.
			set
			{
				mVersion = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public bool FirstRun
		{
			get
			{
				return mFirstRun;
			}
			set
			{
				mFirstRun = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string InstallDirectory
		{
			get
			{
				if (mInstallDirectory != null && !mInstallDirectory.Equals(string.Empty))
				{
					return mInstallDirectory;
				}
				return string.Empty;
			}

			set
			{
				mInstallDirectory = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string DatabaseDirectory
		{
			get
			{
				return mDatabaseDirectory;
			}

			set
			{
				mDatabaseDirectory = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string HelpVersion
		{
			get
			{
				return mHelpVersion;
			}

			set
			{
				mHelpVersion = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public bool IsDemo
		{
			get
			{
				// Compared case-sensitively; the SerialNumber setter uppercases, but a value read
				// from the file is used as stored.
				return SerialNumber.Equals(@"DEMO");
			}
		}

		[RenameSymbol(false)]
		public bool IsBeta
		{
			get
			{
				return SerialNumber.Equals(@"BETA");
			}
		}

		[RenameSymbol(false)]
		public bool IsTrial
		{
			get
			{
				if (this.Type == Conversions.GetProductTypeChar(ProductType.Trial))
				{
					return true;
				}
				return false;
			}
		}

		[RenameSymbol(false)]
		public int ExtractTrialPeriodDays()
		{
			if (this.IsTrial == true && this.CustomData != null && this.CustomData.Length == 2 && this.CustomData.StartsWith("T") == true)
			{
				string numberString = this.CustomData.Substring(1, 1);
				int bothHighBits = System.Convert.ToInt32(numberString);
				TrialLength trialLength = (TrialLength)bothHighBits;
				return Conversions.GetTrialPeriodLengthInDays(trialLength);
			}
			return 0;
		}

		[RenameSymbol(false)]
		public string SerialNumber
		{
			get
			{
				if (SerialSet)
				{
					return mSerialNumber;
				}
				return string.Empty;
			}

			set
			{
				// A null value throws here before anything is saved.
				mSerialNumber = value.ToUpper();
				SaveInfoFile();
			}
		}

		public string ArgusSerialNumber
		{
			get
			{
				return mArgusSerialNumber;
			}

			// Uppercased like SerialNumber, but never saved and never written to a row.
			set
			{
				mArgusSerialNumber = value.ToUpper();
			}
		}


		[RenameSymbol(false)]
		public bool SerialValid
		{
			get
			{
				// The module string passed here includes the ZenriTix code that AssociatedModuleString
				// always appends for real serials.
				return ((SerialSet) && (V3SerialInterface.SerialValid(SerialNumber, ProductName, AssociatedModuleString, Version)));
			}
		}

		[RenameSymbol(false)]
		private bool SerialSet
		{
			get
			{
				return mSerialNumber != null && !mSerialNumber.Equals(string.Empty);
			}
		}

		public int UserCode
		{
			get
			{
				return mUserCode;
			}

			set
			{
				mUserCode = value;
			}
		}

		public string CustomData
		{
			// A value from ReadInfoFile or the setter is returned as is; otherwise it is decoded
			// from the serial on each call and not cached.
			get
			{
				if (mCustomData != null && !mCustomData.Equals(string.Empty))
				{
					return mCustomData;
				}
				else if (SerialSet)
				{
					return V3SerialInterface.ExtractCustom(SerialNumber);
				}
				return string.Empty;
			}

			set
			{
				mCustomData = value;
			}
		}

		[RenameSymbol(false)]
		public string ActivationCode
		{
			get
			{
				if (mActivationCode != null && !mActivationCode.Equals(string.Empty))
				{
					return mActivationCode;
				}
				return string.Empty;
			}

			set
			{
				mActivationCode = value;
				this.SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public bool ActivationValid
		{
			// DEMO and BETA always count as activated; other serials are checked by
			// V3SerialInterface against ActivationCode.
			get
			{
				if (IsDemo || IsBeta)
				{
					return true;
				}
				return V3SerialInterface.ActivationCodeValid(SerialNumber, ActivationCode);
			}
		}

		[RenameSymbol(false)]
		public string S63ID
		{
			get
			{
				try
				{
					if (mS63ID != null && !mS63ID.Equals(string.Empty))
					{
						string k = WebsiteSerialLibrary.Hardware.GetComputerID();
						k += k;

						if (mS63ID.Length == 5)
						{
							string nonEncryptedID = mS63ID;
							// Encrypt and save
							string encryptedID = WebsiteSerialLibrary.Encryption.Encrypt(mS63ID, k);
							mS63ID = encryptedID;
							SaveInfoFile();

							// Return non-encrypted ID
							return nonEncryptedID;
						}
						else
						{
							// Already encrypted and unchanged, return decrypted.
							string decrpytedID = WebsiteSerialLibrary.Encryption.Decrypt(mS63ID, k);
							return decrpytedID;
						}
					}
				}
				catch (Exception) { }

				return string.Empty;
			}
			// An empty value never replaces a stored one. Exceptions are swallowed, so a failed
			// encryption or save leaves the previous value in place.
			set
			{
				if (value == null || value.Equals(string.Empty))
				{
					if (mS63ID != null && !mS63ID.Equals(string.Empty))
					{
						// No reason to change the value if the new value is nothing and there was something there before.
						return;
					}
				}

				try
				{
					string k = WebsiteSerialLibrary.Hardware.GetComputerID();
					k += k;

					string encryptedID = WebsiteSerialLibrary.Encryption.Encrypt(value, k);

					mS63ID = encryptedID;
					SaveInfoFile();
				}
				catch (Exception) { }
			}
		}

		[RenameSymbol(false)]
		public string S63PermitFileLocation
		{
			get
			{
				if (mS63PermitFileLocation != null && !mS63PermitFileLocation.Equals(string.Empty))
				{
					return mS63PermitFileLocation;
				}
				return string.Empty;
			}
			set
			{
				mS63PermitFileLocation = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string S63ProductFileLocation
		{
			get
			{
				if (mS63ProductFileLocation != null && !mS63ProductFileLocation.Equals(string.Empty))
				{
					return mS63ProductFileLocation;
				}
				return string.Empty;
			}
			set
			{
				mS63ProductFileLocation = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string AssociatedModuleString
		{
			get
			{
				if (mAssociatedModules != null)
				{
					return mAssociatedModules;
				}
				else if (!SerialSet)
				{
					mAssociatedModules = string.Empty;
				}
				else if (IsDemo)
				{
					mAssociatedModules = DEMO_MODULES_STRING;
				}
				else if (IsBeta)
				{
					mAssociatedModules = BETA_MODULES_STRING;
				}
				else
				{
					mAssociatedModules = V3SerialInterface.ExtractModules(SerialNumber);
					// ZenriTix is always added to the decoded modules because that add-on is treated
					// as always installed; see IsModuleAssociated.
					mAssociatedModules += Conversions.GetProductCodeFromName(@"ZenriTixAddOn");
				}
				return mAssociatedModules;
			}

			set
			{
				mAssociatedModules = value;
			}
		}

		[RenameSymbol(false)]
		public string[] AssociatedModuleNames
		{
			get
			{
				if (mAssociatedModuleNames != null)
				{
					return mAssociatedModuleNames;
				}
				else if (!SerialSet)
				{
					mAssociatedModuleNames = new string[0];
				}
				else if (IsDemo)
				{
					mAssociatedModuleNames = DEMO_MODULES_NAMES;
				}
				else if (IsBeta)
				{
					mAssociatedModuleNames = BETA_MODULES_NAMES;
				}
				else
				{
					ArrayList nameList = new ArrayList();
					ProductCode[] codes = V3SerialInterface.ExtractModuleCodes(SerialNumber);
					if (codes != null)
					{
						foreach (ProductCode code in codes)
						{
							string modName = Conversions.GetProductNameFromCode(code);
							if (modName != null)
							{
								// This module is listed only when the machine-wide registry key
								// opened below exists and its KeyPath value is a non-empty string;
								// any registry error leaves it out.
								if (modName.Equals("MaxProAddOn"))
								{
									// Check whether the C-Map Launcher is actually installed, since this is the only 
									// way to install the correct files without the launcher + installer
									bool CMLauncherIsInstalled = false;
									try
									{
										Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.
												OpenSubKey("SOFTWARE\\C-Map\\CM93v3\\Enum");
										if (key != null)
										{
											object command = key.GetValue("KeyPath");
											if (command != null && command.GetType() == typeof(string))
											{
												string value = (string)command;
												if (value.Length > 0)
												{
													// If the command isn't blank, it means the main launcher is properly installed
													CMLauncherIsInstalled = true;
												}
											}
											key.Close();
										}
									}
									catch (Exception) { }

									if (CMLauncherIsInstalled)
									{
										nameList.Add(modName);
									}
								}
								else
								{
									nameList.Add(modName);
								}
							}
						}
					}

					mAssociatedModuleNames = nameList.ToArray(typeof(string)) as string[];
				}


				return mAssociatedModuleNames;
			}
		}

		[RenameSymbol(false)]
		public bool IsModuleAssociated(string moduleName)
		{
			// The ZenriTix check comes first, so it is true even without a serial.
			if (moduleName.Equals(@"ZenriTixAddOn"))
			{
				// Always return true for this because the mod is always installed
				return true;
			}

			if (AssociatedModuleNames == null)
			{
				return false;
			}

			foreach (string name in AssociatedModuleNames)
			{
				if (name.Equals(moduleName))
				{
					return true;
				}
			}
			return false;
		}

		[RenameSymbol(false)]
		public bool TidesCurrentModuleAssociated
		{
			get
			{
				if (mTidesCurrentsVerified)
				{
					return mTidesCurrentsModAssociated;
				}
				if (AssociatedModuleNames == null)
				{
					mTidesCurrentsModAssociated = false;
				}
				else
				{
					mTidesCurrentsModAssociated = IsModuleAssociated("TidesAndCurrentsAddOn");
				}
				mTidesCurrentsVerified = true;
				return mTidesCurrentsModAssociated;
			}
		}

		[RenameSymbol(false)]
		public bool DockingModuleAssociated
		{
			get
			{
				if (mDockingVerified)
				{
					return mDockingModAssociated;
				}
				if (AssociatedModuleNames == null)
				{
					mDockingModAssociated = false;
				}
				else
				{
					mDockingModAssociated = IsModuleAssociated("DockingAddOn");
				}
				mDockingVerified = true;
				return mDockingModAssociated;
			}
		}

		[RenameSymbol(false)]
		public bool ChartUpdaterModuleAssociated
		{
			get
			{
				if (mChartUpdaterVerified)
				{
					return mChartUpdaterModAssociated;
				}
				if (AssociatedModuleNames == null)
				{
					mChartUpdaterModAssociated = false;
				}
				else
				{
					mChartUpdaterModAssociated = IsModuleAssociated("ChartDownloaderAddOn");
				}
				mChartUpdaterVerified = true;
				return mChartUpdaterModAssociated;
			}
		}

		[RenameSymbol(false)]
		public bool WeatherModuleAssociated
		{
			// Two product names always return false before any cached value is consulted.
			get
			{
				// Always return false for CruiserV3 - the Weather module has been deprecated for this version.
				if (ProductName.Equals("SailCruiser3") || ProductName.Equals("BoatCruiser3"))
				{
					return false;
				}

				if (mWeatherVerified)
				{
					return mWeatherModAssociated;
				}

				if (AssociatedModuleNames == null)
				{
					mWeatherModAssociated = false;
				}
				else
				{
					mWeatherModAssociated = IsModuleAssociated("WeatherAddOn");
				}

				if (mWeatherVerified)
				{
					mWeatherVerified = mWeatherModAssociated;
				}

				return mWeatherModAssociated;
			}
		}

		[RenameSymbol(false)]
		public bool ZenriTixMaxModuleAssociated
		{
			get
			{
				if (mMAXProVerified)
				{
					return mMAXProModAssociated;
				}
				if (AssociatedModuleNames == null)
				{
					mMAXProModAssociated = false;
				}
				else
				{
					mMAXProModAssociated = IsModuleAssociated("MaxProAddOn");
				}
				mMAXProVerified = mMAXProModAssociated;
				return mMAXProModAssociated;
			}
		}

		[RenameSymbol(false)]
		public bool ROTModuleAssociated
		{
			get
			{
				if (mROTModAssociated)
				{
					return mROTModAssociated;
				}
				if (AssociatedModuleNames == null)
				{
					mROTModAssociated = false;
				}
				else
				{
					mROTModAssociated = IsModuleAssociated("ROTAddOn");
				}
				mROTVerified = mROTModAssociated;
				return mROTModAssociated;
			}
		}
		#endregion

		#region Registration Information Setters/Getters
		[RenameSymbol(false)]
		public string RegistrationCode
		{
			// A null field reads as an empty string; the same holds for the S63 file locations and
			// ActivationCode.
			get
			{
				if (mRegistrationCode != null && !mRegistrationCode.Equals(string.Empty))
				{
					return mRegistrationCode;
				}
				return string.Empty;
			}

			set
			{
				mRegistrationCode = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public bool Registered
		{
			get
			{
				return mRegistered;
			}

			set
			{
				mRegistered = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public DateTime ReminderDate
		{
			get
			{
				return mReminderDate;
			}

			set
			{
				mReminderDate = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public bool DoNotRegister
		{
			get
			{
				return mDoNotRegister;
			}

			set
			{
				mDoNotRegister = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public DateTime LastUpdate
		{
			get
			{
				return mLastUpdate;
			}

			set
			{
				mLastUpdate = value;
				SaveInfoFile();
			}
		}
		#endregion

		#region Charts Information Getters/Setters

		[RenameSymbol(false)]
		public bool ChartsImported
		{
			get
			{
				return mChartsImported;
			}

			set
			{
				mChartsImported = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public bool ChartsInstalled
		{
			get
			{
				return mChartsInstalled;
			}

			set
			{
				mChartsInstalled = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string ChartDirectory
		{
			// Set to DefaultChartDirectory by the constructors; an empty cell in the file makes it
			// null after a read.
			get
			{
				return mChartDirectory;
			}

			set
			{
				mChartDirectory = value;
				SaveInfoFile();
			}
		}

		[RenameSymbol(false)]
		public string ZenriTixChartDirectory
		{
			// A null field falls back to the default path. The setter does not save; the value
			// reaches the file on the next SaveInfoFile.
			get
			{
				if (mZenriTixDemoChartsDirectory == null)
				{
					return DefaultZenriTixDemoChartsDirectory;
				}
				return mZenriTixDemoChartsDirectory;
			}
			set
			{
				mZenriTixDemoChartsDirectory = value;
			}
		}
		#endregion

		#region Static Methods

		[RenameSymbol(false)]
		public static ArrayList InstalledProductsV3
		{
			get
			{
				try
				{
					ArrayList productList = new ArrayList();

					if (ProductInfoFile.InfoFileExists)
					{
						ProductInfoData infoset = new ProductInfoData();
						infoset.ReadXml(ProductInfoFile.InfoFilePath);

						if (infoset != null)
						{
							foreach (DataRow row in infoset.Products.Rows)
							{
								productList.Add(row[PRODUCT_NAME_KEY]);
							}
						}
					}

					return productList;
				}
				catch
				{
				}

				return null;
			}
		}

		[RenameSymbol(false)]
		public static ArrayList InstalledProductsAll
		{
			get
			{
				try
				{
					return InstalledProductsV3;
				}
				catch
				{
				}

				return null;
			}
		}

		[RenameSymbol(false)]
		public static string GetProductInstallDirectory(string productName)
		{
			try
			{
				if (ProductInfoFile.InfoFileExists)
				{
					ProductInfoData infoset = new ProductInfoData();
					infoset.ReadXml(ProductInfoFile.InfoFilePath);

					if (infoset != null)
					{
						foreach (DataRow row in infoset.Products.Rows)
						{
							string name = row[PRODUCT_NAME_KEY] as string;
							if (name == null)
							{
								return string.Empty;
							}
							
							if (name.Equals(productName))
							{
								string directory = row[INSTALL_DIR_KEY] as string;
								return directory;
							}
						}
					}
				}

				return string.Empty;
			}
			catch
			{
			}

			return string.Empty;
		}
		#endregion

		#region Path Stuffs

		[RenameSymbol(false)]
		public string DefaultDatabaseDirectory
		{
			get
			{
				// Per-user local application data, under the same folder name used by
				// InfoFileDirectory, one subfolder per product name.
				string localDatabasePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
				return localDatabasePath + @"\AlreRo Technology Inc\" + ProductName;
			}
		}

		[RenameSymbol(false)]
		public static string VerifyMaintenence
		{
			set
			{
				mVerifyMaintenance = value;
			}
			get
			{
				return mVerifyMaintenance;
			}
		}

		[RenameSymbol(false)]
		public string DefaultInstallDirectory
		{
			get
			{
				string drive = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				// Substring(0, 3) keeps only the drive root of Program Files, for example "C:\",
				// which gives "C:\AlreRo\Products\<name>". It relies on ProductName, so it is
				// only valid after mProductName is set. Mono on Linux has no Program Files folder,
				// so the root "\" is used there.
				return (drive.Length >= 3 ? drive.Substring(0, 3) : @"\") + @"AlreRo\Products\" + ProductName;
			}
		}

		[RenameSymbol(false)]
		public string DefaultChartDirectory
		{
			get
			{
				// Unlike DefaultInstallDirectory, this keeps the full Program Files path;
				// DefaultZenriTixDemoChartsDirectory builds the same path.
				string drive = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				return drive + @"\AlreRo\Products\C-MAP Sample Charts";
			}
		}

		[RenameSymbol(false)]
		public static string DefaultHelpVersion
		{
			get
			{
				return "0.0";
			}
		}

		[RenameSymbol(false)]
		public static char DefaultType
		{
			get
			{
				return 'F';
			}
		}

		[RenameSymbol(false)]
		public static int DefaultUserCode
		{
			get
			{
				return 1;
			}
		}

		[RenameSymbol(false)]
		public string DefaultZenriTixDemoChartsDirectory
		{
			get
			{
				string zenriTixDemoChartDir = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
				return zenriTixDemoChartDir + @"\AlreRo\Products\C-MAP Sample Charts";
			}
		}

		#endregion
	}
}
