/*
 * Copies the live options of each device component into that device's row for ProfileName in
 * mDataSet. For GPS, AIS and Gyro it also copies connection settings into a shared device-settings
 * row of the global settings, which is then written out with a backup. Each Save method fetches
 * its manager by name from ComponentToolbox (radar uses RadarDisplay.Instance) and returns without
 * touching any row if the manager or its options are null. It then reuses or creates the profile
 * row, fills it inside try and logs any exception. In finally it adds a new row to its table and
 * accepts changes, so a row whose copying stopped partway is still kept.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.CPA.ARPA;
using AlreRo.Common.Interactive.DepthFinder;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Interactive.WindInstrument;
using AlreRo.Common.Interactive.WindInstrumentManager;
using AlreRo.Common.Utility;
using AlreRo.Common.Utility.SerialComm;
using AlreRo.AlreRoWpfControls.DataSets;


namespace AlreRo.Application.Profiles
{
	public partial class ProfileManager
	{
		/// <summary>
		/// Saves the users GPS options.
		/// </summary>
		private void SaveGPSSettings()
		{
			GPSManager gpsManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;

			if (gpsManager == null)
				return;

			if (gpsManager.Options == null)
				return;

			ProfileData.GPSSettingsDataTable dt = mDataSet.GPSSettings;
			// The profile table holds one row per profile, so an existing row for ProfileName is
			// overwritten in place rather than duplicated.
			ProfileData.GPSSettingsRow dr = dt.FindByProfile(ProfileName);

			// Unlike the per-profile row, this row is keyed by device name and is shared by every
			// profile, so the port and host values written to it apply whichever profile is
			// active.
			GlobalSettings.DeviceSettingsRow gsdr = GetDeviceSettingsRow( "GPS" );

			bool newRow = false;

			try
			{
				// A new row is only created here; it is attached to the table in finally, after
				// its fields are filled.
				if (dr == null)
				{
					newRow = true;
					dr = dt.NewGPSSettingsRow();
				} //if

				// Setting the key on every pass also gives a freshly created row its profile key
				// before it is added.
				dr.Profile = ProfileName;

				dr.AcceptIncomingWaypointsAndRoutes = gpsManager.Options.AutoAccept;
				dr.ConnectOnStartup = gpsManager.Options.ConnectOnStartUp;
				dr.ShowGPSVessel = gpsManager.IsVisible;
				dr.ProcessLL = gpsManager.ProcessLatLon;
				dr.ProcessSOG = gpsManager.ProcessSOG;
				dr.ProcessCOG = gpsManager.ProcessCOG;

				//gps predictor settings
				dr.CoursePredictorColor	= gpsManager.Options.CoursePredictorColor.ToArgb();
				dr.FillColor = gpsManager.Options.FillColor.ToArgb();
				dr.HeadingPredictorColor = gpsManager.Options.HeadingPredictorColor.ToArgb();

				//com port settings
				PPNManager ppnm = ComponentToolbox.GetComponent( "PPNManager" ) as PPNManager;

				// The global COM port is rewritten unless PPN is enabled and its GPS port already
				// equals the option's port. When PPN is on, the PPN port wins; otherwise the
				// option port is used, or "" when it is null. For example, with PPN on, PPN port
				// "COM3" and option "COM5", COMPort becomes "COM3". With both "COM3" it is left as
				// stored.
				if (ppnm.ConnectToPPN == false || ppnm.GPSComPort != gpsManager.Options.COMPort)
				{
					gsdr.COMPort = (ppnm.ConnectToPPN )? ppnm.GPSComPort : (gpsManager.Options.COMPort != null)? gpsManager.Options.COMPort : "";
				} 

				// A null friendly name is stored as an empty string rather than a null.
				gsdr.COMPortFriendlyName = (gpsManager.Options.FriendlyName != null)? gpsManager.Options.FriendlyName : "";
				gsdr.BaudRate = gpsManager.Options.Baudrate;
				// The web address is trimmed, so surrounding whitespace typed into the options is
				// not persisted.
				gsdr.HostAddress = gpsManager.Options.WebAddress.Trim();
				gsdr.HostPort = gpsManager.Options.WebPortNumber;

				// Only the protocol's name is stored, not the protocol object.
				dr.Protocol = gpsManager.Protocol.Name;

				//calibration settings
				dr.XAntennaOffset = gpsManager.Options.GPSOffsetX.BaseValue;
				dr.YAntennaOffset = gpsManager.Options.GPSOffsetY.BaseValue;

				//ignored sentences
				dr.IgnoredSentences = gpsManager.ProfileIgnoredSentences;

				// PrimaryDevice records whether GPS is the general primary positioning device. If
				// GeneralOptions is not found, the field keeps its stored value for an existing
				// row or its default for a new one.
				Option option = ComponentToolbox.GetComponent( "GeneralOptions" ) as Option;

				if (option != null)
				{
					if (option.PrimaryPositioningDevice == Option.PositioningDevice.GPS)
					{
						dr.PrimaryDevice = true;
					}
					else
					{
						dr.PrimaryDevice = false;
					}
				} //if
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving GPS Settings.");
			}
			finally
			{   
				// Running in finally means a new row is added and committed even when a field copy
				// above threw, keeping whatever fields were set before the failure.
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				// AcceptChanges marks the row and then the whole table as unchanged, so the
				// dataset no longer reports these edits as pending.
				dr.AcceptChanges();
				dt.AcceptChanges();

				// The global settings are written after each device save that touches them, so GPS
				// port changes persist independently of the other devices.
				WriteGlobalSettingsWithBackup(gsdr.Table.DataSet);
			}
		} //SaveGPSSettings

		/// <summary>
		/// Saves the users AIS options.
		/// </summary>
		private void SaveAISSettings()
		{
			AISManager aisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;

			if (aisManager == null)
				return;

			if (aisManager.Options == null)
				return;

			// AIS connection and display settings all come from AISSerialPortOptions, so without
			// them there is nothing to save.
			if (aisManager.Options.AISSerialPortOptions == null)
				return;

			ProfileData.AISSettingsDataTable dt = mDataSet.AISSettings;
			ProfileData.AISSettingsRow dr = dt.FindByProfile(ProfileName);

			GlobalSettings.DeviceSettingsRow gsdr = GetDeviceSettingsRow( "AIS" );

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					newRow = true;
					dr = dt.NewAISSettingsRow();
				} //if

				dr.Profile = ProfileName;


				PPNManager ppnm = ComponentToolbox.GetComponent( "PPNManager" ) as PPNManager;
				
				// Same PPN rule as for GPS, but using the PPN AIS port. Here a null option port is
				// stored as it is rather than replaced by "".
				if (ppnm.ConnectToPPN == false || ppnm.AISComPort != aisManager.Options.AISSerialPortOptions.COMPort)
				{
					gsdr.COMPort = (ppnm.ConnectToPPN)? ppnm.AISComPort : aisManager.Options.AISSerialPortOptions.COMPort;
				} 

				gsdr.BaudRate = aisManager.Options.AISSerialPortOptions.Baudrate;
				gsdr.HostAddress = aisManager.Options.AISSerialPortOptions.WebAddress.Trim();
				gsdr.HostPort = aisManager.Options.AISSerialPortOptions.WebPortNumber;

				dr.ResetAcceptOwnShipDescription = aisManager.Options.AISSerialPortOptions.ResetAcceptOwnShipDescription;
				dr.AcceptOwnShipDescriptionMessage = aisManager.Options.AISSerialPortOptions.AcceptOwnShipDescriptionMessage;
				dr.ConnectOnStartup = aisManager.Options.AISSerialPortOptions.ConnectOnStartUp;
				dr.CoursePredictorColor	= aisManager.Options.AISSerialPortOptions.CoursePredictorColor.ToArgb();
				Color c = aisManager.Options.AISSerialPortOptions.FillColor;
				dr.FillColor = aisManager.Options.AISSerialPortOptions.FillColor.ToArgb();
				dr.HeadingPredictorColor = aisManager.Options.AISSerialPortOptions.HeadingPredictorColor.ToArgb();
				// The gyro offset is read from the AIS options themselves, not from the serial
				// port options like the surrounding fields.
				dr.GyroOffsetAngle = aisManager.Options.AISGyroOffset.BaseValue;
				dr.ZeroAISGyroOffsetOnStartup = aisManager.Options.AISSerialPortOptions.ZeroGyroOffset;
				dr.ShowDeviceStatus = aisManager.Options.AISSerialPortOptions.ShowDeviceStatus;
				dr.ShowTimeoutAlarm = aisManager.Options.AISSerialPortOptions.ShowTimeoutAlarm;
				// These flags record whether AIS heading and rate of turn feed the primary
				// positioning device. They pair with UpdateAISHDG and UpdateAISROT saved from the
				// gyro.
				dr.UpdatePrimaryDeviceTrueHDG = aisManager.Options.UpdatePrimaryDeviceHDG;
				dr.UpdatePrimaryDeviceROT = aisManager.Options.UpdatePrimaryDeviceROT;

				//calibration settings
				dr.XOffsetLength = aisManager.Options.AISSerialPortOptions.AISOffsetX.BaseValue;
				dr.YOffsetLength = aisManager.Options.AISSerialPortOptions.AISOffsetY.BaseValue;

				//ignored sentences
				dr.ProcessHDG = aisManager.ProcessHDG;
				dr.ProcessROT = aisManager.ProcessROT;
				dr.IgnoredSentences = aisManager.ProfileIgnoredSentences;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving AIS Settings.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				dr.AcceptChanges();
				dt.AcceptChanges();

				WriteGlobalSettingsWithBackup(gsdr.Table.DataSet);
			}
		} //SaveAISSettings

		/// <summary>
		/// Saves the Users AIS/ARPA Options...
		/// </summary>
		private void SaveAISARPAOptions()
		{
			AISManager aisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;

			if (aisManager == null)
				return;

			AISOptions aisOptions = aisManager.Options;

			if (aisOptions == null)
				return;

			// Display options for AIS/ARPA targets are stored only per profile; no global
			// device-settings row is touched here.
			ProfileData.AISARPAOptionsDataTable dt = mDataSet.AISARPAOptions;
			ProfileData.AISARPAOptionsRow dr = dt.FindByProfile( ProfileName );

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					dr = dt.NewAISARPAOptionsRow();
					newRow = true;
				} //if

				dr.Profile = ProfileName;
				dr.AlwaysShowMilitaryVessels = aisOptions.AlwaysShowMilitaryVessels;
				dr.AlwaysShowPassengerVessels = aisOptions.AlwaysShowPassengerVessels;
				dr.AlwaysShowVesselsWithRestrictedManoeuverability = aisOptions.AlwaysShowVesselsWithRestrictedManoeuvrability;
				dr.Bold = aisOptions.BoldFont;
				dr.COGColor = aisOptions.COGColor.ToArgb();
				dr.COGWidth = aisOptions.COGWidth;
				dr.FontName = aisOptions.FontName;
				dr.FontSize = aisOptions.FontSize;
				dr.HDGColor = aisOptions.HDGColor.ToArgb();
				dr.HDGWidth = aisOptions.HDGWidth;
				dr.TargetTracks = aisOptions.NumTrackPoints;
				dr.ShowAISNames = aisOptions.ShowAISLabels;
				dr.ShowTargetVectors = aisOptions.ShowTargetVectors;

				// The AIS filter range comes from a separate RangeAlarmOptions component and is
				// stored in meters via ToMeter. If that component is missing, the stored range is
				// left unchanged.
				RangeAlarmOptions r = ComponentToolbox.GetComponent( "RangeAlarmOptions" ) as RangeAlarmOptions;

				if (r != null)
				{
					dr.AISFilterRange = r.FilterDistance.ToMeter();
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving AIS/ARPA Options.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				dr.AcceptChanges();
				dt.AcceptChanges();
			}
		} //SaveAISARPAOptions

		/// <summary>
		/// Saves the users Gyro options...
		/// </summary>
		private void SaveGyroSettings()
		{
			GyroManager gyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager;

			if (gyroManager == null)
				return;

			if (gyroManager.GyroOptions == null)
				return;

			GyroOptions gyroOptions = gyroManager.GyroOptions;

			ProfileData.GyroSettingsDataTable dt = mDataSet.GyroSettings;
			ProfileData.GyroSettingsRow dr = dt.FindByProfile(ProfileName);

			// The gyro's port, baud and host go into the shared "Gyro" device-settings row, while
			// offsets and update flags stay per profile.
			GlobalSettings.DeviceSettingsRow gsdr = GetDeviceSettingsRow( "Gyro" );

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					dr = dt.NewGyroSettingsRow();
					newRow = true;
				} //if

				dr.Profile = ProfileName;

				PPNManager ppnm = ComponentToolbox.GetComponent( "PPNManager" ) as PPNManager;

				// Same PPN rule as GPS and AIS, comparing the PPN gyro port with the gyro options
				// port.
				if (ppnm.ConnectToPPN == false || ppnm.GyroComPort != gyroOptions.COMPort)
				{
					gsdr.COMPort = (ppnm.ConnectToPPN)? ppnm.GyroComPort : gyroOptions.COMPort;
				} 

				gsdr.BaudRate = gyroOptions.Baudrate;
				gsdr.HostAddress = gyroOptions.WebAddress.Trim();
				gsdr.HostPort = gyroOptions.WebPortNumber;

				dr.ConnectOnStartup = gyroOptions.ConnectOnStartUp;
				// Gyro and ROT offsets are stored as BaseValue, matching how other measurement
				// fields in this class are saved.
				dr.GyroOffsetAngle = gyroOptions.GyroOffset.BaseValue;
				dr.ROTOffsetAngularVelocity = gyroOptions.ROTOffset.BaseValue;

				dr.UpdateAISHDG = gyroOptions.UpdateAISPositionDeviceHDG;
				dr.UpdateAISROT = gyroOptions.UpdateAISPositionDeviceROT;

				// The docking vector color is only saved when a docking module is associated;
				// otherwise the row keeps its previous or default value.
				if (ProductInfo.DockingModuleAssociated)
				{
					dr.DockingVectorColor = NavigationManager.DockingVectorOnChartColor.ToArgb();
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving Gyro Device Settings.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				dr.AcceptChanges();
				dt.AcceptChanges();

				WriteGlobalSettingsWithBackup(gsdr.Table.DataSet);
			}
		} //SaveGyroSettings

		/// <summary>
		/// Unlike GPS, AIS and Gyro, the depth sounder keeps its COM port and baud rate in its own
		/// profile row, so no global settings are written.
		/// </summary>
		private void SaveDepthSounderSettings()
		{
			DepthFinderManager depthFinder = ComponentToolbox.GetComponent("DepthFinderManager") as DepthFinderManager;

			if (depthFinder == null)
				return;

			if (depthFinder.Options == null)
				return;

			// The transducer depth is stored as the BaseValue of its measurement.
			DepthFinderOptions options = depthFinder.Options;

			ProfileData.DepthSounderSettingsDataTable dt = mDataSet.DepthSounderSettings;
			ProfileData.DepthSounderSettingsRow dr = dt.FindByProfile(ProfileName);

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					newRow = true;
					dr = dt.NewDepthSounderSettingsRow();
				} //if

				dr.Profile = ProfileName;
				dr.Baud = options.Baudrate;
				dr.COMPort = options.COMPort;
				dr.ConnectOnStartup = options.ConnectOnStartUp;
				dr.TransducerDepthLength = options.TransducerDepth.BaseValue;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving Depth Sounder Device Settings.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				dr.AcceptChanges();
				dt.AcceptChanges();
			}
		} //SaveDepthSounderSettings

		private void SaveAnemometerSettings()
		{
			WindInstrumentManager mgr = ComponentToolbox.GetComponent("WindInstrumentManager") as WindInstrumentManager;

			if (mgr == null)
				return;

			if (mgr.WindInstrumentOptions == null)
				return;

			WindInstrumentOptions options = mgr.WindInstrumentOptions;

			// The anemometer row includes the wind-angle filter values, so the method returns
			// early when no filter is set.
			if (options.Filter == null)
				return;

			ProfileData.AnemometerSettingsDataTable dt = mDataSet.AnemometerSettings;
			ProfileData.AnemometerSettingsRow dr = dt.FindByProfile(ProfileName);

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					newRow = true;
					dr = dt.NewAnemometerSettingsRow();
				} //if

				dr.Profile = ProfileName;
				dr.Baud = options.Baudrate;
				dr.CalculateTrueWind = options.CalculateTrueWind;
				dr.COMPort = options.COMPort;
				// ResetAngle is stored from the filter's MaxChanged and Threshold from MinChanged.
				dr.ResetAngle = options.Filter.MaxChanged;
				dr.SampleSize = options.Filter.SampleSize;
				dr.Threshold = options.Filter.MinChanged;
				dr.WindAngleFilterEnabled = options.Filter.Enabled;
				dr.ConnectOnStartup = options.ConnectOnStartUp;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving Anemometer Device Settings.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				dr.AcceptChanges();
				dt.AcceptChanges();
			}
		} //SaveAnemometerSettings

		private void SaveARPASettings()
		{
			ARPAManager arpaManager = ComponentToolbox.GetComponent("ARPAManager") as ARPAManager;

			if (arpaManager == null)
				return;

			// ARPA only persists serial connection values, so both the options and their serial
			// part must be present.
			if (arpaManager.Options == null || arpaManager.Options.SerialPortOptions == null)
				return;

			SerialOptions options = arpaManager.Options.SerialPortOptions;

			ProfileData.ARPASettingsDataTable dt = mDataSet.ARPASettings;
			ProfileData.ARPASettingsRow dr = dt.FindByProfile(ProfileName);

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					newRow = true;
					dr = dt.NewARPASettingsRow();
				} //if

				dr.Profile = ProfileName;
				dr.Baud = options.Baudrate;
				dr.COMPort = options.COMPort;
				dr.ConnectOnStartup = options.ConnectOnStartUp;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving ARPA Device Settings.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				dr.AcceptChanges();
				dt.AcceptChanges();
			}
		} //SaveARPASettings

		/// <summary>
		/// Saves the Users Radar Options...
		/// </summary>
		private void SaveRadarOptions()
		{
			// Radar options come from the RadarDisplay singleton rather than ComponentToolbox; a
			// null instance skips the save.
			RadarDisplay radarDisplay = RadarDisplay.Instance;

			if (radarDisplay == null)
				return;

			RadarOptions radarOptions = radarDisplay.Options;

			if (radarOptions == null)
				return;

			ProfileData.RadarOptionsDataTable dt = mDataSet.RadarOptions;
			ProfileData.RadarOptionsRow dr = dt.FindByProfile( ProfileName );

			bool newRow = false;

			try
			{
				if (dr == null)
				{
					newRow = true;
					dr = dt.NewRadarOptionsRow();
				} //if

				dr.Profile = ProfileName;
				// Slot 1 and slot 2 hold the two independent EBL/VRM sets: colors, angles, lengths
				// and widths are saved pairwise.
				dr.Color1 = radarOptions.EBLVRM1Color.ToArgb();
				dr.Color2 = radarOptions.EBLVRM2Color.ToArgb();
				dr.EBL1Angle = radarOptions.EBL1.BaseValue;
				dr.EBL2Angle = radarOptions.EBL2.BaseValue;
				dr.LockEBL1 = radarOptions.LockEBL1;
				dr.LockEBL2 = radarOptions.LockEBL2;
				dr.LockVRM1 = radarOptions.LockVRM1;
				dr.LockVRM2 = radarOptions.LockVRM2;
				dr.ShowEBL1 = radarOptions.ShowEBL1;
				dr.ShowEBL2 = radarOptions.ShowEBL2;
				dr.ShowEBLText1 = radarOptions.ShowEBL1Text;
				dr.ShowEBLText2 = radarOptions.ShowEBL2Text;
				// The port indexing line columns are filled from the opposite-EBL/VRM flags, and
				// the starboard ones from the indexing-line flags.
				dr.ShowPortIndexingLine1 = radarOptions.ShowOppositeEBLVRM1;
				dr.ShowPortIndexingLine2 = radarOptions.ShowOppositeEBLVRM2;
				dr.ShowRadarRing = radarOptions.ShowRadarRing;
				dr.ShowStarboardIndexingLine1 = radarOptions.ShowIndexingLine1;
				dr.ShowStarboardIndexingLine2 = radarOptions.ShowIndexingLine2;
				dr.ShowVRM1 = radarOptions.ShowVRM1;
				dr.ShowVRM2 = radarOptions.ShowVRM2;
				dr.ShowVRMText1 = radarOptions.ShowVRM1Text;
				dr.ShowVRMText2 = radarOptions.ShowVRM2Text;
				dr.UseCOG1 = radarOptions.UseCOGForEBLVRM1;
				dr.UseCOG2 = radarOptions.UseCOGForEBLVRM2;
				dr.VRM1Length = radarOptions.VRM1.BaseValue;
				dr.VRM2Length = radarOptions.VRM2.BaseValue;
				dr.Width1 = radarOptions.EBLVRM1Width;
				dr.Width2 = radarOptions.EBLVRM2Width;
				// The radar ring color is stored as an ARGB integer like the other colors, and its
				// small-ring flag is saved as RadarRingSmall.
				dr.RadarRingColor = radarOptions.RadarRingColor.ToArgb();
				dr.RadarRingSmall = radarOptions.SmallRing;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving Radar Options.");
			}
			finally
			{
				if (newRow)
				{
					dt.Rows.Add(dr);
				}

				// As in the other methods, the radar row is committed even when copying stopped
				// partway through.
				dr.AcceptChanges();
				dt.AcceptChanges();
			}
		} //SaveRadarOptions
	} //ProfileManager
} //AlreRo.Application.Profiles
