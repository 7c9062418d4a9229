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
			this.Hours = (int)Hours;
			// Hours arrives as fractional hours; both casts truncate toward zero. Example: 13.75
			// gives Hours 13 and Minutes 45, and seconds are dropped.
			this.Minutes = (int)((Hours - this.Hours)*60);
			this.Speed = Speed;
			this.Direction = Direction;
			this.IsFlood = IsFlood;
		}
	}
}
