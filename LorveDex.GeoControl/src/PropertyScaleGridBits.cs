namespace LorveDex.GeoControl
{
	using System;
	/// <summary>
	/// The set of flags for the ScaleBar and Grid feature:
	/// </summary>
	[FlagsAttribute]
	public enum PropertyScaleGridBits : uint
	{
		GCP_SCALEGRID_BITS_SCALEBAR = 0x0001,
		GCP_SCALEGRID_BITS_MARGINS = 0x0002,
		GCP_SCALEGRID_BITS_GRID = 0x0004,
	}
}
