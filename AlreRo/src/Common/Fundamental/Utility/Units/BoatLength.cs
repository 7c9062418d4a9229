using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A dimension of a boat (length, beam, antenna offset) in metres; shown in metres whatever
	/// the distance unit, as boat dimensions are short.
	/// </summary>
	[Serializable]
	public class BoatLength : Length.Meter
	{
		public BoatLength(double meters) : base(meters) { }

		public override Measure GetOptimal()
		{
			return this;
		}
	}
}
