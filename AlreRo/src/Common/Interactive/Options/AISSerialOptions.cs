using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The AIS transponder's port and own-ship settings: whether its own-ship description is taken, the own
	/// ship's colours, the antenna offsets, the gyro offset reset, and the device status and timeout
	/// alarm windows.
	/// </summary>
	[Serializable]
	public class AISSerialOptions : SerialOptions
	{
		#region Types
		public delegate void ShowDeviceStatusChangedHandler(bool status);
		#endregion

		#region Events
		/// <summary>
		/// Raised with the new value when ShowDeviceStatus changed.
		/// </summary>
		[field: NonSerialized]
		public event ShowDeviceStatusChangedHandler ShowDeviceStatusChanged;
		#endregion

		#region Fields
		private Length mAISOffsetX = Length.CreateDefault(0);
		private Length mAISOffsetY = Length.CreateDefault(0);
		private bool mAcceptOwnShipDescriptionMessage = true;
		private System.Drawing.Color mCoursePredictorColor = Color.Black;
		private System.Drawing.Color mFillColor = Color.Yellow;
		private System.Drawing.Color mHeadingPredictorColor = Color.Black;
		private bool mResetAcceptOwnShipDescription;
		private bool mShowTimeoutAlarm = true;
		private bool mZeroGyroOffset;
		private bool mShowDeviceStatus;
		#endregion

		#region Properties
		public Length AISOffsetX
		{
			get { return mAISOffsetX; }
			set { mAISOffsetX = value; }
		}

		public Length AISOffsetY
		{
			get { return mAISOffsetY; }
			set { mAISOffsetY = value; }
		}

		public bool AcceptOwnShipDescriptionMessage
		{
			get { return mAcceptOwnShipDescriptionMessage; }
			set { mAcceptOwnShipDescriptionMessage = value; }
		}

		public System.Drawing.Color CoursePredictorColor
		{
			get { return mCoursePredictorColor; }
			set { mCoursePredictorColor = value; }
		}

		public System.Drawing.Color FillColor
		{
			get { return mFillColor; }
			set { mFillColor = value; }
		}

		public System.Drawing.Color HeadingPredictorColor
		{
			get { return mHeadingPredictorColor; }
			set { mHeadingPredictorColor = value; }
		}

		public bool ResetAcceptOwnShipDescription
		{
			get { return mResetAcceptOwnShipDescription; }
			set { mResetAcceptOwnShipDescription = value; }
		}

		public bool ShowTimeoutAlarm
		{
			get { return mShowTimeoutAlarm; }
			set { mShowTimeoutAlarm = value; }
		}

		public bool ZeroGyroOffset
		{
			get { return mZeroGyroOffset; }
			set { mZeroGyroOffset = value; }
		}

		/// <summary>
		/// Whether the device status window shows; a change raises ShowDeviceStatusChanged.
		/// </summary>
		public bool ShowDeviceStatus
		{
			get { return mShowDeviceStatus; }
			set
			{
				if (mShowDeviceStatus == value)
					return;
				mShowDeviceStatus = value;
				if (ShowDeviceStatusChanged != null)
					ShowDeviceStatusChanged(value);
			}
		}
		#endregion
	}
}
