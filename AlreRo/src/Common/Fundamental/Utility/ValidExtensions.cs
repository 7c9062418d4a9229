using System;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The file types the program imports: open-file dialog filters and the chart extensions.
	/// </summary>
	public sealed class ValidExtensions
	{
		#region Fields
		/// <summary>The chart files the import finds, as the chart format page lists them.</summary>
		private static readonly string[] mChartExtensions = { "nsm", "nss", "nsp", "kap", "cap", "geo", "sph", "aer",
			"024", "100", "P1H", "P24", "P25", "P2H", "P63", "0??", "jpr", "cal", "tif" };
		#endregion

		private ValidExtensions()
		{
		}

		/// <summary>Every chart extension, without dots (S-57/S-63 as "0??").</summary>
		public static string[] GetChartExtensions()
		{
			return (string[])mChartExtensions.Clone();
		}

		/// <summary>The chart extensions as a comma list, as FileFinder takes them.</summary>
		public static string ValidChartExtensionsString
		{
			get { return String.Join(",", mChartExtensions); }
		}

		/// <summary>The chart files, as an open-file dialog filter.</summary>
		public static string ChartFilterString
		{
			get
			{
				string patterns = "*." + String.Join(";*.", mChartExtensions);
				return "Chart files (" + patterns + ")|" + patterns + "|All files (*.*)|*.*";
			}
		}

		/// <summary>The object files the FileImporter reads (.nso, .gpx).</summary>
		public static string ObjectFilterString
		{
			get { return "Object files (*.nso, *.gpx)|*.nso;*.gpx|AlreRo Object (*.nso)|*.nso|GPX Object (*.gpx)|*.gpx|All files (*.*)|*.*"; }
		}
	}
}
