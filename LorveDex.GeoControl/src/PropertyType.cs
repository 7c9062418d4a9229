namespace LorveDex.GeoControl
{
	public enum PropertyType
	{
		/// <summary>
		/// Most values are implicit; each explicit value (17, 23, 40, 71) resets the counter, so an
		/// insertion changes only the entries up to the next explicit value.
		/// </summary>
		GCP_PALETTE = 1,
		GCP_SCALEGRID,
		GCP_BESTSCALE,
		GCP_PRIORITYINDEX,
		GCP_RESOLUTION,
		GCP_NAVIMODE,
		GCP_SAFETYNAV,
		GCP_SAFETYPREDICT,
		GCP_SAFETYPOKETIME,
		GCP_CHECKROUTE,
		GCP_BKDRAW,
		GCP_RELATIVEMOTION,
		GCP_COURSEUP,
		GCP_ANGLEDELAY,
		GCP_CHECKROUTEWP,
		// 16 -  unused property
		GCP_NORTHUPPOINTER = 17,
		GCP_MANUALCENTER,
		GCP_BITMAP,
		GCP_SAFETYBOWTOREF,
		GCP_SAFETYSECTOR,
		// 22 -  unused property
		GCP_PLAYBACKMODE = 23,
		GCP_SCROLLMOTION,
		GCP_ENC_BOUNDARY,
		GCP_DIF_SCALE_BORDER,
		GCP_VESSEL_ZONE_RADIUS_IN_PERCENT,
		GCP_BKGND, // S52 palette index of background color
		GCP_ERASEBKGND, // erase background color explicitly
		GCP_DO_NOT_USE_CTRL, // add measurement library functionality in GeoControl
		// GCP_USER... special properties of window cursor in Zoom mode
		GCP_USERCURSOR_ARROW = 40,
		GCP_USERCURSOR_APPSTARTING,
		GCP_USERCURSOR_WAIT,
		GCP_USERCURSOR_ZOOMIN,
		GCP_USERCURSOR_ZOOMOUT,
		GCP_PERIODIC_DATE_OFF,
		GCP_VESSEL_MAX_HEIGHT,
		GCP_SAFETYSECTOR_DEGREE,	  // safety sector degree setting
		GCP_SAFETY_DANGER_OBJECTS_ON, // if Safety navigation mode is ON.
		// window size(extend) set/get
		GCP_CLIENTEDGE,
		GCP_VISIBLE_SECTORS_STATIC,
		GCP_SHIPINCENTRE,
		GCP_IS_VESSEL_ON_SCREEN,
		GCP_SHIFT_MAP_ZONE,
		GCP_PRINT_MAP_MARGINS,
		GCP_FIT_TO_MERCATOR,
		GCP_RADAR,
		GCP_LATITUDE_LIMIT,
		GCP_MAX_SCALE_LIMIT,
		GCP_MIN_SCALE_LIMIT,
		GCP_XYZ,
		GCP_VIEW_HISTORY,
		// Sectors range
		GCP_SECTORS_RANGE,
		GCP_DEFAULT_FI,
		GCP_DEFAULT_LA,
		GCP_DEFAULT_SCALE,
		GCP_REFRESH,
		GCP_SCREEN_EDGE_LEFT,
		GCP_SCREEN_EDGE_RIGHT,
		GCP_SCREEN_EDGE_TOP,
		/// <summary>
		/// Implicitly 70; GCP_PRINT_CLIP_RECT_LEFT follows at 71, so adding any member above this
		/// one would collide with 71.
		/// </summary>
		GCP_SCREEN_EDGE_BOTTOM,

		GCP_PRINT_CLIP_RECT_LEFT = 71,
		GCP_PRINT_CLIP_TOP = 72,
		GCP_PRINT_CLIP_RIGHT = 73,
		GCP_PRINT_CLIP_BOTTOM = 74,

		/// <summary>
		/// Implicitly 75, continuing after GCP_PRINT_CLIP_BOTTOM = 74.
		/// </summary>
		GCP_RADAR_PULSE,
		GCP_NO_DATA_PATTERN_OFF,
		GCP_S52_PALETTE,
		GCP_USE_AUTO_CLIP,
		GCP_RADAR_VISIBLE,
		GCP_ENC_QUERY_SCALE_MIN,
		GCP_ENC_QUERY_SCALE_MAX,
		GCP_VESSEL_ZONE_DIAMETER,  // redraw zone diameter in inches
		GCP_DEPTH_UNIT_SYMBOL,     // a character, depth unit symbol in depth numbers
		GCP_COMPATIBLE_BITMAP,
		GCP_LOCK,					// lock all sw changes
		GCP_VESSEL_ZONE_TYPE,
		GCP_ENC_ONLY,
		GCP_SOUNDINGS_ON,
		GCP_RCDS_CHART_STATUS,
		GCP_MANUALCENTER_X,   // point where map is really shrinked to
		GCP_MANUALCENTER_Y,   // pivot point
		GCP_ADJUST_WORKOBJECT,   // in case of NCS does not allow geodraw to change geoobject
		GCP_SCALE_BAR_STYLE,
		GCP_RCDS_SELECT_PLANS_BY_MOUSE,
		GCP_VESSEL_REDRAW_AREA_EXTERNAL_LIMIT,
		GCP_VESSEL_REDRAW_AREA_INTERNAL_LIMIT,
		GCP_RCDS_LOCALDATUM,
		GCP_RCDS_LOCALDATUM_SHIFT_LAT,
		GCP_RCDS_LOCALDATUM_SHIFT_LON,
		GCP_RCDS_UPDATES_HIGHLIGHT,
		GCP_RCDS_UPDATES_HIDE,
		GCP_USE_SCROLLAREA_RBUTTON,
		GCP_DRAW_ALL_DANGER_OBJECTS,
		GCP_USER_ANTIGROUNDING_CHECK_ON, // ANTIGROUNDING CHECK
		// Depth drawn on the own ship symbol
		GCP_VESSEL_KEEL_DEPTH,
		//Viewport margins. Top and bottom must be less than 1.0. Left and right less than 0.5
		GCP_MARGINS_LEFT,
		GCP_MARGINS_TOP,
		GCP_MARGINS_RIGHT,
		GCP_MARGINS_BOTTOM		
	};
}
