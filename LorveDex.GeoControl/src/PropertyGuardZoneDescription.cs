namespace LorveDex.GeoControl
{
	/// <summary>
	/// These are the definitions of the indices for the set/get translucent zone func.
	/// </summary>
	public enum PropertyGuardZoneDescription
	{
		GCP_IGP_OWN_SHIP_GUARD_ZONE_TYPE = 8,
		GCP_IGP_OWN_SHIP_GUARD_ZONE_SIDEWARD,		
		GCP_IGP_OWN_SHIP_GUARD_ZONE_FORWARD_METERS,	
		GCP_IGP_OWN_SHIP_GUARD_ZONE_FORWARD_MINUTES,
		GCP_IGP_OWN_SHIP_GUARD_ZONE_BACKWARD,
	}
}
