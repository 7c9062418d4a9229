using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Viewable;

namespace AlreRo.Common.Interactive.ExportBin
{
	/// <summary>
	/// The objects gathered for export (registered as "ExportBin", a NavManager folder), and the
	/// writing of objects to files: the program's own object file (.nso, a database of the
	/// objects, read back by the FileImporter) or GPX for marks, routes and tracks.
	/// </summary>
	public class ExportBin : ObjectBin
	{
		#region Fields
		private const string NSO_FILTER = "AlreRo Object (*.nso)|*.nso";
		private const string GPX_FILTER = "GPX Object (*.gpx)|*.gpx";
		#endregion

		/// <summary>The export bin of the view manager's objects.</summary>
		public ExportBin(ViewManager viewManager)
		{
		}

		#region Methods
		/// <summary>
		/// Asks for a file and writes the objects to it; false when the user cancels or the
		/// export fails. quiet: no message about the outcome.
		/// </summary>
		public static bool Export(ArrayList objects, bool quiet)
		{
			string file = GetOutputFile("Objects", true, "Export Objects");
			if (file == null)
				return false;
			return ExportAll(objects, file, quiet);
		}

		/// <summary>Writes one object to the file (.nso).</summary>
		public static bool Export(object obj, string fullFilename)
		{
			return ExportAll(new ArrayList(new object[] { obj }), fullFilename, true);
		}

		/// <summary>
		/// Writes the objects (or the objects of bin items) to the file: GPX when its extension is
		/// .gpx, else an object file. False when nothing could be written; unless quiet, the
		/// outcome is shown.
		/// </summary>
		public static bool ExportAll(ArrayList objects, string file, bool quiet)
		{
			ArrayList storables = new ArrayList();
			foreach (object o in objects)
			{
				ObjectBinItem item = o as ObjectBinItem;
				object obj = item != null ? item.ViewableObject : o;
				if (obj is IStorable)
					storables.Add(obj);
			}

			bool result = false;
			string message;
			try
			{
				int written = storables.Count;
				if (String.Compare(Path.GetExtension(file), ".gpx", true) == 0)
				{
					written = GpxFile.Write(file, storables);
				}
				else if (written > 0)
				{
					if (File.Exists(file))
						File.Delete(file);
					Database database = new Database(file, Database.SerializationMode.BinaryPackedMultiVersionCode, false);
					foreach (IStorable storable in storables)
						database.Store(storable);
					if (!database.Commit())
						written = 0;
					database.Close();
				}
				result = written > 0;
				message = result ? written + " object(s) exported to " + file + "." : "No object could be exported to " + file + ".";
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "ExportBin.ExportAll " + file);
				message = "Export to " + file + " failed: " + e.Message;
			}
			if (!quiet)
				MessageBox.Show(message, "Export", MessageBoxButtons.OK, result ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
			return result;
		}

		/// <summary>Uploads the objects through the Export to Web action.</summary>
		public static bool ExporttoWeb(ArrayList objects)
		{
			IAction action = Binder.GetAction("Action.ExportToWeb");
			return action != null && action.Execute(objects, ActionEventArgs.Empty);
		}

		/// <summary>
		/// The file the user picks to export to (null when cancelled), offered under the default
		/// name in My Documents; offerGpx adds GPX to the object file format.
		/// </summary>
		public static string GetOutputFile(string defaultName, bool offerGpx, string title)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Title = title;
				dialog.Filter = offerGpx ? NSO_FILTER + "|" + GPX_FILTER : NSO_FILTER;
				dialog.AddExtension = true;
				dialog.DefaultExt = "nso";
				dialog.FileName = defaultName;
				dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
			}
		}
		#endregion
	}
}
