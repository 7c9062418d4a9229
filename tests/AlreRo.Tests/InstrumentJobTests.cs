/*
 * Drives the instrument managers the fixture has registered over pseudo-terminal pairs, with each
 * test pointing a manager's COMPort at the "1" end of a new pair and writing or reading the "0"
 * end. One test sends a depth and a wind sentence and checks the values reach the managers; one
 * activates a route and reads the autopilot's first three output sentences; one turns dead
 * reckoning on and off and checks position, course, speed and that the clock stops. Every device
 * process started is killed in Dispose before the fixture is torn down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Autopilot;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.DepthFinder;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.WindInstrumentManager;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using static AlreRo.Tests.PtyDevice;
using Binder = AlreRo.Common.Fundamental.Binders.Binder;

namespace AlreRo.Tests
{
	/// <summary>
	/// The instruments the start registers (depth sounder, anemometer, autopilot; a socat
	/// pseudo-terminal pair stands in for each device) and dead reckoning.
	/// </summary>
	public class InstrumentJobTests : StartFixture
	{
		/// <summary>
		/// Holds each device's Process; the list is untyped, so Dispose casts every entry back to
		/// Process.
		/// </summary>
		private readonly System.Collections.ArrayList mDevices = new System.Collections.ArrayList();

		private NavigationControllerManager Navigation { get { return ComponentToolbox.Lookup<NavigationControllerManager>(); } }

		/// <summary>
		/// WaitForExit after Kill makes sure each device process has ended before the base fixture
		/// is disposed.
		/// </summary>
		public override void Dispose()
		{
			foreach (Process socat in mDevices)
			{
				socat.Kill();
				socat.WaitForExit();
			}
			base.Dispose();
		}

		/// <summary>A device on a new pty pair: its end is the link + "0", the program's port the link + "1".</summary>
		private string Device()
		{
			string link = Path.Combine(Path.GetTempPath(), "instr" + Guid.NewGuid().ToString("N").Substring(0, 8));
			mDevices.Add(PtyDevice.Start(link));
			return link;
		}

		[Fact]
		public void DepthSounderAndAnemometer_OnTheirPorts_ReachTheRegisteredManagers()
		{
			DepthFinderManager depth = ComponentToolbox.Lookup<DepthFinderManager>();
			WindInstrumentManager wind = ComponentToolbox.Lookup<WindInstrumentManager>();
			string sounder = Device(), anemometer = Device();
			depth.Options.COMPort = sounder + "1";
			wind.WindInstrumentOptions.COMPort = anemometer + "1";
			try
			{
				Assert.True(depth.Connect());
				Assert.True(wind.Connect());
				Send(sounder, "SDDPT,12.0,0.4");
				Send(anemometer, "WIMWV,045.0,R,10.0,N,A");
				// In DPT the second field is the transducer offset, so 12.0 plus 0.4 gives the
				// expected 12.4 m; in MWV, 045.0 is the angle, R marks it relative, 10.0 N is the
				// speed in knots and A marks the data valid.
				Assert.True(WaitFor(() => depth.Depth != null && wind.ApparentAngle != null));
				Assert.Equal(12.4, depth.Depth.ToMeter(), 6);
				Assert.Equal(45.0, wind.ApparentAngle.ToDegree(), 6);
			}
			finally
			{
				// Disconnecting in finally closes both ports even when an assertion fails.
				depth.Disconnect();
				wind.Disconnect();
			}
		}

		/// <summary>While the selected route is followed (Action.ActivateRoute), the autopilot is sent its steering sentences.</summary>
		[Fact]
		public void Autopilot_IsSentXteApbRmb_WhileARouteIsFollowed()
		{
			AutopilotManager autopilot = ComponentToolbox.Lookup<AutopilotManager>();
			string link = Device();
			autopilot.Options.COMPort = link + "1";
			foreach (string type in new[] { "XTE", "APB", "RMB" })
				autopilot.AddToAcceptSentences(type);   // as the profile's autopilot settings do
			// The boat is placed a little off the line of this two-point route, so the autopilot
			// has a leg to steer along and a position relative to it.
			Route route = (Route)ComponentToolbox.Lookup<RouteManager>().CreateAndAddProjectedShape();
			route.Add(new Coordinate(0, 0));
			route.Add(new Coordinate(0, 1));
			route.IsSelected = true;
			Navigation.RealTimeNavigationController.SetPosition(new Coordinate(0.01, -0.5));
			// The route is active before the port opens, so the first sentences written after
			// connecting already belong to it.
			Assert.True(Binder.GetAction("Action.ActivateRoute").Execute(null, ActionEventArgs.Empty));
			Assert.True(autopilot.Connect());
			try
			{
				// A buffer size of 1 turns off FileStream's own buffering on the device end.
				StreamReader device = new StreamReader(new FileStream(link + "0", FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1), Encoding.ASCII);
				// ReadLine blocks on the pty, so the reads run on a task and Wait(5000) limits the
				// test to five seconds instead of hanging.
				Task<string[]> read = Task.Run(() => new[] { device.ReadLine(), device.ReadLine(), device.ReadLine() });
				Assert.True(read.Wait(5000));
				// Only "$", the two-letter talker "EC" and the sentence type are compared, in the
				// order XTE, APB, RMB.
				Assert.Equal(new[] { "$ECXTE", "$ECAPB", "$ECRMB" }, Array.ConvertAll(read.Result, line => line.Substring(0, 6)));
			}
			finally
			{
				autopilot.Disconnect();
			}
		}

		/// <summary>With dead reckoning on (Action.ToggleDeadReckoning), the boat goes on from its last position at the set speed and course.</summary>
		[Fact]
		public void DeadReckoning_MovesTheBoatAtTheSetSpeedAndCourse()
		{
			ComponentToolbox.Lookup<DeadReckoningManager>().OnLoad(mState);   // as Operative loads it
			DeadReckoningOptions options = ComponentToolbox.Lookup<DeadReckoningOptions>();
			options.DeadReckoningSpeed = new Speed.Knot(20);
			options.TrueCourse = new Angle.Degree(45);
			NavigationController boat = Navigation.RealTimeNavigationController;
			Coordinate start = new Coordinate(47.6, -122.3);
			boat.SetPosition(start);
			DateTime from = boat.Time;
			Assert.True(Binder.GetAction("Action.ToggleDeadReckoning").Execute(null, ActionEventArgs.Empty));
			try
			{
				// Waits until the boat's clock is more than 1.5 s past the start.
				Assert.True(WaitFor(() => boat.Time > from.AddSeconds(1.5)));
				Step step = boat.CurrentStep;
				// BaseValue is in metres per second; dividing by MPS_PER_KNOT turns it back into
				// knots.
				Assert.Equal(20.0, step.Speed.BaseValue / Speed.MPS_PER_KNOT, 3);
				Assert.Equal(45.0, step.TrueCourse.ToDegree(), 3);
				Assert.Equal(45.0, start.BearingTo(step).ToDegree(), 3);
				// Distance is speed times elapsed time: 20 kn is about 10.29 m/s, so a step 1.6 s
				// after the start should lie about 16.5 m from it.
				Assert.Equal(20.0 * Speed.MPS_PER_KNOT * (step.Date - from).TotalSeconds, start.TrueDistanceTo(step).ToMeter(), 3);
			}
			finally
			{
				// The same action toggles dead reckoning off; it sits in finally so it is off even
				// after a failed assertion.
				Assert.True(Binder.GetAction("Action.ToggleDeadReckoning").Execute(null, ActionEventArgs.Empty));
			}
			DateTime stopped = boat.Time;
			Thread.Sleep(1500);
			// An unchanged clock after 1.5 s shows the boat is no longer being moved.
			Assert.Equal(stopped, boat.Time);
		}
	}
}
