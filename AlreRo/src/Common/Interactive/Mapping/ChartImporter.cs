using System;
using AlreRo.Common.Interactive.Importer;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The chart import's outcome code: the chart importer sets it for each chart file, the
	/// import pages reset it before each file and read it after.
	/// </summary>
	public sealed class ChartImporter
	{
		/// <summary>How the last chart file's import ended.</summary>
		public static ChartImportErrors mImportErrorCode = ChartImportErrors.OK;

		private ChartImporter()
		{
		}
	}
}
