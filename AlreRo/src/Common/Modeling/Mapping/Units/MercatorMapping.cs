using System;

namespace AlreRo.Common.Modeling.Mapping.Units
{
	/// <summary>
	/// A position on the Mercator plane (saved by older versions as Mapping.Units.Pixel).
	/// </summary>
	[Serializable]
	public class MercatorMapping
	{
		#region Fields
		private double mX;
		private double mY;
		#endregion

		public MercatorMapping(double x, double y)
		{
			mX = x;
			mY = y;
		}
	}
}
