/*
 * Numbers the interface kinds an SDK caller can request, from 1 to 26 with no gaps. The values
 * must match the native constants, so existing entries must keep their numbers.
 */
namespace LorveDex.GeoControl
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// Specifies what method will be used by SDK to get interfaces
	/// </summary>
	public enum InterfaceType
	{
		/// <summary>
		/// Numbering starts at 1, so zero, the enum's default value, names no member.
		/// </summary>
		GCI_DATABASE = 1,
		GCI_DATASET = 2,
		GCI_PRESENTATION = 3,
		GCI_SYMBOLIZATION = 4,
		GCI_SYMBOLIZATIONS52 = 5,
		GCI_DISPLAYPAGE = 6,
		GCI_CANVAS = 7,
		GCI_PROJECTION = 8,
		GCI_UPDATES = 9,
		GCI_DISPLAYGEN = 10,
		GCI_ROUTE = 11,
		GCI_MARINEROBJECTS = 12,
		GCI_GEOINFO = 13,
		GCI_MANUALUPDATE = 14,
		GCI_CHARTCATALOGUE = 15,
		GCI_TIDES = 16,
		GCI_GEODRAW = 17,
		GCI_VIEWPORT = 18,
		GCI_RADAR = 19,
		GCI_XFRAME = 20,
		GCI_PRINT_PROJECTION = 21,
		GCI_PRINT_GEODRAW = 22,
		GCI_PROJECTION2 = 23,
		GCI_VIEWPORT2 = 24,
		GCI_RCDS_PLAN = 25,
		GCI_USER_ANTIGROUNDING_CHECK_OBJECT = 26,
	}
}
