/*
 * Holds the settings shared by all profiles as a DataSet named GlobalSettings with two typed
 * tables: a keyless table for the communications manager switch and a device table keyed by
 * DeviceType. The constructor registers both tables, and each accessor fetches its table from
 * Tables by name, so those strings must match the names passed to the table base constructors.
 * Rows come from the New...Row methods and enter a table only through the Add...Row methods.
 */
using System;
using System.Data;

namespace AlreRo.AlreRoWpfControls.DataSets
{
	/// <summary>
	/// The settings shared by every profile (GlobalSettings.xml): the device ports, one row per
	/// device type, and the device communications manager switch.
	/// </summary>
	public class GlobalSettings : DataSet
	{
		public GlobalSettings() : base("GlobalSettings")
		{
			Tables.Add(new CommsManagerSettingsDataTable());
			Tables.Add(new DeviceSettingsDataTable());
		}

		#region Tables
		public CommsManagerSettingsDataTable CommsManagerSettings
		{
			get { return ((CommsManagerSettingsDataTable)Tables["CommsManagerSettings"]); }
		}

		public DeviceSettingsDataTable DeviceSettings
		{
			get { return ((DeviceSettingsDataTable)Tables["DeviceSettings"]); }
		}

		#endregion

		#region CommsManagerSettings
		public class CommsManagerSettingsDataTable : TypedTable<CommsManagerSettingsRow>
		{
			/// <summary>
			/// With null as the key there is no FindBy method, so the switch row is read from Rows.
			/// </summary>
			public CommsManagerSettingsDataTable() : base("CommsManagerSettings", null)
			{
				// A settings file without a row reads as the manager switched off.
				Columns["UseDeviceCommsManager"].DefaultValue = false;
			}

			public CommsManagerSettingsRow NewCommsManagerSettingsRow()
			{
				return (CommsManagerSettingsRow)NewRow();
			}

			public void AddCommsManagerSettingsRow(CommsManagerSettingsRow row)
			{
				Rows.Add(row);
			}
		}

		public class CommsManagerSettingsRow : TypedRow
		{
			internal CommsManagerSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public bool UseDeviceCommsManager { get { return Get<bool>("UseDeviceCommsManager"); } set { Set("UseDeviceCommsManager", value); } }
		}
		#endregion

		#region DeviceSettings
		public class DeviceSettingsDataTable : TypedTable<DeviceSettingsRow>
		{
			/// <summary>
			/// DeviceType is the key column that FindByDeviceType hands to the base table's Find.
			/// </summary>
			public DeviceSettingsDataTable() : base("DeviceSettings", "DeviceType")
			{
			}

			public DeviceSettingsRow FindByDeviceType(string deviceType)
			{
				return Find(deviceType);
			}

			public DeviceSettingsRow NewDeviceSettingsRow()
			{
				return (DeviceSettingsRow)NewRow();
			}

			public void AddDeviceSettingsRow(DeviceSettingsRow row)
			{
				Rows.Add(row);
			}
		}

		public class DeviceSettingsRow : TypedRow
		{
			internal DeviceSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string DeviceType { get { return Get<string>("DeviceType"); } set { Set("DeviceType", value); } }
			/// <summary>
			/// Named BaudRate here but Baud in the profile device tables, so values moved between
			/// them need the names mapped.
			/// </summary>
			public int BaudRate { get { return Get<int>("BaudRate"); } set { Set("BaudRate", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public string COMPortFriendlyName { get { return Get<string>("COMPortFriendlyName"); } set { Set("COMPortFriendlyName", value); } }
			public string HostAddress { get { return Get<string>("HostAddress"); } set { Set("HostAddress", value); } }
			public int HostPort { get { return Get<int>("HostPort"); } set { Set("HostPort", value); } }
		}
		#endregion
	}
}
