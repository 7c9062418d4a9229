using System;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.GPS
{
	/// <summary>
	/// What can be asked of a GPS in a protocol: its markers, routes or tracks.
	/// </summary>
	[Flags]
	public enum ProtocolCapabilites
	{
		None = 0,
		Markers = 1,
		Routes = 2,
		Tracks = 4
	}

	/// <summary>
	/// The language a GPS talks beyond the plain position sentences: its name (kept in the
	/// profile), what can be requested, how a request and an object sent are written, and the
	/// protocol's own sentences.
	/// </summary>
	public interface IGPSProtocol
	{
		string Name { get; }
		ProtocolCapabilites ProtocolCapabilites { get; }

		/// <summary>Asks the GPS for its objects of the type (Marker, Route, Trajectory).</summary>
		void Request(GPSManager manager, Type type);

		/// <summary>Sends a marker or route to the GPS; false for a shape the protocol can't carry.</summary>
		bool Send(GPSManager manager, ProjectedShape shape);

		/// <summary>Handles a sentence of the protocol's own; false when it isn't one.</summary>
		bool Process(GPSManager manager, NMEASentence sentence);
	}
}
