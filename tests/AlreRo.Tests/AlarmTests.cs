using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Products.MapCruiser.Application;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The alarms, fed through the GPS and AIS managers as the devices feed them: each kind raised by
	/// positions or targets that break it, shown in the alarm list of a layout cell, and cleared.
	/// Positions are metres north and east of 47.6° N 122.3° W.
	/// </summary>
	public class AlarmTests : StartFixture
	{
		private readonly Form mForm = new Form();
		private AlarmManager Alarms { get { return ComponentToolbox.Lookup<AlarmManager>(); } }
		private RangeAlarmOptions Options { get { return ComponentToolbox.Lookup<RangeAlarmOptions>(); } }
		private GPSManager Gps { get { return ComponentToolbox.Lookup<GPSManager>(); } }
		private NavigationControllerManager Navigation { get { return ComponentToolbox.Lookup<NavigationControllerManager>(); } }

		public override void Dispose()
		{
			mForm.Dispose();
			base.Dispose();
		}

		#region Helpers
		private static Coordinate At(double north, double east)
		{
			double m = Coordinate.EarthRadius * Math.PI / 180;
			return new Coordinate(47.6 + north / m, -122.3 + east / (m * Math.Cos(47.6 * Math.PI / 180)));
		}

		private static string Deg(double v, int digits, string pos, string neg)
		{
			double a = Math.Abs(v);
			return ((int)a).ToString(new string('0', digits)) + ((a - (int)a) * 60).ToString("00.000000", CultureInfo.InvariantCulture) + "," + (v < 0 ? neg : pos);
		}

		private static string LatLon(Coordinate p)
		{
			return Deg(p.LatitudeD, 2, "N", "S") + "," + Deg(p.LongitudeD, 3, "E", "W");
		}

		/// <summary>An RMC fix from the GPS.</summary>
		private void Fix(Coordinate p, double sog = 0, double cog = 0)
		{
			Gps.ProcessLine(NMEASentence.Build(String.Format(CultureInfo.InvariantCulture, "GPRMC,120000,A,{0},{1:0.0},{2:0.0},010124,,", LatLon(p), sog, cog)));
		}

		private void Gga(Coordinate p, double hdop)
		{
			Gps.ProcessLine(NMEASentence.Build(String.Format(CultureInfo.InvariantCulture, "GPGGA,120000,{0},1,08,{1:0.0},10.0,M,,M,,", LatLon(p), hdop)));
		}

		/// <summary>An AIS position report (message 1) of the target, as the transponder sends it.</summary>
		private static string Vdm(int mmsi, Coordinate p, double sog, double cog)
		{
			long[,] fields = { { 1, 6 }, { 0, 2 }, { mmsi, 30 }, { 0, 4 }, { 128, 8 }, { (long)(sog * 10), 10 }, { 0, 1 },
				{ (long)Math.Round(p.LongitudeD * 600000), 28 }, { (long)Math.Round(p.LatitudeD * 600000), 27 }, { (long)(cog * 10), 12 },
				{ 511, 9 }, { 60, 6 }, { 0, 25 } };
			StringBuilder bits = new StringBuilder(), payload = new StringBuilder();
			for (int i = 0; i < fields.GetLength(0); i++)
				bits.Append(Convert.ToString(fields[i, 0] & ((1L << (int)fields[i, 1]) - 1), 2).PadLeft((int)fields[i, 1], '0'));
			for (int i = 0; i < bits.Length; i += 6)
			{
				int c = Convert.ToInt32(bits.ToString(i, 6), 2);
				payload.Append((char)(c < 40 ? c + 48 : c + 56));
			}
			return NMEASentence.Build("AIVDM,1,1,,A," + payload + ",0");
		}

		/// <summary>A layout with the alarm list in a cell, as a user places it; the list's control.</summary>
		private AlarmListDisplay OpenAlarmList()
		{
			string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><layout xmlns=\"http://tempuri.org/Layout.xsd\"><items>" +
				"<custom name=\"AlarmList\" binder=\"Custom.Panels.AlarmList\" selectorTitle=\"Alarm List\" selectable=\"true\" /></items>" +
				"<mainForm forecolor=\"Black\" backcolor=\"White\"><row name=\"main\"><custom name=\"alarms\" item=\"AlarmList\" width=\"*\" height=\"*\" /></row></mainForm></layout>";
			Layout layout = Layout.Load(null, mForm, new MemoryStream(Encoding.UTF8.GetBytes(xml)), "Alarms", false);
			return (AlarmListDisplay)layout.FindControl("Custom.Panels.AlarmList");
		}

		/// <summary>The texts the list shows for alarms of the kind.</summary>
		private static string[] Listed(AlarmListDisplay list, AlarmKind kind)
		{
			return list.Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Text == kind.ToString()).Select(i => i.SubItems[2].Text).ToArray();
		}
		#endregion

		[Fact]
		public void OwnSpeedAndCourse_StayAtTheGpsSog_ThroughTheRmcAndGgaOfOneFix()
		{
			Fix(At(0, 0), 5.0, 90.0);
			Gga(At(0, 0), 0.9);
			Assert.Equal(5.0, Navigation.CurrentStep.Speed.BaseValue / Speed.MPS_PER_KNOT, 6);
			Assert.Equal(90.0, Navigation.CurrentStep.TrueCourse.ToDegree(), 6);
		}

		/// <summary>The anchor mark (exit trigger, 50 m): swinging round it is no alarm, dragged 200 m is, back in clears it.</summary>
		[Fact]
		public void AnchorAlarm_WhenTheBoatIsDraggedOutOfTheExitRadius()
		{
			AlarmListDisplay list = OpenAlarmList();
			Fix(At(0, 0));
			Assert.True(Binder.GetAction("Action.Anchor.Create").Execute(null, new ActionEventArgs(new object[0])));
			MarkerManager markers = ComponentToolbox.Lookup<MarkerManager>();
			Assert.Equal(AlarmTrigger.Exit, markers[markers.Count - 1].Trigger);
			Fix(At(30, 20));
			Assert.Empty(Listed(list, AlarmKind.Anchor));
			Fix(At(200, 0));
			Assert.Equal(new[] { "Anchor: left its 50 m radius" }, Listed(list, AlarmKind.Anchor));
			Assert.Equal(Alarms.AnchorAlarmColor, list.Items[0].BackColor);
			Fix(At(10, 0));
			Assert.Empty(Listed(list, AlarmKind.Anchor));
		}

		/// <summary>A 0.1 nm XTE limit: 0.05 nm off the active leg is no alarm, 0.5 nm is.</summary>
		[Fact]
		public void XteAlarm_WhenTheBoatIsOffTheActiveLeg()
		{
			Options.XTEAlarmEnabled = true;
			Options.XTEAlarmDistance = new Length.NauticalMile(0.1);
			Route route = (Route)ComponentToolbox.Lookup<RouteManager>().CreateAndAddProjectedShape();
			route.Add(At(0, 0));
			route.Add(At(10000, 0));
			Navigation.ActivateRoute(route, 1);
			AlarmListDisplay list = OpenAlarmList();
			Fix(At(5000, 0.05 * 1852));
			Assert.Empty(Listed(list, AlarmKind.XTE));
			Fix(At(5000, 0.5 * 1852));
			Assert.Equal(new[] { route.Name + ": cross track error 0.50 nm" }, Listed(list, AlarmKind.XTE));
			Fix(At(6000, 0));
			Assert.Empty(Listed(list, AlarmKind.XTE));
		}

		/// <summary>
		/// A 0.5 nm / 12 min CPA alarm: a target 1.5 nm off closing at 10 kn (CPA 0 in 9 min) raises it, one drawing
		/// away doesn't until the own ship chases it; a target turning away clears its alarm.
		/// </summary>
		[Fact]
		public void CpaAlarm_ForATargetOnCollisionCourse_AndTheCpaColumns()
		{
			Options.CPAAlarmEnabled = true;
			Options.CPAAlarm = new Length.NauticalMile(0.5);
			Options.TOfCPAAlarm = Time.CreateDefault(12 * 60);
			AlarmListDisplay list = OpenAlarmList();
			AISManager ais = ComponentToolbox.Lookup<AISManager>();
			Fix(At(0, 0));
			ais.ProcessLine(Vdm(211000001, At(0, 1.5 * 1852), 10, 270));
			ais.ProcessLine(Vdm(211000002, At(0, -1.5 * 1852), 10, 270));
			ShipInfo closing = ais.GetTarget(211000001), away = ais.GetTarget(211000002);
			Assert.True(closing.CPA.BaseValue < 5);
			Assert.Equal(9.0, closing.TCPA.BaseValue / 60, 1);
			Assert.Null(away.CPA);
			Assert.Single(Listed(list, AlarmKind.CPA));
			Assert.StartsWith("211000001: CPA 0.00 nm in 9.0 min", Listed(list, AlarmKind.CPA)[0]);
			using (CPATargetListView targets = new CPATargetListView())
			{
				targets.UpdateTargets();
				ListViewItem row = targets.Items.Cast<ListViewItem>().Single(i => i.SubItems[1].Text == "211000001");
				Assert.Equal(new[] { "0.00", "9.0" }, new[] { row.SubItems[6].Text, row.SubItems[7].Text });
			}

			ais.ProcessLine(Vdm(211000001, At(0, 1.5 * 1852), 10, 90));
			Assert.Empty(Listed(list, AlarmKind.CPA));
			Fix(At(0, 0), 25, 270);
			Assert.StartsWith("211000002: CPA 0.00 nm in 6.0 min", Listed(list, AlarmKind.CPA).Single());
		}

		/// <summary>Waypoint, wheel-over and mark radii of 50 m: inside raises (entry), and with an exit trigger leaving does.</summary>
		[Fact]
		public void ArrivalAlarms_OfWaypointsWheelOverPointsAndMarks_OnEntryOrExit()
		{
			Options.DefaultWaypointArrivalRadius = Options.DefaultWheelOverArrivalRadius = Options.DefaultMarkerArrivalRadius = new Length.Meter(50);
			Options.WheeloverAlarmEnabled = Options.MarkerArrivalAlarmEnabled = true;
			Route route = (Route)ComponentToolbox.Lookup<RouteManager>().CreateAndAddProjectedShape();
			route.Add(At(0, 0));
			route.Add(At(2000, 0));
			route.Add(At(2000, 2000));
			Navigation.ActivateRoute(route, 1);
			Marker mark = (Marker)ComponentToolbox.Lookup<MarkerManager>().CreateAndAddProjectedShape();
			mark.Coordinate = At(2000, 1000);
			AlarmListDisplay list = OpenAlarmList();

			Fix(At(1000, 0));
			Assert.Empty(list.Items);
			// A right-angled turn with the 0.1 nm turning radius begins 185 m before the waypoint.
			Fix(At(1815, 0));
			Assert.Equal(new[] { route.Name + " waypoint 2 wheel-over: within 50 m" }, Listed(list, AlarmKind.WheelOver));
			Assert.Empty(Listed(list, AlarmKind.Waypoint));
			Fix(At(2000, 10));
			Assert.Equal(new[] { route.Name + " waypoint 2: within 50 m" }, Listed(list, AlarmKind.Waypoint));
			Assert.Empty(Listed(list, AlarmKind.WheelOver));
			Options.WaypointAlarmTrigger = AlarmTrigger.Exit;
			Fix(At(2000, 300));
			Assert.Equal(new[] { route.Name + " waypoint 2: left its 50 m radius" }, Listed(list, AlarmKind.Waypoint));
			Assert.Empty(Listed(list, AlarmKind.Marker));
			Fix(At(2000, 1020));
			Assert.Equal(new[] { mark.Name + ": within 50 m" }, Listed(list, AlarmKind.Marker));
			Fix(At(2000, 1200));
			Assert.Empty(Listed(list, AlarmKind.Marker));
		}

		[Fact]
		public void ZoneAndCorridorAlarms_WhileInside()
		{
			Options.ZoneAlarmEnabled = Options.CorridorAlarmEnabled = true;
			Zone zone = (Zone)ComponentToolbox.Lookup<ZoneManager>().CreateAndAddProjectedShape();
			foreach (Coordinate corner in new[] { At(0, 0), At(0, 1000), At(1000, 1000), At(1000, 0) })
				zone.Add(corner);
			Corridor corridor = (Corridor)ComponentToolbox.Lookup<CorridorManager>().CreateAndAddProjectedShape();
			corridor.Add(At(3000, 0));
			corridor.Add(At(3000, 3000));
			AlarmListDisplay list = OpenAlarmList();

			Fix(At(-100, 500));
			Assert.Empty(list.Items);
			Fix(At(500, 500));
			Assert.Equal(new[] { zone.Name + ": inside the zone" }, Listed(list, AlarmKind.Zone));
			Fix(At(3050, 1500));
			Assert.Empty(Listed(list, AlarmKind.Zone));
			Assert.Equal(new[] { corridor.Name + ": inside the corridor" }, Listed(list, AlarmKind.Corridor));
			Fix(At(3300, 1500));
			Assert.Empty(list.Items);
		}

		/// <summary>The line laid 500 m east moves with the boat: sailing along it is no alarm, closing 60 m towards it is.</summary>
		[Fact]
		public void ParallelIndexLineAlarm_WhenTheBoatSetsTowardsTheIndexedObject()
		{
			Options.PILAlarmEnabled = true;
			Fix(At(0, 0));
			ParallelIndexLine line = (ParallelIndexLine)ParallelIndexLineManager.Instance.CreateAndAddProjectedShape();
			line.Add(At(0, 500));
			line.Add(At(1000, 500));
			AlarmListDisplay list = OpenAlarmList();
			try
			{
				Fix(At(800, 0));
				Assert.Empty(list.Items);
				Fix(At(800, 60));
				Assert.Equal(new[] { line.Name + ": the indexed object crossed the line" }, Listed(list, AlarmKind.ParallelIndexLine));
				Fix(At(900, -10));
				Assert.Empty(list.Items);
			}
			finally
			{
				ParallelIndexLineManager.Instance.Delete(line);
			}
		}

		/// <summary>
		/// HDOP over its range raises the alarm in the profile's colour, sound and silenced flag, popping the alarm
		/// window up unless a cell shows the alarm list (which then lists it); a good HDOP clears it.
		/// </summary>
		[Fact]
		public void HdopAlarm_PopsTheAlarmWindowUnlessTheListIsShown()
		{
			Options.HDOPAlarmEnabled = true;
			Alarms.HDOPAlarmColor = System.Drawing.Color.Orange;
			Alarms.HDOPAlarmSound = "hdop.wav";
			Alarms.mSilentHDOP = true;
			int popUps = 0;
			Alarms.AlarmDialogPopUp += delegate { popUps++; };
			Gga(At(0, 0), 3.0);
			Assert.Empty(Alarms.Alarms);
			Gga(At(0, 0), 6.0);
			Alarm alarm = Alarms.Find(AlarmKind.HDOP, Gps);
			Assert.Equal(new object[] { "HDOP 6.0 over 4.0", System.Drawing.Color.Orange, "hdop.wav", true }, new object[] { alarm.Text, alarm.Color, alarm.Sound, alarm.Silent });
			Assert.Equal(1, popUps);

			Gga(At(0, 0), 1.0);
			AlarmListDisplay list = OpenAlarmList();
			Assert.False(Alarms.AllowAlarmDialogPopUpToggle);
			Gga(At(0, 0), 5.0);
			Assert.Equal(new[] { "HDOP 5.0 over 4.0" }, Listed(list, AlarmKind.HDOP));
			Assert.Equal(1, popUps);
			Gga(At(0, 0), 1.0);
			Assert.Empty(list.Items);
		}

		/// <summary>A GPS on a serial port (a socat pty pair) that falls silent for its time-out raises the alarm; data again clears it.</summary>
		[Fact]
		public void DeviceTimeOutAlarm_WhileTheGpsIsSilent()
		{
			string link = Path.Combine(Path.GetTempPath(), "alarmgps" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Process socat = Process.Start(new ProcessStartInfo("socat", String.Format("pty,raw,echo=0,link={0}0 pty,raw,echo=0,link={0}1", link)) { UseShellExecute = false });
			try
			{
				Func<Func<bool>, bool> waitFor = condition => { for (Stopwatch w = Stopwatch.StartNew(); !condition(); Thread.Sleep(50)) if (w.Elapsed.TotalSeconds > 5) return false; return true; };
				Assert.True(waitFor(() => File.Exists(link + "1")));
				AlarmListDisplay list = OpenAlarmList();
				Gps.Options.COMPort = link + "1";
				Gps.TimeOut = TimeSpan.FromSeconds(1);
				Assert.True(Gps.Connect());
				Assert.True(waitFor(() => Listed(list, AlarmKind.DeviceTimeout).Length == 1));
				Assert.Equal("GPS: no data for 1 s", Listed(list, AlarmKind.DeviceTimeout)[0]);
				using (FileStream device = new FileStream(link + "0", FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
				{
					byte[] line = Encoding.ASCII.GetBytes(NMEASentence.Build("GPGGA,120000," + LatLon(At(0, 0)) + ",1,08,0.9,10.0,M,,M,,") + "\r\n");
					device.Write(line, 0, line.Length);
				}
				Assert.True(waitFor(() => Alarms.Find(AlarmKind.DeviceTimeout, Gps) == null));
			}
			finally
			{
				Gps.Disconnect();
				socat.Kill();
				socat.WaitForExit();
				File.Delete(link + "0");
				File.Delete(link + "1");
			}
		}
	}
}
