using LorveDex.LorroRa;

namespace LorveDex.LorroRa
{
    /// <summary>
    /// Handler for mouse actions on the stream diagram.
    /// </summary>
    public delegate void AxZenriTixStreamDiagramEvent_MouseAction(
            object sender, _ICMCLStreamDiagramEvents_MouseActionEvent e);

    /// <summary>
    /// Handler for mouse actions on the tidal diagram.
    /// </summary>
    public delegate void AxZenriTixTidalDiagramEvent_MouseAction(
            object sender, _ICMCLTidalDiagramEvents_MouseActionEvent e);

    /// <summary>
    /// Hours is split into whole hours and truncated minutes, as in the tidal event data. Hours24
    /// is kept unchanged as a fractional value.
    /// </summary>
    public class _ICMCLStreamDiagramEvents_MouseActionEvent
    {        
        public _ICMCLStreamDiagramEvents_MouseActionEvent(int Year, int Month, int Day, double Hours,
            double TideHeight, double Hours24)
        {
            this.Year = Year;
            this.Month = Month;
            this.Day = Day;
            this.Hours = (int)Hours;
            // For example, 9.75 hours gives Hours 9 and Minutes 45. Seconds are lost.
            this.Minutes = (int)((Hours - this.Hours) * 60);
            this.TideHeight = TideHeight;
            this.Hours24 = Hours24;
        }        
        public int Year;
        public int Month;
        public int Day;
        public int Hours;
        public int Minutes;
        public double TideHeight;
        public double Hours24;
    }
}
