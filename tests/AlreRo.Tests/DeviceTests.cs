/*
 * Drives the NMEA device managers with real sentences; the serial cases run over a socat
 * pseudo-terminal pair that PtyDevice starts. The program's managers open the link path ending in
 * "1", and the test plays the device on the path ending in "0": it writes sentences with Device
 * and reads what the program sends with DeviceReads. The constructor ties the GPSManager to the
 * real-time navigation controller, which the tests read as the boat, and registers it together
 * with fresh general options. Dispose disconnects the GPS, stops socat and restores every replaced
 * component. Tests that need no port pass lines straight to ProcessLine.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using System.Collections.Concurrent;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Interactive.Autopilot;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Devices;
using AlreRo.Common.Interactive.GPS.Garmin;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.DepthFinder;
using AlreRo.Common.Interactive.WindInstrumentManager;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using static AlreRo.Tests.PtyDevice;

namespace AlreRo.Tests
{
	/// <summary>Device tests register shared components (GPSManager, GeneralOptions, ViewManager): run alone.</summary>
	[CollectionDefinition("Devices", DisableParallelization = true)]
	public class DevicesCollection
	{
	}

	/// <summary>
	/// The NMEA devices: sentences arriving on a serial port (a socat pseudo-terminal pair stands in
	/// for the device), the GPS actions, AIS targets, the gyro, and the sentence rules.
	/// </summary>
	[Collection("Devices")]
	public class DeviceTests : IDisposable
	{
		/// <summary>
		/// Base path of the pseudo-terminal pair; "0" and "1" are appended for its two ends.
		/// </summary>
		private readonly string mLink = Path.Combine(Path.GetTempPath(), "nmea" + Guid.NewGuid().ToString("N").Substring(0, 8));
		/// <summary>
		/// Fresh for each test, so the boat has no valid position until a sentence is accepted.
		/// </summary>
		private readonly NavigationControllerManager mNavigation = new NavigationControllerManager();
		private readonly GPSManager mGps = new GPSManager();
		private readonly System.Collections.Hashtable mReplaced = new System.Collections.Hashtable();
		/// <summary>
		/// Null until StartDevice; StopDevice checks for that.
		/// </summary>
		private Process mSocat;

		public DeviceTests()
		{
			// The GPS moves this controller, which the tests read as the boat.
			mGps.NavigationController = mNavigation.RealTimeNavigationController;
			mGps.Options.COMPort = mLink + "1";
			Register("GPSManager", mGps);
			// A fresh Option, so the primary positioning device changed in the rules test doesn't
			// outlive that test.
			Register("GeneralOptions", new Option());
		}

		public void Dispose()
		{
			// The port is closed before socat is stopped and the links removed.
			mGps.Disconnect();
			StopDevice();
			foreach (System.Collections.DictionaryEntry entry in mReplaced)
				ComponentToolbox.RegisterComponent((string)entry.Key, entry.Value);
		}

		/// <summary>Registers a component for the test; Dispose puts back what was there.</summary>
		private void Register(string name, object component)
		{
			if (!mReplaced.ContainsKey(name))
				mReplaced[name] = ComponentToolbox.GetComponent(name);
			ComponentToolbox.RegisterComponent(name, component);
		}

		#region Helpers
		private void StartDevice()
		{
			mSocat = PtyDevice.Start(mLink);
		}

		private void StopDevice()
		{
			// Skips a device that was never started or has already exited; the reconnect test
			// calls this in the middle of its run.
			if (mSocat != null && !mSocat.HasExited)
			{
				mSocat.Kill();
				mSocat.WaitForExit();
			}
			// The link files are removed, so StartDevice can create them again.
			File.Delete(mLink + "0");
			File.Delete(mLink + "1");
		}

		/// <summary>Writes sentences into the device end, as the device would.</summary>
		private void Device(params string[] bodies)
		{
			Send(mLink, bodies);
		}

		/// <summary>Reads one line the program wrote to the device (empty after 5 s).</summary>
		private string DeviceReads()
		{
			FileStream fs = new FileStream(mLink + "0", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			// The read runs on a task so that a program which sends nothing can't hang the test;
			// on time-out the empty string is returned, otherwise the line is trimmed.
			Task<string> read = Task.Run(() => new StreamReader(fs, Encoding.ASCII).ReadLine());
			return read.Wait(5000) ? read.Result.Trim() : String.Empty;
		}
		#endregion

		[Fact]
		public void GpsOnSerialPort_MovesTheBoat_TimesOutAndReconnects()
		{
			StartDevice();
			// The event handlers bump these counters, and WaitFor polls them.
			int connected = 0, disconnected = 0, timedOut = 0, started = 0;
			mGps.Listener.Connected += delegate { connected++; };
			mGps.Listener.Disconnected += delegate { disconnected++; };
			mGps.DataReceivedTimeOut += delegate { timedOut++; };
			mGps.DataReceiveStarted += delegate { started++; };
			Assert.True(mGps.Connect());
			Assert.True(mGps.IsConnected);

			// The two GSV parts announce 5 satellites in all: four in the first part and one in
			// the second.
			Device("GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W",
				"GPGSV,2,1,05,01,40,083,46,02,17,308,41,12,07,344,39,14,22,228,45",
				"GPGSV,2,2,05,15,05,120,30");
			Assert.True(WaitFor(() => mGps.GetSatellitesInView().Count == 5));
			// The satellites panel draws them before any of its colours was changed.
			using (System.Windows.Forms.Control panel = AlreRo.Products.MapCruiser.Application.SatelliteInfoDisplay.Create)
			using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(200, 200))
			{
				panel.Size = bitmap.Size;
				panel.DrawToBitmap(bitmap, new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size));
			}
			NavigationController boat = mNavigation.RealTimeNavigationController;
			Assert.True(boat.ValidPosition);
			// Position fields are degrees then minutes: 4807.038 N is 48 + 7.038/60 = 48.1173, and
			// 01131.000 E is 11 + 31/60 ≈ 11.516667.
			Assert.Equal(48.1173, boat.Position.LatitudeD, 4);
			Assert.Equal(11.516667, boat.Position.LongitudeD, 5);
			// Speed is held in metres per second; dividing by MPS_PER_KNOT gives back the RMC's
			// 22.4 knots.
			Assert.Equal(22.4, mGps.Speed.BaseValue / AlreRo.Common.Fundamental.Utility.Units.Speed.MPS_PER_KNOT, 6);
			Assert.Equal(84.4, mGps.Course.ToDegree(), 6);
			// Built from the RMC's time field 123519 together with its date field.
			Assert.Equal(new DateTime(1994, 3, 23, 12, 35, 19), mGps.Time);

			// Silent for longer than the time-out, then data again.
			mGps.TimeOut = TimeSpan.FromSeconds(1);
			// With a 1 s time-out and nothing sent, the time-out event fires exactly once.
			Assert.True(WaitFor(() => timedOut == 1));
			Assert.False(mGps.DataReceivedWithinTimeOutPeriod);
			// Any sentence restarts the data: the GGA's 4807.100 N is 48 + 7.1/60 ≈ 48.118333, and
			// DataReceiveStarted is raised.
			Device("GPGGA,123520,4807.100,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,");
			Assert.True(WaitFor(() => started == 1));
			Assert.Equal(48.118333, boat.Position.LatitudeD, 5);
			// Set back to 30 s, so no further time-outs fire while the device is away.
			mGps.TimeOut = TimeSpan.FromSeconds(30);

			// The device goes away: the port closes; when it is back the manager reconnects.
			StopDevice();
			// Killing socat removes the device end, which the listener reports as one disconnect.
			Assert.True(WaitFor(() => disconnected == 1));
			Assert.False(mGps.IsConnected);
			StartDevice();
			// The manager reconnects on its own; the longer wait allows for its retry.
			Assert.True(WaitFor(() => mGps.IsConnected, 10));
			Device("GPRMC,123600,A,4808.000,N,01131.000,E,010.0,000.0,230394,,");
			// 4808.000 N is 48 + 8/60 ≈ 48.133333; the boat moving there shows that data flows
			// over the new connection.
			Assert.True(WaitFor(() => Math.Abs(boat.Position.LatitudeD - 48.133333) < 1e-5));
			// One Connected for the first open and one for the reconnect.
			Assert.Equal(2, connected);
		}

		[Fact]
		public void GpsActions_SendMarksAndRequestByProtocol()
		{
			StartDevice();
			ViewManager views = new ViewManager(new MapManager());
			views.ObjectManager = new ObjectManager(views, null, null);
			Register("ViewManager", views);
			// Loads the GPS assembly's actions for Binder.GetAction.
			Binder.AddBinders(new[] { typeof(GPSManager).Assembly });
			Assert.True(mGps.Connect());
			IAction requestMarkers = Binder.GetAction("Action.GPSRequestMarkers");
			Assert.False(requestMarkers.Enabled);   // plain NMEA can't be asked

			Marker home = new Marker();
			home.Name = "HOME";
			home.Coordinate = new Coordinate(48.1173, -11.5);
			// The marker travels as the action's only argument.
			Assert.True(Binder.GetAction("Action.ExportToGPS").Execute(null, new ActionEventArgs(new object[] { home })));
			// 48.1173 is written as 4807.0380 N (0.1173 × 60 = 7.038 minutes) and −11.5 as
			// 01130.0000 W, followed by the name.
			Assert.Equal(NMEASentence.Build("GPWPL,4807.0380,N,01130.0000,W,HOME"), DeviceReads());

			// With a Magellan protocol the same action becomes enabled and sends its waypoint
			// request to the device.
			mGps.Protocol = new AlreRo.Common.Interactive.GPS.Magellan.Protocol();
			Assert.True(requestMarkers.Enabled);
			requestMarkers.Execute(null, ActionEventArgs.Empty);
			Assert.Equal(NMEASentence.Build("PMGNCMD,WAYPOINT"), DeviceReads());
		}

		[Fact]
		public void AisTargetsAppear_WithTheirStaticData()
		{
			AISManager ais = new AISManager();
			ShipStaticAndVoyageRelatedData own = null;
			ais.DataHandler.OwnShipInfoReceived += delegate(ShipStaticAndVoyageRelatedData info) { own = info; };
			// This single-fragment message gives target 366053209 the position and course checked
			// below.
			ais.ProcessLine("!AIVDM,1,1,,B,15M67FC000G?ufbE`FepT@3n00Sa,0*5C");
			ShipInfo target = ais.GetTarget(366053209);
			Assert.NotNull(target);
			Assert.Equal(37.802118, target.Position.LatitudeD, 5);
			Assert.Equal(-122.341618, target.Position.LongitudeD, 5);
			Assert.Equal(219.3, target.COG.ToDegree(), 6);

			// A second fragment without its first is dropped; the whole message makes the target.
			ais.ProcessLine("!AIVDM,2,2,3,B,1@0000000000000,2*55");
			// The lone second fragment adds no target.
			Assert.Single(ais.Targets);
			ais.ProcessLine("!AIVDM,2,1,3,B,55P5TL01VIaAL@7WKO@mBplU@<PDhh000000001S;AJ::4A80?4i@E53,0*3E");
			// The same second fragment now completes the pair with sequence 3 and creates target
			// 369190000 along with its static data.
			ais.ProcessLine("!AIVDM,2,2,3,B,1@0000000000000,2*55");
			ShipInfo ship = ais.GetTarget(369190000);
			Assert.Equal("MT.MITCHELL", ship.Name);
			Assert.Equal("WDA9674", ship.StaticData.CallSign);
			Assert.Equal("SEATTLE", ship.StaticData.Destination);
			// VDM messages never set the own ship.
			Assert.Null(own);

			// The same message from the own ship (VDO) names the own ship.
			ais.ProcessLine(NMEASentence.Build("AIVDO,2,1,3,B,55P5TL01VIaAL@7WKO@mBplU@<PDhh000000001S;AJ::4A80?4i@E53,0"));
			ais.ProcessLine(NMEASentence.Build("AIVDO,2,2,3,B,1@0000000000000,2"));
			// The VDO pair raises OwnShipInfoReceived and sets OwnShipInfo.
			Assert.Equal("MT.MITCHELL", own.Name);
			Assert.Equal("MT.MITCHELL", ais.OwnShipInfo.Name);
			// The own ship isn't added as a target, so there are still only two.
			Assert.Equal(2, ais.Targets.Length);
		}

		[Fact]
		public void SentenceRules_ChecksumMalformedIgnoredAndLostFix()
		{
			NavigationController boat = mNavigation.RealTimeNavigationController;
			string rmc = "GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W";
			// Four bad lines: a wrong checksum, no leading "$", a cut-off "$GP" and a one-digit
			// checksum; none of them moves the boat.
			mGps.ProcessLine("$" + rmc + "*00");
			mGps.ProcessLine(rmc);
			mGps.ProcessLine("$GP");
			mGps.ProcessLine("$" + rmc + "*6");
			Assert.Equal(4, mGps.BadSentences);
			Assert.False(boat.ValidPosition);
			// A static setting, reset in finally so that later tests check checksums again.
			HiddenSettings.IgnoreNMEAChecksum = true;
			try
			{
				// With the setting on, the wrong checksum is accepted and gives the first valid
				// position.
				mGps.ProcessLine("$" + rmc + "*00");
			}
			finally
			{
				HiddenSettings.IgnoreNMEAChecksum = false;
			}
			Assert.True(boat.ValidPosition);

			// No checksum is accepted; an ignored type is noted but not processed.
			mGps.ProfileIgnoredSentences = "GGA,RMC";
			// RMC is ignored now: the line has no checksum yet is accepted and listed among the
			// received types, but the boat stays at 48.1173.
			mGps.ProcessLine("$GPRMC,123600,A,4900.000,N,01131.000,E,0,0,230394,,");
			Assert.Equal(48.1173, boat.Position.LatitudeD, 4);
			Assert.True(mGps.ReceivedSentences.Contains("RMC"));
			mGps.ProfileIgnoredSentences = "";
			// With nothing ignored, the same line moves the boat to 4900.000 N, which is 49.0.
			mGps.ProcessLine("$GPRMC,123600,A,4900.000,N,01131.000,E,0,0,230394,,");
			Assert.Equal(49.0, boat.Position.LatitudeD, 6);

			// A lost fix is reported once and doesn't move the boat.
			int invalid = 0;
			mGps.InvalidSignal += delegate { invalid++; };
			// An RMC with status V and a GGA with fix quality 0 both mean no fix, yet
			// InvalidSignal fires once for the two.
			mGps.ProcessLine(NMEASentence.Build("GPRMC,123601,V,,,,,,,230394,,"));
			mGps.ProcessLine(NMEASentence.Build("GPGGA,123602,,,,,0,00,,,M,,M,,"));
			Assert.Equal(1, invalid);
			Assert.Equal(FixType.typeNoFix, mGps.PositionFixType);

			// With AIS as the primary positioning device the GPS doesn't move the boat.
			((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDevice = Option.PositioningDevice.AIS;
			mGps.ProcessLine(NMEASentence.Build("GPRMC,123603,A,5000.000,N,01131.000,E,0,0,230394,,"));
			// The boat stays at 49.0, while the GPS's own position takes the RMC's 50.0.
			Assert.Equal(49.0, boat.Position.LatitudeD, 6);
			Assert.Equal(50.0, mGps.Position.LatitudeD, 6);
		}

		[Fact]
		public void Gyro_HeadingWithOffsetsAndCorrections()
		{
			GyroManager gyro = new GyroManager();
			// The 1.5° offset is added to every heading.
			gyro.GyroOptions.GyroOffset = new AlreRo.Common.Fundamental.Utility.Units.Angle.Degree(1.5);
			gyro.ProcessLine(NMEASentence.Build("HEHDT,086.2,T"));
			// HDT is a true heading: 86.2 + 1.5 = 87.7.
			Assert.Equal(87.7, gyro.Heading.ToDegree(), 6);
			// Magnetic 359.0 + deviation 0.6 E − variation 1.2 W + offset 1.5 = 359.9
			gyro.ProcessLine(NMEASentence.Build("HCHDG,359.0,0.6,E,1.2,W"));
			Assert.Equal(359.9, gyro.Heading.ToDegree(), 6);
			// An easterly variation is added instead: 359.0 + 0.6 + 1.2 + 1.5 = 362.3, which wraps
			// to 2.3.
			gyro.ProcessLine(NMEASentence.Build("HCHDG,359.0,0.6,E,1.2,E"));
			Assert.Equal(2.3, gyro.Heading.ToDegree(), 6);
			gyro.ProcessLine(NMEASentence.Build("TIROT,-3.0,A"));
			// Rate of turn is in degrees per minute, and the negative sign is kept.
			Assert.Equal(-3.0, gyro.RateOfTurn.ToDegreesPerMinute(), 6);
		}

		[Fact]
		public void DepthSounderAndAnemometer_FromTheirSentences()
		{
			DepthFinderManager depth = new DepthFinderManager();
			// The 0.5 m transducer depth is added to the depth below the transducer.
			depth.Options.TransducerDepth = AlreRo.Common.Fundamental.Utility.Units.Length.CreateDefault(0.5);
			depth.ProcessLine(NMEASentence.Build("SDDBT,32.8,f,10.0,M,5.5,F"));
			// 10.0 m + 0.5 m = 10.5 m.
			Assert.Equal(10.5, depth.Depth.ToMeter(), 6);
			depth.ProcessLine(NMEASentence.Build("SDDPT,12.0,0.4"));
			// DPT carries its own offset: 12.0 + 0.4 = 12.4, without the transducer option added
			// on top.
			Assert.Equal(12.4, depth.Depth.ToMeter(), 6);

			// Apparent 45° at 10 kn, the boat making 5 kn: true wind 73.7° at 7.37 kn.
			mGps.ProcessLine(NMEASentence.Build("GPRMC,123519,A,4807.038,N,01131.000,E,5.0,0.0,230394,,"));
			WindInstrumentManager wind = new WindInstrumentManager();
			wind.ProcessLine(NMEASentence.Build("WIMWV,045.0,R,10.0,N,A"));
			Assert.Equal(45.0, wind.ApparentAngle.ToDegree(), 6);
			// The boat's speed is taken off the apparent wind: 10 cos 45° − 5 ≈ 2.07 kn along and
			// 10 sin 45° ≈ 7.07 kn across, so √(2.07² + 7.07²) ≈ 7.37 kn at atan(7.07/2.07) ≈
			// 73.7°.
			Assert.Equal(73.68, wind.TrueAngle.ToDegree(), 2);
			Assert.Equal(7.368, wind.TrueSpeed.BaseValue / AlreRo.Common.Fundamental.Utility.Units.Speed.MPS_PER_KNOT, 3);
			// Status V marks the reading invalid, so the apparent angle stays at 45.
			wind.ProcessLine(NMEASentence.Build("WIMWV,050.0,R,10.0,N,V"));
			Assert.Equal(45.0, wind.ApparentAngle.ToDegree(), 6);
		}

		[Fact]
		public void DeviceFinder_TellsTheDevicesOnAPort()
		{
			StartDevice();
			GyroManager gyro = new GyroManager();
			// The gyro is registered so the finder has a manager to match HDT to.
			Register("GyroManager", gyro);
			// The finder tries the managers of a new DeviceManager on the port set below.
			NMEADeviceFinder finder = new NMEADeviceFinder(new DeviceManager().DeviceManagers);
			finder.SerialOptions.COMPort = mLink + "1";
			finder.SerialOptions.Baudrate = 4800;
			finder.Start();
			Device("GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W", "HEHDT,086.2,T", "GPGGA,123519,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,");
			// Three sentences but two devices: RMC and GGA both belong to the GPS, and HDT belongs
			// to the gyro.
			Assert.True(WaitFor(() => finder.DevicesFound.Length == 2));
			finder.Stop();
			finder.StopForce();
			// The GPS is found first, then the gyro, each with the port it was found on.
			Assert.Same(mGps, finder.DevicesFound[0].Manager);
			Assert.Same(gyro, finder.DevicesFound[1].Manager);
			Assert.Equal(mLink + "1", finder.DevicesFound[1].Options.COMPort);
			Assert.Equal("NMEA", finder.DevicesFound[0].Protocol.Name);
		}

		[Fact]
		public void Garmin_ProductCapabilitiesAndWaypointsReceived()
		{
			// Databases of its own, because the received waypoints are stored as marks in a
			// registered MarkerManager.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			DatabaseManager databases = new DatabaseManager(Path.Combine(dir, "Argus.nsd"), Path.Combine(dir, "Charts.nsd"), Path.Combine(dir, "Tracks.nsd"));
			databases.Open();
			try
			{
				MarkerManager markers = new MarkerManager(databases.Primary, new NumberServer(databases.Primary));
				Register("MarkerManager", markers);
				StartDevice();
				BlockingCollection<GarminPacket> fromProgram = new BlockingCollection<GarminPacket>();
				// The device end: the thread below reads it and send writes it.
				FileStream device = new FileStream(mLink + "0", FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
				// Decodes the program's bytes into packets on a background thread; the catch ends
				// the thread quietly once the stream is disposed.
				Thread reader = new Thread(delegate()
				{
					GarminPacket decoder = new GarminPacket();
					byte[] buffer = new byte[256];
					try
					{
						for (int n; (n = device.Read(buffer, 0, buffer.Length)) > 0; )
							foreach (GarminPacket p in decoder.Feed(buffer, n))
								fromProgram.Add(p);
					}
					catch (Exception)
					{
					}
				});
				reader.IsBackground = true;
				reader.Start();
				// Waits up to 5 s for each packet and skips packets with other ids; returns null
				// when none arrives.
				Func<byte, GarminPacket> expect = delegate(byte id)
				{
					GarminPacket p;
					while (fromProgram.TryTake(out p, 5000))
						if (p.Id == id)
							return p;
					return null;
				};
				Action<byte, byte[]> send = delegate(byte id, byte[] data)
				{
					byte[] bytes = new GarminPacket(id, data).ToBytes();
					device.Write(bytes, 0, bytes.Length);
					device.Flush();
				};

				// The capability protocol starts by asking for the product and then waits for an
				// answer.
				mGps.Protocol = new ProtocolCapabilityProtocol(mGps);
				Assert.True(mGps.Connect());
				Assert.NotNull(expect(GarminPacket.Pid_Product_Rqst));
				// An acknowledgement carries the id of the packet it answers, followed by a zero
				// byte.
				send(GarminPacket.Pid_Ack_Byte, new byte[] { GarminPacket.Pid_Product_Rqst, 0 });
				// Product data: four header bytes, then the zero-terminated description; the
				// program acknowledges it.
				send(GarminPacket.Pid_Product_Data, Bytes(new byte[] { 1, 0, 200, 0 }, "eTrex Test\0"));
				Assert.NotNull(expect(GarminPacket.Pid_Ack_Byte));
				Binder.AddBinders(new[] { typeof(GPSManager).Assembly });
				IAction requestMarkers = Binder.GetAction("Action.GPSRequestMarkers");
				// Still disabled, since no protocol array has arrived yet.
				Assert.False(requestMarkers.Enabled);
				// P000 L001 A010 A100 D108
				send(GarminPacket.Pid_Protocol_Array, new byte[] { (byte)'P', 0, 0, (byte)'L', 1, 0, (byte)'A', 10, 0, (byte)'A', 100, 0, (byte)'D', 108, 0 });
				Assert.NotNull(expect(GarminPacket.Pid_Ack_Byte));
				// The request becomes enabled once the protocol array has been handled.
				Assert.True(WaitFor(() => requestMarkers.Enabled));
				Assert.Equal("eTrex Test", ((ProtocolCapabilityProtocol)mGps.Protocol).ProductDescription);

				requestMarkers.Execute(null, ActionEventArgs.Empty);
				// The request goes out as command data whose first byte is the waypoint transfer
				// command.
				GarminPacket command = expect(GarminPacket.Pid_Command_Data);
				Assert.Equal(GarminPacket.Cmnd_Transfer_Wpt, command.Data[0]);
				send(GarminPacket.Pid_Ack_Byte, new byte[] { GarminPacket.Pid_Command_Data, 0 });
				// The records packet holds a 16-bit little-endian count: one waypoint.
				send(GarminPacket.Pid_Records, new byte[] { 1, 0 });
				byte[] wpt = new byte[54];
				// Coordinates are semicircles, 2^31 per 180°, so 48.5° is about 578.6 million; the
				// latitude goes at offset 24, the longitude at 28 and the name at 48 of the
				// 54-byte record.
				BitConverter.GetBytes((int)Math.Round(48.5 / 180.0 * 2147483648.0)).CopyTo(wpt, 24);
				BitConverter.GetBytes((int)Math.Round(-4.25 / 180.0 * 2147483648.0)).CopyTo(wpt, 28);
				Encoding.ASCII.GetBytes("BUOY1").CopyTo(wpt, 48);
				send(GarminPacket.Pid_Wpt_Data, wpt);
				// Transfer complete closes the batch, after which the waypoint appears as a mark.
				send(GarminPacket.Pid_Xfer_Cmplt, new byte[] { GarminPacket.Cmnd_Transfer_Wpt, 0 });
				Assert.True(WaitFor(() => markers.Count == 1));
				Assert.Equal("BUOY1", markers[0].Name);
				Assert.Equal(48.5, markers[0].Coordinate.LatitudeD, 6);
				Assert.Equal(-4.25, markers[0].Coordinate.LongitudeD, 6);
				// Disposing the stream ends the reader thread's blocking read.
				device.Dispose();
			}
			finally
			{
				// Runs even when an assertion fails, so the port, the databases and the folder are
				// always released.
				mGps.Disconnect();
				databases.Close();
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void Autopilot_IsSentTheSteeringSentencesOfTheActiveRoute()
		{
			StartDevice();
			// Registers the test's controller manager, whose active route the autopilot is
			// expected to steer.
			Register("NavigationControllerManager", mNavigation);
			Route route = new Route();
			route.Name = "R";
			route.Add(new Coordinate(0, 0));
			route.Add(new Coordinate(0, 1));
			mNavigation.ActivateRoute(route, 1);
			// 0.01° north of the eastbound leg, halfway along it.
			mNavigation.RealTimeNavigationController.SetPosition(new Coordinate(0.01, 0.5));
			AutopilotManager autopilot = new AutopilotManager();
			autopilot.Options.COMPort = mLink + "1";
			foreach (string type in new[] { "XTE", "BOD", "APB" })
				autopilot.AddToAcceptSentences(type);
			// APB is accepted and then ignored, so only XTE and BOD are expected, in that order.
			autopilot.AddToIgnoreSentences("APB");
			Assert.True(autopilot.Connect());
			try
			{
				// North of an eastbound track: 0.60 nm left of it, so steer right; the leg bears 090°.
				StreamReader device = new StreamReader(new FileStream(mLink + "0", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1), Encoding.ASCII);
				Task<string[]> read = Task.Run(() => new[] { device.ReadLine(), device.ReadLine() });
				Assert.True(read.Wait(5000));
				// 0.01° of latitude is 0.6 nm, which gives the 0.60 in the XTE.
				Assert.Equal(new[] { NMEASentence.Build("ECXTE,A,A,0.60,R,N,A"), NMEASentence.Build("ECBOD,90.0,T,,M,R002,R001") }, read.Result);
			}
			finally
			{
				autopilot.Disconnect();
			}
		}

		/// <summary>
		/// Joins the head bytes with the ASCII bytes of the text, for packets that carry a header
		/// followed by a string.
		/// </summary>
		private static byte[] Bytes(byte[] head, string text)
		{
			byte[] tail = Encoding.ASCII.GetBytes(text);
			byte[] all = new byte[head.Length + tail.Length];
			head.CopyTo(all, 0);
			tail.CopyTo(all, head.Length);
			return all;
		}
	}
}
