using System;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// The outline of the boat a track was recorded with: length, beam and the AIS antenna's
	/// offsets (metres) from the bow and the port side.
	/// </summary>
	[Serializable]
	public class BoatShape
	{
		#region Fields
		protected double mLength;
		protected double mWidth;
		protected double mAISOffsetX;
		protected double mAISOffsetY;
		#endregion

		protected BoatShape()
		{
		}

		public BoatShape(double length, double width, double aisOffsetX, double aisOffsetY)
		{
			mLength = length;
			mWidth = width;
			mAISOffsetX = aisOffsetX;
			mAISOffsetY = aisOffsetY;
		}

		#region Properties
		public Length Length_
		{
			get { return new BoatLength(mLength); }
		}

		public Length Width_
		{
			get { return new BoatLength(mWidth); }
		}

		public double AISOffsetX
		{
			get { return mAISOffsetX; }
		}

		public double AISOffsetY
		{
			get { return mAISOffsetY; }
		}
		#endregion
	}
}
