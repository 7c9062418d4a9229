using System;
using System.Globalization;
using System.IO;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using V3SerialLibrary;
using Xunit;

namespace AlreRo.Tests
{
	[CollectionDefinition("Startup", DisableParallelization = true)]
	public class StartupCollection
	{
	}

	/// <summary>
	/// The start's licence records (TimeLimits, as EnsureSecurityPasses reads them for demo, beta
	/// and trial builds) and the track recorder the start gives the NavigationControllerManager.
	/// </summary>
	[Collection("Startup")]
	public class StartupTests : IDisposable
	{
		private static readonly string[] sTimeFiles = {
			Path.Combine(ProductInfo.DataPath, "TimeLimits.dat"),
			Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
				"AlreRo Technology Inc"), ProductInfo.PRODUCT_NAME + ".tl") };

		private readonly string mDir = Path.Combine(Path.GetTempPath(), "AlreRo-Startup-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		private readonly object mTrackManager = ComponentToolbox.GetComponent("TrackManager");

		public StartupTests()
		{
			TimeLimits.DeletePreviousSetOfTimeFiles();
			Directory.CreateDirectory(mDir);
		}

		public void Dispose()
		{
			TimeLimits.DeletePreviousSetOfTimeFiles();
			ComponentToolbox.RegisterComponent("TrackManager", mTrackManager);
			Directory.Delete(mDir, true);
		}

		/// <summary>Writes the record into the files of the set as the program keeps it.</summary>
		private static void WriteRecord(string file, string serial, int daysUsed, DateTime lastUsed)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, V3SerialInterface.EncryptString(serial + "|" +
				daysUsed.ToString(CultureInfo.InvariantCulture) + "|" + TimeLimits.GetDateString(lastUsed)));
		}

		private static void WriteRecords(string serial, int daysUsed, DateTime lastUsed)
		{
			foreach (string file in sTimeFiles)
				WriteRecord(file, serial, daysUsed, lastUsed);
		}

		[Fact]
		public void TimeLimits_CountDaysOfUseAndEndThePeriod()
		{
			TimeLimits limits = new TimeLimits();
			if (!ProductInfo.IsFirstRun)
			{
				// After the first start a missing set of time files is refused.
				Assert.Throws<TimeLimitException>(() => limits.LoadData());
				return;
			}
			limits.LoadData();
			Assert.True(limits.PeriodReset);
			Assert.Equal(1, limits.DaysUsed);
			Assert.False(limits.Expired);
			bool written = false;
			limits.DataWriteFinished += delegate { written = true; };
			limits.WriteData();
			Assert.True(written);

			// A second start the same day counts no new day.
			limits = new TimeLimits();
			limits.LoadData();
			Assert.False(limits.PeriodReset);
			Assert.Equal(1, limits.PreviousDaysUsed);
			Assert.Equal(DateTime.Today, limits.PreviousLastUsedDate);
			Assert.Equal(1, limits.DaysUsed);

			// The last day of the period is still in it; the day after it is over.
			int period = limits.DaysRemaining;
			WriteRecords(ProductInfo.SerialNumber, period - 1, DateTime.Today.AddDays(-1));
			limits = new TimeLimits();
			limits.LoadData();
			Assert.Equal(period, limits.DaysUsed);
			Assert.Equal(1, limits.DaysRemaining);
			Assert.False(limits.Expired);

			WriteRecords(ProductInfo.SerialNumber, period, DateTime.Today.AddDays(-1));
			limits = new TimeLimits();
			limits.LoadData();
			Assert.True(limits.Expired);
			Assert.Equal(0, limits.DaysRemaining);

			// Records of another serial start a new period.
			WriteRecords("ANOTHER-SERIAL", period + 5, DateTime.Today.AddDays(-1));
			limits = new TimeLimits();
			limits.LoadData();
			Assert.True(limits.PeriodReset);
			Assert.False(limits.Expired);
		}

		[Fact]
		public void TimeLimits_RefuseRecordsThatCantBeTrusted()
		{
			string serial = ProductInfo.SerialNumber;

			// The computer's date set back before the last use.
			WriteRecords(serial, 3, DateTime.Today.AddDays(1));
			Assert.Throws<TimeLimitException>(() => new TimeLimits().LoadData());

			// The files of the set differ (one edited).
			WriteRecords(serial, 3, DateTime.Today.AddDays(-1));
			WriteRecord(sTimeFiles[1], serial, 0, DateTime.Today.AddDays(-1));
			Assert.Throws<TimeLimitException>(() => new TimeLimits().LoadData());

			// One file deleted.
			File.Delete(sTimeFiles[1]);
			Assert.Throws<TimeLimitException>(() => new TimeLimits().LoadData());

			// A file not written by the program.
			File.WriteAllText(sTimeFiles[1], serial + "|0|" + TimeLimits.GetDateString(DateTime.Today));
			Assert.Throws<TimeLimitException>(() => new TimeLimits().LoadData());

			// Limits that failed to load count as expired and write nothing back.
			TimeLimits limits = new TimeLimits();
			Assert.Throws<TimeLimitException>(() => limits.LoadData());
			Assert.True(limits.Expired);
			Assert.Throws<TimeLimitException>(() => limits.WriteData());
			Assert.Equal(serial + "|0|" + TimeLimits.GetDateString(DateTime.Today), File.ReadAllText(sTimeFiles[1]));
		}

		[Fact]
		public void Recorder_RecordsTheRealTimePositionsIntoNewTracks()
		{
			Database db = new Database(Path.Combine(mDir, "Tracks.nsd"), Database.SerializationMode.Binary, false);
			TrackManager tracks = new TrackManager(db, new NumberServer(db));
			ComponentToolbox.RegisterComponent("TrackManager", tracks);
			Recorder recorder = new Recorder();
			NavigationControllerManager navigation = new NavigationControllerManager(recorder);
			NavigationController realTime = new NavigationController();
			navigation.Initialize(realTime, new NavigationController());
			int changes = 0;
			recorder.RecordingChanged += delegate { changes++; };

			realTime.SetPosition(new Coordinate(47.0, -122.0));
			Assert.Equal(0, tracks.Count);

			recorder.IsRecording = true;
			Assert.True(navigation.IsRecording);
			realTime.SetPosition(new Coordinate(47.001, -122.0));
			realTime.SetPosition(new Coordinate(47.002, -122.0));
			Assert.Equal(1, tracks.Count);
			Trajectory track = (Trajectory)tracks[0];
			Assert.Same(track, recorder.Track);
			Assert.Equal(2, track.Count);
			Assert.Equal(47.002, track[1].LatitudeD, 9);
			Assert.Equal(realTime.Time, track.EndTime);

			// Off and on again: the next positions go into a new track.
			recorder.IsRecording = false;
			realTime.SetPosition(new Coordinate(47.003, -122.0));
			recorder.IsRecording = true;
			realTime.SetPosition(new Coordinate(47.004, -122.0));
			Assert.Equal(2, tracks.Count);
			Assert.Equal(2, track.Count);
			Assert.Equal(3, changes);
		}
	}
}
