using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A mark: a shape of one position, drawn with the named bitmap.
	/// </summary>
	[Serializable]
	public class Marker : ProjectedShape, ICoordinate
	{
		#region Fields
		private string mBitmapName = "";
		#endregion

		public string BitmapName
		{
			get { return mBitmapName; }
			set { mBitmapName = value; OnModified(); }
		}

		/// <summary>The mark's position; null before it has one.</summary>
		public Coordinate Coordinate
		{
			get { return Count > 0 ? this[0] : null; }
			set
			{
				if (Count > 0)
					this[0] = value;
				else
					Add(value);
			}
		}

		public double LatitudeD
		{
			get { return Coordinate.LatitudeD; }
		}

		public double LongitudeD
		{
			get { return Coordinate.LongitudeD; }
		}

		public Coordinate GetCoordinate()
		{
			return Coordinate;
		}
	}
}
