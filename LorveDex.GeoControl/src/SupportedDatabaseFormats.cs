namespace LorveDex.GeoControl
{
	// Defines databases that can be loaded
	internal enum SupportedDatabaseFormats
	{
		/// <summary>
		/// These values are native chart type ids and must not change.
		/// </summary>
		GDB_CM93v3 = 0, //chart type id
		GDB_DNC = 1,    //chart type id
		GDB_RCDS = 2    //chart type id
	};
}
