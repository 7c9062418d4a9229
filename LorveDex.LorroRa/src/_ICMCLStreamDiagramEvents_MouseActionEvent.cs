using System;

namespace LorveDex.LorroRa
{
	public class _ICMCLStreamDiagramEvents_MouseActionEvent
	{
		public int Year;
		public int Month;
		public int Day;
		public int Hours;
		public int Minutes;
		public double Speed;
		public double Direction;
		public Byte IsFlood;

		public _ICMCLStreamDiagramEvents_MouseActionEvent(int Year, int Month, int Day, double Hours, double Speed, double Direction, Byte IsFlood)
		{
			this.Year = Year;
			this.Month = Month;
			this.Day = Day;
			// Hours arrives as fractional hours; it is taken to the nearest second before the
			// split, so 1:01 (1.01666...) gives Minutes 1, not 0. Example: 13.75 gives Hours 13
			// and Minutes 45, and seconds are dropped.
			int nSeconds = (int)Math.Round(Hours*3600);
			this.Hours = nSeconds/3600;
			this.Minutes = nSeconds/60%60;
			this.Speed = Speed;
			this.Direction = Direction;
			this.IsFlood = IsFlood;
		}
	}
}
