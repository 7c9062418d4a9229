using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation;
using Xunit;

namespace AlreRo.Tests
{
	public class ProfileTests : DatabaseTestBase
	{

		/// <summary>
		/// The option sets the profiles load and save start from the program state (as
		/// StartupManager and Operative load them), are saved with it and found again at the next
		/// start; loading twice (RecordingOptions, StartupManager) gives the same options.
		/// </summary>
		[Fact]
		public void OptionSets_AreKeptWithTheProgramState()
		{
			DatabaseManager dbm = OpenDatabases();
			ProgramState ps = ProgramState.Initialize(dbm.Primary);
			PLOptions pl = PLOptions.OnLoad(ps);
			ZenriTixOptions.OnLoad(ps);
			RecordingOptions recording = RecordingOptions.OnLoad(ps);
			Assert.Same(recording, RecordingOptions.OnLoad(ps));
			TrackToRouteConverterOptions.OnLoad(ps);
			DeadReckoningOptions dr = DeadReckoningOptions.OnLoad(ps);

			pl.DisplayCategory = PresentationLibrary.DisplayCategory.All;
			pl.MaxSndg = Length.CreateDefault(250);
			ZenriTixOptions.Instance.VOR = true;
			recording.SetRecordingDiskOptions(true, "");
			((TrackToRouteConverterOptions)ComponentToolbox.GetComponent("TrackToRouteConverterOptions")).StoppedSpeed = Speed.CreateDefault(0.5);
			dr.TrueCourse = Angle.CreateDefault(1.0);
			ps.Store(dbm.Primary);
			dbm.Close();

			dbm = OpenDatabases();
			ps = ProgramState.Initialize(dbm.Primary);
			Assert.Equal(PresentationLibrary.DisplayCategory.All, PLOptions.OnLoad(ps).DisplayCategory);
			Assert.Equal(250, PLOptions.OnLoad(ps).MaxSndg.BaseValue, 6);
			ZenriTixOptions.OnLoad(ps);
			Assert.True(ZenriTixOptions.Instance.VOR);
			Assert.True(RecordingOptions.OnLoad(ps).RecordOnlyOnRemovable);
			Assert.Equal(0.5, TrackToRouteConverterOptions.OnLoad(ps).StoppedSpeed.BaseValue, 6);
			Assert.Equal(1.0, DeadReckoningOptions.OnLoad(ps).TrueCourse.BaseValue, 6);
			dbm.Close();
		}

		/// <summary>
		/// The range toggles (Action.PROXIMITY, Action.AISFILTER) switch the ranges the range alarm
		/// options show, registered as StartupManager registers them, and report the state.
		/// </summary>
		[Fact]
		public void RangeToggles_SwitchTheRangeAlarmOptions()
		{
			Binder.AddBinders(new[] { typeof(RangeAlarmOptions).Assembly });
			DatabaseManager dbm = OpenDatabases();
			RangeAlarmOptions options = RangeAlarmOptions.Load(ProgramState.Initialize(dbm.Primary));
			ComponentToolbox.RegisterComponent("RangeAlarmOptions", options);

			IAction proximity = Binder.GetAction("Action.PROXIMITY");
			IAction filter = Binder.GetAction("Action.AISFILTER");
			Assert.True(proximity.Execute(null, ActionEventArgs.Empty));
			Assert.True(options.ShowProximityRange && proximity.On);
			Assert.True(filter.Execute(null, ActionEventArgs.Empty));
			Assert.True(options.ShowFilterRange && filter.On);
			proximity.Execute(null, ActionEventArgs.Empty);
			Assert.False(options.ShowProximityRange || proximity.On);
			dbm.Close();
		}
	}
}
