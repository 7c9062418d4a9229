/*
 * Applies the open profile's stored device and display settings to the live device managers and
 * saves one comms setting back to the global settings file. Most loaders fetch their manager by
 * name from the shared component registry, return quietly if it or its options object is missing,
 * find the profile's row in mDataSet by ProfileName, and copy its columns onto the options;
 * exceptions are caught and logged, not rethrown. For GPS, AIS and Gyro, the port, baud and host
 * come from the global device settings when they exist; otherwise the profile row feeds both the
 * manager and the global row, which is then written out with a backup.
 * ApplicationManager.StartingUp decides whether an open GPS or AIS link is dropped first and
 * whether devices connect at the end.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


using Global = AlreRo.Common.Fundamental.Foundation.ComponentToolbox;

using AlreRo.Common;
using AlreRo.Common.Utility;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using Units = AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Geometry;
using AlreRo.Common.Utility.SerialComm;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GPS.Garmin;
using AlreRo.Common.Interactive.CPA.ARPA;
using AlreRo.Common.Interactive.DepthFinder;
using AlreRo.Common.Interactive.WindInstrument;
using AlreRo.Common.Interactive.WindInstrumentManager;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Autopilot;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Interactive.Managers;
using AlreRo.AlreRoWpfControls.DataSets;

using AlreRo.Application.Dialogs;

using AlreRo.Modules.DockingAddOn;

namespace AlreRo.Application.Profiles
{
	public partial class ProfileManager
	{
		/// <summary>
		/// Configures the GPS manager in two stages: connection fields first, which apply even
		/// without a profile row, then display, processing and protocol settings, which need the
		/// row.
		/// </summary>
		private void LoadGPSSettings()
		{
			try 
			{
				GPSManager gpsmanager = Global.GetComponent("GPSManager") as GPSManager;
				if(gpsmanager == null) return;
				if(gpsmanager.Options == null) return;

				DataTable datatable = mDataSet.GPSSettings;
				// The row may be null when the profile has no GPS entry; the global-settings and
				// PPN steps below still run in that case.
				ProfileData.GPSSettingsRow tablerow = mDataSet.GPSSettings.FindByProfile( ProfileName );
				
					// During startup an open GPS link is dropped before its options change; the
					// only reconnect is the ConnectOnStartup step at the end of this method.
					if(ApplicationManager.StartingUp)
						if(gpsmanager.Listener.IsConnected)
							gpsmanager.Disconnect();

				GlobalSettings.DeviceSettingsRow globalSettingsDeviceRow = GetDeviceSettingsRow("GPS");

				// Global device settings take priority over the profile, so every profile shares
				// the same port and host once they exist.
				if (HasGlobalDeviceSettings("GPS"))
				{
					gpsmanager.Options.COMPort = globalSettingsDeviceRow.COMPort;
					gpsmanager.Options.FriendlyName = globalSettingsDeviceRow.COMPortFriendlyName;
					gpsmanager.Options.Baudrate = globalSettingsDeviceRow.BaudRate;
					gpsmanager.Options.WebAddress = globalSettingsDeviceRow.HostAddress.Trim();
					gpsmanager.Options.WebPortNumber = globalSettingsDeviceRow.HostPort;
				}
				else
				{
					if (tablerow != null)
					{
						// Each chained assignment copies the profile value into both the manager
						// options and the global row; a profile Port of COM3 ends up in both
						// places.
						gpsmanager.Options.COMPort = globalSettingsDeviceRow.COMPort = tablerow.Port;
						gpsmanager.Options.FriendlyName = globalSettingsDeviceRow.COMPortFriendlyName = tablerow.PortFriendlyName;
						gpsmanager.Options.Baudrate = globalSettingsDeviceRow.BaudRate = tablerow.Baud;
						gpsmanager.Options.WebAddress = globalSettingsDeviceRow.HostAddress = tablerow.HostAddress.Trim();
						gpsmanager.Options.WebPortNumber = globalSettingsDeviceRow.HostPort = tablerow.HostPort;
						// The whole global dataset holding the row is written, not just this row.
						WriteGlobalSettingsWithBackup(globalSettingsDeviceRow.Table.DataSet);
					}
				}

				// Hook up the PPNManager to update the gps com port
                PPNManager ppnManager = Global.GetComponent("PPNManager") as PPNManager;
				// This step runs after the port fields are assigned, so the PPN save and setup
				// calls see the values just applied.
				if (ppnManager != null)
				{
					if (ppnManager.ConnectToPPN)
					{
						ppnManager.SaveGPSComPort();
						ppnManager.SetupGPSForPPN();
					}
				}
				
				// Everything below needs a profile row; without one only the connection fields
				// above were applied.
				if (tablerow == null) return;

				// update GPS primary positioning device if new settings require it
				Option option = Global.GetComponent("GeneralOptions") as Option;
				if(option != null)
				{
                    // Any row whose PrimaryDevice is false makes AIS the primary positioning
                    // device.
                    if(tablerow.PrimaryDevice == true )
                        option.PrimaryPositioningDevice = Option.PositioningDevice.GPS;
                    else
                        option.PrimaryPositioningDevice = Option.PositioningDevice.AIS;
				}

				gpsmanager.Options.AutoAccept = tablerow.AcceptIncomingWaypointsAndRoutes;
				gpsmanager.Options.ConnectOnStartUp = tablerow.ConnectOnStartup;
				// Colors are stored as packed ARGB integers and unpacked with Color.FromArgb.
				gpsmanager.Options.CoursePredictorColor = Color.FromArgb(tablerow.CoursePredictorColor);
				gpsmanager.IsVisible = tablerow.ShowGPSVessel;
				gpsmanager.ProcessLatLon = tablerow.ProcessLL;
				gpsmanager.ProcessSOG = tablerow.ProcessSOG;
				gpsmanager.ProcessCOG = tablerow.ProcessCOG;
				gpsmanager.Options.FillColor = Color.FromArgb(tablerow.FillColor);
				gpsmanager.Options.HeadingPredictorColor = Color.FromArgb(tablerow.HeadingPredictorColor);
				gpsmanager.Options.GPSOffsetX = Units.Length.CreateDefault(tablerow.XAntennaOffset);
				gpsmanager.Options.GPSOffsetY = Units.Length.CreateDefault(tablerow.YAntennaOffset);

				gpsmanager.Options.ProtocolName = tablerow.Protocol;

				// The capability protocol's ACK timer is stopped, disposed and set to null before
				// the instance joins the candidate list.
				ProtocolCapabilityProtocol protocolCapabilityProtocol = new ProtocolCapabilityProtocol(gpsmanager);
				protocolCapabilityProtocol.mACKTimeout.Enabled = false;
				protocolCapabilityProtocol.mACKTimeout.Dispose();
				protocolCapabilityProtocol.mACKTimeout = null;
				GarminUSBProtocolCapabilityProtocol garminUSBProtocolCapabilityProtocol = new GarminUSBProtocolCapabilityProtocol(gpsmanager);
				IGPSProtocol[] protocols = new IGPSProtocol[] {
					new AlreRo.Common.Interactive.GPS.NMEA.Protocol(),
					new AlreRo.Common.Interactive.GPS.Magellan.Protocol(),
					protocolCapabilityProtocol,
					garminUSBProtocolCapabilityProtocol
				};

				// The first candidate whose Name exactly matches the stored protocol string,
				// compared case-sensitively, becomes active; if none match, gpsmanager.Protocol
				// keeps its previous value. Unmatched candidates are discarded.
				for (int i = 0; i < protocols.Length; i++)
				{
					if (protocols[i].Name.Equals(tablerow.Protocol))
					{
						gpsmanager.Protocol = protocols[i];
						break;
					}
				}

				// The ignored-sentence list is rebuilt only at startup or while a profile is
				// opening, not on other reloads.
				if (ApplicationManager.StartingUp || mProfileOpening)
				{	
					gpsmanager.ClearReceivedSentences();
					gpsmanager.ProfileIgnoredSentences = tablerow.IgnoredSentences;
					// Splitting "GSV,,GSA" gives "GSV", "" and "GSA"; the empty entry is skipped,
					// but spaces are not trimmed, so "GSV, GSA" adds " GSA" with its leading
					// space.
					String[] igonoredSentences = tablerow.IgnoredSentences.Split(',');
					foreach (String str in igonoredSentences)
					{
						if(!str.Equals(String.Empty))
						{
							gpsmanager.AddToReceivedSentences(str);
						}
					}
				}

				// Connecting happens only during startup; a later profile load leaves the
				// connection state alone.
				if (ApplicationManager.StartingUp)
				{
					if (tablerow.ConnectOnStartup)
						gpsmanager.Connect();
				}
			}
			catch(Exception ex)
			{
				ErrorLog.Add(ex, "Error loading GPS Device Settings");
			}
		}
		/// <summary>
		/// Follows the GPS pattern for the AIS serial port options, with no friendly name, and also
		/// stops applying the profile once the AIS link is connected.
		/// </summary>
		private void LoadAISSettings()
		{
			try
			{
				AISManager aismanager = Global.GetComponent("AISManager") as AISManager;
				if(aismanager == null) return;
				if(aismanager.Options == null) return;

				// The AIS port fields live on AISSerialPortOptions, so the method cannot continue
				// without that object.
				if(aismanager.Options.AISSerialPortOptions == null) return;

				DataTable datatable = mDataSet.AISSettings;
				ProfileData.AISSettingsRow tablerow = mDataSet.AISSettings.FindByProfile( ProfileName );
				
				// Only a startup load disconnects; at other times an open link stays up and causes
				// the early return below.
				if(ApplicationManager.StartingUp)
					if(aismanager.Listener.IsConnected)
						aismanager.Disconnect();

				GlobalSettings.DeviceSettingsRow globalSettingsDeviceRow = GetDeviceSettingsRow("AIS");

				if (HasGlobalDeviceSettings("AIS"))
				{
					aismanager.Options.AISSerialPortOptions.COMPort = globalSettingsDeviceRow.COMPort;
					aismanager.Options.AISSerialPortOptions.Baudrate = globalSettingsDeviceRow.BaudRate;
					aismanager.Options.AISSerialPortOptions.WebAddress = globalSettingsDeviceRow.HostAddress.Trim();
					aismanager.Options.AISSerialPortOptions.WebPortNumber = globalSettingsDeviceRow.HostPort;
				}
				else
				{
					// As with GPS, the profile values seed the global row and are saved with a
					// backup.
					if (tablerow != null)
					{
						aismanager.Options.AISSerialPortOptions.COMPort = globalSettingsDeviceRow.COMPort = tablerow.COMPort;
						aismanager.Options.AISSerialPortOptions.Baudrate = globalSettingsDeviceRow.BaudRate = tablerow.Baud;
						aismanager.Options.AISSerialPortOptions.WebAddress = globalSettingsDeviceRow.HostAddress = tablerow.HostAddress.Trim();
						aismanager.Options.AISSerialPortOptions.WebPortNumber = globalSettingsDeviceRow.HostPort = tablerow.HostPort;
						WriteGlobalSettingsWithBackup(globalSettingsDeviceRow.Table.DataSet);
					}
				}
				// Hook up the PPNManager to update the AIS com port
				PPNManager ppnManager = Global.GetComponent("PPNManager") as PPNManager;
				if (ppnManager != null)
				{
					if (ppnManager.ConnectToPPN)
					{
						ppnManager.SaveAISComPort();
						ppnManager.SetupAISForPPN();
					}
				}

				// Is there a profile entry?
				if (tablerow == null) return;
				// While AIS is connected, only the port settings above change; the profile's
				// display and offset options are not applied.
				if (aismanager.Listener.IsConnected) return;

				aismanager.Options.AISSerialPortOptions.ResetAcceptOwnShipDescription = tablerow.ResetAcceptOwnShipDescription;
				// FirstLoad makes the forced acceptance one-shot: the first load with the reset
				// flag set forces AcceptOwnShipDescriptionMessage to true and clears FirstLoad,
				// and later loads use the row's stored value.
				if(tablerow.ResetAcceptOwnShipDescription == true && aismanager.FirstLoad)
				{
					aismanager.Options.AISSerialPortOptions.AcceptOwnShipDescriptionMessage = true;
					aismanager.FirstLoad = false;
				}
				else
					aismanager.Options.AISSerialPortOptions.AcceptOwnShipDescriptionMessage = tablerow.AcceptOwnShipDescriptionMessage;
				aismanager.Options.AISSerialPortOptions.ConnectOnStartUp = tablerow.ConnectOnStartup;
				aismanager.Options.AISSerialPortOptions.CoursePredictorColor = Color.FromArgb(tablerow.CoursePredictorColor);
				Color fillColor = aismanager.Options.AISSerialPortOptions.FillColor;
				aismanager.Options.AISSerialPortOptions.FillColor = Color.FromArgb(tablerow.FillColor);
				aismanager.Options.AISSerialPortOptions.HeadingPredictorColor = Color.FromArgb(tablerow.HeadingPredictorColor);
				aismanager.Options.AISSerialPortOptions.ZeroGyroOffset = tablerow.ZeroAISGyroOffsetOnStartup;
				// The offset is zeroed only during startup with the flag set; a load after startup
				// applies the stored angle, so a stored 5 degrees gives 5 degrees even with the
				// flag set.
				if (tablerow.ZeroAISGyroOffsetOnStartup && ApplicationManager.StartingUp)
					aismanager.Options.AISGyroOffset = new Units.Angle.Degree(0.0);
				else
					aismanager.Options.AISGyroOffset = Units.Angle.CreateDefault(tablerow.GyroOffsetAngle);
				aismanager.Options.AISSerialPortOptions.ShowDeviceStatus = tablerow.ShowDeviceStatus;
				aismanager.Options.AISSerialPortOptions.ShowTimeoutAlarm = tablerow.ShowTimeoutAlarm;
				aismanager.Options.UpdatePrimaryDeviceHDG = tablerow.UpdatePrimaryDeviceTrueHDG;
				aismanager.Options.UpdatePrimaryDeviceROT = tablerow.UpdatePrimaryDeviceROT;
				aismanager.Options.AISSerialPortOptions.AISOffsetX = Units.Length.CreateDefault(tablerow.XOffsetLength);
				aismanager.Options.AISSerialPortOptions.AISOffsetY = Units.Length.CreateDefault(tablerow.YOffsetLength);

				aismanager.ProcessHDG = tablerow.ProcessHDG;
				aismanager.ProcessROT = tablerow.ProcessROT;

				aismanager.ProfileIgnoredSentences = tablerow.IgnoredSentences;

				// As with GPS, the AIS device connects here only on startup and only if the
				// profile asks for it.
				if (ApplicationManager.StartingUp)
				{
					if (tablerow.ConnectOnStartup)
						aismanager.Connect();
				}
			}
			catch(Exception ex)
			{
				ErrorLog.Add(ex, "Error loading AIS Device Settings");
			}
		}
		/// <summary>
		/// Copies AIS/ARPA target display options from the profile row; it has no global-settings
		/// path and makes no connection changes.
		/// </summary>
		private void LoadAISARPAOptions()
		{
			try
			{
                AISManager aismanager = Global.GetComponent("AISManager") as AISManager;
				if(aismanager == null) return;
				AISOptions options = aismanager.Options;
				if(options == null) return;
				ProfileData.AISARPAOptionsDataTable datatable = mDataSet.AISARPAOptions;
				ProfileData.AISARPAOptionsRow tableRow = datatable.FindByProfile( ProfileName );
				if(tableRow == null) return;

				options.AlwaysShowMilitaryVessels = tableRow.AlwaysShowMilitaryVessels;
				options.AlwaysShowPassengerVessels = tableRow.AlwaysShowPassengerVessels;
				// The row column and the options property spell manoeuvrability differently; both
				// names are used as they stand.
				options.AlwaysShowVesselsWithRestrictedManoeuvrability = tableRow.AlwaysShowVesselsWithRestrictedManoeuverability;
				options.BoldFont = tableRow.Bold;
				options.COGColor = Color.FromArgb(tableRow.COGColor);
				options.COGWidth = tableRow.COGWidth;
				options.FontName = tableRow.FontName;
				options.FontSize = tableRow.FontSize;
				options.HDGColor = Color.FromArgb(tableRow.HDGColor);
				options.HDGWidth = tableRow.HDGWidth;
				options.NumTrackPoints = tableRow.TargetTracks;
				options.ShowAISLabels = tableRow.ShowAISNames;
				options.ShowTargetVectors = tableRow.ShowTargetVectors;

				// The AIS filter range goes to the separate RangeAlarmOptions component and is
				// skipped if that component is not registered.
				RangeAlarmOptions rangeAlarmOptions = Global.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
				if(rangeAlarmOptions != null)
				{
					rangeAlarmOptions.FilterDistance = Units.Length.CreateDefault(tableRow.AISFilterRange);
				}
			}
			catch(Exception)
			{
				// The exception object is not passed here, unlike the other loaders, so only the
				// message is logged.
				ErrorLog.Add("Error loading AIS/ARPA Options");
			}
		}
		/// <summary>
		/// Configures the gyro with the same global-or-profile port logic as GPS and AIS, but never
		/// disconnects first.
		/// </summary>
		private void LoadGyroSettings()
		{
			try
			{
                GyroManager gyromanager = Global.GetComponent("GyroManager") as GyroManager;
				if(gyromanager == null) return;
				if(gyromanager.GyroOptions == null) return;

				GyroOptions options = gyromanager.GyroOptions;
				DataTable datatable = mDataSet.GyroSettings;
				ProfileData.GyroSettingsRow tablerow = mDataSet.GyroSettings.FindByProfile( ProfileName );
				
				GlobalSettings.DeviceSettingsRow globalSettingsDeviceRow = GetDeviceSettingsRow("Gyro");

				// Global port and host values override the profile, as for the other devices.
				if (HasGlobalDeviceSettings("Gyro"))
				{
					options.COMPort = globalSettingsDeviceRow.COMPort;
					options.Baudrate = globalSettingsDeviceRow.BaudRate;
					options.WebAddress = globalSettingsDeviceRow.HostAddress.Trim();
					options.WebPortNumber = globalSettingsDeviceRow.HostPort;
				}
				else
				{
					if (tablerow != null)
					{
						// The profile values go to both the gyro options and the global row before
						// the global file is written.
						options.COMPort = globalSettingsDeviceRow.COMPort = tablerow.COMPort;
						options.Baudrate = globalSettingsDeviceRow.BaudRate = tablerow.Baud;
						options.WebAddress = globalSettingsDeviceRow.HostAddress = tablerow.HostAddress.Trim();
						options.WebPortNumber = globalSettingsDeviceRow.HostPort = tablerow.HostPort;
						WriteGlobalSettingsWithBackup(globalSettingsDeviceRow.Table.DataSet);
					}
				}

				// Hook up the PPNManager to update the gyro com port
                PPNManager ppnManager = Global.GetComponent("PPNManager") as PPNManager;
				// The PPN save and setup run after the port fields are set, as in the GPS and AIS
				// loaders.
				if (ppnManager != null)
				{
					if (ppnManager.ConnectToPPN)
					{
						ppnManager.SaveGyroComPort();
						ppnManager.SetupGyroForPPN();
					}
				}
				
				// Offsets, update flags and the docking color need a profile row; without one only
				// the port settings apply.
				if (tablerow == null) return;

				options.ConnectOnStartUp = tablerow.ConnectOnStartup;
				options.GyroOffset = Units.Angle.CreateDefault(tablerow.GyroOffsetAngle);
				options.ROTOffset = Units.AngularVelocity.CreateDefault(tablerow.ROTOffsetAngularVelocity);
				options.UpdateAISPositionDeviceHDG = tablerow.UpdateAISHDG;
				options.UpdateAISPositionDeviceROT = tablerow.UpdateAISROT;
				// The docking vector color is set on NavigationManager through its type, not a
				// manager instance, and the docking cell is told to refresh; both happen only when
				// a docking module is associated.
				if (ProductInfo.DockingModuleAssociated)
				{
					NavigationManager.DockingVectorOnChartColor = Color.FromArgb(tablerow.DockingVectorColor);
					DockManager.TriggerRefreshSettingsInDockingCell();
				}


				// The gyro connects only on startup and only if ConnectOnStartup is set.
				if (ApplicationManager.StartingUp)
				{
					if (tablerow.ConnectOnStartup)
						gyromanager.Connect();
				}
			}
			catch(Exception ex)
			{
				ErrorLog.Add(ex, "Error loading Gyro Device Settings");
			}
		}
		/// <summary>
		/// Applies depth sounder port, baud and transducer depth from the profile row only; no
		/// global settings, disconnect or connect are involved.
		/// </summary>
		private void LoadDepthSounderSettings()
		{
			try
			{
				DepthFinderManager dfmanager = Global.GetComponent("DepthFinderManager") as DepthFinderManager;
				if(dfmanager == null) return;
				if(dfmanager.Options == null) return;

				DepthFinderOptions options = dfmanager.Options;
				DataTable datatable = mDataSet.DepthSounderSettings;
				ProfileData.DepthSounderSettingsRow tablerow = mDataSet.DepthSounderSettings.FindByProfile( ProfileName );
				if(tablerow==null) return;

				options.Baudrate = tablerow.Baud;
				options.COMPort = tablerow.COMPort;
				options.ConnectOnStartUp = tablerow.ConnectOnStartup;
				options.TransducerDepth = Units.Length.CreateDefault(tablerow.TransducerDepthLength);
			}
			catch(Exception ex)
			{
				ErrorLog.Add(ex, "Error loading Depth Sounder Device Settings");
			}
		}
		/// <summary>
		/// Applies wind instrument port settings and the wind-angle filter from the profile row.
		/// </summary>
		private void LoadAnemometerSettings()
		{
			try
			{
				WindInstrumentManager windmanager = Global.GetComponent("WindInstrumentManager") as WindInstrumentManager;
				if(windmanager == null) return;
				if(windmanager.WindInstrumentOptions == null) return;

				WindInstrumentOptions options = windmanager.WindInstrumentOptions;
				DataTable datatable = mDataSet.AnemometerSettings;
				ProfileData.AnemometerSettingsRow tablerow = mDataSet.AnemometerSettings.FindByProfile( ProfileName );
				if(tablerow==null) return;

				options.Baudrate = tablerow.Baud;
				options.CalculateTrueWind = tablerow.CalculateTrueWind;
				options.COMPort = tablerow.COMPort;
				// Column names differ from the filter properties: ResetAngle feeds MaxChanged and
				// Threshold feeds MinChanged.
				options.Filter.MaxChanged = tablerow.ResetAngle;
				options.Filter.SampleSize = tablerow.SampleSize;
				options.Filter.MinChanged = tablerow.Threshold;
				options.Filter.Enabled = tablerow.WindAngleFilterEnabled;
				options.ConnectOnStartUp = tablerow.ConnectOnStartup;
			}
			catch(Exception ex)
			{
				ErrorLog.Add(ex, "Error loading Anemometer Device Settings");
			}
		}
		/// <summary>
		/// Applies only the ARPA serial port, baud and ConnectOnStartUp flag from the profile row.
		/// </summary>
		private void LoadARPASettings()
		{
			try
			{
				ARPAManager arpamanager = Global.GetComponent("ARPAManager") as ARPAManager;
				if(arpamanager == null) return;
				if(arpamanager.Options == null) return;
				if(arpamanager.Options.SerialPortOptions == null) return;

				SerialOptions options = arpamanager.Options.SerialPortOptions;
				DataTable datatable = mDataSet.ARPASettings;
				ProfileData.ARPASettingsRow tablerow = mDataSet.ARPASettings.FindByProfile( ProfileName );
				if(tablerow==null) return;

				options.Baudrate = tablerow.Baud;
				options.COMPort = tablerow.COMPort;
				options.ConnectOnStartUp = tablerow.ConnectOnStartup;
			}
			catch(Exception ex)
			{
                ErrorLog.Add(ex, "Error loading ARPA Device Settings");
			}
		}
		/// <summary>
		/// Applies autopilot output options, then sorts each listed sentence type into the accept
		/// or ignore list by its Use column.
		/// </summary>
		private void LoadAutopilotSettings()
		{
			try
			{
				AutopilotManager autopilotmanager = Global.GetComponent("AutopilotManager") as AutopilotManager;
				if(autopilotmanager == null) return;
				if(autopilotmanager.Options == null) return;

				Options options = autopilotmanager.Options;
				DataTable datatable = mDataSet.AutopilotSettings;
				ProfileData.AutopilotSettingsRow tablerow = mDataSet.AutopilotSettings.FindByProfile( ProfileName );
				if(tablerow==null) return;

				options.AllowControlByDeadReckoning = tablerow.AllowControlByDeadReckoning;
				options.Baudrate = tablerow.Baud;
				options.COMPort = tablerow.COMPort;
				options.ConnectOnStartUp = tablerow.ConnectOnStartup;
				options.NumDecimalPlaces = tablerow.DecimalPlaces;
				// The stored integer is cast straight to the enum with no range check, so an
				// out-of-range number is stored as an undefined NorthReference value.
				options.NorthType = (Options.NorthReference)tablerow.NorthTypeEnum;
				options.CurrentPositionInsteadOfOrigin = tablerow.PositionToDestination;
				options.TalkerID = tablerow.TalkerID;
				options.Interval = tablerow.TransmitInterval;
				
				// Each sentence goes to exactly one of the two lists per call; a row with UseAPB
				// false sends "APB" to the ignore list.
				if(tablerow.UseAAM==true)
					autopilotmanager.AddToAcceptSentences("AAM");
				else
					autopilotmanager.AddToIgnoreSentences("AAM");

				if(tablerow.UseAPB==true)
					autopilotmanager.AddToAcceptSentences("APB");
				else
					autopilotmanager.AddToIgnoreSentences("APB");

				if(tablerow.UseAPA==true)
					autopilotmanager.AddToAcceptSentences("APA");
				else
					autopilotmanager.AddToIgnoreSentences("APA");

				if(tablerow.UseBOD==true)
					autopilotmanager.AddToAcceptSentences("BOD");
				else
					autopilotmanager.AddToIgnoreSentences("BOD");

				if(tablerow.UseBWC==true)
					autopilotmanager.AddToAcceptSentences("BWC");
				else
					autopilotmanager.AddToIgnoreSentences("BWC");

				if(tablerow.UseBWW==true)
					autopilotmanager.AddToAcceptSentences("BWW");
				else
					autopilotmanager.AddToIgnoreSentences("BWW");

				if(tablerow.UseGLL==true)
					autopilotmanager.AddToAcceptSentences("GLL");
				else
					autopilotmanager.AddToIgnoreSentences("GLL");

				if(tablerow.UseHDT==true)
					autopilotmanager.AddToAcceptSentences("HDT");
				else
					autopilotmanager.AddToIgnoreSentences("HDT");

				if(tablerow.UseHSC==true)
					autopilotmanager.AddToAcceptSentences("HSC");
				else
					autopilotmanager.AddToIgnoreSentences("HSC");

				if(tablerow.UseRMB==true)
					autopilotmanager.AddToAcceptSentences("RMB");
				else
					autopilotmanager.AddToIgnoreSentences("RMB");

				if(tablerow.UseRMC==true)
					autopilotmanager.AddToAcceptSentences("RMC");
				else
					autopilotmanager.AddToIgnoreSentences("RMC");

				if(tablerow.UseWCV==true)
					autopilotmanager.AddToAcceptSentences("WCV");
				else
					autopilotmanager.AddToIgnoreSentences("WCV");

				if(tablerow.UseWPL==true)
					autopilotmanager.AddToAcceptSentences("WPL");
				else
					autopilotmanager.AddToIgnoreSentences("WPL");

				if(tablerow.UseXTE==true)
					autopilotmanager.AddToAcceptSentences("XTE");
				else
					autopilotmanager.AddToIgnoreSentences("XTE");

				if(tablerow.UseZDA==true)
					autopilotmanager.AddToAcceptSentences("ZDA");
				else
					autopilotmanager.AddToIgnoreSentences("ZDA");

				if(tablerow.UseAAM==true)
					autopilotmanager.AddToAcceptSentences("AAM");
				else
					autopilotmanager.AddToIgnoreSentences("AAM");
			}
			catch(Exception ex)
			{
                ErrorLog.Add(ex, "Error loading Autopilot Device Settings");
			}
		}
		/// <summary>
		/// Applies EBL/VRM and radar ring options from the profile row; the radar display comes
		/// from its singleton Instance, not the component registry.
		/// </summary>
		private void LoadRadarOptions()
		{
			try
			{
				RadarDisplay radardisplay = RadarDisplay.Instance;
				if(radardisplay == null) return;
				RadarOptions options = radardisplay.Options;
				if(options == null) return;
				ProfileData.RadarOptionsDataTable datatable = mDataSet.RadarOptions;
				ProfileData.RadarOptionsRow tableRow = datatable.FindByProfile( ProfileName );
				if(tableRow == null) return;

				options.EBLVRM1Color = Color.FromArgb(tableRow.Color1);
				options.EBLVRM2Color = Color.FromArgb(tableRow.Color2);
				options.EBL1 = Units.Angle.CreateDefault(tableRow.EBL1Angle);
				options.EBL2 = Units.Angle.CreateDefault(tableRow.EBL2Angle);
				options.LockEBL1 = tableRow.LockEBL1;
				options.LockEBL2 = tableRow.LockEBL2;
				options.LockVRM1 = tableRow.LockVRM1;
				options.LockVRM2 = tableRow.LockVRM2;
				options.ShowEBL1 = tableRow.ShowEBL1;
				options.ShowEBL2 = tableRow.ShowEBL2;
				options.ShowEBL1Text = tableRow.ShowEBLText1;
				options.ShowEBL2Text = tableRow.ShowEBLText2;
				// Port indexing-line columns feed the ShowOpposite properties, and starboard
				// columns feed ShowIndexingLine1 and ShowIndexingLine2.
				options.ShowOppositeEBLVRM1 = tableRow.ShowPortIndexingLine1;
				options.ShowOppositeEBLVRM2 = tableRow.ShowPortIndexingLine2;
				options.ShowRadarRing = tableRow.ShowRadarRing;
				options.ShowIndexingLine1 = tableRow.ShowStarboardIndexingLine1;
				options.ShowIndexingLine2 = tableRow.ShowStarboardIndexingLine2;
				options.ShowVRM1 = tableRow.ShowVRM1;
				options.ShowVRM2 = tableRow.ShowVRM2;
				options.ShowVRM1Text = tableRow.ShowVRMText1;
				options.ShowVRM2Text = tableRow.ShowVRMText2;
				options.UseCOGForEBLVRM1 = tableRow.UseCOG1;
				options.UseCOGForEBLVRM2 = tableRow.UseCOG2;
				// VRM distances and EBL bearings pass through the Units CreateDefault factories,
				// as the other stored lengths and angles do.
				options.VRM1 = Units.Length.CreateDefault(tableRow.VRM1Length);
				options.VRM2 = Units.Length.CreateDefault(tableRow.VRM2Length);
				options.EBLVRM1Width = tableRow.Width1;
				options.EBLVRM2Width = tableRow.Width2;
				options.RadarRingColor = Color.FromArgb(tableRow.RadarRingColor);
				options.SmallRing = tableRow.RadarRingSmall;
			}
			catch(Exception ex)
			{
                ErrorLog.Add(ex, "Error loading Radar Options");
			}
		}
		#region Save Settings
		/// <summary>
		/// Saves whether the device comms manager is used, writing it into the first
		/// CommsManagerSettings row of the global settings.
		/// </summary>
		private void SaveCommsManagerSettings()
		{
			// since we are going to modify the global settings dataset we have to load the current data
			// from file and then write the new data out at the end
			GlobalSettings recoveryDataSet = ReadGlobalSettingsWithAutoRecovery();
			AlreRoWpfControls.DataSets.GlobalSettings.CommsManagerSettingsRow datarow;
			// An empty table gets a new row added, so the table always has at least one row before
			// it is saved; only the first row is read or written.
			if (recoveryDataSet.CommsManagerSettings.Rows.Count < 1)
			{
				datarow = recoveryDataSet.CommsManagerSettings.NewCommsManagerSettingsRow();
				recoveryDataSet.CommsManagerSettings.AddCommsManagerSettingsRow(datarow);
			}
			else
				datarow = recoveryDataSet.CommsManagerSettings.Rows[0] as AlreRoWpfControls.DataSets.GlobalSettings.CommsManagerSettingsRow;

			// With no PPN manager registered, UseDeviceCommsManager is left as it was, or at its
			// default in a new row, and the dataset is still written.
			PPNManager ppnManager = Global.GetComponent("PPNManager") as PPNManager;
			if(ppnManager != null)
			{
				datarow.UseDeviceCommsManager = ppnManager.ConnectToPPN;
			}

			WriteGlobalSettingsWithBackup(recoveryDataSet);
		}
		#endregion
	}
}
