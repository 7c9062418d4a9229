using System;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.GPS
{
	/// <summary>
	/// A satellite in view (from GSV): its PRN number, elevation, azimuth and signal-to-noise
	/// ratio (dB, 0 when not tracked). Ordered by PRN.
	/// </summary>
	public class SatelliteInfo : IComparable
	{
		#region Fields
		private int mID;
		private Angle mElevation;
		private Angle mAzimuth;
		private int mSNR;
		#endregion

		public SatelliteInfo(int id, Angle elevation, Angle azimuth, int snr)
		{
			mID = id;
			mElevation = elevation;
			mAzimuth = azimuth;
			mSNR = snr;
		}

		#region Properties
		public int ID
		{
			get { return mID; }
		}

		public Angle Elevation
		{
			get { return mElevation; }
		}

		public Angle Azimuth
		{
			get { return mAzimuth; }
		}

		public int SNR
		{
			get { return mSNR; }
		}
		#endregion

		public int CompareTo(object obj)
		{
			SatelliteInfo other = obj as SatelliteInfo;
			return other == null ? 1 : mID.CompareTo(other.mID);
		}
	}
}
