using System;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The general options' part for the devices: a change of which devices the user has or connects
	/// on start-up (the device set-up window) is told through DeviceReconnectSetupChanged, so
	/// Action.ReconnectDevices can update whether it is enabled.
	/// </summary>
	public partial class Option
	{
		#region Events
		[field: NonSerialized]
		public event EventHandler DeviceReconnectSetupChanged;
		#endregion

		#region Methods
		public void OnDeviceReconnectSetupChanged()
		{
			if (DeviceReconnectSetupChanged != null)
				DeviceReconnectSetupChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
