using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The vessel's two trip logs (A and B): each adds up the distance between the positions the
	/// vessel reports until it is reset.
	/// </summary>
	public class Tripometer
	{
		#region Fields
		private Length mTripLengthA = Length.Default;
		private Length mTripLengthB = Length.Default;
		private Coordinate mLastPosition;
		#endregion

		#region Properties
		public Length TripLengthA
		{
			get { return mTripLengthA; }
			set { mTripLengthA = value; }
		}

		public Length TripLengthB
		{
			get { return mTripLengthB; }
			set { mTripLengthB = value; }
		}
		#endregion

		/// <summary>Adds the way from the last position to this one to both trips.</summary>
		public void Add(Coordinate position)
		{
			if (position == null)
				return;
			if (mLastPosition != null)
			{
				double meters = mLastPosition.TrueDistanceTo(position).BaseValue;
				mTripLengthA = Length.CreateDefault(mTripLengthA.BaseValue + meters);
				mTripLengthB = Length.CreateDefault(mTripLengthB.BaseValue + meters);
			}
			mLastPosition = position;
		}
	}
}
