using System;

namespace AlreRo.Common.Interactive.Importer
{
	/// <summary>
	/// How the import of a chart file ended, as the chart importer reports it.
	/// </summary>
	public enum ChartImportErrors
	{
		OK,
		/// <summary>The chart is installed already.</summary>
		AlreadyImported,
		Failed
	}

	/// <summary>
	/// Which failed chart imports still count as imported.
	/// </summary>
	public sealed class ChartImportErrorCheck
	{
		private ChartImportErrorCheck()
		{
		}

		/// <summary>True when the code tells of a chart that is there even though this import failed.</summary>
		public static bool IsAnAllowedFail(ChartImportErrors code)
		{
			return code == ChartImportErrors.AlreadyImported;
		}
	}
}
