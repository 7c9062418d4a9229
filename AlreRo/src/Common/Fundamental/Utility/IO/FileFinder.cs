using System;
using System.Collections;
using System.IO;

namespace AlreRo.Common.Fundamental.Utility.IO
{
	/// <summary>
	/// Lists the files of one extension in a folder (the layout folders), or searches folders for
	/// files of several extensions (the import wizards).
	/// </summary>
	public sealed class FileFinder
	{
		public delegate void FoundFileDelegate(string file);
		public delegate void CurrentPathDelegate(string path);

		private FileFinder()
		{
		}

		/// <summary>
		/// The full paths of the files with the extension (with or without its dot; several as a
		/// comma list, "?" matching any character) in the folder, and in its subfolders when
		/// recursive, sorted by name; empty when the folder is missing.
		/// </summary>
		public static ArrayList FindFiles(string folder, string extension, bool recursive)
		{
			ArrayList result = new ArrayList();
			if (!Directory.Exists(folder))
				return result;
			foreach (string one in extension.Split(','))
				result.AddRange(Directory.GetFiles(folder, "*." + one.Trim().TrimStart('.'),
					recursive ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly));
			result.Sort(StringComparer.OrdinalIgnoreCase);
			return result;
		}
	
		/// <summary>
		/// Searches the folder (and its subfolders when recursive) for files with any of the
		/// extensions (a comma list, with or without dots, any case, "?" matching any character):
		/// each folder entered is reported to currentPath, each file found to found. Folders that
		/// can't be read are passed over.
		/// </summary>
		public static void FindFiles(string folder, string extensions, bool recursive, FoundFileDelegate found, CurrentPathDelegate currentPath)
		{
			ArrayList wanted = new ArrayList();
			foreach (string extension in extensions.Split(','))
				wanted.Add("." + extension.Trim().TrimStart('.').ToLower());
			Search(folder, wanted, recursive, found, currentPath);
		}

		private static void Search(string folder, ArrayList wanted, bool recursive, FoundFileDelegate found, CurrentPathDelegate currentPath)
		{
			if (currentPath != null)
				currentPath(folder);
			string[] files, folders;
			try
			{
				files = Directory.GetFiles(folder);
				folders = recursive ? Directory.GetDirectories(folder) : new string[0];
			}
			catch (UnauthorizedAccessException)
			{
				return;
			}
			catch (IOException)
			{
				return;
			}
			Array.Sort(files, StringComparer.OrdinalIgnoreCase);
			foreach (string file in files)
				if (found != null && Matches(Path.GetExtension(file).ToLower(), wanted))
					found(file);
			Array.Sort(folders, StringComparer.OrdinalIgnoreCase);
			foreach (string sub in folders)
				Search(sub, wanted, recursive, found, currentPath);
		}

		private static bool Matches(string extension, ArrayList wanted)
		{
			foreach (string pattern in wanted)
			{
				int i = 0;
				while (i < pattern.Length && i < extension.Length && (pattern[i] == '?' || pattern[i] == extension[i]))
					i++;
				if (i == pattern.Length && i == extension.Length)
					return true;
			}
			return false;
		}
	}
}
