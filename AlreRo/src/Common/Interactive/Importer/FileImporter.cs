using System;
using System.Collections;
using System.IO;
using System.Threading;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using ICSharpCode.SharpZipLib.Zip;

namespace AlreRo.Common.Interactive.Importer
{
	/// <summary>
	/// Imports files into the program: the program's own object files (.nso, databases of objects)
	/// and GPX files; their marks, routes, tracks and other objects go to the managers of their
	/// kind. Chart files go into the charts database (ImportChart). A list of files and folders
	/// can also be imported on a thread of its own (SetOperation_ImportSupportedFiles, Start),
	/// reported through the events.
	/// </summary>
	public class FileImporter : Importer
	{
		#region Types
		public delegate void FileChangedHandler(string filename, int filenumber, int filecount);
		public delegate void DirectoryChangedHandler(string directoryname);
		public delegate void NewFilesFoundHandler(int fileCount);
		public delegate void FileImportedHandler(string filename);
		public delegate void ImportFinishedHandler();
		#endregion

		#region Fields
		private ILayoutManager mLayoutManager;
		private IProgressable mProgressUpdater;
		private string[] mOperationFiles = new string[0];
		private ArrayList mPending;
		private int mDone;
		private Thread mThread;
		private volatile bool mCancel;
		private bool mApplyToAll;
		private bool mReplace;
		#endregion

		#region Events
		public event FileChangedHandler FileChanged;
		public event DirectoryChangedHandler DirectoryChanged;
		public event NewFilesFoundHandler NewFilesFound;
		public event FileImportedHandler FileImported;
		public event ImportFinishedHandler ImportFinished;
		#endregion

		/// <summary>An importer for the windows of the layout manager (null: no windows).</summary>
		public FileImporter(ILayoutManager manager)
		{
			mLayoutManager = manager;
		}

		#region Properties
		public IProgressable ProgressUpdater
		{
			get { return mProgressUpdater; }
			set { mProgressUpdater = value; }
		}

		public bool IsRunning
		{
			get { return mThread != null && mThread.IsAlive; }
		}

		/// <summary>True when a started import was cancelled with files left: Resume goes on with them.</summary>
		public bool IsPaused
		{
			get { return !IsRunning && mPending != null && mDone < mPending.Count; }
		}
		#endregion

		#region Methods
		/// <summary>The extensions of the files the importer reads: object files, databases, GPX.</summary>
		public static bool IsSupported(string file)
		{
			string ext = Path.GetExtension(file).ToLower();
			return ext == ".nso" || ext == ".nsd" || ext == ".gpx";
		}

		/// <summary>
		/// Imports one object file (.nso, .nsd or .gpx), or with charts a chart file (ImportChart);
		/// false with ImportError set when the file can't be read or holds nothing to import. The
		/// caller lists the file's outcome; progress gets the status and the share of objects done.
		/// </summary>
		public override bool ImportSingleFile(string file, IProgressable progress, bool charts, ref bool applyToAll, ref bool replace, bool lastFile, object caller)
		{
			ImportError = String.Empty;
			if (progress == null)
				progress = mProgressUpdater;
			if (!File.Exists(file))
			{
				ImportError = "The file " + file + " does not exist.";
				return false;
			}
			if (charts)
				return ImportChart(file, progress);
			if (!IsSupported(file))
			{
				ImportError = "The file type " + Path.GetExtension(file) + " can't be imported as objects.";
				return false;
			}

			ArrayList shapes;
			try
			{
				shapes = Path.GetExtension(file).ToLower() == ".gpx" ? GpxFile.Read(file) : ReadObjectFile(file);
			}
			catch (Exception e)
			{
				ImportError = e.Message;
				ErrorLog.Add(e, "FileImporter.ImportSingleFile " + file);
				return false;
			}
			if (shapes.Count == 0)
			{
				ImportError = "The file " + Path.GetFileName(file) + " holds no objects.";
				return false;
			}

			if (progress != null)
				progress.UpdateStatusMessage("Importing " + Path.GetFileName(file));
			int imported = 0;
			for (int i = 0; i < shapes.Count; i++)
			{
				if (ProjectedShapeImporter.Import((ProjectedShape)shapes[i], ref applyToAll, ref replace))
					imported++;
				if (progress != null)
					progress.UpdateProgress((i + 1) * 100 / shapes.Count);
			}
			if (imported == 0)
				ImportError = "No object of " + Path.GetFileName(file) + " was imported.";
			return imported > 0;
		}

		/// <summary>
		/// Unpacks the zip file into a temporary folder of its own and imports the files it holds as
		/// ImportSingleFile does (the object files, or every file when charts); with
		/// showStartUpScreens "true" they go through the object import wizard's screens instead.
		/// The extracted files in import order; null when the zip file does not exist.
		/// </summary>
		public string[] ProcessZipFile(string zipFile, IProgressable progress, bool charts, string showStartUpScreens = null)
		{
			if (!File.Exists(zipFile))
			{
				ImportError = "The file " + zipFile + " does not exist.";
				return null;
			}
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			new FastZip().ExtractZip(zipFile, folder, null);
			string[] files = Directory.Exists(folder) ? SortFiles(Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) : new string[0];

			bool showScreens;
			if (Boolean.TryParse(showStartUpScreens, out showScreens) && showScreens)
			{
				ChartAndObjectListImportWizard wizard = new ChartAndObjectListImportWizard(this, null);
				wizard.Initialize();
				wizard.AddChartList(files);
				wizard.Execute(null);
				return files;
			}
			bool applyToAll = false, replace = false;
			for (int i = 0; i < files.Length; i++)
				if (charts || IsSupported(files[i]))
					ImportSingleFile(files[i], progress, charts, ref applyToAll, ref replace, i == files.Length - 1, null);
			return files;
		}

		/// <summary>The files and folders (searched with their subfolders) that Start imports.</summary>
		public void SetOperation_ImportSupportedFiles(string[] files)
		{
			mOperationFiles = files == null ? new string[0] : files;
			mPending = null;
		}

		/// <summary>Starts importing the operation's files on a thread of its own.</summary>
		public void Start()
		{
			if (IsRunning)
				return;
			mPending = null;
			mDone = 0;
			mApplyToAll = false;
			mReplace = false;
			RunThread();
		}

		/// <summary>Goes on with the files a cancelled import left.</summary>
		public void Resume()
		{
			if (IsPaused)
				RunThread();
		}

		/// <summary>Stops the import after the file being imported.</summary>
		public void CancelCurrentOperation()
		{
			mCancel = true;
		}
		#endregion

		#region Implementation
		/// <summary>
		/// The objects of a file written by the export bin or the track manager's export: the
		/// objects themselves and the objects of any stored lists.
		/// </summary>
		internal static ArrayList ReadObjectFile(string file)
		{
			Database database = new Database(file, Database.SerializationMode.BinaryPackedMultiVersionCode, true);
			ArrayList shapes = new ArrayList();
			foreach (object o in database.GetObjects(typeof(object)))
			{
				if (o is ProjectedShape)
					shapes.Add(o);
				else if (o is IEnumerable)
					foreach (object item in (IEnumerable)o)
						if (item is ProjectedShape)
							shapes.Add(item);
			}
			return shapes;
		}

		/// <summary>
		/// Imports a chart file into the charts database (DatabaseManager.Charts, which MapManager
		/// reads; the registered MapManager reads it again): an S-57 cell (.000) with the updates
		/// beside it (.001, .002, ...), an S-57 update applied to its imported cell, or a BSB raster
		/// chart (.kap, .cap), each entry read from the file. ChartImporter.mImportErrorCode tells
		/// how it ended (AlreadyImported: the chart or the update is there already).
		/// </summary>
		private bool ImportChart(string file, IProgressable progress)
		{
			string ext = Path.GetExtension(file).ToLower();
			ChartImporter.mImportErrorCode = ChartImportErrors.Failed;
			DatabaseManager databases = ComponentToolbox.GetComponent("DatabaseManager") as DatabaseManager;
			if (databases == null || databases.Charts == null)
			{
				ImportError = "The charts database is not open.";
				return false;
			}
			ArrayList installed = databases.Charts.GetObjects(typeof(SingleChartInfo));
			if (progress != null)
				progress.UpdateStatusMessage("Importing " + Path.GetFileName(file));
			try
			{
				if (ext.Length == 4 && ext != ".000" && Char.IsDigit(ext[1]) && Char.IsDigit(ext[2]) && Char.IsDigit(ext[3]))
				{
					S57ChartInfo update = S57ChartInfo.Read(file), cell = null;
					foreach (SingleChartInfo chart in installed)
						if (chart is S57ChartInfo && String.Equals(chart.ViewableName, update.ViewableName, StringComparison.OrdinalIgnoreCase))
							cell = (S57ChartInfo)chart;
					if (!ApplyS57Update(update, cell))
						return false;
				}
				else
				{
					SingleChartInfo chart;
					if (ext == ".000")
					{
						S57ChartInfo cell = S57ChartInfo.Read(file);
						string update;
						for (int n = cell.UpdateNumber + 1; File.Exists(update = Path.ChangeExtension(file, n.ToString("000"))); n++)
							if (!ApplyS57Update(S57ChartInfo.Read(update), cell))
								break;
						chart = cell;
					}
					else if (ext == ".kap" || ext == ".cap")
						chart = RasterChartInfo.ReadBsb(file);
					else
					{
						ImportError = "The file type " + Path.GetExtension(file) + " can't be imported as a chart.";
						return false;
					}
					foreach (SingleChartInfo other in installed)
					{
						if (String.Equals(other.Filename, chart.Filename, StringComparison.OrdinalIgnoreCase))
						{
							ImportError = "The chart " + chart.Filename + " is imported already.";
							ChartImporter.mImportErrorCode = ChartImportErrors.AlreadyImported;
							return false;
						}
					}
					databases.Charts.Store(chart);
				}
			}
			catch (Exception e)
			{
				ImportError = e.Message;
				ErrorLog.Add(e, "FileImporter.ImportChart " + file);
				return false;
			}
			if (!databases.Charts.Commit())
			{
				ImportError = "The charts database could not be written.";
				return false;
			}
			ChartImporter.mImportErrorCode = ChartImportErrors.OK;
			MapManager maps = ComponentToolbox.GetComponent("MapManager") as MapManager;
			if (maps != null)
				maps.Initialize();
			if (progress != null)
				progress.UpdateProgress(100);
			return true;
		}

		/// <summary>
		/// Applies the S-57 update to its cell: the cell's next update of the same edition; one
		/// applied already is AlreadyImported.
		/// </summary>
		private bool ApplyS57Update(S57ChartInfo update, S57ChartInfo cell)
		{
			if (cell == null)
			{
				ImportError = "The chart " + update.ViewableName + " that the update is for is not imported.";
				return false;
			}
			if (update.Edition == cell.Edition && update.UpdateNumber <= cell.UpdateNumber)
			{
				ImportError = "Update " + update.UpdateNumber + " of " + cell.ViewableName + " is applied already.";
				ChartImporter.mImportErrorCode = ChartImportErrors.AlreadyImported;
				return false;
			}
			if (update.Edition != cell.Edition || update.UpdateNumber != cell.UpdateNumber + 1)
			{
				ImportError = "Update " + update.UpdateNumber + " (edition " + update.Edition + ") does not follow " + cell.ViewableName
					+ " (edition " + cell.Edition + ", update " + cell.UpdateNumber + ").";
				return false;
			}
			cell.ApplyUpdate(update);
			return true;
		}

		private void RunThread()
		{
			mCancel = false;
			mThread = new Thread(new ThreadStart(Run));
			mThread.Name = "File Import Thread";
			mThread.IsBackground = true;
			mThread.Start();
		}

		private void Run()
		{
			if (mPending == null)
			{
				mPending = new ArrayList();
				foreach (string path in mOperationFiles)
				{
					if (Directory.Exists(path))
					{
						if (DirectoryChanged != null)
							DirectoryChanged(path);
						foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
							if (IsSupported(file))
								mPending.Add(file);
					}
					else if (IsSupported(path))
					{
						mPending.Add(path);
					}
				}
				SortFiles(mPending);
				if (NewFilesFound != null)
					NewFilesFound(mPending.Count);
			}
			while (mDone < mPending.Count && !mCancel)
			{
				string file = (string)mPending[mDone];
				if (FileChanged != null)
					FileChanged(file, mDone + 1, mPending.Count);
				try
				{
					if (ImportSingleFile(file, mProgressUpdater, false, ref mApplyToAll, ref mReplace, mDone == mPending.Count - 1, null) && FileImported != null)
						FileImported(file);
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "FileImporter " + file);
				}
				mDone++;
			}
			if (mDone >= mPending.Count && ImportFinished != null)
				ImportFinished();
		}
		#endregion
	}
}
