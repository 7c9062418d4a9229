namespace LorveDex.GeoControl
{
	/// <summary>
	/// Values are native indices with deliberate gaps (49, 57, 61 to 63, 70, 71, 73). Never
	/// renumber an entry or fill a gap without matching native support.
	/// </summary>
	public enum PresentationParamType
	{
		GP_SHALLOWCONTOUR = 0,
		GP_SAFETYCONTOUR = 1,
		GP_DEEPCONTOUR = 2,
		GP_TWOSHADESSCHEME = 3,
		GP_SHALLOWPATTERNUSED = 4,
		GP_SIMPLIFIEDPRESUSED = 5,
		GP_PLAINPRESUSED = 6,
		GP_SAFETYDEPTH = 7,
		GP_TEXTIMPORTANT = 8,
		GP_TEXTOTHER = 9,
		GP_DISPCATEGORY = 10,
		GP_LIGHTSINFO = 11,
		GP_LIGHTSLEGLENGTH = 12,
		GP_LOCALTIME = 13,
		GP_DANGERSYMBOL = 14,
		GP_OVERSCALEIND = 15,
		GP_SAFETYCONTOUR_OFF = 16,
		GP_NOT_DANGER_DEPTHS_OFF = 17,
		GP_PLAIN_DEPCNT = 18,
		GP_SAFETYCONTOUR_ONLY = 19,
		GP_CENTER_SYMBOL_OFF = 20,
		GP_QUALITY_OF_DATA_OFF  = 21,
		GP_GENERIC_TEXT_OFF = 22,
		GP_OVERSCALE_FACTOR = 23,
		GP_COVERAGE_OFF = 24,
		GP_3D_INFO_ON = 25,

		/// <summary>
		/// Numbering continues explicitly from 26, so removing an earlier member does not shift
		/// these values.
		/// </summary>
		GP_SHALLOW_DEPTHS_OFF = 26,
		GP_VISIBLE_SECTOR_ON = 27,
		GP_MARINER_NOTES_OFF = 28,
		GP_SHOW_INFO = 29,
		GP_SHOW_TEXTDESCR = 30,
		GP_BRIDGE_HEIGHT = 31,
		GP_LATITUDE = 32,
		GP_LONGITUDE = 33,
		GP_DEPTHSUNITS = 34,
		GP_SHOW_REF_PICT = 35,
		GP_SHOW_INFORM_NOTMRK = 36,
		GP_SHOW_NATIONAL_TEXT = 37,
		GP_CHARTN01_NAVAID = 38,
		GP_SOUNDG_OFF = 39,
		GP_MARINER_NOTES_USER_REMARK_OFF = 40,
		GP_UTC_TIME = 41,
		GP_HEIGHT_UNITS = 42,
		GP_ALL_DEPCNT_ON = 43,
		GP_CHANGE_DEPCNT_COLOR = 44,
		GP_DEPCNT_COLOR= 45,
		GP_COLORPRIORITY = 46,
		GP_SECTOR_ANGLE = 47,
		GP_SHOW_RADAR_CONSPICUOUS = 48,

		/// <summary>
		/// No value 49 is defined; 50 is set explicitly so the entries after it keep their native
		/// numbers.
		/// </summary>
		GP_CHECK_VOYAGE = 50,
		GP_VOYAGE_START = 51,
		GP_VOYAGE_END = 52,
		GP_NOT_S52_BEHAVIOR = 53,
		GP_UNKNOWN_OBJECT_ON = 54,
		GP_UNKNOWN_ATTR_ON = 55,
		GP_NEW_SAFECNT_METH = 56,
		GP_RANGE_UNITS = 58,
		GP_APPROX_POS_ON = 59,
		GP_NATIONAL_TEXT    =  60,
		GP_SAFE_HAZ_OFF     =  64,
		GP_SCAMIN_OFF       =  65,
		GP_WHITE_LIGHT_SHOW =  66,
		GP_PARAM_SHOW_TIDE_INFO = 67, // show tide/current arrows
		GP_SHOW_TAPOI_INFO      = 68,
		GP_PARAM_SHOW_ENC_LIMITS = 69,
		GP_ALWAYS_SHOW_HAZARDS = 72,
		GP_SHOW_SBDARE_TEXT  = 74,
		GP_SHOW_ISODANGER    = 75,  // ECDIS 2200: EDICT 2209/10
		GP_LOW_ACCURA_OFF    = 76,  // ECDIS 2200: EDICT
		GP_DEPCNT_INT1_STYLE = 77,  // ECDIS 2200: EDICT 2320
		GP_LABELED_LNDELV    = 78,	// quick hack for lndelvLabeled 
		GP_LNDELV_INT1_STYLE = 79,  // ECDIS 2200: EDICT 2320
		GP_HIGHLIGHTED_OBJECT= 80,  // highlight special chart object by mouse-click (ObjectInspector)
		GP_ANTICLUTTERING_ON          = 81,   // S-57 2.0
		GP_ANTICLUTTERING_UNDERSCALE_OFF = 82,
		GP_CLIP_BY_OTHER_OFF  = 83,   // Don't clip big areas by other areas
		GP_ANTIALIAS_ON = 84,   // Smooth area boundaries 
		GP_PALETTEINDEX = 85,

		GP_PARAM_GMDSSMODE = 86,
		GP_HAZARD_ANTICLUTTER_ON = 87,   // draw anticlutter HAZARDS in order to save visibility of hazards
		GP_GENERALIZATION_OFF = 88,
		/// <summary>
		/// Changes to this value take effect only after the map is redrawn.
		/// </summary>
		GP_GEOIMAGE_TRANSPARENCY = 89,  // Affect geoimages only, need to redraw.
		GP_SCREEN_WIDTH = 90,  // Screen size properties
		GP_SCREEN_HEIGHT = 91
	}
}
