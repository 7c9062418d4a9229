using System;
using System.Collections;
using System.IO;

namespace AlreRo.Common.Interactive.Importer
{
	/// <summary>
	/// Base of the importers: imports one file at a time and keeps the reason the last file
	/// failed in ImportError.
	/// </summary>
	public abstract class Importer
	{
		#region Fields
		private string mImportError = String.Empty;
		#endregion

		/// <summary>Why the last file was not imported (empty after a success).</summary>
		public string ImportError
		{
			get { return mImportError; }
			protected set { mImportError = value == null ? String.Empty : value; }
		}

		/// <summary>
		/// Imports one file. applyToAll/replace carry the user's answer about objects that already
		/// exist from file to file; lastFile marks the last file of a run.
		/// </summary>
		public abstract bool ImportSingleFile(string file, IProgressable progress, bool charts, ref bool applyToAll, ref bool replace, bool lastFile, object caller);

		public bool ImportSingleFile(FileInfo file, IProgressable progress, bool charts, ref bool applyToAll, ref bool replace, bool lastFile = false)
		{
			return ImportSingleFile(file.FullName, progress, charts, ref applyToAll, ref replace, lastFile, null);
		}

		/// <summary>
		/// The files in import order: by folder, then by name, ignoring case, so the files of one
		/// folder are imported together.
		/// </summary>
		public static string[] SortFiles(string[] files)
		{
			string[] sorted = (string[])files.Clone();
			Array.Sort(sorted, new FileOrder());
			return sorted;
		}

		/// <summary>Sorts the list in place into import order.</summary>
		public static ArrayList SortFiles(ArrayList files)
		{
			files.Sort(new FileOrder());
			return files;
		}

		private class FileOrder : IComparer
		{
			public int Compare(object x, object y)
			{
				string a = (string)x, b = (string)y;
				int folder = String.Compare(Path.GetDirectoryName(a), Path.GetDirectoryName(b), StringComparison.OrdinalIgnoreCase);
				return folder != 0 ? folder : String.Compare(Path.GetFileName(a), Path.GetFileName(b), StringComparison.OrdinalIgnoreCase);
			}
		}
	}
}
