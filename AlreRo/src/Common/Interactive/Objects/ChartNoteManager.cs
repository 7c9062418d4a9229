namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The notes printed on the charts, at their places.
	/// </summary>
	public class ChartNoteManager : LocationManager
	{
		public ChartNoteManager()
		{
		}

		public override string Name
		{
			get { return "Chart Note"; }
		}

		protected override string LocationsFileName
		{
			get { return "ChartNotes.txt"; }
		}
	}
}
