using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Application.Profiles;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using Xunit;
using Timer = System.Windows.Forms.Timer;

namespace AlreRo.Tests
{
	/// <summary>
	/// The profiles folder is the user's own (ProductInfo.ProfilesPath), so these tests run alone.
	/// </summary>
	[CollectionDefinition("Profiles", DisableParallelization = true)]
	public class ProfilesCollection
	{
	}

	/// <summary>
	/// The profiles as the start registers them, in an emptied profiles folder (an existing one is
	/// moved aside before the start reads it and put back after). Save and Load reach WPF types
	/// (general options, WPF sizings, stored positions, the AIS list, user info), so profiles are
	/// saved and opened with SaveToDisk's and Open(false, name)'s own steps over the other groups.
	/// </summary>
	[Collection("Profiles")]
	public class ProfileManagerTests : StartFixture
	{
		private static readonly string[] sGroups = { "AISARPAOptions", "AlarmOptions", "ChartViewOptions", "ZenriTixOptions",
			"ColorOptions", "DeadReckoningOptions", "RadarOptions", "RecordingOptions", "S57Options", "SimulationOptions",
			"TrackToRouteOptions", "UnitOptions", "VesselOptions", "CommsManagerSettings", "GPSSettings", "AISSettings",
			"ARPASettings", "DepthSounderSettings", "GyroSettings", "AnemometerSettings", "CurvedEBLSettings" };
		private static readonly string sProfiles = ProductInfo.ProfilesPath;
		// A field initializer runs before the start (the base constructor) reads the folder.
		private readonly string mAside = MoveProfilesAside();
		private readonly ProfileManager mManager;

		public ProfileManagerTests()
		{
			mManager = (ProfileManager)ComponentToolbox.GetComponent("ProfileManager");
		}

		public override void Dispose()
		{
			base.Dispose();
			RestoreProfiles(mAside);
		}

		private static string PathOf(string file)
		{
			return Path.Combine(sProfiles, file);
		}

		private static ProfileData ReadProfiles()
		{
			ProfileData data = new ProfileData();
			data.ReadXml(PathOf("profiles.xml"));
			return data;
		}

		private void Call(string method)
		{
			typeof(ProfileManager).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(mManager, null);
		}

		private void Name(string profile)
		{
			typeof(ProfileManager).GetProperty("ProfileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(mManager, profile);
		}

		/// <summary>SaveToDisk's steps: profiles.xml read again, the profile's row made, each group saved, the file written.</summary>
		private void Save(string profile)
		{
			Name(profile);
			mManager.UpdateDataSet(File.Exists(PathOf("profiles.xml")) ? ReadProfiles() : new ProfileData());
			Call("VerifyProfileExists");
			foreach (string group in sGroups)
				Call("Save" + group);
			Call("SaveLayouts");
			mManager.GetDataset().WriteXml(PathOf("profiles.xml"));
		}

		/// <summary>Open(false, name)'s steps: profiles.xml read with its recovery, each group loaded.</summary>
		private void Open(string profile)
		{
			Name(profile);
			Call("ReadDataSetFromFile");
			foreach (string group in sGroups)
				Call("Load" + group);
		}

		/// <summary>
		/// Job 5: the first save writes profiles.xml with the Default profile (and names it the last
		/// used); a second profile is added beside it; each profile loads its own settings back;
		/// unreadable profiles.xml and backup give a new file (no dialog on that path);
		/// GlobalSettings.xml is restored from its backup.
		/// </summary>
		/// <summary>
		/// Action.ImportVessels (its file dialog and message answered as the user would) on a file
		/// whose second row's length is no number: only the row that converted is added.
		/// </summary>
		[Fact]
		public void ImportVessels_AddsOnlyTheRowsThatConverted()
		{
			string file = Path.Combine(mDir, "vessels.csv");
			File.WriteAllLines(file, new[] { "111,AB1,Good,12,4,2,50,1,1,1,1,1,1,ok", "222,AB2,Bad,twelve,4,2,50,1,1,1,1,1,1,no" });
			List<string> messages = new List<string>();
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
					Button open = form == null ? null : form.Controls.OfType<Button>().FirstOrDefault(b => b.Text == "Open");
					if (open != null)
					{
						form.Controls.OfType<ComboBox>().First(c => c.Text == "").Text = file;
						open.PerformClick();
					}
					else if (form != null)
					{
						messages.Add(form.Text);
						form.Close();
					}
				};
				timer.Start();
				Assert.True(AlreRo.Common.Fundamental.Binders.Binder.GetAction("Action.ImportVessels").Execute(null, ActionEventArgs.Empty));
			}
			Vessels vessels = new Vessels();
			vessels.ReadXml(PathOf("Vessels.xml"));
			Assert.Equal(new[] { "111" }, vessels.SavedVessels.Rows.Cast<DataRow>().Select(r => r["MMSI"].ToString()).ToArray());
			Assert.Equal(new[] { "Import Failed" }, messages);
		}

		[Fact]
		public void Profiles_AreSavedAddedLoadedAndRecovered()
		{
			UnitSystem units = (UnitSystem)ComponentToolbox.GetComponent("UnitSystem");
			units.DistanceUnits = UnitSystem.DistanceUnit.NauticalMiles;
			Save("Default");                                  // LoadLastProfile's first start
			mManager.UpdateLastProfileFile();
			Assert.NotNull(ReadProfiles().Profiles.FindByName("Default"));
			Assert.Equal("Default", File.ReadAllText(PathOf("last-used-profile.txt")));

			units.DistanceUnits = UnitSystem.DistanceUnit.Kilometers;
			Save("Boat");
			ProfileData data = ReadProfiles();
			Assert.NotNull(data.Profiles.FindByName("Default"));
			Assert.NotNull(data.Profiles.FindByName("Boat"));
			Open("Default");
			Assert.Equal(UnitSystem.DistanceUnit.NauticalMiles, units.DistanceUnits);
			Open("Boat");
			Assert.Equal(UnitSystem.DistanceUnit.Kilometers, units.DistanceUnits);

			File.WriteAllText(PathOf("profiles.xml"), "<broken");
			File.WriteAllText(PathOf("profiles.xml.backup"), "<broken too");
			Open("Boat");
			Assert.Equal(0, ReadProfiles().Profiles.Count);

			File.WriteAllText(ProfileManager.GlobalSettingsFilePath, "<broken");
			Assert.True(mManager.HasGlobalDeviceSettings("GPS"));
			new GlobalSettings().ReadXml(ProfileManager.GlobalSettingsFilePath);
		}

		/// <summary>
		/// Fault: a rename pass brings profiles.xml in line with the profile folders; a profile whose
		/// folder is gone stays removed, a folder with no rows gets rows under its name; a deleted
		/// profile that has no row in some table is removed from the others.
		/// </summary>
		[Fact]
		public void RenamePass_DoesNotBringDeletedProfilesBack()
		{
			// As the profile manager window keeps them: every profile has a row in every table.
			ProfileData profiles = new ProfileData();
			foreach (string name in new[] { "A", "B" })
				foreach (DataTable table in profiles.Tables)
				{
					DataRow row = table.NewRow();
					row[table == profiles.Profiles ? "Name" : "Profile"] = name;
					table.Rows.Add(row);
				}
			profiles.WriteXml(PathOf("profiles.xml"));
			mManager.UpdateDataSet(profiles);
			Directory.CreateDirectory(PathOf("A"));         // B's folder is gone
			Directory.CreateDirectory(PathOf("C"));         // a folder with no rows yet
			DataTable changes = new DataTable();
			changes.Columns.Add("SettingTable");
			changes.Columns.Add("SettingName");
			changes.Rows.Add("Renamed To", "A");
			mManager.SaveProfileNameChanges(changes);

			ProfileData data = ReadProfiles();
			Assert.NotNull(data.Profiles.FindByName("A"));
			Assert.Null(data.Profiles.FindByName("B"));
			Assert.Null(data.UnitOptions.FindByProfile("B"));
			Assert.NotNull(data.Profiles.FindByName("C"));
			Assert.NotNull(data.UnitOptions.FindByProfile("C"));

			ProfileData.ProfilesRow onlyListed = data.Profiles.NewProfilesRow();
			onlyListed.Name = "D";
			data.Profiles.AddProfilesRow(onlyListed);
			data.WriteXml(PathOf("profiles.xml"));
			changes.Rows.Clear();
			changes.Rows.Add("Deleted", "D");
			mManager.SaveProfileNameChanges(changes);
			Assert.Null(ReadProfiles().Profiles.FindByName("D"));
			Assert.NotNull(ReadProfiles().Profiles.FindByName("C"));
		}

		/// <summary>
		/// Fault: an accepted change is written into its own profile's row of the setting's table,
		/// which may list the profiles in another order than Profiles, also for a new profile
		/// (SaveAccepted's reload after the write reaches WPF types, which Mono lacks).
		/// </summary>
		[Fact]
		public void AcceptedChange_GoesIntoItsProfilesRow()
		{
			ProfileData profiles = new ProfileData();
			foreach (string name in new[] { "A", "B" })
				profiles.Profiles.Rows.Add(name);
			foreach (string name in new[] { "B", "A" })
				profiles.UnitOptions.Rows.Add(name);
			profiles.AlarmOptions.Rows.Add("B");
			mManager.UpdateDataSet(profiles);
			DataTable changes = new DataTable();
			foreach (string column in new[] { "SettingTable", "SettingName", "Profile", "SaveValue" })
				changes.Columns.Add(column);
			changes.Rows.Add("Unit Options", "Distance Units Enum", "A", "2");
			changes.Rows.Add("Alarm Options", "Anchor Behaviour", "C", "Play Once");   // a new profile
			Record.Exception(() => mManager.SaveAccepted(changes));
			Assert.Equal(2, profiles.UnitOptions.FindByProfile("A").DistanceUnitsEnum);
			Assert.True(profiles.UnitOptions.FindByProfile("B").IsNull("DistanceUnitsEnum"));
			Assert.Equal("Play Once", profiles.AlarmOptions.FindByProfile("C").AnchorBehaviour);
			Assert.NotNull(profiles.AlarmOptions.FindByProfile("B"));
		}

		/// <summary>
		/// Job 7: the trial day count stored with the Default profile verifies at the next start
		/// only with the same count and last-used date.
		/// </summary>
		[Fact]
		public void TrialDaysUsed_AreStoredAndVerified()
		{
			Save("Default");
			mManager.StoreDaysUsed(5);

			ProfileManager next = new ProfileManager();
			Assert.True(next.VerifyTrialValues(5, DateTime.Now, 6));
			Assert.False(next.VerifyTrialValues(6, DateTime.Now, 7));
			Assert.False(next.VerifyTrialValues(5, DateTime.Now.AddDays(-1), 6));
		}

		/// <summary>
		/// The settings that were saved but never loaded back (fuel units, XTE alarm distance,
		/// anchor and MOB alarm behaviour, ZenriTix VOR) come back when the profile is read again.
		/// </summary>
		[Fact]
		public void SavedSettings_AreLoadedBack()
		{
			UnitSystem units = (UnitSystem)ComponentToolbox.GetComponent("UnitSystem");
			RangeAlarmOptions alarms = (RangeAlarmOptions)ComponentToolbox.GetComponent("RangeAlarmOptions");
			AlarmManager alarmManager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");
			ZenriTixOptions.OnLoad(mState);
			units.FuelUnits = UnitSystem.FuelUnit.Gallons;
			alarms.XTEAlarmDistance = Length.CreateDefault(321);
			alarmManager.AnchorAlarmBehaviour = alarmManager.MobAlarmBehaviour = "Play Continuous";
			ZenriTixOptions.Instance.VOR = true;
			Save("Default");

			units.FuelUnits = UnitSystem.FuelUnit.Liters;
			alarms.XTEAlarmDistance = Length.CreateDefault(185);
			alarmManager.AnchorAlarmBehaviour = alarmManager.MobAlarmBehaviour = "Play Once";
			ZenriTixOptions.Instance.VOR = false;
			Open("Default");
			Assert.Equal(UnitSystem.FuelUnit.Gallons, units.FuelUnits);
			Assert.Equal(321, alarms.XTEAlarmDistance.BaseValue, 6);
			Assert.Equal("Play Continuous", alarmManager.AnchorAlarmBehaviour);
			Assert.Equal("Play Continuous", alarmManager.MobAlarmBehaviour);
			Assert.True(ZenriTixOptions.Instance.VOR);
		}
	}
}
