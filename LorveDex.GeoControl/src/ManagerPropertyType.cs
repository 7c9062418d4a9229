namespace LorveDex.GeoControl
{
	// Specifies property flags for IMultiGeoDatabaseManager methods.
	public enum ManagerPropertyType
	{
		MGR_PROPERTY_GDB_FORMAT = 0,
		MGR_PROPERTY_EXTERNAL_PALETTE = 1,
		MGR_PROPERTY_X_RESOLUTION = 2,
		MGR_PROPERTY_Y_RESOLUTION = 3,
		MGR_PROPERTY_GDB_ORDER = 4,
		MGR_PROPERTY_MARINEROBJECTS = 5,
		MGR_PROPERTY_MANUALUPDATES = 6,
		MGR_PROPERTY_DISPLAYPAGES = 7,
		MGR_PROPERTY_GDB_ALLOWED = 8,
		MGR_PROPERTY_REGISTRY_KEY = 9,
		MGR_PROPERTY_PRESENTATION_LIST = 10,
		MGR_PROPERTY_RCDS_STORAGE = 11,
		MGR_PROPERTY_RCDS_PIN = 12,
		// Adds a symbolization to all OpenGL and XBitmap representations. 
		// Together with the appropriate value of the presentation parameter 
		// (see GeoControl control documentation for GCP_DRAW_ALL_DANGER_OBJECTS for details) 
		// it affects the drawing of the additional danger layer. 
		MGR_PROPERTY_ADD_SYMBOLIZATION = 13,
		MGR_PROPERTY_MESSAGE_FILTER = 14,
		MGR_PROPERTY_COLLECT_DATABASES_FROM_CONFIG = 15
	}
}
