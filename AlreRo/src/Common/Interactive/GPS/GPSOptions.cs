using System;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.GPS
{
	/// <summary>
	/// The GPS's port settings and the name of the protocol it talks; the profiles load and save
	/// them (further members go in another part of this class).
	/// </summary>
	[Serializable]
	public partial class GPSOptions : SerialOptions
	{
		#region Fields
		private string mProtocolName = "NMEA";
		#endregion

		#region Properties
		public string ProtocolName
		{
			get { return mProtocolName; }
			set { mProtocolName = value; }
		}
		#endregion
	}
}
