using System;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A point of the vessel's track: where it was, when (UTC), and its speed and true course
	/// over ground there.
	/// </summary>
	[Serializable]
	public class Step : Coordinate
	{
		#region Fields
		private DateTime mDate;
		private Speed mSpeed;
		private Angle mTrueCourse;
		#endregion

		public Step(ICoordinate position, DateTime date, Speed speed, Angle trueCourse)
			: base(position)
		{
			mDate = date;
			mSpeed = speed;
			mTrueCourse = trueCourse;
		}

		public DateTime Date
		{
			get { return mDate; }
		}

		public Speed Speed
		{
			get { return mSpeed; }
		}

		public Angle TrueCourse
		{
			get { return mTrueCourse; }
		}
	}
}
