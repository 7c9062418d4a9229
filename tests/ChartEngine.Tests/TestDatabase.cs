using System.Collections.Generic;
using System.Runtime.InteropServices;
using LorveDex.GeoDatabase.CM93v3;

/// <summary>
/// A chart-engine stand-in database with a small dictionary: two object classes, a list
/// attribute with named values and a numeric attribute with a name longer than the descriptors'
/// first 256-byte buffer.
/// </summary>
static class TestDatabase
{
	public const int BOYLAT = 17, LNDMRK = 74, COLOUR = 75, VALSOU = 179;
	public static readonly string LongName = new string('x', 300);

	public static ChartEngine.GeoDatabase Create()
	{
		ChartEngine.GeoDatabase db = new ChartEngine.GeoDatabase();
		db.AddClass(BOYLAT, "BOYLAT", "Buoy, lateral", (int)(ObjectClassFlags.OF_POINT | ObjectClassFlags.OF_GEOOBJECT), new int[] { COLOUR, VALSOU }, COLOUR, 8);
		db.AddClass(LNDMRK, "LNDMRK", "Landmark", (int)ObjectClassFlags.OF_POINT, new int[0], 0, 5);
		db.AddAttribute(COLOUR, "COLOUR", "Colour", 0, VarEnum.VT_ARRAY | VarEnum.VT_UI2, 0, 0, "",
			new Dictionary<int, string> { { 1, "white" }, { 3, "red" } });
		db.AddAttribute(VALSOU, "VALSOU", LongName, 0, VarEnum.VT_R8, -10, 12000, "%.1f", null);
		return db;
	}
}
