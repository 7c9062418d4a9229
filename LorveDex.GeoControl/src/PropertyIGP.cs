namespace LorveDex.GeoControl
{
	public enum PropertyIGP
	{
		/// <summary>
		/// Values are implicit from 1 up to 9, then jump to 13; an entry inserted before 13 would
		/// shift values 1 to 9 silently.
		/// </summary>
		GCP_IGP_SET_SAVE_PREV_OBJ = 1,      // to save the current work GeoObject in the history
		GCP_IGP_GET_WORK_OBJ,               // to get work GeoObject;
		GCP_IGP_SET_LIT_SECT,               // to turn on/off darkening of non-light sectors; 
		GCP_IGP_ADD_SYMBOLIZATION,          // to enable additional symbolization; 
		GCP_IGP_PRINT_TO_FILE,              // to print to file (wnd will be empty; access to printer GDI DC)
		GCP_IGP_ADD_SAFENAV_FILTER,         // to add safe navigation filter
		GCP_IGP_GET_DATABASE_BY_NAME,       // to get GeoDatabase by name
		GCP_IGP_GET_DATABASE_BY_INDEX,      // to get GeoDatabase by index
		GCP_IGP_GET_SAFENAV_FILTER,         // to get safe navigation filter
		// to unregister presentation if it is belonged to specific database type
		GCP_IGP_SAFENAV_EXCLUDE_INTENDEDUSAGE = 13,
		// to unregister presentation if it is belonged to specific database name
		GCP_IGP_SAFENAV_EXCLUDE_DATABASE,
		/// <summary>
		/// Implicitly 15, following the explicit 13 and the 14 after it.
		/// </summary>
		GCP_IGP_CHECK_WINDOW_VISIBLE,       // to check avaibility of GeoWindow
		GCP_IGP_CHECK_ROUTE_WP_DEPTHS,  //check depths round routes plan
	}
}
