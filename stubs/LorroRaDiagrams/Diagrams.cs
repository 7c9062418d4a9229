// Stand-in for the chart engine's tidal and stream diagram controls (the ActiveX classes behind
// LorveDex.LorroRa's AxZenriTixTidalDiagram and AxZenriTixStreamDiagram), which draw a station's
// tide or stream curve and can't be hosted where there is no ActiveX (on Mono AxHost creates no
// handle). Each keeps the date and time it is given; it draws nothing.
using System;
using System.Windows.Forms;

namespace LorroRaDiagrams
{
	/// <summary>Stands in for AxZenriTixTidalDiagram.</summary>
	public class TidalDiagram : Control
	{
		/// <summary>The time the diagram is drawn for.</summary>
		public DateTime CurrentDateTime;
	}

	/// <summary>Stands in for AxZenriTixStreamDiagram.</summary>
	public class StreamDiagram : Control
	{
		/// <summary>The time the diagram is drawn for.</summary>
		public DateTime CurrentDateTime;
	}
}
