using System;
using System.Collections;
using System.IO;

namespace AlreRo.Common.Fundamental.Utility.IO
{
	/// <summary>
	/// Lists the files of one extension in a folder (the layout folders).
	/// </summary>
	public sealed class FileFinder
	{
		private FileFinder()
		{
		}

		/// <summary>
		/// The full paths of the files with the extension (with or without its dot) in the folder,
		/// and in its subfolders when recursive, sorted by name; empty when the folder is missing.
		/// </summary>
		public static ArrayList FindFiles(string folder, string extension, bool recursive)
		{
			ArrayList result = new ArrayList();
			if (!Directory.Exists(folder))
				return result;
			string pattern = "*." + extension.TrimStart('.');
			result.AddRange(Directory.GetFiles(folder, pattern,
				recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
			result.Sort(StringComparer.OrdinalIgnoreCase);
			return result;
		}
	}
}
