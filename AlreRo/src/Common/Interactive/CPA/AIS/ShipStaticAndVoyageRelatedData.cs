using System;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// A ship's static and voyage data (AIS message 5; for class B the parts of message 24, or 19):
	/// identity, type, dimensions from the antenna, draught, destination and ETA.
	/// </summary>
	public class ShipStaticAndVoyageRelatedData
	{
		#region Fields
		private int mMMSI;
		private int mIMONumber;
		private string mCallSign;
		private string mName;
		private int mShipType;
		private int mDimensionToBow;
		private int mDimensionToStern;
		private int mDimensionToPort;
		private int mDimensionToStarboard;
		private double mDraught;
		private string mDestination;
		private string mETA;
		#endregion

		public ShipStaticAndVoyageRelatedData(int mmsi)
		{
			mMMSI = mmsi;
		}

		#region Properties
		public int MMSI { get { return mMMSI; } }
		public int IMONumber { get { return mIMONumber; } set { mIMONumber = value; } }
		public string CallSign { get { return mCallSign; } set { mCallSign = value; } }
		public string Name { get { return mName; } set { mName = value; } }
		/// <summary>The AIS ship and cargo type (30 fishing, 36 sailing, 60–69 passenger, 70–79 cargo …).</summary>
		public int ShipType { get { return mShipType; } set { mShipType = value; } }
		public int DimensionToBow { get { return mDimensionToBow; } set { mDimensionToBow = value; } }
		public int DimensionToStern { get { return mDimensionToStern; } set { mDimensionToStern = value; } }
		public int DimensionToPort { get { return mDimensionToPort; } set { mDimensionToPort = value; } }
		public int DimensionToStarboard { get { return mDimensionToStarboard; } set { mDimensionToStarboard = value; } }
		/// <summary>Metres.</summary>
		public double Draught { get { return mDraught; } set { mDraught = value; } }
		public string Destination { get { return mDestination; } set { mDestination = value; } }
		/// <summary>"MM-dd HH:mm" (UTC) as the ship reports it.</summary>
		public string ETA { get { return mETA; } set { mETA = value; } }

		/// <summary>Length overall in metres (bow + stern).</summary>
		public int Length { get { return mDimensionToBow + mDimensionToStern; } }

		/// <summary>Beam in metres (port + starboard).</summary>
		public int Beam { get { return mDimensionToPort + mDimensionToStarboard; } }
		#endregion
	}
}
