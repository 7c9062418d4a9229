using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.GyroManager
{
	/// <summary>
	/// The gyro compass's port, the offsets added to its heading and rate of turn, and whether its heading
	/// and rate of turn update the AIS positioning device.
	/// </summary>
	[Serializable]
	public class GyroOptions : SerialOptions
	{
		#region Fields
		private Angle mGyroOffset = Angle.CreateDefault(0);
		private AngularVelocity mROTOffset = AngularVelocity.CreateDefault(0);
		private bool mUpdateAISPositionDeviceHDG;
		private bool mUpdateAISPositionDeviceROT;
		#endregion

		#region Properties
		public Angle GyroOffset
		{
			get { return mGyroOffset; }
			set { mGyroOffset = value; }
		}

		public AngularVelocity ROTOffset
		{
			get { return mROTOffset; }
			set { mROTOffset = value; }
		}

		public bool UpdateAISPositionDeviceHDG
		{
			get { return mUpdateAISPositionDeviceHDG; }
			set { mUpdateAISPositionDeviceHDG = value; }
		}

		public bool UpdateAISPositionDeviceROT
		{
			get { return mUpdateAISPositionDeviceROT; }
			set { mUpdateAISPositionDeviceROT = value; }
		}
		#endregion
	}
}
