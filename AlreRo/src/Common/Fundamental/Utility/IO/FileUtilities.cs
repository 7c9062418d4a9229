using System;
using System.IO;

namespace AlreRo.Common.Fundamental.Utility.IO
{
	/// <summary>
	/// The parts of a file's path.
	/// </summary>
	public sealed class FileUtilities
	{
		private FileUtilities()
		{
		}

		/// <summary>The folder the file is in (no trailing separator).</summary>
		public static string Folder(string path)
		{
			return Path.GetDirectoryName(path);
		}

		/// <summary>The file's name with its extension.</summary>
		public static string Filename(string path)
		{
			return Path.GetFileName(path);
		}

		/// <summary>The file's extension without the dot ("" when it has none).</summary>
		public static string Extension(string path)
		{
			return Path.GetExtension(path).TrimStart('.');
		}
	}
}
