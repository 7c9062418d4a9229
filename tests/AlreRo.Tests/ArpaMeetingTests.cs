using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.CPA.ARPA;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using static AlreRo.Tests.PtyDevice;

namespace AlreRo.Tests
{
	/// <summary>These tests register shared components (NavigationControllerManager, AISManager, ViewManager): run alone.</summary>
	[CollectionDefinition("ArpaMeeting", DisableParallelization = true)]
	public class ArpaMeetingCollection
	{
	}

	/// <summary>
	/// Radar (ARPA) targets from TTM/TLL, the meeting places of the own ship with a target, and the
	/// pilot's PPN feeding the devices through its command port.
	/// </summary>
	[Collection("ArpaMeeting")]
	public class ArpaMeetingTests : IDisposable
	{
		private readonly NavigationControllerManager mNavigation = new NavigationControllerManager();
		private readonly System.Collections.Hashtable mReplaced = new System.Collections.Hashtable();

		public ArpaMeetingTests()
		{
			Register("NavigationControllerManager", mNavigation);
			// The own ship lies still at 50° N 0° E.
			mNavigation.RealTimeNavigationController.SetPosition(new Coordinate(50.0, 0.0));
		}

		public void Dispose()
		{
			foreach (System.Collections.DictionaryEntry entry in mReplaced)
				ComponentToolbox.RegisterComponent((string)entry.Key, entry.Value);
		}

		private void Register(string name, object component)
		{
			if (!mReplaced.ContainsKey(name))
				mReplaced[name] = ComponentToolbox.GetComponent(name);
			ComponentToolbox.RegisterComponent(name, component);
		}

		[Fact]
		public void ArpaSentences_TrackTargetsUntilLost()
		{
			ARPAManager arpa = new ARPAManager();
			int updates = 0;
			arpa.TargetUpdated += delegate { updates++; };
			// Target 1: 2 nm due east, 10 kn heading west; target 2 by its position.
			arpa.ProcessLine(NMEASentence.Build("RATTM,01,2.0,90.0,T,10.0,270.0,T,0.0,12.0,N,TANKER,T,,123519,A"));
			arpa.ProcessLine(NMEASentence.Build("RATLL,02,5000.000,N,00030.000,W,BUOY,123519,T,"));
			Assert.Equal(2, arpa.Targets.Length);
			ShipInfo tanker = arpa.GetTarget(1);
			Assert.Equal("TANKER", tanker.Name);
			Assert.Equal(1852.0 * 2, new Coordinate(50.0, 0.0).TrueDistanceTo(tanker.Position).BaseValue, 0);
			Assert.Equal(90.0, new Coordinate(50.0, 0.0).BearingTo(tanker.Position).ToDegree(), 0);
			Assert.Equal(10.0 * 1852 / 3600, tanker.SOG.BaseValue, 3);
			Assert.Equal(-0.5, arpa.GetTarget(2).Position.LongitudeD, 6);

			// Reported lost (L), a target is dropped.
			arpa.ProcessLine(NMEASentence.Build("RATTM,02,1.0,45.0,R,0.0,0.0,T,,,N,BUOY,L,,,A"));
			Assert.Null(arpa.GetTarget(2));
			Assert.Single(arpa.Targets);
			Assert.Equal(3, updates);
		}

		[Fact]
		public void MeetingPlace_OfClosingTarget_IsShownAndZoomedTo()
		{
			ShipInfo.InitializeMeetingPlaceColors();
			ARPAManager arpa = new ARPAManager();
			arpa.ProcessLine(NMEASentence.Build("RATTM,01,2.0,90.0,T,10.0,270.0,T,0.0,12.0,N,TANKER,T,,123519,A"));
			ShipInfo tanker = arpa.GetTarget(1);

			// Closing at 10 kn over 2 nm: they meet in 12 minutes where the own ship lies.
			MeetingPlace place = tanker.MeetingPlace;
			Assert.NotNull(place);
			Assert.True(new Coordinate(50.0, 0.0).TrueDistanceTo(place.Position).BaseValue < 1.0);
			Assert.Equal(12.0, (place.Time - DateTime.UtcNow).TotalMinutes, 1);
			Assert.Equal(ShipInfo.GetMeetingPlaceColor(tanker), place.Color);

			// The layer lists it and draws it; a target drawing away has none.
			AISManager ais = new AISManager();
			Register("AISManager", ais);
			ais.DataHandler.Targets[1] = tanker;
			MeetingPlaceManager meetingPlaces = new MeetingPlaceManager();
			Assert.Single(meetingPlaces.MeetingPlaces);
			int modified = 0;
			meetingPlaces.ModifiedEvent += delegate { modified++; };
			meetingPlaces.IsMovableMeetingPlace = true;
			Assert.Equal(1, modified);
			ViewManager views = new ViewManager(new MapManager());
			MapView primary = new MapView(true, views) { Size = new Size(400, 300) };
			views.SetMapViews(primary, new MapView(false, views));
			Register("ViewManager", views);
			using (Bitmap bitmap = new Bitmap(400, 300))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				primary.ViewState.CenterCoordinate = new Coordinate(50.0, 0.0);
				meetingPlaces.Draw(g, primary.ViewState);
				Assert.Equal(place.Color.ToArgb(), bitmap.GetPixel(200 + 6, 150).ToArgb());
			}

			// Zooming to the area of the own ship and the target fits both into the view.
			views.ZoomToArea(new Coordinate(50.01, 0.0), new Coordinate(49.99, tanker.Position.LongitudeD), 10, ZoomAreaArgs.OffsetType.SIDE, true);
			Assert.True(new RectangleF(0, 0, 400, 300).Contains(primary.ViewState.ToScreenPoint(tanker.Position)));
			Assert.True(new RectangleF(0, 0, 400, 300).Contains(primary.ViewState.ToScreenPoint(new Coordinate(50.0, 0.0))));

			// Alt+M held (Guidance) goes to the meeting place; released after the target was deselected,
			// the view comes back and the next press goes again.
			Register("GeneralOptions", new Option { MPKeyOperation = MeetingKeyOperation.Guidance });
			Binder.AddBinders(new[] { typeof(ViewManager).Assembly });
			ais.SelectedShip = tanker;
			primary.ViewState.CenterCoordinate = new Coordinate(49.0, 1.0);
			Assert.True(Binder.GetAction("Action.ZoomToMeetingPoint").Execute(null, null));
			Assert.NotEqual(1.0, primary.ViewState.CenterCoordinate.LongitudeD, 3);
			ais.SelectedShip = null;
			Assert.True(AlreRo.Application.Actions.ShowMeetingPoint.ReturnFromMeetingPoint(null, null));
			Assert.Equal(1.0, primary.ViewState.CenterCoordinate.LongitudeD, 3);
			ais.SelectedShip = tanker;
			Assert.True(Binder.GetAction("Action.ZoomToMeetingPoint").Execute(null, null));
			Assert.NotEqual(1.0, primary.ViewState.CenterCoordinate.LongitudeD, 3);
			Assert.True(AlreRo.Application.Actions.ShowMeetingPoint.ReturnFromMeetingPoint(null, null));

			// Alt+M through the binder: a selected target drawing away has no meeting place to go to.
			Register("GeneralOptions", new Option());
			tanker.COG = new AlreRo.Common.Fundamental.Utility.Units.Angle.Degree(90.0);
			ais.SelectedShip = tanker;
			Coordinate centre = primary.ViewState.CenterCoordinate;
			Assert.False(Binder.GetAction("Action.ZoomToMeetingPoint").Execute(null, null));
			Assert.Equal(centre.LongitudeD, primary.ViewState.CenterCoordinate.LongitudeD);
			Assert.Empty(meetingPlaces.MeetingPlaces);
		}

		[Fact]
		public void Ppn_FeedsTheDevicesSetUpForIt()
		{
			string link = Path.Combine(Path.GetTempPath(), "ppn" + Guid.NewGuid().ToString("N").Substring(0, 8));
			Process socat = PtyDevice.Start(link);
			try
			{
				GPSManager gps = new GPSManager();
				gps.Options.COMPort = "/dev/ttyGPS";
				gps.NavigationController = mNavigation.RealTimeNavigationController;
				GyroManager gyro = new GyroManager();
				Register("GPSManager", gps);
				Register("GyroManager", gyro);
				PPNManager ppn = new PPNManager();
				ppn.ConnectToPPN = true;
				ppn.CommandPortOptions.COMPort = link + "1";
				ppn.SaveGPSComPort();
				ppn.SetupGPSForPPN();
				Assert.Equal("/dev/ttyGPS", ppn.GPSComPort);
				Assert.True(ppn.OpenCommandPort());

				// The GPS and the gyro take the PPN's sentences of their types.
				ppn.SetupGyroForPPN();
				Send(link, "HEHDT,123.4,T", "GPRMC,123519,A,4807.038,N,01131.000,E,022.4,084.4,230394,003.1,W");
				Assert.True(WaitFor(() => gps.ReceivedSentences.Contains("RMC")));
				Assert.True(WaitFor(() => gyro.Heading != null));
				Assert.Equal(123.4, gyro.Heading.ToDegree(), 6);
			}
			finally
			{
				socat.Kill();
				socat.WaitForExit();
				File.Delete(link + "0");
				File.Delete(link + "1");
			}
		}
	}
}
