using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Utility.IO
{
	/// <summary>The kinds of drive the import wizards search.</summary>
	public enum DriveType
	{
		Fixed,
		CDRom
	}

	/// <summary>
	/// The ready drives of a kind, for the import wizards' searches.
	/// </summary>
	public sealed class DriveInfo
	{
		private DriveInfo()
		{
		}

		/// <summary>The root folders of the ready drives of the kind.</summary>
		public static string[] GetDrives(DriveType type)
		{
			System.IO.DriveType wanted = type == DriveType.CDRom ? System.IO.DriveType.CDRom : System.IO.DriveType.Fixed;
			ArrayList roots = new ArrayList();
			foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
				if (drive.DriveType == wanted && drive.IsReady)
					roots.Add(drive.RootDirectory.FullName);
			return (string[])roots.ToArray(typeof(string));
		}
	}
}
