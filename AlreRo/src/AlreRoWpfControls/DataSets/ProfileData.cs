/*
 * Holds every per-profile setting in one DataSet named ProfileData, made of thirty typed tables
 * that the constructor adds in a set order. Each table class hands TypedTable its name and a key
 * column: Name for Profiles, Profile for most option tables, and null for ChartUpdaterCHSSettings
 * and S63Info, which have no FindByProfile. Row properties read and write through TypedRow's Get
 * and Set with a column-name string, so that string, not the property name, picks the column.
 * Callers find a profile's row with FindByProfile, or make one with a New...Row method and add it
 * to Rows.
 */
using System;
using System.Data;

namespace AlreRo.AlreRoWpfControls.DataSets
{
	/// <summary>
	/// The profiles file (profiles.xml): the Profiles table lists the profiles (Name, and Data
	/// holding the Password-encoded protection), and every other table holds one option group,
	/// one row per profile keyed by its Profile column. Tables[0] is Profiles.
	/// </summary>
	public class ProfileData : DataSet
	{
		/// <summary>
		/// After Profiles, the tables go in by ordinal (case-sensitive) name order. Each Add sets
		/// the table's index in Tables, so inserting a table ahead of another shifts every later
		/// index. Code that reaches tables by position depends on this order; the named accessors
		/// below do not.
		/// </summary>
		public ProfileData() : base("ProfileData")
		{
			// DataTableCollection.Add throws DuplicateNameException when a table with the same
			// name is already present, so every name passed to a table base constructor here must
			// be distinct. A second table named Profiles would make this constructor throw before
			// the later tables are added.
			Tables.Add(new ProfilesDataTable());
			// The option tables start here at index 1, so code that walks the per-profile option
			// groups can begin after Tables[0] and treat each later table as keyed, or listed, by
			// profile.
			Tables.Add(new AISARPAOptionsDataTable());
			Tables.Add(new AISListStateDataTable());
			Tables.Add(new AISSettingsDataTable());
			Tables.Add(new ARPASettingsDataTable());
			// AlarmOptions comes after ARPASettings because ordinal comparison puts 'R' (0x52)
			// ahead of 'l' (0x6C) at the second differing character.
			Tables.Add(new AlarmOptionsDataTable());
			Tables.Add(new AnemometerSettingsDataTable());
			Tables.Add(new AutopilotSettingsDataTable());
			Tables.Add(new ChartUpdaterCHSSettingsDataTable());
			Tables.Add(new ChartViewOptionsDataTable());
			Tables.Add(new ColorOptionsDataTable());
			Tables.Add(new CurvedEBLSettingsDataTable());
			Tables.Add(new DeadReckoningOptionsDataTable());
			Tables.Add(new DepthSounderSettingsDataTable());
			Tables.Add(new DockingModuleOptionsDataTable());
			Tables.Add(new GPSSettingsDataTable());
			// GeneralOptions follows GPSSettings because uppercase 'P' (0x50) sorts before
			// lowercase 'e' (0x65) ordinally. A culture-aware sort would swap the two, which
			// matters only to code that relies on table positions.
			Tables.Add(new GeneralOptionsDataTable());
			Tables.Add(new GyroSettingsDataTable());
			Tables.Add(new NOAATidesAndCurrentsOptionsDataTable());
			Tables.Add(new RadarOptionsDataTable());
			Tables.Add(new RecordingOptionsDataTable());
			Tables.Add(new S57OptionsDataTable());
			Tables.Add(new S63InfoDataTable());
			Tables.Add(new SimulationOptionsDataTable());
			Tables.Add(new StoredPositionsDataTable());
			Tables.Add(new TrackToRouteOptionsDataTable());
			Tables.Add(new UnitOptionsDataTable());
			Tables.Add(new UserInfoDataTable());
			Tables.Add(new VesselOptionsDataTable());
			Tables.Add(new WPFSizingDataTable());
			// Last of the thirty tables: Profiles plus twenty-nine option tables, each with one
			// matching accessor below.
			Tables.Add(new ZenriTixOptionsDataTable());
		}

		#region Tables
		/// <summary>
		/// Looks the table up by name on every call instead of caching it. DataTableCollection's
		/// string indexer returns null for an unknown name, and casting null gives null. If this
		/// string drifts from the name in ProfilesDataTable's constructor, the accessor therefore
		/// returns null instead of throwing. If a table of another class is registered under this
		/// name, the cast throws InvalidCastException.
		/// </summary>
		public ProfilesDataTable Profiles
		{
			get { return ((ProfilesDataTable)Tables["Profiles"]); }
		}

		/// <summary>
		/// Each accessor below repeats the name lookup, so its literal must stay equal to the first
		/// argument of the matching table's base constructor.
		/// </summary>
		public AISARPAOptionsDataTable AISARPAOptions
		{
			get { return ((AISARPAOptionsDataTable)Tables["AISARPAOptions"]); }
		}

		public AISListStateDataTable AISListState
		{
			get { return ((AISListStateDataTable)Tables["AISListState"]); }
		}

		public AISSettingsDataTable AISSettings
		{
			get { return ((AISSettingsDataTable)Tables["AISSettings"]); }
		}

		public ARPASettingsDataTable ARPASettings
		{
			get { return ((ARPASettingsDataTable)Tables["ARPASettings"]); }
		}

		public AlarmOptionsDataTable AlarmOptions
		{
			get { return ((AlarmOptionsDataTable)Tables["AlarmOptions"]); }
		}

		public AnemometerSettingsDataTable AnemometerSettings
		{
			get { return ((AnemometerSettingsDataTable)Tables["AnemometerSettings"]); }
		}

		public AutopilotSettingsDataTable AutopilotSettings
		{
			get { return ((AutopilotSettingsDataTable)Tables["AutopilotSettings"]); }
		}

		/// <summary>
		/// ChartUpdaterCHSSettings is one of the two tables built without a key, so a caller goes
		/// through this accessor and then searches its Rows.
		/// </summary>
		public ChartUpdaterCHSSettingsDataTable ChartUpdaterCHSSettings
		{
			get { return ((ChartUpdaterCHSSettingsDataTable)Tables["ChartUpdaterCHSSettings"]); }
		}

		public ChartViewOptionsDataTable ChartViewOptions
		{
			get { return ((ChartViewOptionsDataTable)Tables["ChartViewOptions"]); }
		}

		public ColorOptionsDataTable ColorOptions
		{
			get { return ((ColorOptionsDataTable)Tables["ColorOptions"]); }
		}

		public CurvedEBLSettingsDataTable CurvedEBLSettings
		{
			get { return ((CurvedEBLSettingsDataTable)Tables["CurvedEBLSettings"]); }
		}

		public DeadReckoningOptionsDataTable DeadReckoningOptions
		{
			get { return ((DeadReckoningOptionsDataTable)Tables["DeadReckoningOptions"]); }
		}

		public DepthSounderSettingsDataTable DepthSounderSettings
		{
			get { return ((DepthSounderSettingsDataTable)Tables["DepthSounderSettings"]); }
		}

		public DockingModuleOptionsDataTable DockingModuleOptions
		{
			get { return ((DockingModuleOptionsDataTable)Tables["DockingModuleOptions"]); }
		}

		/// <summary>
		/// GPSSettings and GeneralOptions are reached by name here, so the ordinal table ordering
		/// in the constructor does not affect these accessors.
		/// </summary>
		public GPSSettingsDataTable GPSSettings
		{
			get { return ((GPSSettingsDataTable)Tables["GPSSettings"]); }
		}

		public GeneralOptionsDataTable GeneralOptions
		{
			get { return ((GeneralOptionsDataTable)Tables["GeneralOptions"]); }
		}

		public GyroSettingsDataTable GyroSettings
		{
			get { return ((GyroSettingsDataTable)Tables["GyroSettings"]); }
		}

		public NOAATidesAndCurrentsOptionsDataTable NOAATidesAndCurrentsOptions
		{
			get { return ((NOAATidesAndCurrentsOptionsDataTable)Tables["NOAATidesAndCurrentsOptions"]); }
		}

		public RadarOptionsDataTable RadarOptions
		{
			get { return ((RadarOptionsDataTable)Tables["RadarOptions"]); }
		}

		public RecordingOptionsDataTable RecordingOptions
		{
			get { return ((RecordingOptionsDataTable)Tables["RecordingOptions"]); }
		}

		public S57OptionsDataTable S57Options
		{
			get { return ((S57OptionsDataTable)Tables["S57Options"]); }
		}

		/// <summary>
		/// S63Info is the other keyless table. Like ChartUpdaterCHSSettings, it carries a Profile
		/// column that no FindByProfile method searches.
		/// </summary>
		public S63InfoDataTable S63Info
		{
			get { return ((S63InfoDataTable)Tables["S63Info"]); }
		}

		public SimulationOptionsDataTable SimulationOptions
		{
			get { return ((SimulationOptionsDataTable)Tables["SimulationOptions"]); }
		}

		public StoredPositionsDataTable StoredPositions
		{
			get { return ((StoredPositionsDataTable)Tables["StoredPositions"]); }
		}

		public TrackToRouteOptionsDataTable TrackToRouteOptions
		{
			get { return ((TrackToRouteOptionsDataTable)Tables["TrackToRouteOptions"]); }
		}

		public UnitOptionsDataTable UnitOptions
		{
			get { return ((UnitOptionsDataTable)Tables["UnitOptions"]); }
		}

		public UserInfoDataTable UserInfo
		{
			get { return ((UserInfoDataTable)Tables["UserInfo"]); }
		}

		public VesselOptionsDataTable VesselOptions
		{
			get { return ((VesselOptionsDataTable)Tables["VesselOptions"]); }
		}

		public WPFSizingDataTable WPFSizing
		{
			get { return ((WPFSizingDataTable)Tables["WPFSizing"]); }
		}

		public ZenriTixOptionsDataTable ZenriTixOptions
		{
			get { return ((ZenriTixOptionsDataTable)Tables["ZenriTixOptions"]); }
		}

		#endregion

		#region Profiles
		/// <summary>
		/// Keyed by Name. Each option table's Profile value refers to one of these names, but this
		/// DataSet adds no DataRelation or constraint between them. Renaming or deleting a profile
		/// therefore leaves its option rows for the caller to update or remove.
		/// </summary>
		public class ProfilesDataTable : TypedTable<ProfilesRow>
		{
			public ProfilesDataTable() : base("Profiles", "Name")
			{
			}

			/// <summary>
			/// Passes the name straight to the base Find on the Name key. The option tables store
			/// the same string in their Profile column, so one name reaches both the profile and
			/// its options.
			/// </summary>
			public ProfilesRow FindByName(string name)
			{
				return Find(name);
			}

			/// <summary>
			/// The cast succeeds only if the base table builds rows of its row type from the
			/// DataRowBuilder. The returned row is detached: it has this table's schema but is not
			/// in Rows until AddProfilesRow adds it.
			/// </summary>
			public ProfilesRow NewProfilesRow()
			{
				return (ProfilesRow)NewRow();
			}

			/// <summary>
			/// Profiles is the only table in this class with a typed Add method; option tables take
			/// new rows through Rows.Add directly. DataRowCollection.Add throws
			/// ArgumentNullException for null, and ArgumentException for a row already in this or
			/// another table. Neither case applies to a fresh row from NewProfilesRow.
			/// </summary>
			public void AddProfilesRow(ProfilesRow row)
			{
				Rows.Add(row);
			}
		}

		/// <summary>
		/// A profile's listing row holds two strings: the key and the packed protection string.
		/// This class stores the packed string without reading it.
		/// </summary>
		public class ProfilesRow : TypedRow
		{
			/// <summary>
			/// Internal, so rows are created through the table's NewRow path, which supplies the
			/// DataRowBuilder. Code outside this assembly cannot construct a row directly.
			/// </summary>
			internal ProfilesRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Changing Name on a row leaves option rows whose Profile still holds the old name,
			/// and they are then reached only by that old name.
			/// </summary>
			public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
			/// <summary>
			/// Holds the string built by Password.EncodeData, where each part is Base64 of its
			/// UTF-8 bytes. For password "a", question "b", answer "c" and name "d", the result is
			/// "YQ==:Yg==:Yw==:ZA==". Base64 output never contains ':', so splitting on ':' yields
			/// four parts and Password.ParsePassword returns "a". Null inputs encode as empty
			/// parts, so four nulls give ":::", which still splits into four. A null Data makes
			/// Password's parse methods throw ArgumentNullException.
			/// </summary>
			public string Data { get { return Get<string>("Data"); } set { Set("Data", value); } }
		}
		#endregion

		#region AISARPAOptions
		/// <summary>
		/// One row per profile, keyed by Profile. Like every option table here, it has no typed Add
		/// method. A row from NewAISARPAOptionsRow gets its Profile set and is then added with
		/// Rows.Add, so it enters the table already carrying its key.
		/// </summary>
		public class AISARPAOptionsDataTable : TypedTable<AISARPAOptionsRow>
		{
			public AISARPAOptionsDataTable() : base("AISARPAOptions", "Profile")
			{
			}

			/// <summary>
			/// Hands the profile name to the base Find on the Profile key. Every FindByProfile in
			/// this class follows this pattern and differs only in the row type returned.
			/// </summary>
			public AISARPAOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			/// <summary>
			/// Returns a detached row whose columns hold their DataColumn defaults until set.
			/// Nothing here fills Profile, so the caller must set it before adding the row.
			/// </summary>
			public AISARPAOptionsRow NewAISARPAOptionsRow()
			{
				return (AISARPAOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Display options for AIS and ARPA targets: a filter range, three always-show flags, label
		/// font settings, target-related flags and counts, and colour and width pairs named COG and
		/// HDG.
		/// </summary>
		public class AISARPAOptionsRow : TypedRow
		{
			internal AISARPAOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			/// <summary>
			/// Each property names its column twice, once in Get and once in Set. Renaming a column
			/// means changing both strings, or reads and writes go to different columns.
			/// </summary>
			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			/// <summary>
			/// The row stores the raw double with no unit. Any unit handling happens in the code
			/// that reads it.
			/// </summary>
			public double AISFilterRange { get { return Get<double>("AISFilterRange"); } set { Set("AISFilterRange", value); } }
			public bool AlwaysShowMilitaryVessels { get { return Get<bool>("AlwaysShowMilitaryVessels"); } set { Set("AlwaysShowMilitaryVessels", value); } }
			public bool AlwaysShowPassengerVessels { get { return Get<bool>("AlwaysShowPassengerVessels"); } set { Set("AlwaysShowPassengerVessels", value); } }
			public bool AlwaysShowVesselsWithRestrictedManoeuverability { get { return Get<bool>("AlwaysShowVesselsWithRestrictedManoeuverability"); } set { Set("AlwaysShowVesselsWithRestrictedManoeuverability", value); } }
			public bool Bold { get { return Get<bool>("Bold"); } set { Set("Bold", value); } }
			/// <summary>
			/// Colours here are plain ints, and turning them into a colour type happens outside
			/// this row. The same int-colour convention runs through AlarmOptions, ColorOptions,
			/// RadarOptions and the device tables.
			/// </summary>
			public int COGColor { get { return Get<int>("COGColor"); } set { Set("COGColor", value); } }
			public int COGWidth { get { return Get<int>("COGWidth"); } set { Set("COGWidth", value); } }
			/// <summary>
			/// FontName, FontSize and Bold describe the label font. FontSize is a float here and in
			/// GeneralOptions but a double in AISListState, so values copied between those tables
			/// need a conversion.
			/// </summary>
			public string FontName { get { return Get<string>("FontName"); } set { Set("FontName", value); } }
			public float FontSize { get { return Get<float>("FontSize"); } set { Set("FontSize", value); } }
			public int HDGColor { get { return Get<int>("HDGColor"); } set { Set("HDGColor", value); } }
			public int HDGWidth { get { return Get<int>("HDGWidth"); } set { Set("HDGWidth", value); } }
			public bool ShowAISNames { get { return Get<bool>("ShowAISNames"); } set { Set("ShowAISNames", value); } }
			public bool ShowTargetVectors { get { return Get<bool>("ShowTargetVectors"); } set { Set("ShowTargetVectors", value); } }
			public int TargetTracks { get { return Get<int>("TargetTracks"); } set { Set("TargetTracks", value); } }
		}
		#endregion

		#region AISListState
		/// <summary>
		/// Saved layout of the AIS target list, with one row per profile keyed by Profile.
		/// </summary>
		public class AISListStateDataTable : TypedTable<AISListStateRow>
		{
			public AISListStateDataTable() : base("AISListState", "Profile")
			{
			}

			/// <summary>
			/// Returns the saved list layout for one profile through the base Find on Profile.
			/// </summary>
			public AISListStateRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			/// <summary>
			/// The new row is detached and keeps column defaults until the caller fills it and adds
			/// it through Rows.Add.
			/// </summary>
			public AISListStateRow NewAISListStateRow()
			{
				return (AISListStateRow)NewRow();
			}
		}

		/// <summary>
		/// Each list column is stored as a triple named after it: an int Index, a bool Visible and
		/// a double Width, as in CPAIndex, CPAVisible and CPAWidth. Adding a list column means
		/// adding three properties, each naming its own column in both Get and Set.
		/// </summary>
		public class AISListStateRow : TypedRow
		{
			internal AISListStateRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			/// <summary>
			/// Nothing in this row checks that the Index values of different list columns are
			/// distinct or within range. Keeping them consistent is up to the code that saves the
			/// layout.
			/// </summary>
			public int AgeIndex { get { return Get<int>("AgeIndex"); } set { Set("AgeIndex", value); } }
			public bool AgeVisible { get { return Get<bool>("AgeVisible"); } set { Set("AgeVisible", value); } }
			public double AgeWidth { get { return Get<double>("AgeWidth"); } set { Set("AgeWidth", value); } }
			/// <summary>
			/// AscendingSort and SortBy hold the sort state together. SortBy is a free string, so
			/// its allowed values are set by the code that reads it.
			/// </summary>
			public bool AscendingSort { get { return Get<bool>("AscendingSort"); } set { Set("AscendingSort", value); } }
			public int BRGIndex { get { return Get<int>("BRGIndex"); } set { Set("BRGIndex", value); } }
			public bool BRGVisible { get { return Get<bool>("BRGVisible"); } set { Set("BRGVisible", value); } }
			public double BRGWidth { get { return Get<double>("BRGWidth"); } set { Set("BRGWidth", value); } }
			public int COGIndex { get { return Get<int>("COGIndex"); } set { Set("COGIndex", value); } }
			public bool COGVisible { get { return Get<bool>("COGVisible"); } set { Set("COGVisible", value); } }
			public double COGWidth { get { return Get<double>("COGWidth"); } set { Set("COGWidth", value); } }
			public int CPAIndex { get { return Get<int>("CPAIndex"); } set { Set("CPAIndex", value); } }
			public bool CPAVisible { get { return Get<bool>("CPAVisible"); } set { Set("CPAVisible", value); } }
			public double CPAWidth { get { return Get<double>("CPAWidth"); } set { Set("CPAWidth", value); } }
			public int CallSignIndex { get { return Get<int>("CallSignIndex"); } set { Set("CallSignIndex", value); } }
			public bool CallSignVisible { get { return Get<bool>("CallSignVisible"); } set { Set("CallSignVisible", value); } }
			public double CallSignWidth { get { return Get<double>("CallSignWidth"); } set { Set("CallSignWidth", value); } }
			public int CargoTypeIndex { get { return Get<int>("CargoTypeIndex"); } set { Set("CargoTypeIndex", value); } }
			public bool CargoTypeVisible { get { return Get<bool>("CargoTypeVisible"); } set { Set("CargoTypeVisible", value); } }
			public double CargoTypeWidth { get { return Get<double>("CargoTypeWidth"); } set { Set("CargoTypeWidth", value); } }
			public int ClassIndex { get { return Get<int>("ClassIndex"); } set { Set("ClassIndex", value); } }
			public bool ClassVisible { get { return Get<bool>("ClassVisible"); } set { Set("ClassVisible", value); } }
			public double ClassWidth { get { return Get<double>("ClassWidth"); } set { Set("ClassWidth", value); } }
			public int DestinationIndex { get { return Get<int>("DestinationIndex"); } set { Set("DestinationIndex", value); } }
			public bool DestinationVisible { get { return Get<bool>("DestinationVisible"); } set { Set("DestinationVisible", value); } }
			public double DestinationWidth { get { return Get<double>("DestinationWidth"); } set { Set("DestinationWidth", value); } }
			public int DistanceIndex { get { return Get<int>("DistanceIndex"); } set { Set("DistanceIndex", value); } }
			public bool DistanceVisible { get { return Get<bool>("DistanceVisible"); } set { Set("DistanceVisible", value); } }
			public double DistanceWidth { get { return Get<double>("DistanceWidth"); } set { Set("DistanceWidth", value); } }
			public int DraftIndex { get { return Get<int>("DraftIndex"); } set { Set("DraftIndex", value); } }
			public bool DraftVisible { get { return Get<bool>("DraftVisible"); } set { Set("DraftVisible", value); } }
			public double DraftWidth { get { return Get<double>("DraftWidth"); } set { Set("DraftWidth", value); } }
			public int ETAIndex { get { return Get<int>("ETAIndex"); } set { Set("ETAIndex", value); } }
			public bool ETAVisible { get { return Get<bool>("ETAVisible"); } set { Set("ETAVisible", value); } }
			public double ETAWidth { get { return Get<double>("ETAWidth"); } set { Set("ETAWidth", value); } }
			/// <summary>
			/// The list's FontSize is a double, unlike the float FontSize columns in AISARPAOptions
			/// and GeneralOptions.
			/// </summary>
			public double FontSize { get { return Get<double>("FontSize"); } set { Set("FontSize", value); } }
			public int HeadingIndex { get { return Get<int>("HeadingIndex"); } set { Set("HeadingIndex", value); } }
			public bool HeadingVisible { get { return Get<bool>("HeadingVisible"); } set { Set("HeadingVisible", value); } }
			public double HeadingWidth { get { return Get<double>("HeadingWidth"); } set { Set("HeadingWidth", value); } }
			public int IMONumberIndex { get { return Get<int>("IMONumberIndex"); } set { Set("IMONumberIndex", value); } }
			public bool IMONumberVisible { get { return Get<bool>("IMONumberVisible"); } set { Set("IMONumberVisible", value); } }
			public double IMONumberWidth { get { return Get<double>("IMONumberWidth"); } set { Set("IMONumberWidth", value); } }
			public int LengthIndex { get { return Get<int>("LengthIndex"); } set { Set("LengthIndex", value); } }
			public bool LengthVisible { get { return Get<bool>("LengthVisible"); } set { Set("LengthVisible", value); } }
			public double LengthWidth { get { return Get<double>("LengthWidth"); } set { Set("LengthWidth", value); } }
			public int MMSIIndex { get { return Get<int>("MMSIIndex"); } set { Set("MMSIIndex", value); } }
			public bool MMSIVisible { get { return Get<bool>("MMSIVisible"); } set { Set("MMSIVisible", value); } }
			public double MMSIWidth { get { return Get<double>("MMSIWidth"); } set { Set("MMSIWidth", value); } }
			public int MeetingPlaceIndex { get { return Get<int>("MeetingPlaceIndex"); } set { Set("MeetingPlaceIndex", value); } }
			public bool MeetingPlaceVisible { get { return Get<bool>("MeetingPlaceVisible"); } set { Set("MeetingPlaceVisible", value); } }
			public double MeetingPlaceWidth { get { return Get<double>("MeetingPlaceWidth"); } set { Set("MeetingPlaceWidth", value); } }
			public int MeetingTimeIndex { get { return Get<int>("MeetingTimeIndex"); } set { Set("MeetingTimeIndex", value); } }
			public bool MeetingTimeVisible { get { return Get<bool>("MeetingTimeVisible"); } set { Set("MeetingTimeVisible", value); } }
			public double MeetingTimeWidth { get { return Get<double>("MeetingTimeWidth"); } set { Set("MeetingTimeWidth", value); } }
			public int NameIndex { get { return Get<int>("NameIndex"); } set { Set("NameIndex", value); } }
			public bool NameVisible { get { return Get<bool>("NameVisible"); } set { Set("NameVisible", value); } }
			public double NameWidth { get { return Get<double>("NameWidth"); } set { Set("NameWidth", value); } }
			public int NavStatusIndex { get { return Get<int>("NavStatusIndex"); } set { Set("NavStatusIndex", value); } }
			public bool NavStatusVisible { get { return Get<bool>("NavStatusVisible"); } set { Set("NavStatusVisible", value); } }
			public double NavStatusWidth { get { return Get<double>("NavStatusWidth"); } set { Set("NavStatusWidth", value); } }
			public int PositionAccuracyIndex { get { return Get<int>("PositionAccuracyIndex"); } set { Set("PositionAccuracyIndex", value); } }
			public bool PositionAccuracyVisible { get { return Get<bool>("PositionAccuracyVisible"); } set { Set("PositionAccuracyVisible", value); } }
			public double PositionAccuracyWidth { get { return Get<double>("PositionAccuracyWidth"); } set { Set("PositionAccuracyWidth", value); } }
			public int PositionIndex { get { return Get<int>("PositionIndex"); } set { Set("PositionIndex", value); } }
			public bool PositionVisible { get { return Get<bool>("PositionVisible"); } set { Set("PositionVisible", value); } }
			public double PositionWidth { get { return Get<double>("PositionWidth"); } set { Set("PositionWidth", value); } }
			public int ROTIndex { get { return Get<int>("ROTIndex"); } set { Set("ROTIndex", value); } }
			public bool ROTVisible { get { return Get<bool>("ROTVisible"); } set { Set("ROTVisible", value); } }
			public double ROTWidth { get { return Get<double>("ROTWidth"); } set { Set("ROTWidth", value); } }
			public int SOGIndex { get { return Get<int>("SOGIndex"); } set { Set("SOGIndex", value); } }
			public bool SOGVisible { get { return Get<bool>("SOGVisible"); } set { Set("SOGVisible", value); } }
			public double SOGWidth { get { return Get<double>("SOGWidth"); } set { Set("SOGWidth", value); } }
			public int ShipTypeIndex { get { return Get<int>("ShipTypeIndex"); } set { Set("ShipTypeIndex", value); } }
			public bool ShipTypeVisible { get { return Get<bool>("ShipTypeVisible"); } set { Set("ShipTypeVisible", value); } }
			public double ShipTypeWidth { get { return Get<double>("ShipTypeWidth"); } set { Set("ShipTypeWidth", value); } }
			/// <summary>
			/// Besides Profile, SortBy and WatchList are the only string columns in this row, and
			/// both are stored exactly as given.
			/// </summary>
			public string SortBy { get { return Get<string>("SortBy"); } set { Set("SortBy", value); } }
			public int TCPAIndex { get { return Get<int>("TCPAIndex"); } set { Set("TCPAIndex", value); } }
			public bool TCPAVisible { get { return Get<bool>("TCPAVisible"); } set { Set("TCPAVisible", value); } }
			public double TCPAWidth { get { return Get<double>("TCPAWidth"); } set { Set("TCPAWidth", value); } }
			/// <summary>
			/// The whole watch list is one string column. Any splitting into separate entries is
			/// done by the code that reads it.
			/// </summary>
			public string WatchList { get { return Get<string>("WatchList"); } set { Set("WatchList", value); } }
			/// <summary>
			/// A separate bool, so hiding the watch list keeps its stored contents.
			/// </summary>
			public bool WatchListHidden { get { return Get<bool>("WatchListHidden"); } set { Set("WatchListHidden", value); } }
			/// <summary>
			/// The triple for a list column that is itself called Width, which is why its width
			/// property reads WidthWidth.
			/// </summary>
			public int WidthIndex { get { return Get<int>("WidthIndex"); } set { Set("WidthIndex", value); } }
			public bool WidthVisible { get { return Get<bool>("WidthVisible"); } set { Set("WidthVisible", value); } }
			public double WidthWidth { get { return Get<double>("WidthWidth"); } set { Set("WidthWidth", value); } }
		}
		#endregion

		#region AISSettings
		/// <summary>
		/// Per-profile AIS receiver settings, keyed by Profile.
		/// </summary>
		public class AISSettingsDataTable : TypedTable<AISSettingsRow>
		{
			public AISSettingsDataTable() : base("AISSettings", "Profile")
			{
			}

			/// <summary>
			/// Returns the base Find result for the profile key. A caller that needs a row for a
			/// profile without one creates it with NewAISSettingsRow, sets Profile and adds it
			/// through Rows.Add.
			/// </summary>
			public AISSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public AISSettingsRow NewAISSettingsRow()
			{
				return (AISSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds serial settings (COMPort, Baud) and network settings (HostAddress, HostPort) for
		/// the AIS device. It also holds predictor colours, X and Y offsets, and flags for which
		/// incoming values are processed or passed to the primary device.
		/// </summary>
		public class AISSettingsRow : TypedRow
		{
			internal AISSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool AcceptOwnShipDescriptionMessage { get { return Get<bool>("AcceptOwnShipDescriptionMessage"); } set { Set("AcceptOwnShipDescriptionMessage", value); } }
			/// <summary>
			/// Baud here, as in the other profile device tables, while GlobalSettings'
			/// DeviceSettings calls this kind of value BaudRate.
			/// </summary>
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			public int CoursePredictorColor { get { return Get<int>("CoursePredictorColor"); } set { Set("CoursePredictorColor", value); } }
			public int FillColor { get { return Get<int>("FillColor"); } set { Set("FillColor", value); } }
			/// <summary>
			/// GyroOffsetAngle also exists in GyroSettings. The two are separate columns in
			/// separate tables, and nothing here keeps them equal.
			/// </summary>
			public double GyroOffsetAngle { get { return Get<double>("GyroOffsetAngle"); } set { Set("GyroOffsetAngle", value); } }
			public int HeadingPredictorColor { get { return Get<int>("HeadingPredictorColor"); } set { Set("HeadingPredictorColor", value); } }
			/// <summary>
			/// HostAddress is a string and HostPort an int. The row does not parse or validate
			/// either one.
			/// </summary>
			public string HostAddress { get { return Get<string>("HostAddress"); } set { Set("HostAddress", value); } }
			public int HostPort { get { return Get<int>("HostPort"); } set { Set("HostPort", value); } }
			/// <summary>
			/// IgnoredSentences is one string. How several sentence names are separated inside it
			/// is decided by the code that writes it.
			/// </summary>
			public string IgnoredSentences { get { return Get<string>("IgnoredSentences"); } set { Set("IgnoredSentences", value); } }
			public bool ProcessHDG { get { return Get<bool>("ProcessHDG"); } set { Set("ProcessHDG", value); } }
			public bool ProcessROT { get { return Get<bool>("ProcessROT"); } set { Set("ProcessROT", value); } }
			/// <summary>
			/// A separate bool beside AcceptOwnShipDescriptionMessage. The row keeps both values
			/// and acts on neither.
			/// </summary>
			public bool ResetAcceptOwnShipDescription { get { return Get<bool>("ResetAcceptOwnShipDescription"); } set { Set("ResetAcceptOwnShipDescription", value); } }
			public bool ShowDeviceStatus { get { return Get<bool>("ShowDeviceStatus"); } set { Set("ShowDeviceStatus", value); } }
			public bool ShowTimeoutAlarm { get { return Get<bool>("ShowTimeoutAlarm"); } set { Set("ShowTimeoutAlarm", value); } }
			/// <summary>
			/// UpdatePrimaryDeviceROT and UpdatePrimaryDeviceTrueHDG are independent flags.
			/// GyroSettings has its own UpdateAISHDG and UpdateAISROT flags, and nothing links the
			/// two sets.
			/// </summary>
			public bool UpdatePrimaryDeviceROT { get { return Get<bool>("UpdatePrimaryDeviceROT"); } set { Set("UpdatePrimaryDeviceROT", value); } }
			public bool UpdatePrimaryDeviceTrueHDG { get { return Get<bool>("UpdatePrimaryDeviceTrueHDG"); } set { Set("UpdatePrimaryDeviceTrueHDG", value); } }
			/// <summary>
			/// The X and Y offsets share the Length suffix used across these tables for doubles
			/// such as DraftLength and SafetyDepthLength. No unit is stored with them.
			/// </summary>
			public double XOffsetLength { get { return Get<double>("XOffsetLength"); } set { Set("XOffsetLength", value); } }
			public double YOffsetLength { get { return Get<double>("YOffsetLength"); } set { Set("YOffsetLength", value); } }
			public bool ZeroAISGyroOffsetOnStartup { get { return Get<bool>("ZeroAISGyroOffsetOnStartup"); } set { Set("ZeroAISGyroOffsetOnStartup", value); } }
		}
		#endregion

		#region ARPASettings
		/// <summary>
		/// ARPA device connection per profile, keyed by Profile.
		/// </summary>
		public class ARPASettingsDataTable : TypedTable<ARPASettingsRow>
		{
			public ARPASettingsDataTable() : base("ARPASettings", "Profile")
			{
			}

			public ARPASettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public ARPASettingsRow NewARPASettingsRow()
			{
				return (ARPASettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds only serial settings and a startup flag. Unlike AISSettings, it has no HostAddress
		/// or HostPort columns, so this device's row carries no network endpoint.
		/// </summary>
		public class ARPASettingsRow : TypedRow
		{
			internal ARPASettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
		}
		#endregion

		#region AlarmOptions
		/// <summary>
		/// Alarm settings per profile, keyed by Profile. Its constructor is the only one in this
		/// class that sets a column default.
		/// </summary>
		public class AlarmOptionsDataTable : TypedTable<AlarmOptionsRow>
		{
			/// <summary>
			/// The column is looked up after the base constructor has run, so the base must already
			/// have created DirectSpeedLimit. Columns' string indexer returns null for an unknown
			/// name, and the assignment would then throw NullReferenceException. DefaultValue must
			/// also convert to the column's type, which a double literal does for a double column.
			/// </summary>
			public AlarmOptionsDataTable() : base("AlarmOptions", "Profile")
			{
				// SaveAlarmOptions leaves a new row's direct speed limit at the column default when
				// none is set; the default is the options' own speed threshold.
				Columns["DirectSpeedLimit"].DefaultValue = 5.0;
			}

			/// <summary>
			/// Rows found here keep whatever DirectSpeedLimit they were given. The constructor
			/// default applies only to rows created through NewRow after it ran.
			/// </summary>
			public AlarmOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			/// <summary>
			/// A row from here starts with DirectSpeedLimit at 5.0 and every other column at its
			/// own default. A caller that never sets DirectSpeedLimit therefore saves 5.0.
			/// </summary>
			public AlarmOptionsRow NewAlarmOptionsRow()
			{
				return (AlarmOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Each alarm kind has a Behaviour string, a Color int and a Sound string, and most also
		/// have a Silent bool; Mob and Anchor have no Silent column. Corridor, Marker, Wheel, Wp
		/// and Zone split Behaviour and Sound into In and Out variants, so they carry two of each.
		/// </summary>
		public class AlarmOptionsRow : TypedRow
		{
			internal AlarmOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			/// <summary>
			/// Behaviour and Sound values are free strings. The accepted values are set by the code
			/// that reads them.
			/// </summary>
			public string AISBehaviour { get { return Get<string>("AISBehaviour"); } set { Set("AISBehaviour", value); } }
			public int AISColor { get { return Get<int>("AISColor"); } set { Set("AISColor", value); } }
			/// <summary>
			/// A separate column from AISARPAOptions' AISFilterRange, and the two tables are not
			/// linked.
			/// </summary>
			public double AISFilterLength { get { return Get<double>("AISFilterLength"); } set { Set("AISFilterLength", value); } }
			public bool AISSilent { get { return Get<bool>("AISSilent"); } set { Set("AISSilent", value); } }
			public string AISSound { get { return Get<string>("AISSound"); } set { Set("AISSound", value); } }
			public string AnchorBehaviour { get { return Get<string>("AnchorBehaviour"); } set { Set("AnchorBehaviour", value); } }
			public int AnchorColor { get { return Get<int>("AnchorColor"); } set { Set("AnchorColor", value); } }
			/// <summary>
			/// AnchorLength, CPAAlarmLength, XTEAlarmLength and the other Length doubles are stored
			/// in whatever unit the writer used. The row converts nothing.
			/// </summary>
			public double AnchorLength { get { return Get<double>("AnchorLength"); } set { Set("AnchorLength", value); } }
			public string AnchorSound { get { return Get<string>("AnchorSound"); } set { Set("AnchorSound", value); } }
			public double CPAAlarmLength { get { return Get<double>("CPAAlarmLength"); } set { Set("CPAAlarmLength", value); } }
			public string CorridorBehaviourIn { get { return Get<string>("CorridorBehaviourIn"); } set { Set("CorridorBehaviourIn", value); } }
			public string CorridorBehaviourOut { get { return Get<string>("CorridorBehaviourOut"); } set { Set("CorridorBehaviourOut", value); } }
			public int CorridorColor { get { return Get<int>("CorridorColor"); } set { Set("CorridorColor", value); } }
			public bool CorridorSilent { get { return Get<bool>("CorridorSilent"); } set { Set("CorridorSilent", value); } }
			public string CorridorSoundIn { get { return Get<string>("CorridorSoundIn"); } set { Set("CorridorSoundIn", value); } }
			public string CorridorSoundOut { get { return Get<string>("CorridorSoundOut"); } set { Set("CorridorSoundOut", value); } }
			/// <summary>
			/// DefaultMarkerLength and DefaultWaypointLength are single values for the whole
			/// profile, stored once in this row.
			/// </summary>
			public double DefaultMarkerLength { get { return Get<double>("DefaultMarkerLength"); } set { Set("DefaultMarkerLength", value); } }
			public double DefaultWaypointLength { get { return Get<double>("DefaultWaypointLength"); } set { Set("DefaultWaypointLength", value); } }
			public string DeviceBehaviour { get { return Get<string>("DeviceBehaviour"); } set { Set("DeviceBehaviour", value); } }
			public int DeviceColor { get { return Get<int>("DeviceColor"); } set { Set("DeviceColor", value); } }
			public bool DeviceSilent { get { return Get<bool>("DeviceSilent"); } set { Set("DeviceSilent", value); } }
			public string DeviceSound { get { return Get<string>("DeviceSound"); } set { Set("DeviceSound", value); } }
			/// <summary>
			/// Sits alongside EnableSpeedLimit and SpeedLimitVelocity. Only DirectSpeedLimit gets a
			/// default in the table constructor, so a new row's SpeedLimitVelocity has whatever
			/// default its column carries.
			/// </summary>
			public double DirectSpeedLimit { get { return Get<double>("DirectSpeedLimit"); } set { Set("DirectSpeedLimit", value); } }
			/// <summary>
			/// Each alarm kind is switched by its own Enable...Alarms bool. Speed uses
			/// EnableSpeedLimit instead, and AIS and Mob have no Enable column in this row.
			/// </summary>
			public bool EnableAnchorAlarms { get { return Get<bool>("EnableAnchorAlarms"); } set { Set("EnableAnchorAlarms", value); } }
			public bool EnableCPAAlarms { get { return Get<bool>("EnableCPAAlarms"); } set { Set("EnableCPAAlarms", value); } }
			public bool EnableCorridorAlarms { get { return Get<bool>("EnableCorridorAlarms"); } set { Set("EnableCorridorAlarms", value); } }
			public bool EnableDeviceAlarms { get { return Get<bool>("EnableDeviceAlarms"); } set { Set("EnableDeviceAlarms", value); } }
			public bool EnableHDOPAlarms { get { return Get<bool>("EnableHDOPAlarms"); } set { Set("EnableHDOPAlarms", value); } }
			public bool EnableMarkerAlarms { get { return Get<bool>("EnableMarkerAlarms"); } set { Set("EnableMarkerAlarms", value); } }
			/// <summary>
			/// The flag is spelt PIL, while the matching Behaviour, Color, Silent and Sound columns
			/// are spelt Pil. Each property passes its own exact column name.
			/// </summary>
			public bool EnablePILAlarms { get { return Get<bool>("EnablePILAlarms"); } set { Set("EnablePILAlarms", value); } }
			public bool EnableSpeedLimit { get { return Get<bool>("EnableSpeedLimit"); } set { Set("EnableSpeedLimit", value); } }
			public bool EnableWaypointAlarms { get { return Get<bool>("EnableWaypointAlarms"); } set { Set("EnableWaypointAlarms", value); } }
			public bool EnableWheelOverAlarms { get { return Get<bool>("EnableWheelOverAlarms"); } set { Set("EnableWheelOverAlarms", value); } }
			public bool EnableXTEAlarms { get { return Get<bool>("EnableXTEAlarms"); } set { Set("EnableXTEAlarms", value); } }
			public bool EnableZoneAlarms { get { return Get<bool>("EnableZoneAlarms"); } set { Set("EnableZoneAlarms", value); } }
			public string HDOPBehaviour { get { return Get<string>("HDOPBehaviour"); } set { Set("HDOPBehaviour", value); } }
			public int HDOPColor { get { return Get<int>("HDOPColor"); } set { Set("HDOPColor", value); } }
			public double HDOPRange { get { return Get<double>("HDOPRange"); } set { Set("HDOPRange", value); } }
			public bool HDOPSilent { get { return Get<bool>("HDOPSilent"); } set { Set("HDOPSilent", value); } }
			public string HDOPSound { get { return Get<string>("HDOPSound"); } set { Set("HDOPSound", value); } }
			public string MarkerBehaviourIn { get { return Get<string>("MarkerBehaviourIn"); } set { Set("MarkerBehaviourIn", value); } }
			public string MarkerBehaviourOut { get { return Get<string>("MarkerBehaviourOut"); } set { Set("MarkerBehaviourOut", value); } }
			public int MarkerColor { get { return Get<int>("MarkerColor"); } set { Set("MarkerColor", value); } }
			public bool MarkerSilent { get { return Get<bool>("MarkerSilent"); } set { Set("MarkerSilent", value); } }
			public string MarkerSoundIn { get { return Get<string>("MarkerSoundIn"); } set { Set("MarkerSoundIn", value); } }
			public string MarkerSoundOut { get { return Get<string>("MarkerSoundOut"); } set { Set("MarkerSoundOut", value); } }
			public string MobBehaviour { get { return Get<string>("MobBehaviour"); } set { Set("MobBehaviour", value); } }
			public int MobColor { get { return Get<int>("MobColor"); } set { Set("MobColor", value); } }
			public string MobSound { get { return Get<string>("MobSound"); } set { Set("MobSound", value); } }
			public string PilBehaviour { get { return Get<string>("PilBehaviour"); } set { Set("PilBehaviour", value); } }
			public int PilColor { get { return Get<int>("PilColor"); } set { Set("PilColor", value); } }
			public bool PilSilent { get { return Get<bool>("PilSilent"); } set { Set("PilSilent", value); } }
			public string PilSound { get { return Get<string>("PilSound"); } set { Set("PilSound", value); } }
			public double ProximityLength { get { return Get<double>("ProximityLength"); } set { Set("ProximityLength", value); } }
			/// <summary>
			/// The Show... flags are independent of the Enable... flags. Nothing in this row ties
			/// one to the other.
			/// </summary>
			public bool ShowAISFilterRange { get { return Get<bool>("ShowAISFilterRange"); } set { Set("ShowAISFilterRange", value); } }
			public bool ShowMarkerArrivalRanges { get { return Get<bool>("ShowMarkerArrivalRanges"); } set { Set("ShowMarkerArrivalRanges", value); } }
			public bool ShowProximityRange { get { return Get<bool>("ShowProximityRange"); } set { Set("ShowProximityRange", value); } }
			public bool ShowReconnectionDetails { get { return Get<bool>("ShowReconnectionDetails"); } set { Set("ShowReconnectionDetails", value); } }
			public bool ShowReconnectionFailure { get { return Get<bool>("ShowReconnectionFailure"); } set { Set("ShowReconnectionFailure", value); } }
			public bool ShowReconnectionSuccessful { get { return Get<bool>("ShowReconnectionSuccessful"); } set { Set("ShowReconnectionSuccessful", value); } }
			public bool ShowWaypointArrivalRanges { get { return Get<bool>("ShowWaypointArrivalRanges"); } set { Set("ShowWaypointArrivalRanges", value); } }
			/// <summary>
			/// SpeedAlarmTime and TCPAAlarmTime are doubles with no stored unit, like the Length
			/// columns.
			/// </summary>
			public double SpeedAlarmTime { get { return Get<double>("SpeedAlarmTime"); } set { Set("SpeedAlarmTime", value); } }
			public string SpeedBehaviour { get { return Get<string>("SpeedBehaviour"); } set { Set("SpeedBehaviour", value); } }
			public int SpeedColor { get { return Get<int>("SpeedColor"); } set { Set("SpeedColor", value); } }
			public double SpeedLimitVelocity { get { return Get<double>("SpeedLimitVelocity"); } set { Set("SpeedLimitVelocity", value); } }
			public bool SpeedSilent { get { return Get<bool>("SpeedSilent"); } set { Set("SpeedSilent", value); } }
			public string SpeedSound { get { return Get<string>("SpeedSound"); } set { Set("SpeedSound", value); } }
			public double TCPAAlarmTime { get { return Get<double>("TCPAAlarmTime"); } set { Set("TCPAAlarmTime", value); } }
			/// <summary>
			/// WaypointAlarmEnum and WheelOverAlarmEnum hold an enum as its int value. Changing the
			/// numbering of the matching enum changes what saved rows mean.
			/// </summary>
			public int WaypointAlarmEnum { get { return Get<int>("WaypointAlarmEnum"); } set { Set("WaypointAlarmEnum", value); } }
			public string WheelBehaviourIn { get { return Get<string>("WheelBehaviourIn"); } set { Set("WheelBehaviourIn", value); } }
			public string WheelBehaviourOut { get { return Get<string>("WheelBehaviourOut"); } set { Set("WheelBehaviourOut", value); } }
			public int WheelColor { get { return Get<int>("WheelColor"); } set { Set("WheelColor", value); } }
			public int WheelOverAlarmEnum { get { return Get<int>("WheelOverAlarmEnum"); } set { Set("WheelOverAlarmEnum", value); } }
			public double WheelOverLength { get { return Get<double>("WheelOverLength"); } set { Set("WheelOverLength", value); } }
			public bool WheelSilent { get { return Get<bool>("WheelSilent"); } set { Set("WheelSilent", value); } }
			public string WheelSoundIn { get { return Get<string>("WheelSoundIn"); } set { Set("WheelSoundIn", value); } }
			public string WheelSoundOut { get { return Get<string>("WheelSoundOut"); } set { Set("WheelSoundOut", value); } }
			public string WpBehaviourIn { get { return Get<string>("WpBehaviourIn"); } set { Set("WpBehaviourIn", value); } }
			public string WpBehaviourOut { get { return Get<string>("WpBehaviourOut"); } set { Set("WpBehaviourOut", value); } }
			public int WpColor { get { return Get<int>("WpColor"); } set { Set("WpColor", value); } }
			public bool WpSilent { get { return Get<bool>("WpSilent"); } set { Set("WpSilent", value); } }
			public string WpSoundIn { get { return Get<string>("WpSoundIn"); } set { Set("WpSoundIn", value); } }
			public string WpSoundOut { get { return Get<string>("WpSoundOut"); } set { Set("WpSoundOut", value); } }
			public double XTEAlarmLength { get { return Get<double>("XTEAlarmLength"); } set { Set("XTEAlarmLength", value); } }
			public string XTEBehaviour { get { return Get<string>("XTEBehaviour"); } set { Set("XTEBehaviour", value); } }
			public int XTEColor { get { return Get<int>("XTEColor"); } set { Set("XTEColor", value); } }
			public bool XTESilent { get { return Get<bool>("XTESilent"); } set { Set("XTESilent", value); } }
			public string XTESound { get { return Get<string>("XTESound"); } set { Set("XTESound", value); } }
			public string ZoneBehaviourIn { get { return Get<string>("ZoneBehaviourIn"); } set { Set("ZoneBehaviourIn", value); } }
			public string ZoneBehaviourOut { get { return Get<string>("ZoneBehaviourOut"); } set { Set("ZoneBehaviourOut", value); } }
			public int ZoneColor { get { return Get<int>("ZoneColor"); } set { Set("ZoneColor", value); } }
			public bool ZoneSilent { get { return Get<bool>("ZoneSilent"); } set { Set("ZoneSilent", value); } }
			public string ZoneSoundIn { get { return Get<string>("ZoneSoundIn"); } set { Set("ZoneSoundIn", value); } }
			/// <summary>
			/// The Zone kind has the full set of In and Out behaviours and sounds, plus Color and
			/// Silent.
			/// </summary>
			public string ZoneSoundOut { get { return Get<string>("ZoneSoundOut"); } set { Set("ZoneSoundOut", value); } }
		}
		#endregion

		#region AnemometerSettings
		/// <summary>
		/// Anemometer connection and further settings per profile, keyed by Profile.
		/// </summary>
		public class AnemometerSettingsDataTable : TypedTable<AnemometerSettingsRow>
		{
			public AnemometerSettingsDataTable() : base("AnemometerSettings", "Profile")
			{
			}

			public AnemometerSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public AnemometerSettingsRow NewAnemometerSettingsRow()
			{
				return (AnemometerSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds serial settings and a startup flag, as in the other serial device rows. It adds
		/// CalculateTrueWind and four more settings, which the row stores without checking.
		/// </summary>
		public class AnemometerSettingsRow : TypedRow
		{
			internal AnemometerSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public bool CalculateTrueWind { get { return Get<bool>("CalculateTrueWind"); } set { Set("CalculateTrueWind", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			public double ResetAngle { get { return Get<double>("ResetAngle"); } set { Set("ResetAngle", value); } }
			/// <summary>
			/// SampleSize is an int, and Threshold and ResetAngle are doubles. No ranges are
			/// enforced here, so a zero or negative SampleSize is stored as given.
			/// </summary>
			public int SampleSize { get { return Get<int>("SampleSize"); } set { Set("SampleSize", value); } }
			public double Threshold { get { return Get<double>("Threshold"); } set { Set("Threshold", value); } }
			public bool WindAngleFilterEnabled { get { return Get<bool>("WindAngleFilterEnabled"); } set { Set("WindAngleFilterEnabled", value); } }
		}
		#endregion

		#region AutopilotSettings
		/// <summary>
		/// Autopilot output settings per profile, keyed by Profile.
		/// </summary>
		public class AutopilotSettingsDataTable : TypedTable<AutopilotSettingsRow>
		{
			public AutopilotSettingsDataTable() : base("AutopilotSettings", "Profile")
			{
			}

			public AutopilotSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public AutopilotSettingsRow NewAutopilotSettingsRow()
			{
				return (AutopilotSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Fifteen Use... flags, one per NMEA 0183 sentence type from AAM to ZDA, sit beside
		/// TalkerID, TransmitInterval and the serial settings.
		/// </summary>
		public class AutopilotSettingsRow : TypedRow
		{
			internal AutopilotSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool AllowControlByDeadReckoning { get { return Get<bool>("AllowControlByDeadReckoning"); } set { Set("AllowControlByDeadReckoning", value); } }
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			/// <summary>
			/// DecimalPlaces also appears in DockingModuleOptions and UnitOptions, and each table
			/// keeps its own value.
			/// </summary>
			public int DecimalPlaces { get { return Get<int>("DecimalPlaces"); } set { Set("DecimalPlaces", value); } }
			/// <summary>
			/// Stores an enum as an int, so the enum's numeric values must stay as saved rows
			/// expect them.
			/// </summary>
			public int NorthTypeEnum { get { return Get<int>("NorthTypeEnum"); } set { Set("NorthTypeEnum", value); } }
			public bool PositionToDestination { get { return Get<bool>("PositionToDestination"); } set { Set("PositionToDestination", value); } }
			/// <summary>
			/// TalkerID is a plain string, and the row does not check its length or characters.
			/// </summary>
			public string TalkerID { get { return Get<string>("TalkerID"); } set { Set("TalkerID", value); } }
			/// <summary>
			/// TransmitInterval is an int with no unit recorded, and a zero is stored like any
			/// other value.
			/// </summary>
			public int TransmitInterval { get { return Get<int>("TransmitInterval"); } set { Set("TransmitInterval", value); } }
			/// <summary>
			/// Each Use... flag is independent, so the row also accepts a state with all fifteen
			/// switched off.
			/// </summary>
			public bool UseAAM { get { return Get<bool>("UseAAM"); } set { Set("UseAAM", value); } }
			public bool UseAPA { get { return Get<bool>("UseAPA"); } set { Set("UseAPA", value); } }
			public bool UseAPB { get { return Get<bool>("UseAPB"); } set { Set("UseAPB", value); } }
			public bool UseBOD { get { return Get<bool>("UseBOD"); } set { Set("UseBOD", value); } }
			public bool UseBWC { get { return Get<bool>("UseBWC"); } set { Set("UseBWC", value); } }
			public bool UseBWW { get { return Get<bool>("UseBWW"); } set { Set("UseBWW", value); } }
			public bool UseGLL { get { return Get<bool>("UseGLL"); } set { Set("UseGLL", value); } }
			public bool UseHDT { get { return Get<bool>("UseHDT"); } set { Set("UseHDT", value); } }
			public bool UseHSC { get { return Get<bool>("UseHSC"); } set { Set("UseHSC", value); } }
			public bool UseRMB { get { return Get<bool>("UseRMB"); } set { Set("UseRMB", value); } }
			public bool UseRMC { get { return Get<bool>("UseRMC"); } set { Set("UseRMC", value); } }
			public bool UseWCV { get { return Get<bool>("UseWCV"); } set { Set("UseWCV", value); } }
			public bool UseWPL { get { return Get<bool>("UseWPL"); } set { Set("UseWPL", value); } }
			public bool UseXTE { get { return Get<bool>("UseXTE"); } set { Set("UseXTE", value); } }
			public bool UseZDA { get { return Get<bool>("UseZDA"); } set { Set("UseZDA", value); } }
		}
		#endregion

		#region ChartUpdaterCHSSettings
		/// <summary>
		/// Built with null for the key, so this table has no FindByProfile. A profile's row is
		/// found by scanning Rows or by DataTable.Select on Profile.
		/// </summary>
		public class ChartUpdaterCHSSettingsDataTable : TypedTable<ChartUpdaterCHSSettingsRow>
		{
			public ChartUpdaterCHSSettingsDataTable() : base("ChartUpdaterCHSSettings", null)
			{
			}

			/// <summary>
			/// Returns a detached row that enters the table through Rows.Add.
			/// </summary>
			public ChartUpdaterCHSSettingsRow NewChartUpdaterCHSSettingsRow()
			{
				return (ChartUpdaterCHSSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// The row class exposes Profile alone, so through these properties the table records which
		/// profiles have a row and nothing more.
		/// </summary>
		public class ChartUpdaterCHSSettingsRow : TypedRow
		{
			internal ChartUpdaterCHSSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
		}
		#endregion

		#region ChartViewOptions
		/// <summary>
		/// Chart view modes per profile, keyed by Profile.
		/// </summary>
		public class ChartViewOptionsDataTable : TypedTable<ChartViewOptionsRow>
		{
			public ChartViewOptionsDataTable() : base("ChartViewOptions", "Profile")
			{
			}

			public ChartViewOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public ChartViewOptionsRow NewChartViewOptionsRow()
			{
				return (ChartViewOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Follow and rotation modes are enums held as ints, with a primary and a secondary of
		/// each. RotationFilter and ScreenFollowModeTime are doubles.
		/// </summary>
		public class ChartViewOptionsRow : TypedRow
		{
			internal ChartViewOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int DefaultAISFollowViewEnum { get { return Get<int>("DefaultAISFollowViewEnum"); } set { Set("DefaultAISFollowViewEnum", value); } }
			public int DefaultNavigationFollowViewEnum { get { return Get<int>("DefaultNavigationFollowViewEnum"); } set { Set("DefaultNavigationFollowViewEnum", value); } }
			public int PrimaryFollowModeEnum { get { return Get<int>("PrimaryFollowModeEnum"); } set { Set("PrimaryFollowModeEnum", value); } }
			public int PrimaryRotationModeEnum { get { return Get<int>("PrimaryRotationModeEnum"); } set { Set("PrimaryRotationModeEnum", value); } }
			/// <summary>
			/// RotationFilter and ScreenFollowModeTime are stored without unit or range checks.
			/// </summary>
			public double RotationFilter { get { return Get<double>("RotationFilter"); } set { Set("RotationFilter", value); } }
			public double ScreenFollowModeTime { get { return Get<double>("ScreenFollowModeTime"); } set { Set("ScreenFollowModeTime", value); } }
			public int SecondaryFollowModeEnum { get { return Get<int>("SecondaryFollowModeEnum"); } set { Set("SecondaryFollowModeEnum", value); } }
			public int SecondaryRotationModeEnum { get { return Get<int>("SecondaryRotationModeEnum"); } set { Set("SecondaryRotationModeEnum", value); } }
		}
		#endregion

		#region ColorOptions
		/// <summary>
		/// Day, dusk and night colour sets per profile, keyed by Profile.
		/// </summary>
		public class ColorOptionsDataTable : TypedTable<ColorOptionsRow>
		{
			public ColorOptionsDataTable() : base("ColorOptions", "Profile")
			{
			}

			public ColorOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public ColorOptionsRow NewColorOptionsRow()
			{
				return (ColorOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Three modes (Day, Dusk, Night) times three roles (Back, Fore, Text) give nine int colour
		/// columns. GeneralOptions holds four times of day, DawnTime among them, while this row has
		/// no Dawn colours.
		/// </summary>
		public class ColorOptionsRow : TypedRow
		{
			internal ColorOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int DayBackColor { get { return Get<int>("DayBackColor"); } set { Set("DayBackColor", value); } }
			public int DayForeColor { get { return Get<int>("DayForeColor"); } set { Set("DayForeColor", value); } }
			public int DayTextColor { get { return Get<int>("DayTextColor"); } set { Set("DayTextColor", value); } }
			public int DuskBackColor { get { return Get<int>("DuskBackColor"); } set { Set("DuskBackColor", value); } }
			public int DuskForeColor { get { return Get<int>("DuskForeColor"); } set { Set("DuskForeColor", value); } }
			public int DuskTextColor { get { return Get<int>("DuskTextColor"); } set { Set("DuskTextColor", value); } }
			public int NightBackColor { get { return Get<int>("NightBackColor"); } set { Set("NightBackColor", value); } }
			public int NightForeColor { get { return Get<int>("NightForeColor"); } set { Set("NightForeColor", value); } }
			public int NightTextColor { get { return Get<int>("NightTextColor"); } set { Set("NightTextColor", value); } }
		}
		#endregion

		#region CurvedEBLSettings
		/// <summary>
		/// Curved EBL drawing options per profile, keyed by Profile.
		/// </summary>
		public class CurvedEBLSettingsDataTable : TypedTable<CurvedEBLSettingsRow>
		{
			public CurvedEBLSettingsDataTable() : base("CurvedEBLSettings", "Profile")
			{
			}

			public CurvedEBLSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public CurvedEBLSettingsRow NewCurvedEBLSettingsRow()
			{
				return (CurvedEBLSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds a colour, a thickness and a text flag. LineThickness is an int, unlike the double
		/// lengths elsewhere.
		/// </summary>
		public class CurvedEBLSettingsRow : TypedRow
		{
			internal CurvedEBLSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int LineColor { get { return Get<int>("LineColor"); } set { Set("LineColor", value); } }
			public int LineThickness { get { return Get<int>("LineThickness"); } set { Set("LineThickness", value); } }
			public bool ShowTextOnCurve { get { return Get<bool>("ShowTextOnCurve"); } set { Set("ShowTextOnCurve", value); } }
		}
		#endregion

		#region DeadReckoningOptions
		/// <summary>
		/// Dead reckoning inputs per profile, keyed by Profile.
		/// </summary>
		public class DeadReckoningOptionsDataTable : TypedTable<DeadReckoningOptionsRow>
		{
			public DeadReckoningOptionsDataTable() : base("DeadReckoningOptions", "Profile")
			{
			}

			public DeadReckoningOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public DeadReckoningOptionsRow NewDeadReckoningOptionsRow()
			{
				return (DeadReckoningOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// CourseAngle and Speed are doubles, and EnableWhenNoPositionFix is the only flag in the
		/// row.
		/// </summary>
		public class DeadReckoningOptionsRow : TypedRow
		{
			internal DeadReckoningOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public double CourseAngle { get { return Get<double>("CourseAngle"); } set { Set("CourseAngle", value); } }
			public bool EnableWhenNoPositionFix { get { return Get<bool>("EnableWhenNoPositionFix"); } set { Set("EnableWhenNoPositionFix", value); } }
			/// <summary>
			/// Speed is stored without a unit, and a zero speed is kept like any other value.
			/// </summary>
			public double Speed { get { return Get<double>("Speed"); } set { Set("Speed", value); } }
		}
		#endregion

		#region DepthSounderSettings
		/// <summary>
		/// Depth sounder connection per profile, keyed by Profile.
		/// </summary>
		public class DepthSounderSettingsDataTable : TypedTable<DepthSounderSettingsRow>
		{
			public DepthSounderSettingsDataTable() : base("DepthSounderSettings", "Profile")
			{
			}

			public DepthSounderSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public DepthSounderSettingsRow NewDepthSounderSettingsRow()
			{
				return (DepthSounderSettingsRow)NewRow();
			}
		}

		public class DepthSounderSettingsRow : TypedRow
		{
			internal DepthSounderSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			/// <summary>
			/// Uses the Length suffix like the other stored lengths, and no unit is kept with it.
			/// </summary>
			public double TransducerDepthLength { get { return Get<double>("TransducerDepthLength"); } set { Set("TransducerDepthLength", value); } }
		}
		#endregion

		#region DockingModuleOptions
		/// <summary>
		/// Docking display options per profile, keyed by Profile.
		/// </summary>
		public class DockingModuleOptionsDataTable : TypedTable<DockingModuleOptionsRow>
		{
			public DockingModuleOptionsDataTable() : base("DockingModuleOptions", "Profile")
			{
			}

			public DockingModuleOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public DockingModuleOptionsRow NewDockingModuleOptionsRow()
			{
				return (DockingModuleOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds three sets of point flags: Boat with eleven, Ship2 with nine and Ship with seven,
		/// each a separate bool column named after its point. The sets do not line up one to one,
		/// so code that loops over points needs each set's own list of names.
		/// </summary>
		public class DockingModuleOptionsRow : TypedRow
		{
			internal DockingModuleOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool BoatBowPoint { get { return Get<bool>("BoatBowPoint"); } set { Set("BoatBowPoint", value); } }
			public bool BoatPortBackEdgePoint { get { return Get<bool>("BoatPortBackEdgePoint"); } set { Set("BoatPortBackEdgePoint", value); } }
			public bool BoatPortBackSidePoint { get { return Get<bool>("BoatPortBackSidePoint"); } set { Set("BoatPortBackSidePoint", value); } }
			public bool BoatPortFrontEdgePoint { get { return Get<bool>("BoatPortFrontEdgePoint"); } set { Set("BoatPortFrontEdgePoint", value); } }
			public bool BoatPortFrontSidePoint { get { return Get<bool>("BoatPortFrontSidePoint"); } set { Set("BoatPortFrontSidePoint", value); } }
			public bool BoatPortSternPoint { get { return Get<bool>("BoatPortSternPoint"); } set { Set("BoatPortSternPoint", value); } }
			public bool BoatStarboardBackEdgePoint { get { return Get<bool>("BoatStarboardBackEdgePoint"); } set { Set("BoatStarboardBackEdgePoint", value); } }
			public bool BoatStarboardBackSidePoint { get { return Get<bool>("BoatStarboardBackSidePoint"); } set { Set("BoatStarboardBackSidePoint", value); } }
			public bool BoatStarboardFrontEdgePoint { get { return Get<bool>("BoatStarboardFrontEdgePoint"); } set { Set("BoatStarboardFrontEdgePoint", value); } }
			public bool BoatStarboardFrontSidePoint { get { return Get<bool>("BoatStarboardFrontSidePoint"); } set { Set("BoatStarboardFrontSidePoint", value); } }
			public bool BoatStarboardSternPoint { get { return Get<bool>("BoatStarboardSternPoint"); } set { Set("BoatStarboardSternPoint", value); } }
			/// <summary>
			/// DecimalPlaces and Units are ints. Units has no Enum suffix but is stored as an int
			/// like the Enum columns.
			/// </summary>
			public int DecimalPlaces { get { return Get<int>("DecimalPlaces"); } set { Set("DecimalPlaces", value); } }
			public bool DisplayBowAndSternVectors { get { return Get<bool>("DisplayBowAndSternVectors"); } set { Set("DisplayBowAndSternVectors", value); } }
			/// <summary>
			/// DockingVectorTime is a double here, while DockingVectorColor is a column in
			/// GyroSettings. Each is read by profile name from its own table.
			/// </summary>
			public double DockingVectorTime { get { return Get<double>("DockingVectorTime"); } set { Set("DockingVectorTime", value); } }
			public bool Ship2BowPoint { get { return Get<bool>("Ship2BowPoint"); } set { Set("Ship2BowPoint", value); } }
			public bool Ship2PortBackEdgePoint { get { return Get<bool>("Ship2PortBackEdgePoint"); } set { Set("Ship2PortBackEdgePoint", value); } }
			public bool Ship2PortFrontEdgePoint { get { return Get<bool>("Ship2PortFrontEdgePoint"); } set { Set("Ship2PortFrontEdgePoint", value); } }
			public bool Ship2PortSidePoint { get { return Get<bool>("Ship2PortSidePoint"); } set { Set("Ship2PortSidePoint", value); } }
			public bool Ship2PortSternPoint { get { return Get<bool>("Ship2PortSternPoint"); } set { Set("Ship2PortSternPoint", value); } }
			public bool Ship2StarboardBackEdgePoint { get { return Get<bool>("Ship2StarboardBackEdgePoint"); } set { Set("Ship2StarboardBackEdgePoint", value); } }
			public bool Ship2StarboardFrontEdgePoint { get { return Get<bool>("Ship2StarboardFrontEdgePoint"); } set { Set("Ship2StarboardFrontEdgePoint", value); } }
			public bool Ship2StarboardSidePoint { get { return Get<bool>("Ship2StarboardSidePoint"); } set { Set("Ship2StarboardSidePoint", value); } }
			public bool Ship2StarboardSternPoint { get { return Get<bool>("Ship2StarboardSternPoint"); } set { Set("Ship2StarboardSternPoint", value); } }
			public bool ShipBowPoint { get { return Get<bool>("ShipBowPoint"); } set { Set("ShipBowPoint", value); } }
			public bool ShipPortFrontEdgePoint { get { return Get<bool>("ShipPortFrontEdgePoint"); } set { Set("ShipPortFrontEdgePoint", value); } }
			public bool ShipPortSidePoint { get { return Get<bool>("ShipPortSidePoint"); } set { Set("ShipPortSidePoint", value); } }
			public bool ShipPortSternPoint { get { return Get<bool>("ShipPortSternPoint"); } set { Set("ShipPortSternPoint", value); } }
			public bool ShipStarboardFrontEdgePoint { get { return Get<bool>("ShipStarboardFrontEdgePoint"); } set { Set("ShipStarboardFrontEdgePoint", value); } }
			public bool ShipStarboardSidePoint { get { return Get<bool>("ShipStarboardSidePoint"); } set { Set("ShipStarboardSidePoint", value); } }
			public bool ShipStarboardSternPoint { get { return Get<bool>("ShipStarboardSternPoint"); } set { Set("ShipStarboardSternPoint", value); } }
			public bool ShowApproachAngle { get { return Get<bool>("ShowApproachAngle"); } set { Set("ShowApproachAngle", value); } }
			public bool ShowDistanceIndicators { get { return Get<bool>("ShowDistanceIndicators"); } set { Set("ShowDistanceIndicators", value); } }
			public bool ShowDockBearing { get { return Get<bool>("ShowDockBearing"); } set { Set("ShowDockBearing", value); } }
			public bool ShowDockName { get { return Get<bool>("ShowDockName"); } set { Set("ShowDockName", value); } }
			/// <summary>
			/// UnitOptions has its own unit columns, and nothing here ties Units to them.
			/// </summary>
			public int Units { get { return Get<int>("Units"); } set { Set("Units", value); } }
		}
		#endregion

		#region GPSSettings
		/// <summary>
		/// GPS receiver settings per profile, keyed by Profile.
		/// </summary>
		public class GPSSettingsDataTable : TypedTable<GPSSettingsRow>
		{
			public GPSSettingsDataTable() : base("GPSSettings", "Profile")
			{
			}

			/// <summary>
			/// Returns the base Find result for the profile key. A profile without a GPS row needs
			/// one created with NewGPSSettingsRow, given its Profile and added through Rows.Add.
			/// </summary>
			public GPSSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public GPSSettingsRow NewGPSSettingsRow()
			{
				return (GPSSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Uses Port and PortFriendlyName where the other profile device rows use COMPort and
		/// GlobalSettings' DeviceSettings uses COMPort and COMPortFriendlyName. It also carries
		/// network host columns, a Protocol string and a PrimaryDevice flag.
		/// </summary>
		public class GPSSettingsRow : TypedRow
		{
			internal GPSSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool AcceptIncomingWaypointsAndRoutes { get { return Get<bool>("AcceptIncomingWaypointsAndRoutes"); } set { Set("AcceptIncomingWaypointsAndRoutes", value); } }
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			public int CoursePredictorColor { get { return Get<int>("CoursePredictorColor"); } set { Set("CoursePredictorColor", value); } }
			public int FillColor { get { return Get<int>("FillColor"); } set { Set("FillColor", value); } }
			public int HeadingPredictorColor { get { return Get<int>("HeadingPredictorColor"); } set { Set("HeadingPredictorColor", value); } }
			public string HostAddress { get { return Get<string>("HostAddress"); } set { Set("HostAddress", value); } }
			public int HostPort { get { return Get<int>("HostPort"); } set { Set("HostPort", value); } }
			public string IgnoredSentences { get { return Get<string>("IgnoredSentences"); } set { Set("IgnoredSentences", value); } }
			/// <summary>
			/// Port is a string with no format check. PortFriendlyName is stored beside it, and
			/// nothing keeps the two in step.
			/// </summary>
			public string Port { get { return Get<string>("Port"); } set { Set("Port", value); } }
			public string PortFriendlyName { get { return Get<string>("PortFriendlyName"); } set { Set("PortFriendlyName", value); } }
			/// <summary>
			/// PrimaryDevice appears only in this table. Nothing here checks it against the other
			/// device tables.
			/// </summary>
			public bool PrimaryDevice { get { return Get<bool>("PrimaryDevice"); } set { Set("PrimaryDevice", value); } }
			/// <summary>
			/// ProcessCOG, ProcessLL and ProcessSOG are independent flags, named like AISSettings'
			/// ProcessHDG and ProcessROT.
			/// </summary>
			public bool ProcessCOG { get { return Get<bool>("ProcessCOG"); } set { Set("ProcessCOG", value); } }
			public bool ProcessLL { get { return Get<bool>("ProcessLL"); } set { Set("ProcessLL", value); } }
			public bool ProcessSOG { get { return Get<bool>("ProcessSOG"); } set { Set("ProcessSOG", value); } }
			/// <summary>
			/// Protocol is a free string, and its accepted values are set by the code that reads
			/// it.
			/// </summary>
			public string Protocol { get { return Get<string>("Protocol"); } set { Set("Protocol", value); } }
			public bool ShowGPSVessel { get { return Get<bool>("ShowGPSVessel"); } set { Set("ShowGPSVessel", value); } }
			/// <summary>
			/// The antenna offsets are doubles without the Length suffix that AISSettings uses for
			/// XOffsetLength and YOffsetLength.
			/// </summary>
			public double XAntennaOffset { get { return Get<double>("XAntennaOffset"); } set { Set("XAntennaOffset", value); } }
			public double YAntennaOffset { get { return Get<double>("YAntennaOffset"); } set { Set("YAntennaOffset", value); } }
		}
		#endregion

		#region GeneralOptions
		/// <summary>
		/// General display and route options per profile, keyed by Profile.
		/// </summary>
		public class GeneralOptionsDataTable : TypedTable<GeneralOptionsRow>
		{
			public GeneralOptionsDataTable() : base("GeneralOptions", "Profile")
			{
			}

			public GeneralOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public GeneralOptionsRow NewGeneralOptionsRow()
			{
				return (GeneralOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Mixes display flags, enum-valued ints, font settings and four time-of-day strings. Every
		/// Enum-suffixed column stores an enum as its int value, so that enum's numbering has to
		/// stay stable for saved rows.
		/// </summary>
		public class GeneralOptionsRow : TypedRow
		{
			internal GeneralOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int AisStationSizeEnum { get { return Get<int>("AisStationSizeEnum"); } set { Set("AisStationSizeEnum", value); } }
			public int ApplicationColorModeEnum { get { return Get<int>("ApplicationColorModeEnum"); } set { Set("ApplicationColorModeEnum", value); } }
			public bool AutoLoadChartsInSingleChartMode { get { return Get<bool>("AutoLoadChartsInSingleChartMode"); } set { Set("AutoLoadChartsInSingleChartMode", value); } }
			public bool AutomaticColorModeSwitch { get { return Get<bool>("AutomaticColorModeSwitch"); } set { Set("AutomaticColorModeSwitch", value); } }
			public bool BiDirectionalDistanceTools { get { return Get<bool>("BiDirectionalDistanceTools"); } set { Set("BiDirectionalDistanceTools", value); } }
			public bool Bold { get { return Get<bool>("Bold"); } set { Set("Bold", value); } }
			public bool CalculateDistancesUsingTurningCircles { get { return Get<bool>("CalculateDistancesUsingTurningCircles"); } set { Set("CalculateDistancesUsingTurningCircles", value); } }
			public bool CalculateETAsUsingTurningCircles { get { return Get<bool>("CalculateETAsUsingTurningCircles"); } set { Set("CalculateETAsUsingTurningCircles", value); } }
			public bool ChartBorders { get { return Get<bool>("ChartBorders"); } set { Set("ChartBorders", value); } }
			public bool ConfirmExitDialog { get { return Get<bool>("ConfirmExitDialog"); } set { Set("ConfirmExitDialog", value); } }
			public int CorridorAlarmZoneColor { get { return Get<int>("CorridorAlarmZoneColor"); } set { Set("CorridorAlarmZoneColor", value); } }
			public int CorridorAlarmZoneTransparencyEnum { get { return Get<int>("CorridorAlarmZoneTransparencyEnum"); } set { Set("CorridorAlarmZoneTransparencyEnum", value); } }
			public int CorridorPointSizeEnum { get { return Get<int>("CorridorPointSizeEnum"); } set { Set("CorridorPointSizeEnum", value); } }
			/// <summary>
			/// CostOfFuel is a double with no currency or unit stored.
			/// </summary>
			public double CostOfFuel { get { return Get<double>("CostOfFuel"); } set { Set("CostOfFuel", value); } }
			public int DashboardRouteSortingConvention { get { return Get<int>("DashboardRouteSortingConvention"); } set { Set("DashboardRouteSortingConvention", value); } }
			/// <summary>
			/// DawnTime, DayTime, DuskTime and NightTime are strings. Parsing them into times, and
			/// the format they use, is left to the code that reads them.
			/// </summary>
			public string DawnTime { get { return Get<string>("DawnTime"); } set { Set("DawnTime", value); } }
			public string DayTime { get { return Get<string>("DayTime"); } set { Set("DayTime", value); } }
			public double DefaultCorridorOffset { get { return Get<double>("DefaultCorridorOffset"); } set { Set("DefaultCorridorOffset", value); } }
			public int DefaultCorridorOffsetDirectionEnum { get { return Get<int>("DefaultCorridorOffsetDirectionEnum"); } set { Set("DefaultCorridorOffsetDirectionEnum", value); } }
			public double DefaultRouteSpeed { get { return Get<double>("DefaultRouteSpeed"); } set { Set("DefaultRouteSpeed", value); } }
			public bool DrawActiveTrackPoints { get { return Get<bool>("DrawActiveTrackPoints"); } set { Set("DrawActiveTrackPoints", value); } }
			public bool DrawWaypointIcons { get { return Get<bool>("DrawWaypointIcons"); } set { Set("DrawWaypointIcons", value); } }
			public string DuskTime { get { return Get<string>("DuskTime"); } set { Set("DuskTime", value); } }
			/// <summary>
			/// FontName, FontSize, Bold, Italic and Underline describe one font. FontSize is a
			/// float, as in AISARPAOptions.
			/// </summary>
			public string FontName { get { return Get<string>("FontName"); } set { Set("FontName", value); } }
			public float FontSize { get { return Get<float>("FontSize"); } set { Set("FontSize", value); } }
			public bool Italic { get { return Get<bool>("Italic"); } set { Set("Italic", value); } }
			public bool MarkerNames { get { return Get<bool>("MarkerNames"); } set { Set("MarkerNames", value); } }
			public int MarkerSizeEnum { get { return Get<int>("MarkerSizeEnum"); } set { Set("MarkerSizeEnum", value); } }
			public string NightTime { get { return Get<string>("NightTime"); } set { Set("NightTime", value); } }
			public double PredictorsForCorridorAlarmZone { get { return Get<double>("PredictorsForCorridorAlarmZone"); } set { Set("PredictorsForCorridorAlarmZone", value); } }
			/// <summary>
			/// Separate from AlarmOptions' ProximityLength; the two columns live in different
			/// tables and are not kept in step.
			/// </summary>
			public double ProximityRange { get { return Get<double>("ProximityRange"); } set { Set("ProximityRange", value); } }
			public int QuickInfoDisplayEnum { get { return Get<int>("QuickInfoDisplayEnum"); } set { Set("QuickInfoDisplayEnum", value); } }
			public bool RouteArrows { get { return Get<bool>("RouteArrows"); } set { Set("RouteArrows", value); } }
			public bool RouteArrowsAtHead { get { return Get<bool>("RouteArrowsAtHead"); } set { Set("RouteArrowsAtHead", value); } }
			public bool RouteLegInfo { get { return Get<bool>("RouteLegInfo"); } set { Set("RouteLegInfo", value); } }
			public int RouteLegWidth { get { return Get<int>("RouteLegWidth"); } set { Set("RouteLegWidth", value); } }
			public bool ShowChartNotes { get { return Get<bool>("ShowChartNotes"); } set { Set("ShowChartNotes", value); } }
			public bool ShowCurrentGraphUnderFilled { get { return Get<bool>("ShowCurrentGraphUnderFilled"); } set { Set("ShowCurrentGraphUnderFilled", value); } }
			public bool ShowDateInArrivalTimes { get { return Get<bool>("ShowDateInArrivalTimes"); } set { Set("ShowDateInArrivalTimes", value); } }
			public bool ShowDistanceTags { get { return Get<bool>("ShowDistanceTags"); } set { Set("ShowDistanceTags", value); } }
			public bool ShowHighLatitudes { get { return Get<bool>("ShowHighLatitudes"); } set { Set("ShowHighLatitudes", value); } }
			public bool ShowLocks { get { return Get<bool>("ShowLocks"); } set { Set("ShowLocks", value); } }
			public bool ShowMeetingPlaceDateLabel { get { return Get<bool>("ShowMeetingPlaceDateLabel"); } set { Set("ShowMeetingPlaceDateLabel", value); } }
			public bool ShowOnboardOnStartup { get { return Get<bool>("ShowOnboardOnStartup"); } set { Set("ShowOnboardOnStartup", value); } }
			public bool ShowTextCellUnits { get { return Get<bool>("ShowTextCellUnits"); } set { Set("ShowTextCellUnits", value); } }
			public bool ShowTurningRadiusLabel { get { return Get<bool>("ShowTurningRadiusLabel"); } set { Set("ShowTurningRadiusLabel", value); } }
			public bool ShowWaypointNames { get { return Get<bool>("ShowWaypointNames"); } set { Set("ShowWaypointNames", value); } }
			public bool ShowWheelOverText { get { return Get<bool>("ShowWheelOverText"); } set { Set("ShowWheelOverText", value); } }
			public bool ShowWizardOnStartup { get { return Get<bool>("ShowWizardOnStartup"); } set { Set("ShowWizardOnStartup", value); } }
			public bool ShowXTD { get { return Get<bool>("ShowXTD"); } set { Set("ShowXTD", value); } }
			public bool ShowXTDFill { get { return Get<bool>("ShowXTDFill"); } set { Set("ShowXTDFill", value); } }
			public bool ShowXTDOutlines { get { return Get<bool>("ShowXTDOutlines"); } set { Set("ShowXTDOutlines", value); } }
			public bool TabletMode { get { return Get<bool>("TabletMode"); } set { Set("TabletMode", value); } }
			public bool ThumbnailPreviewInNavManager { get { return Get<bool>("ThumbnailPreviewInNavManager"); } set { Set("ThumbnailPreviewInNavManager", value); } }
			public int TideCurrentStationSizeEnum { get { return Get<int>("TideCurrentStationSizeEnum"); } set { Set("TideCurrentStationSizeEnum", value); } }
			/// <summary>
			/// ToolbarOrder is one string for the whole order. Any splitting into toolbar entries
			/// happens in the code that reads it.
			/// </summary>
			public string ToolbarOrder { get { return Get<string>("ToolbarOrder"); } set { Set("ToolbarOrder", value); } }
			public bool Underline { get { return Get<bool>("Underline"); } set { Set("Underline", value); } }
			public bool UseRouteLegSpeeds { get { return Get<bool>("UseRouteLegSpeeds"); } set { Set("UseRouteLegSpeeds", value); } }
			public int WaypointSizeEnum { get { return Get<int>("WaypointSizeEnum"); } set { Set("WaypointSizeEnum", value); } }
			/// <summary>
			/// XTDFillTransparency is a plain int, while CorridorAlarmZoneTransparencyEnum stores
			/// an enum value, so the two transparency settings use different encodings.
			/// </summary>
			public int XTDFillTransparency { get { return Get<int>("XTDFillTransparency"); } set { Set("XTDFillTransparency", value); } }
			public int XTDLineStyleEnum { get { return Get<int>("XTDLineStyleEnum"); } set { Set("XTDLineStyleEnum", value); } }
			public int XTDOutlineWidth { get { return Get<int>("XTDOutlineWidth"); } set { Set("XTDOutlineWidth", value); } }
			/// <summary>
			/// The row has six separate size enums: AisStationSizeEnum, CorridorPointSizeEnum,
			/// MarkerSizeEnum, TideCurrentStationSizeEnum, WaypointSizeEnum and ZonePointSizeEnum.
			/// </summary>
			public int ZonePointSizeEnum { get { return Get<int>("ZonePointSizeEnum"); } set { Set("ZonePointSizeEnum", value); } }
		}
		#endregion

		#region GyroSettings
		/// <summary>
		/// Gyro settings per profile, keyed by Profile.
		/// </summary>
		public class GyroSettingsDataTable : TypedTable<GyroSettingsRow>
		{
			public GyroSettingsDataTable() : base("GyroSettings", "Profile")
			{
			}

			public GyroSettingsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public GyroSettingsRow NewGyroSettingsRow()
			{
				return (GyroSettingsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds serial and network settings as in AISSettings. It adds an offset angle,
		/// ROTOffsetAngularVelocity, a docking vector colour and two flags about updating AIS
		/// values.
		/// </summary>
		public class GyroSettingsRow : TypedRow
		{
			internal GyroSettingsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int Baud { get { return Get<int>("Baud"); } set { Set("Baud", value); } }
			public string COMPort { get { return Get<string>("COMPort"); } set { Set("COMPort", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			public int DockingVectorColor { get { return Get<int>("DockingVectorColor"); } set { Set("DockingVectorColor", value); } }
			public double GyroOffsetAngle { get { return Get<double>("GyroOffsetAngle"); } set { Set("GyroOffsetAngle", value); } }
			public string HostAddress { get { return Get<string>("HostAddress"); } set { Set("HostAddress", value); } }
			public int HostPort { get { return Get<int>("HostPort"); } set { Set("HostPort", value); } }
			/// <summary>
			/// A double with no unit or sign rule stored with it.
			/// </summary>
			public double ROTOffsetAngularVelocity { get { return Get<double>("ROTOffsetAngularVelocity"); } set { Set("ROTOffsetAngularVelocity", value); } }
			/// <summary>
			/// UpdateAISHDG and UpdateAISROT are independent. AISSettings has its own
			/// primary-device flags, and nothing keeps the two sets consistent.
			/// </summary>
			public bool UpdateAISHDG { get { return Get<bool>("UpdateAISHDG"); } set { Set("UpdateAISHDG", value); } }
			public bool UpdateAISROT { get { return Get<bool>("UpdateAISROT"); } set { Set("UpdateAISROT", value); } }
		}
		#endregion

		#region NOAATidesAndCurrentsOptions
		/// <summary>
		/// Tide and current data selection per profile, keyed by Profile.
		/// </summary>
		public class NOAATidesAndCurrentsOptionsDataTable : TypedTable<NOAATidesAndCurrentsOptionsRow>
		{
			public NOAATidesAndCurrentsOptionsDataTable() : base("NOAATidesAndCurrentsOptions", "Profile")
			{
			}

			public NOAATidesAndCurrentsOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public NOAATidesAndCurrentsOptionsRow NewNOAATidesAndCurrentsOptionsRow()
			{
				return (NOAATidesAndCurrentsOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds set bool flags per data set: AtlanticCoastCurrents 1 to 7, CHSCurrentsVol 1, 2, 5,
		/// 6 and 7, and PacificCoastCurrents 1 to 4. A new volume needs a new column and property
		/// here, not just a new value.
		/// </summary>
		public class NOAATidesAndCurrentsOptionsRow : TypedRow
		{
			internal NOAATidesAndCurrentsOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool AtlanticCoastCurrents1 { get { return Get<bool>("AtlanticCoastCurrents1"); } set { Set("AtlanticCoastCurrents1", value); } }
			public bool AtlanticCoastCurrents2 { get { return Get<bool>("AtlanticCoastCurrents2"); } set { Set("AtlanticCoastCurrents2", value); } }
			public bool AtlanticCoastCurrents3 { get { return Get<bool>("AtlanticCoastCurrents3"); } set { Set("AtlanticCoastCurrents3", value); } }
			public bool AtlanticCoastCurrents4 { get { return Get<bool>("AtlanticCoastCurrents4"); } set { Set("AtlanticCoastCurrents4", value); } }
			public bool AtlanticCoastCurrents5 { get { return Get<bool>("AtlanticCoastCurrents5"); } set { Set("AtlanticCoastCurrents5", value); } }
			public bool AtlanticCoastCurrents6 { get { return Get<bool>("AtlanticCoastCurrents6"); } set { Set("AtlanticCoastCurrents6", value); } }
			public bool AtlanticCoastCurrents7 { get { return Get<bool>("AtlanticCoastCurrents7"); } set { Set("AtlanticCoastCurrents7", value); } }
			/// <summary>
			/// There are no CHSCurrentsVol3 or CHSCurrentsVol4 columns, so a loop over volume
			/// numbers has to skip them.
			/// </summary>
			public bool CHSCurrentsVol1 { get { return Get<bool>("CHSCurrentsVol1"); } set { Set("CHSCurrentsVol1", value); } }
			public bool CHSCurrentsVol2 { get { return Get<bool>("CHSCurrentsVol2"); } set { Set("CHSCurrentsVol2", value); } }
			public bool CHSCurrentsVol5 { get { return Get<bool>("CHSCurrentsVol5"); } set { Set("CHSCurrentsVol5", value); } }
			public bool CHSCurrentsVol6 { get { return Get<bool>("CHSCurrentsVol6"); } set { Set("CHSCurrentsVol6", value); } }
			public bool CHSCurrentsVol7 { get { return Get<bool>("CHSCurrentsVol7"); } set { Set("CHSCurrentsVol7", value); } }
			public bool PacificCoastCurrents1 { get { return Get<bool>("PacificCoastCurrents1"); } set { Set("PacificCoastCurrents1", value); } }
			public bool PacificCoastCurrents2 { get { return Get<bool>("PacificCoastCurrents2"); } set { Set("PacificCoastCurrents2", value); } }
			public bool PacificCoastCurrents3 { get { return Get<bool>("PacificCoastCurrents3"); } set { Set("PacificCoastCurrents3", value); } }
			public bool PacificCoastCurrents4 { get { return Get<bool>("PacificCoastCurrents4"); } set { Set("PacificCoastCurrents4", value); } }
			/// <summary>
			/// RegionsToLoadTides, YearsToLoadCurrents and YearsToLoadTides are single strings. How
			/// regions or years are listed inside them is decided by the code that writes them.
			/// </summary>
			public string RegionsToLoadTides { get { return Get<string>("RegionsToLoadTides"); } set { Set("RegionsToLoadTides", value); } }
			public string YearsToLoadCurrents { get { return Get<string>("YearsToLoadCurrents"); } set { Set("YearsToLoadCurrents", value); } }
			public string YearsToLoadTides { get { return Get<string>("YearsToLoadTides"); } set { Set("YearsToLoadTides", value); } }
		}
		#endregion

		#region RadarOptions
		/// <summary>
		/// Radar overlay options per profile, keyed by Profile.
		/// </summary>
		public class RadarOptionsDataTable : TypedTable<RadarOptionsRow>
		{
			public RadarOptionsDataTable() : base("RadarOptions", "Profile")
			{
			}

			public RadarOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public RadarOptionsRow NewRadarOptionsRow()
			{
				return (RadarOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Most settings come in two numbered copies, 1 and 2, for EBLs, VRMs, indexing lines, COG
		/// use, colour and width. The digit sits at the end of some names (ShowVRM1) and in the
		/// middle of others (EBL1Angle, VRM1Length), so names cannot be built by appending the
		/// number.
		/// </summary>
		public class RadarOptionsRow : TypedRow
		{
			internal RadarOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int Color1 { get { return Get<int>("Color1"); } set { Set("Color1", value); } }
			public int Color2 { get { return Get<int>("Color2"); } set { Set("Color2", value); } }
			/// <summary>
			/// The EBL angles are doubles stored without range checks.
			/// </summary>
			public double EBL1Angle { get { return Get<double>("EBL1Angle"); } set { Set("EBL1Angle", value); } }
			public double EBL2Angle { get { return Get<double>("EBL2Angle"); } set { Set("EBL2Angle", value); } }
			public bool LockEBL1 { get { return Get<bool>("LockEBL1"); } set { Set("LockEBL1", value); } }
			public bool LockEBL2 { get { return Get<bool>("LockEBL2"); } set { Set("LockEBL2", value); } }
			public bool LockVRM1 { get { return Get<bool>("LockVRM1"); } set { Set("LockVRM1", value); } }
			public bool LockVRM2 { get { return Get<bool>("LockVRM2"); } set { Set("LockVRM2", value); } }
			/// <summary>
			/// RadarRingColor, RadarRingSmall and ShowRadarRing describe the ring and have no
			/// numbered copy.
			/// </summary>
			public int RadarRingColor { get { return Get<int>("RadarRingColor"); } set { Set("RadarRingColor", value); } }
			public double RadarRingSmall { get { return Get<double>("RadarRingSmall"); } set { Set("RadarRingSmall", value); } }
			public bool ShowEBL1 { get { return Get<bool>("ShowEBL1"); } set { Set("ShowEBL1", value); } }
			public bool ShowEBL2 { get { return Get<bool>("ShowEBL2"); } set { Set("ShowEBL2", value); } }
			public bool ShowEBLText1 { get { return Get<bool>("ShowEBLText1"); } set { Set("ShowEBLText1", value); } }
			public bool ShowEBLText2 { get { return Get<bool>("ShowEBLText2"); } set { Set("ShowEBLText2", value); } }
			public bool ShowPortIndexingLine1 { get { return Get<bool>("ShowPortIndexingLine1"); } set { Set("ShowPortIndexingLine1", value); } }
			public bool ShowPortIndexingLine2 { get { return Get<bool>("ShowPortIndexingLine2"); } set { Set("ShowPortIndexingLine2", value); } }
			public bool ShowRadarRing { get { return Get<bool>("ShowRadarRing"); } set { Set("ShowRadarRing", value); } }
			public bool ShowStarboardIndexingLine1 { get { return Get<bool>("ShowStarboardIndexingLine1"); } set { Set("ShowStarboardIndexingLine1", value); } }
			public bool ShowStarboardIndexingLine2 { get { return Get<bool>("ShowStarboardIndexingLine2"); } set { Set("ShowStarboardIndexingLine2", value); } }
			public bool ShowVRM1 { get { return Get<bool>("ShowVRM1"); } set { Set("ShowVRM1", value); } }
			public bool ShowVRM2 { get { return Get<bool>("ShowVRM2"); } set { Set("ShowVRM2", value); } }
			public bool ShowVRMText1 { get { return Get<bool>("ShowVRMText1"); } set { Set("ShowVRMText1", value); } }
			public bool ShowVRMText2 { get { return Get<bool>("ShowVRMText2"); } set { Set("ShowVRMText2", value); } }
			public bool UseCOG1 { get { return Get<bool>("UseCOG1"); } set { Set("UseCOG1", value); } }
			public bool UseCOG2 { get { return Get<bool>("UseCOG2"); } set { Set("UseCOG2", value); } }
			/// <summary>
			/// The VRM lengths use the Length suffix, while the EBLs use Angle instead.
			/// </summary>
			public double VRM1Length { get { return Get<double>("VRM1Length"); } set { Set("VRM1Length", value); } }
			public double VRM2Length { get { return Get<double>("VRM2Length"); } set { Set("VRM2Length", value); } }
			public int Width1 { get { return Get<int>("Width1"); } set { Set("Width1", value); } }
			public int Width2 { get { return Get<int>("Width2"); } set { Set("Width2", value); } }
		}
		#endregion

		#region RecordingOptions
		/// <summary>
		/// Track recording and export options per profile, keyed by Profile.
		/// </summary>
		public class RecordingOptionsDataTable : TypedTable<RecordingOptionsRow>
		{
			public RecordingOptionsDataTable() : base("RecordingOptions", "Profile")
			{
			}

			public RecordingOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public RecordingOptionsRow NewRecordingOptionsRow()
			{
				return (RecordingOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// ByAngle, ByDistance and ByTime are independent flags, with Angle, Distance and
		/// TimeInterval values beside them. The row allows any combination, including all three
		/// off.
		/// </summary>
		public class RecordingOptionsRow : TypedRow
		{
			internal RecordingOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			/// <summary>
			/// An int without an Enum suffix, stored as given.
			/// </summary>
			public int AISRecordingFilter { get { return Get<int>("AISRecordingFilter"); } set { Set("AISRecordingFilter", value); } }
			public double Angle { get { return Get<double>("Angle"); } set { Set("Angle", value); } }
			/// <summary>
			/// AutoExportPath and RecordingPath are strings. The row does not check that they exist
			/// or are well formed.
			/// </summary>
			public string AutoExportPath { get { return Get<string>("AutoExportPath"); } set { Set("AutoExportPath", value); } }
			public bool AutoExportTracksToHardDrive { get { return Get<bool>("AutoExportTracksToHardDrive"); } set { Set("AutoExportTracksToHardDrive", value); } }
			public bool ByAngle { get { return Get<bool>("ByAngle"); } set { Set("ByAngle", value); } }
			public bool ByDistance { get { return Get<bool>("ByDistance"); } set { Set("ByDistance", value); } }
			public bool ByTime { get { return Get<bool>("ByTime"); } set { Set("ByTime", value); } }
			public bool ConnectOnStartup { get { return Get<bool>("ConnectOnStartup"); } set { Set("ConnectOnStartup", value); } }
			/// <summary>
			/// An int, so zero or negative values are stored like any other.
			/// </summary>
			public int DaysOldForAutoExport { get { return Get<int>("DaysOldForAutoExport"); } set { Set("DaysOldForAutoExport", value); } }
			public bool DisplaySecondaryInPlayback { get { return Get<bool>("DisplaySecondaryInPlayback"); } set { Set("DisplaySecondaryInPlayback", value); } }
			public double Distance { get { return Get<double>("Distance"); } set { Set("Distance", value); } }
			public bool EnableNMEALogging { get { return Get<bool>("EnableNMEALogging"); } set { Set("EnableNMEALogging", value); } }
			public bool RecordOnlyOnRemovableStorage { get { return Get<bool>("RecordOnlyOnRemovableStorage"); } set { Set("RecordOnlyOnRemovableStorage", value); } }
			public bool RecordSecondaryDevice { get { return Get<bool>("RecordSecondaryDevice"); } set { Set("RecordSecondaryDevice", value); } }
			public string RecordingPath { get { return Get<string>("RecordingPath"); } set { Set("RecordingPath", value); } }
			public double TimeInterval { get { return Get<double>("TimeInterval"); } set { Set("TimeInterval", value); } }
			public bool UsePrimaryDevicePredictorColors { get { return Get<bool>("UsePrimaryDevicePredictorColors"); } set { Set("UsePrimaryDevicePredictorColors", value); } }
		}
		#endregion

		#region S57Options
		/// <summary>
		/// S57 chart display options per profile, keyed by Profile. This is the largest row class
		/// in the file.
		/// </summary>
		public class S57OptionsDataTable : TypedTable<S57OptionsRow>
		{
			public S57OptionsDataTable() : base("S57Options", "Profile")
			{
			}

			public S57OptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public S57OptionsRow NewS57OptionsRow()
			{
				return (S57OptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Many features come in a triple of bools with All, Base and Standard suffixes, as in
		/// BuoysAll, BuoysBase and BuoysStandard. Some triples put an underscore before the suffix
		/// (Berth_All), and StrictImo uses AllOther. Column names are used exactly as written, so
		/// code that builds them from a feature name and a suffix must follow each spelling.
		/// </summary>
		public class S57OptionsRow : TypedRow
		{
			internal S57OptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool BeaconsAll { get { return Get<bool>("BeaconsAll"); } set { Set("BeaconsAll", value); } }
			public bool BeaconsBase { get { return Get<bool>("BeaconsBase"); } set { Set("BeaconsBase", value); } }
			public bool BeaconsStandard { get { return Get<bool>("BeaconsStandard"); } set { Set("BeaconsStandard", value); } }
			public bool Berth_All { get { return Get<bool>("Berth_All"); } set { Set("Berth_All", value); } }
			public bool Berth_Base { get { return Get<bool>("Berth_Base"); } set { Set("Berth_Base", value); } }
			public bool Berth_Standard { get { return Get<bool>("Berth_Standard"); } set { Set("Berth_Standard", value); } }
			public bool BuoysAll { get { return Get<bool>("BuoysAll"); } set { Set("BuoysAll", value); } }
			public bool BuoysBase { get { return Get<bool>("BuoysBase"); } set { Set("BuoysBase", value); } }
			public bool BuoysStandard { get { return Get<bool>("BuoysStandard"); } set { Set("BuoysStandard", value); } }
			/// <summary>
			/// DeepContourLength, ShallowContourLength, SafetyContourLength and SafetyDepthLength
			/// are separate doubles. The row keeps no ordering between them, so a shallow value
			/// above the deep one is stored as given.
			/// </summary>
			public double DeepContourLength { get { return Get<double>("DeepContourLength"); } set { Set("DeepContourLength", value); } }
			public bool DepthContourLabelsAll { get { return Get<bool>("DepthContourLabelsAll"); } set { Set("DepthContourLabelsAll", value); } }
			public bool DepthContourLabelsBase { get { return Get<bool>("DepthContourLabelsBase"); } set { Set("DepthContourLabelsBase", value); } }
			public bool DepthContourLabelsStandard { get { return Get<bool>("DepthContourLabelsStandard"); } set { Set("DepthContourLabelsStandard", value); } }
			public bool DepthContoursAll { get { return Get<bool>("DepthContoursAll"); } set { Set("DepthContoursAll", value); } }
			public bool DepthContoursBase { get { return Get<bool>("DepthContoursBase"); } set { Set("DepthContoursBase", value); } }
			public bool DepthContoursStandard { get { return Get<bool>("DepthContoursStandard"); } set { Set("DepthContoursStandard", value); } }
			/// <summary>
			/// Stores the selected category as an int, next to the per-feature All, Base and
			/// Standard flags.
			/// </summary>
			public int DisplayCategoryEnum { get { return Get<int>("DisplayCategoryEnum"); } set { Set("DisplayCategoryEnum", value); } }
			public bool DisplayLights { get { return Get<bool>("DisplayLights"); } set { Set("DisplayLights", value); } }
			public bool DisplayText { get { return Get<bool>("DisplayText"); } set { Set("DisplayText", value); } }
			public bool EnableDynamicDeclutter { get { return Get<bool>("EnableDynamicDeclutter"); } set { Set("EnableDynamicDeclutter", value); } }
			public bool FillDredgedAreas { get { return Get<bool>("FillDredgedAreas"); } set { Set("FillDredgedAreas", value); } }
			public bool FourColorShading { get { return Get<bool>("FourColorShading"); } set { Set("FourColorShading", value); } }
			/// <summary>
			/// FullLengthLightSectorLines exists both as a single flag and as a triple with
			/// underscore suffixes, which makes four separate columns.
			/// </summary>
			public bool FullLengthLightSectorLines { get { return Get<bool>("FullLengthLightSectorLines"); } set { Set("FullLengthLightSectorLines", value); } }
			public bool FullLengthLightSectorLines_All { get { return Get<bool>("FullLengthLightSectorLines_All"); } set { Set("FullLengthLightSectorLines_All", value); } }
			public bool FullLengthLightSectorLines_Base { get { return Get<bool>("FullLengthLightSectorLines_Base"); } set { Set("FullLengthLightSectorLines_Base", value); } }
			public bool FullLengthLightSectorLines_Standard { get { return Get<bool>("FullLengthLightSectorLines_Standard"); } set { Set("FullLengthLightSectorLines_Standard", value); } }
			public bool HighlightSafetyContour { get { return Get<bool>("HighlightSafetyContour"); } set { Set("HighlightSafetyContour", value); } }
			public bool ImportantTextOnlyAll { get { return Get<bool>("ImportantTextOnlyAll"); } set { Set("ImportantTextOnlyAll", value); } }
			public bool ImportantTextOnlyBase { get { return Get<bool>("ImportantTextOnlyBase"); } set { Set("ImportantTextOnlyBase", value); } }
			public bool ImportantTextOnlyStandard { get { return Get<bool>("ImportantTextOnlyStandard"); } set { Set("ImportantTextOnlyStandard", value); } }
			public bool InshoreTrafficZones_All { get { return Get<bool>("InshoreTrafficZones_All"); } set { Set("InshoreTrafficZones_All", value); } }
			public bool InshoreTrafficZones_Base { get { return Get<bool>("InshoreTrafficZones_Base"); } set { Set("InshoreTrafficZones_Base", value); } }
			public bool InshoreTrafficZones_Standard { get { return Get<bool>("InshoreTrafficZones_Standard"); } set { Set("InshoreTrafficZones_Standard", value); } }
			public bool IsUpgradeToNewEncFormat { get { return Get<bool>("IsUpgradeToNewEncFormat"); } set { Set("IsUpgradeToNewEncFormat", value); } }
			public bool LakesAll { get { return Get<bool>("LakesAll"); } set { Set("LakesAll", value); } }
			public bool LakesBase { get { return Get<bool>("LakesBase"); } set { Set("LakesBase", value); } }
			public bool LakesStandard { get { return Get<bool>("LakesStandard"); } set { Set("LakesStandard", value); } }
			public bool LandElevationAll { get { return Get<bool>("LandElevationAll"); } set { Set("LandElevationAll", value); } }
			public bool LandElevationBase { get { return Get<bool>("LandElevationBase"); } set { Set("LandElevationBase", value); } }
			public bool LandElevationStandard { get { return Get<bool>("LandElevationStandard"); } set { Set("LandElevationStandard", value); } }
			public bool LandShoreFeaturesAll { get { return Get<bool>("LandShoreFeaturesAll"); } set { Set("LandShoreFeaturesAll", value); } }
			public bool LandShoreFeaturesBase { get { return Get<bool>("LandShoreFeaturesBase"); } set { Set("LandShoreFeaturesBase", value); } }
			public bool LandShoreFeaturesStandard { get { return Get<bool>("LandShoreFeaturesStandard"); } set { Set("LandShoreFeaturesStandard", value); } }
			public bool LightDescriptions_All { get { return Get<bool>("LightDescriptions_All"); } set { Set("LightDescriptions_All", value); } }
			public bool LightDescriptions_Base { get { return Get<bool>("LightDescriptions_Base"); } set { Set("LightDescriptions_Base", value); } }
			public bool LightDescriptions_Standard { get { return Get<bool>("LightDescriptions_Standard"); } set { Set("LightDescriptions_Standard", value); } }
			public bool LightFloatVessel_All { get { return Get<bool>("LightFloatVessel_All"); } set { Set("LightFloatVessel_All", value); } }
			public bool LightFloatVessel_Base { get { return Get<bool>("LightFloatVessel_Base"); } set { Set("LightFloatVessel_Base", value); } }
			public bool LightFloatVessel_Standard { get { return Get<bool>("LightFloatVessel_Standard"); } set { Set("LightFloatVessel_Standard", value); } }
			public bool LightsAll { get { return Get<bool>("LightsAll"); } set { Set("LightsAll", value); } }
			public bool LightsBase { get { return Get<bool>("LightsBase"); } set { Set("LightsBase", value); } }
			public bool LightsStandard { get { return Get<bool>("LightsStandard"); } set { Set("LightsStandard", value); } }
			/// <summary>
			/// A double with no range check.
			/// </summary>
			public double MaxExpansionFactor { get { return Get<double>("MaxExpansionFactor"); } set { Set("MaxExpansionFactor", value); } }
			/// <summary>
			/// MaxSoundingLength and MinSoundingLength are independent doubles stored next to
			/// UseSoundingRange. The row does not require Min to be below Max.
			/// </summary>
			public double MaxSoundingLength { get { return Get<double>("MaxSoundingLength"); } set { Set("MaxSoundingLength", value); } }
			public double MinSoundingLength { get { return Get<double>("MinSoundingLength"); } set { Set("MinSoundingLength", value); } }
			public bool NavigationalSystemOfMarks_All { get { return Get<bool>("NavigationalSystemOfMarks_All"); } set { Set("NavigationalSystemOfMarks_All", value); } }
			public bool NavigationalSystemOfMarks_Base { get { return Get<bool>("NavigationalSystemOfMarks_Base"); } set { Set("NavigationalSystemOfMarks_Base", value); } }
			public bool NavigationalSystemOfMarks_Standard { get { return Get<bool>("NavigationalSystemOfMarks_Standard"); } set { Set("NavigationalSystemOfMarks_Standard", value); } }
			public bool PrecautionaryAreasAll { get { return Get<bool>("PrecautionaryAreasAll"); } set { Set("PrecautionaryAreasAll", value); } }
			public bool PrecautionaryAreasBase { get { return Get<bool>("PrecautionaryAreasBase"); } set { Set("PrecautionaryAreasBase", value); } }
			public bool PrecautionaryAreasStandard { get { return Get<bool>("PrecautionaryAreasStandard"); } set { Set("PrecautionaryAreasStandard", value); } }
			public bool QualityOfDataAll { get { return Get<bool>("QualityOfDataAll"); } set { Set("QualityOfDataAll", value); } }
			public bool QualityOfDataBase { get { return Get<bool>("QualityOfDataBase"); } set { Set("QualityOfDataBase", value); } }
			public bool QualityOfDataStandard { get { return Get<bool>("QualityOfDataStandard"); } set { Set("QualityOfDataStandard", value); } }
			public bool RadioCallInPoints_All { get { return Get<bool>("RadioCallInPoints_All"); } set { Set("RadioCallInPoints_All", value); } }
			public bool RadioCallInPoints_Base { get { return Get<bool>("RadioCallInPoints_Base"); } set { Set("RadioCallInPoints_Base", value); } }
			public bool RadioCallInPoints_Standard { get { return Get<bool>("RadioCallInPoints_Standard"); } set { Set("RadioCallInPoints_Standard", value); } }
			public double SafetyContourLength { get { return Get<double>("SafetyContourLength"); } set { Set("SafetyContourLength", value); } }
			public double SafetyDepthLength { get { return Get<double>("SafetyDepthLength"); } set { Set("SafetyDepthLength", value); } }
			public bool SeabedAreasAll { get { return Get<bool>("SeabedAreasAll"); } set { Set("SeabedAreasAll", value); } }
			public bool SeabedAreasBase { get { return Get<bool>("SeabedAreasBase"); } set { Set("SeabedAreasBase", value); } }
			public bool SeabedAreasStandard { get { return Get<bool>("SeabedAreasStandard"); } set { Set("SeabedAreasStandard", value); } }
			public double ShallowContourLength { get { return Get<double>("ShallowContourLength"); } set { Set("ShallowContourLength", value); } }
			/// <summary>
			/// ShowDepthContourLabels, ShowImportantTextOnly, ShowLightDescriptions, ShowSoundings
			/// and ShowWaterTurbulence are single flags beside triples for the same feature. The
			/// row stores both and ties neither to the other.
			/// </summary>
			public bool ShowDepthContourLabels { get { return Get<bool>("ShowDepthContourLabels"); } set { Set("ShowDepthContourLabels", value); } }
			public bool ShowFractionalSoundings { get { return Get<bool>("ShowFractionalSoundings"); } set { Set("ShowFractionalSoundings", value); } }
			public bool ShowImportantTextOnly { get { return Get<bool>("ShowImportantTextOnly"); } set { Set("ShowImportantTextOnly", value); } }
			public bool ShowLightDescriptions { get { return Get<bool>("ShowLightDescriptions"); } set { Set("ShowLightDescriptions", value); } }
			public bool ShowSoundings { get { return Get<bool>("ShowSoundings"); } set { Set("ShowSoundings", value); } }
			public bool ShowWaterTurbulence { get { return Get<bool>("ShowWaterTurbulence"); } set { Set("ShowWaterTurbulence", value); } }
			/// <summary>
			/// SoundingSize and SoundingSizeEnum are two int columns, a size and an enum value.
			/// TextSize and TextSizeEnum are paired the same way, and nothing here keeps either
			/// pair consistent.
			/// </summary>
			public int SoundingSize { get { return Get<int>("SoundingSize"); } set { Set("SoundingSize", value); } }
			public int SoundingSizeEnum { get { return Get<int>("SoundingSizeEnum"); } set { Set("SoundingSizeEnum", value); } }
			public bool SoundingsAll { get { return Get<bool>("SoundingsAll"); } set { Set("SoundingsAll", value); } }
			public bool SoundingsBase { get { return Get<bool>("SoundingsBase"); } set { Set("SoundingsBase", value); } }
			public bool SoundingsStandard { get { return Get<bool>("SoundingsStandard"); } set { Set("SoundingsStandard", value); } }
			/// <summary>
			/// This triple uses AllOther where the other triples use All.
			/// </summary>
			public bool StrictImoAllOther { get { return Get<bool>("StrictImoAllOther"); } set { Set("StrictImoAllOther", value); } }
			public bool StrictImoBase { get { return Get<bool>("StrictImoBase"); } set { Set("StrictImoBase", value); } }
			public bool StrictImoStandard { get { return Get<bool>("StrictImoStandard"); } set { Set("StrictImoStandard", value); } }
			public bool SubmarineCableAll { get { return Get<bool>("SubmarineCableAll"); } set { Set("SubmarineCableAll", value); } }
			public bool SubmarineCableBase { get { return Get<bool>("SubmarineCableBase"); } set { Set("SubmarineCableBase", value); } }
			public bool SubmarineCableStandard { get { return Get<bool>("SubmarineCableStandard"); } set { Set("SubmarineCableStandard", value); } }
			public int SymbolSizeEnum { get { return Get<int>("SymbolSizeEnum"); } set { Set("SymbolSizeEnum", value); } }
			public bool TextAll { get { return Get<bool>("TextAll"); } set { Set("TextAll", value); } }
			public bool TextBase { get { return Get<bool>("TextBase"); } set { Set("TextBase", value); } }
			public int TextSize { get { return Get<int>("TextSize"); } set { Set("TextSize", value); } }
			public int TextSizeEnum { get { return Get<int>("TextSizeEnum"); } set { Set("TextSizeEnum", value); } }
			public bool TextStandard { get { return Get<bool>("TextStandard"); } set { Set("TextStandard", value); } }
			public bool TrafficSeparationSchemes_All { get { return Get<bool>("TrafficSeparationSchemes_All"); } set { Set("TrafficSeparationSchemes_All", value); } }
			public bool TrafficSeparationSchemes_Base { get { return Get<bool>("TrafficSeparationSchemes_Base"); } set { Set("TrafficSeparationSchemes_Base", value); } }
			public bool TrafficSeparationSchemes_Standard { get { return Get<bool>("TrafficSeparationSchemes_Standard"); } set { Set("TrafficSeparationSchemes_Standard", value); } }
			public bool UsePaperChartSymbols { get { return Get<bool>("UsePaperChartSymbols"); } set { Set("UsePaperChartSymbols", value); } }
			/// <summary>
			/// UseSCAMIN and the other Use... flags are single bools with no triple.
			/// </summary>
			public bool UseSCAMIN { get { return Get<bool>("UseSCAMIN"); } set { Set("UseSCAMIN", value); } }
			public bool UseSoundingRange { get { return Get<bool>("UseSoundingRange"); } set { Set("UseSoundingRange", value); } }
			public bool UseSymbolizedAreaBoundarySymbols { get { return Get<bool>("UseSymbolizedAreaBoundarySymbols"); } set { Set("UseSymbolizedAreaBoundarySymbols", value); } }
			public bool WaterTurbulenceAll { get { return Get<bool>("WaterTurbulenceAll"); } set { Set("WaterTurbulenceAll", value); } }
			public bool WaterTurbulenceBase { get { return Get<bool>("WaterTurbulenceBase"); } set { Set("WaterTurbulenceBase", value); } }
			public bool WaterTurbulenceStandard { get { return Get<bool>("WaterTurbulenceStandard"); } set { Set("WaterTurbulenceStandard", value); } }
		}
		#endregion

		#region S63Info
		/// <summary>
		/// Built with null for the key, like ChartUpdaterCHSSettings, so it has no FindByProfile.
		/// Rows are found through Rows or DataTable.Select on Profile.
		/// </summary>
		public class S63InfoDataTable : TypedTable<S63InfoRow>
		{
			public S63InfoDataTable() : base("S63Info", null)
			{
			}

			public S63InfoRow NewS63InfoRow()
			{
				return (S63InfoRow)NewRow();
			}
		}

		/// <summary>
		/// Holds three strings beside Profile (PermitFile, ProductsFile, UserPermit). The row
		/// stores them as given and reads no files.
		/// </summary>
		public class S63InfoRow : TypedRow
		{
			internal S63InfoRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public string PermitFile { get { return Get<string>("PermitFile"); } set { Set("PermitFile", value); } }
			public string ProductsFile { get { return Get<string>("ProductsFile"); } set { Set("ProductsFile", value); } }
			public string UserPermit { get { return Get<string>("UserPermit"); } set { Set("UserPermit", value); } }
		}
		#endregion

		#region SimulationOptions
		/// <summary>
		/// Simulation options per profile, keyed by Profile.
		/// </summary>
		public class SimulationOptionsDataTable : TypedTable<SimulationOptionsRow>
		{
			public SimulationOptionsDataTable() : base("SimulationOptions", "Profile")
			{
			}

			public SimulationOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public SimulationOptionsRow NewSimulationOptionsRow()
			{
				return (SimulationOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds two enum-valued ints (PropellerControlEnum, SimulatorVesselEnum), a LookAheadTime
		/// double and three flags. The ints keep their meaning only while those enums keep their
		/// numbering.
		/// </summary>
		public class SimulationOptionsRow : TypedRow
		{
			internal SimulationOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool LookAheadEnabled { get { return Get<bool>("LookAheadEnabled"); } set { Set("LookAheadEnabled", value); } }
			/// <summary>
			/// LookAheadTime is a double, while VesselOptions stores ROTPredictor as a TimeSpan, so
			/// time-like settings use different types across tables.
			/// </summary>
			public double LookAheadTime { get { return Get<double>("LookAheadTime"); } set { Set("LookAheadTime", value); } }
			public int PropellerControlEnum { get { return Get<int>("PropellerControlEnum"); } set { Set("PropellerControlEnum", value); } }
			public bool ShowSwath { get { return Get<bool>("ShowSwath"); } set { Set("ShowSwath", value); } }
			public int SimulatorVesselEnum { get { return Get<int>("SimulatorVesselEnum"); } set { Set("SimulatorVesselEnum", value); } }
			public bool TightEasyTurn { get { return Get<bool>("TightEasyTurn"); } set { Set("TightEasyTurn", value); } }
		}
		#endregion

		#region StoredPositions
		/// <summary>
		/// Stored chart positions, one row per profile, keyed by Profile.
		/// </summary>
		public class StoredPositionsDataTable : TypedTable<StoredPositionsRow>
		{
			public StoredPositionsDataTable() : base("StoredPositions", "Profile")
			{
			}

			public StoredPositionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public StoredPositionsRow NewStoredPositionsRow()
			{
				return (StoredPositionsRow)NewRow();
			}
		}

		/// <summary>
		/// Every column is a string. Names, Positions, Descriptions and Scales can each hold
		/// several entries in one string, with separators set by the code that writes them. The
		/// four corners are each stored as a Coord string and a Name string.
		/// </summary>
		public class StoredPositionsRow : TypedRow
		{
			internal StoredPositionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			/// <summary>
			/// BotLeft, BotRight, TopLeft and TopRight each have a Coord and a Name string, and
			/// coordinates are not parsed here.
			/// </summary>
			public string BotLeftCoord { get { return Get<string>("BotLeftCoord"); } set { Set("BotLeftCoord", value); } }
			public string BotLeftName { get { return Get<string>("BotLeftName"); } set { Set("BotLeftName", value); } }
			public string BotRightCoord { get { return Get<string>("BotRightCoord"); } set { Set("BotRightCoord", value); } }
			public string BotRightName { get { return Get<string>("BotRightName"); } set { Set("BotRightName", value); } }
			public string Descriptions { get { return Get<string>("Descriptions"); } set { Set("Descriptions", value); } }
			public string Names { get { return Get<string>("Names"); } set { Set("Names", value); } }
			/// <summary>
			/// Positions is one string. The row does not parse coordinates or check that it lines
			/// up with Names, Descriptions or Scales.
			/// </summary>
			public string Positions { get { return Get<string>("Positions"); } set { Set("Positions", value); } }
			public string Scales { get { return Get<string>("Scales"); } set { Set("Scales", value); } }
			public string TopLeftCoord { get { return Get<string>("TopLeftCoord"); } set { Set("TopLeftCoord", value); } }
			public string TopLeftName { get { return Get<string>("TopLeftName"); } set { Set("TopLeftName", value); } }
			public string TopRightCoord { get { return Get<string>("TopRightCoord"); } set { Set("TopRightCoord", value); } }
			public string TopRightName { get { return Get<string>("TopRightName"); } set { Set("TopRightName", value); } }
		}
		#endregion

		#region TrackToRouteOptions
		/// <summary>
		/// TrackToRoute options per profile, keyed by Profile.
		/// </summary>
		public class TrackToRouteOptionsDataTable : TypedTable<TrackToRouteOptionsRow>
		{
			public TrackToRouteOptionsDataTable() : base("TrackToRouteOptions", "Profile")
			{
			}

			public TrackToRouteOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public TrackToRouteOptionsRow NewTrackToRouteOptionsRow()
			{
				return (TrackToRouteOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Holds four doubles (CourseChangeAngle, MinDistance, SpeedChange, StoppedSpeed) and
		/// UseMinDistance, which sits beside MinDistance.
		/// </summary>
		public class TrackToRouteOptionsRow : TypedRow
		{
			internal TrackToRouteOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public double CourseChangeAngle { get { return Get<double>("CourseChangeAngle"); } set { Set("CourseChangeAngle", value); } }
			public double MinDistance { get { return Get<double>("MinDistance"); } set { Set("MinDistance", value); } }
			public double SpeedChange { get { return Get<double>("SpeedChange"); } set { Set("SpeedChange", value); } }
			public double StoppedSpeed { get { return Get<double>("StoppedSpeed"); } set { Set("StoppedSpeed", value); } }
			public bool UseMinDistance { get { return Get<bool>("UseMinDistance"); } set { Set("UseMinDistance", value); } }
		}
		#endregion

		#region UnitOptions
		/// <summary>
		/// Unit and format choices per profile, keyed by Profile.
		/// </summary>
		public class UnitOptionsDataTable : TypedTable<UnitOptionsRow>
		{
			public UnitOptionsDataTable() : base("UnitOptions", "Profile")
			{
			}

			public UnitOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public UnitOptionsRow NewUnitOptionsRow()
			{
				return (UnitOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Most columns are Enum-suffixed ints holding an enum's value. The rest are per-quantity
		/// DecimalPlaces ints, two format strings (LatLonFormat and TimeFormat) and
		/// DopplerSpeedUnits, an int without the Enum suffix.
		/// </summary>
		public class UnitOptionsRow : TypedRow
		{
			internal UnitOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public int AngleUnitsEnum { get { return Get<int>("AngleUnitsEnum"); } set { Set("AngleUnitsEnum", value); } }
			public int BearingDecimalPlaces { get { return Get<int>("BearingDecimalPlaces"); } set { Set("BearingDecimalPlaces", value); } }
			public int BearingUnitsEnum { get { return Get<int>("BearingUnitsEnum"); } set { Set("BearingUnitsEnum", value); } }
			public int BoatDimensionUnitsEnum { get { return Get<int>("BoatDimensionUnitsEnum"); } set { Set("BoatDimensionUnitsEnum", value); } }
			public int CoordinateUnitsEnum { get { return Get<int>("CoordinateUnitsEnum"); } set { Set("CoordinateUnitsEnum", value); } }
			/// <summary>
			/// Sits beside BearingDecimalPlaces, DistanceDecimalPlaces, SpeedDecimalPlaces and
			/// XTEDecimalPlaces, and each is independent. No range is checked, so negative counts
			/// are stored as given.
			/// </summary>
			public int DecimalPlaces { get { return Get<int>("DecimalPlaces"); } set { Set("DecimalPlaces", value); } }
			public int DepthUnitsEnum { get { return Get<int>("DepthUnitsEnum"); } set { Set("DepthUnitsEnum", value); } }
			public int DistanceDecimalPlaces { get { return Get<int>("DistanceDecimalPlaces"); } set { Set("DistanceDecimalPlaces", value); } }
			/// <summary>
			/// A double with no stored unit.
			/// </summary>
			public double DistanceThreshold { get { return Get<double>("DistanceThreshold"); } set { Set("DistanceThreshold", value); } }
			public int DistanceUnitsEnum { get { return Get<int>("DistanceUnitsEnum"); } set { Set("DistanceUnitsEnum", value); } }
			public int DopplerSpeedUnits { get { return Get<int>("DopplerSpeedUnits"); } set { Set("DopplerSpeedUnits", value); } }
			public int ElevationUnitsEnum { get { return Get<int>("ElevationUnitsEnum"); } set { Set("ElevationUnitsEnum", value); } }
			public int FuelRateUnitsEnum { get { return Get<int>("FuelRateUnitsEnum"); } set { Set("FuelRateUnitsEnum", value); } }
			public int FuelUnitsEnum { get { return Get<int>("FuelUnitsEnum"); } set { Set("FuelUnitsEnum", value); } }
			/// <summary>
			/// LatLonFormat and TimeFormat are free strings, and the row does not validate them as
			/// format patterns.
			/// </summary>
			public string LatLonFormat { get { return Get<string>("LatLonFormat"); } set { Set("LatLonFormat", value); } }
			public bool ShowDaysInTimeInterval { get { return Get<bool>("ShowDaysInTimeInterval"); } set { Set("ShowDaysInTimeInterval", value); } }
			public bool ShowSecondsInTimeInterval { get { return Get<bool>("ShowSecondsInTimeInterval"); } set { Set("ShowSecondsInTimeInterval", value); } }
			public int SpeedDecimalPlaces { get { return Get<int>("SpeedDecimalPlaces"); } set { Set("SpeedDecimalPlaces", value); } }
			public int SpeedUnitsEnum { get { return Get<int>("SpeedUnitsEnum"); } set { Set("SpeedUnitsEnum", value); } }
			public int TemperatureUnitsEnum { get { return Get<int>("TemperatureUnitsEnum"); } set { Set("TemperatureUnitsEnum", value); } }
			public string TimeFormat { get { return Get<string>("TimeFormat"); } set { Set("TimeFormat", value); } }
			public int TimeIntervalUnitsEnum { get { return Get<int>("TimeIntervalUnitsEnum"); } set { Set("TimeIntervalUnitsEnum", value); } }
			public int TurnRateUnitsEnum { get { return Get<int>("TurnRateUnitsEnum"); } set { Set("TurnRateUnitsEnum", value); } }
			public int XTEDecimalPlaces { get { return Get<int>("XTEDecimalPlaces"); } set { Set("XTEDecimalPlaces", value); } }
			public int XTEUnitsEnum { get { return Get<int>("XTEUnitsEnum"); } set { Set("XTEUnitsEnum", value); } }
		}
		#endregion

		#region UserInfo
		/// <summary>
		/// User and sync account details per profile, keyed by Profile.
		/// </summary>
		public class UserInfoDataTable : TypedTable<UserInfoRow>
		{
			public UserInfoDataTable() : base("UserInfo", "Profile")
			{
			}

			public UserInfoRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public UserInfoRow NewUserInfoRow()
			{
				return (UserInfoRow)NewRow();
			}
		}

		/// <summary>
		/// Name here is an ordinary column, not the key, and differs from Profiles.Name; lookups go
		/// by Profile.
		/// </summary>
		public class UserInfoRow : TypedRow
		{
			internal UserInfoRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public string CloudPassword { get { return Get<string>("CloudPassword"); } set { Set("CloudPassword", value); } }
			public string CloudPath { get { return Get<string>("CloudPath"); } set { Set("CloudPath", value); } }
			public string CloudUsername { get { return Get<string>("CloudUsername"); } set { Set("CloudUsername", value); } }
			public string Email { get { return Get<string>("Email"); } set { Set("Email", value); } }
			public string Name { get { return Get<string>("Name"); } set { Set("Name", value); } }
			public bool SyncOnStartup { get { return Get<bool>("SyncOnStartup"); } set { Set("SyncOnStartup", value); } }
			public bool TLSEncryption { get { return Get<bool>("TLSEncryption"); } set { Set("TLSEncryption", value); } }
		}
		#endregion

		#region VesselOptions
		/// <summary>
		/// Vessel shape, dimensions and predictor options per profile, keyed by Profile.
		/// </summary>
		public class VesselOptionsDataTable : TypedTable<VesselOptionsRow>
		{
			public VesselOptionsDataTable() : base("VesselOptions", "Profile")
			{
			}

			public VesselOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public VesselOptionsRow NewVesselOptionsRow()
			{
				return (VesselOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Dimensions are doubles (Length, WidthLength, DraftLength and the conning offsets), and
		/// predictor settings mix doubles, ints and flags. ROTPredictor is the only TimeSpan column
		/// in the DataSet.
		/// </summary>
		public class VesselOptionsRow : TypedRow
		{
			internal VesselOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool COGLookAheadEnabled { get { return Get<bool>("COGLookAheadEnabled"); } set { Set("COGLookAheadEnabled", value); } }
			public double COGPredictor { get { return Get<double>("COGPredictor"); } set { Set("COGPredictor", value); } }
			public double ConningXOffsetLength { get { return Get<double>("ConningXOffsetLength"); } set { Set("ConningXOffsetLength", value); } }
			public double ConningYOffsetLength { get { return Get<double>("ConningYOffsetLength"); } set { Set("ConningYOffsetLength", value); } }
			public double DraftLength { get { return Get<double>("DraftLength"); } set { Set("DraftLength", value); } }
			public bool ExtendedVectors { get { return Get<bool>("ExtendedVectors"); } set { Set("ExtendedVectors", value); } }
			public bool HDGLookAheadEnabled { get { return Get<bool>("HDGLookAheadEnabled"); } set { Set("HDGLookAheadEnabled", value); } }
			public double HDGPredictor { get { return Get<double>("HDGPredictor"); } set { Set("HDGPredictor", value); } }
			/// <summary>
			/// Length has no Length suffix of its own, while WidthLength and DraftLength do. Each
			/// property passes its exact column name.
			/// </summary>
			public double Length { get { return Get<double>("Length"); } set { Set("Length", value); } }
			public int LocationOfOriginEnum { get { return Get<int>("LocationOfOriginEnum"); } set { Set("LocationOfOriginEnum", value); } }
			/// <summary>
			/// An int, so zero or negative counts are stored as given.
			/// </summary>
			public int NumberOfPredictedHeadings { get { return Get<int>("NumberOfPredictedHeadings"); } set { Set("NumberOfPredictedHeadings", value); } }
			/// <summary>
			/// Set stores a TimeSpan, while the other predictor values in this row are doubles, so
			/// mixing them needs a conversion. For example, 30 seconds is TimeSpan.FromSeconds(30),
			/// not 30.0.
			/// </summary>
			public TimeSpan ROTPredictor { get { return Get<TimeSpan>("ROTPredictor"); } set { Set("ROTPredictor", value); } }
			/// <summary>
			/// Shape is a free string, and the accepted shapes are set by the code that reads it.
			/// </summary>
			public string Shape { get { return Get<string>("Shape"); } set { Set("Shape", value); } }
			public bool ShowBullsEyeWhenNotToScale { get { return Get<bool>("ShowBullsEyeWhenNotToScale"); } set { Set("ShowBullsEyeWhenNotToScale", value); } }
			public bool ShowOnlyPrimary { get { return Get<bool>("ShowOnlyPrimary"); } set { Set("ShowOnlyPrimary", value); } }
			public bool SweptPathEnabled { get { return Get<bool>("SweptPathEnabled"); } set { Set("SweptPathEnabled", value); } }
			public double TurningRadius { get { return Get<double>("TurningRadius"); } set { Set("TurningRadius", value); } }
			public bool VesselPredictorAsOutline { get { return Get<bool>("VesselPredictorAsOutline"); } set { Set("VesselPredictorAsOutline", value); } }
			/// <summary>
			/// Day and night predictor colours are ints and their opacities are doubles, one pair
			/// per mode. Unlike ColorOptions, there is no dusk pair.
			/// </summary>
			public int VesselPredictorDayColor { get { return Get<int>("VesselPredictorDayColor"); } set { Set("VesselPredictorDayColor", value); } }
			public double VesselPredictorDayOpacity { get { return Get<double>("VesselPredictorDayOpacity"); } set { Set("VesselPredictorDayOpacity", value); } }
			public bool VesselPredictorEnabled { get { return Get<bool>("VesselPredictorEnabled"); } set { Set("VesselPredictorEnabled", value); } }
			public int VesselPredictorNightColor { get { return Get<int>("VesselPredictorNightColor"); } set { Set("VesselPredictorNightColor", value); } }
			public double VesselPredictorNightOpacity { get { return Get<double>("VesselPredictorNightOpacity"); } set { Set("VesselPredictorNightOpacity", value); } }
			public bool VesselPredictorOutlineWhenSolid { get { return Get<bool>("VesselPredictorOutlineWhenSolid"); } set { Set("VesselPredictorOutlineWhenSolid", value); } }
			/// <summary>
			/// An int with no range check.
			/// </summary>
			public int VesselPredictorWeight { get { return Get<int>("VesselPredictorWeight"); } set { Set("VesselPredictorWeight", value); } }
			public double WidthLength { get { return Get<double>("WidthLength"); } set { Set("WidthLength", value); } }
		}
		#endregion

		#region WPFSizing
		/// <summary>
		/// Window layout state per profile, keyed by Profile.
		/// </summary>
		public class WPFSizingDataTable : TypedTable<WPFSizingRow>
		{
			public WPFSizingDataTable() : base("WPFSizing", "Profile")
			{
			}

			public WPFSizingRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public WPFSizingRow NewWPFSizingRow()
			{
				// Rows from here start detached with column defaults. Only AlarmOptions in this
				// class sets a column default in its constructor, so this row holds whatever each
				// column's default is until assigned.
				return (WPFSizingRow)NewRow();
			}
		}

		/// <summary>
		/// Holds X/Y doubles for the alarm dialog and device manager positions, and Checked flags
		/// that match the seven device tables one for one (AIS, Anemometer, ARPA, Autopilot,
		/// DepthSounder, GPS, Gyro). Three Show flags complete the row.
		/// </summary>
		public class WPFSizingRow : TypedRow
		{
			internal WPFSizingRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool AisChecked { get { return Get<bool>("AisChecked"); } set { Set("AisChecked", value); } }
			/// <summary>
			/// Positions are stored as given, and the row does not check them against any display
			/// size.
			/// </summary>
			public double AlarmDialogX { get { return Get<double>("AlarmDialogX"); } set { Set("AlarmDialogX", value); } }
			public double AlarmDialogY { get { return Get<double>("AlarmDialogY"); } set { Set("AlarmDialogY", value); } }
			public bool AnemometerChecked { get { return Get<bool>("AnemometerChecked"); } set { Set("AnemometerChecked", value); } }
			public bool ArpaChecked { get { return Get<bool>("ArpaChecked"); } set { Set("ArpaChecked", value); } }
			public bool AutopilotChecked { get { return Get<bool>("AutopilotChecked"); } set { Set("AutopilotChecked", value); } }
			public bool DepthSounderChecked { get { return Get<bool>("DepthSounderChecked"); } set { Set("DepthSounderChecked", value); } }
			public double DeviceManagerX { get { return Get<double>("DeviceManagerX"); } set { Set("DeviceManagerX", value); } }
			public double DeviceManagerY { get { return Get<double>("DeviceManagerY"); } set { Set("DeviceManagerY", value); } }
			public bool GpsChecked { get { return Get<bool>("GpsChecked"); } set { Set("GpsChecked", value); } }
			public bool GyroChecked { get { return Get<bool>("GyroChecked"); } set { Set("GyroChecked", value); } }
			public bool ShowMain { get { return Get<bool>("ShowMain"); } set { Set("ShowMain", value); } }
			public bool ShowNavObj { get { return Get<bool>("ShowNavObj"); } set { Set("ShowNavObj", value); } }
			/// <summary>
			/// ShowMain, ShowNavObj and ShowUtilities are independent flags, and the row allows all
			/// three off.
			/// </summary>
			public bool ShowUtilities { get { return Get<bool>("ShowUtilities"); } set { Set("ShowUtilities", value); } }
		}
		#endregion

		#region ZenriTixOptions
		/// <summary>
		/// ZenriTix chart display options per profile, keyed by Profile.
		/// </summary>
		public class ZenriTixOptionsDataTable : TypedTable<ZenriTixOptionsRow>
		{
			public ZenriTixOptionsDataTable() : base("ZenriTixOptions", "Profile")
			{
			}

			/// <summary>
			/// Returns the base Find result for the profile key. A caller that needs a row for a
			/// profile without one creates it with NewZenriTixOptionsRow, sets Profile and adds it
			/// through Rows.Add.
			/// </summary>
			public ZenriTixOptionsRow FindByProfile(string profile)
			{
				return Find(profile);
			}

			public ZenriTixOptionsRow NewZenriTixOptionsRow()
			{
				return (ZenriTixOptionsRow)NewRow();
			}
		}

		/// <summary>
		/// Mostly bool layer flags, plus five enum-valued ints (CartridgeEnum, IconTextSizeEnum,
		/// MarineEnum, PointOfEnum, TextRotationEnum) and two doubles. SafetyContourLength and
		/// SafetyDepthLength share their names with S57Options columns but are separate values in a
		/// separate table.
		/// </summary>
		public class ZenriTixOptionsRow : TypedRow
		{
			internal ZenriTixOptionsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Profile { get { return Get<string>("Profile"); } set { Set("Profile", value); } }
			public bool AeroIDs { get { return Get<bool>("AeroIDs"); } set { Set("AeroIDs", value); } }
			public bool Airports { get { return Get<bool>("Airports"); } set { Set("Airports", value); } }
			public bool AreaContours { get { return Get<bool>("AreaContours"); } set { Set("AreaContours", value); } }
			public bool AreaPatterns { get { return Get<bool>("AreaPatterns"); } set { Set("AreaPatterns", value); } }
			public bool Buoys { get { return Get<bool>("Buoys"); } set { Set("Buoys", value); } }
			public int CartridgeEnum { get { return Get<int>("CartridgeEnum"); } set { Set("CartridgeEnum", value); } }
			public bool CautionAreas { get { return Get<bool>("CautionAreas"); } set { Set("CautionAreas", value); } }
			public bool ChartLock { get { return Get<bool>("ChartLock"); } set { Set("ChartLock", value); } }
			public bool ControlledAirspace { get { return Get<bool>("ControlledAirspace"); } set { Set("ControlledAirspace", value); } }
			public bool CulturalFeatures { get { return Get<bool>("CulturalFeatures"); } set { Set("CulturalFeatures", value); } }
			/// <summary>
			/// The property and its column string are both DepthCountourLabels, spelt differently
			/// from S57Options' DepthContourLabels columns, so one list of names shared by the two
			/// tables would not match.
			/// </summary>
			public bool DepthCountourLabels { get { return Get<bool>("DepthCountourLabels"); } set { Set("DepthCountourLabels", value); } }
			public bool Depths { get { return Get<bool>("Depths"); } set { Set("Depths", value); } }
			public bool EnableAntiClutter { get { return Get<bool>("EnableAntiClutter"); } set { Set("EnableAntiClutter", value); } }
			public bool EnableObjectOverlap { get { return Get<bool>("EnableObjectOverlap"); } set { Set("EnableObjectOverlap", value); } }
			public bool EnrouteComms { get { return Get<bool>("EnrouteComms"); } set { Set("EnrouteComms", value); } }
			public bool FIR { get { return Get<bool>("FIR"); } set { Set("FIR", value); } }
			public bool Grid { get { return Get<bool>("Grid"); } set { Set("Grid", value); } }
			public int IconTextSizeEnum { get { return Get<int>("IconTextSizeEnum"); } set { Set("IconTextSizeEnum", value); } }
			public bool Intersection { get { return Get<bool>("Intersection"); } set { Set("Intersection", value); } }
			public bool Landmarks { get { return Get<bool>("Landmarks"); } set { Set("Landmarks", value); } }
			public bool LightAnimations { get { return Get<bool>("LightAnimations"); } set { Set("LightAnimations", value); } }
			public bool LightLetters { get { return Get<bool>("LightLetters"); } set { Set("LightLetters", value); } }
			public bool LightSectors { get { return Get<bool>("LightSectors"); } set { Set("LightSectors", value); } }
			public bool Lights { get { return Get<bool>("Lights"); } set { Set("Lights", value); } }
			public bool MORA { get { return Get<bool>("MORA"); } set { Set("MORA", value); } }
			public int MarineEnum { get { return Get<int>("MarineEnum"); } set { Set("MarineEnum", value); } }
			public bool MixingLevels { get { return Get<bool>("MixingLevels"); } set { Set("MixingLevels", value); } }
			public bool NDB { get { return Get<bool>("NDB"); } set { Set("NDB", value); } }
			public bool Names { get { return Get<bool>("Names"); } set { Set("Names", value); } }
			public bool NaturalFeatures { get { return Get<bool>("NaturalFeatures"); } set { Set("NaturalFeatures", value); } }
			public bool NatureOfSeabed { get { return Get<bool>("NatureOfSeabed"); } set { Set("NatureOfSeabed", value); } }
			public bool OverZoom { get { return Get<bool>("OverZoom"); } set { Set("OverZoom", value); } }
			public int PointOfEnum { get { return Get<int>("PointOfEnum"); } set { Set("PointOfEnum", value); } }
			public bool Ports { get { return Get<bool>("Ports"); } set { Set("Ports", value); } }
			public bool Railways { get { return Get<bool>("Railways"); } set { Set("Railways", value); } }
			public bool RestrictedAreas { get { return Get<bool>("RestrictedAreas"); } set { Set("RestrictedAreas", value); } }
			public bool Rivers { get { return Get<bool>("Rivers"); } set { Set("Rivers", value); } }
			public bool Roads { get { return Get<bool>("Roads"); } set { Set("Roads", value); } }
			public double SafetyContourLength { get { return Get<double>("SafetyContourLength"); } set { Set("SafetyContourLength", value); } }
			public double SafetyDepthLength { get { return Get<double>("SafetyDepthLength"); } set { Set("SafetyDepthLength", value); } }
			public bool ShowValueAddedData { get { return Get<bool>("ShowValueAddedData"); } set { Set("ShowValueAddedData", value); } }
			public bool Signals { get { return Get<bool>("Signals"); } set { Set("Signals", value); } }
			public bool SkipEmptyLevels { get { return Get<bool>("SkipEmptyLevels"); } set { Set("SkipEmptyLevels", value); } }
			public bool Soundings { get { return Get<bool>("Soundings"); } set { Set("Soundings", value); } }
			public int TextRotationEnum { get { return Get<int>("TextRotationEnum"); } set { Set("TextRotationEnum", value); } }
			public bool TidesCurrents { get { return Get<bool>("TidesCurrents"); } set { Set("TidesCurrents", value); } }
			public bool TracksRoutes { get { return Get<bool>("TracksRoutes"); } set { Set("TracksRoutes", value); } }
			public bool TrueScales { get { return Get<bool>("TrueScales"); } set { Set("TrueScales", value); } }
			/// <summary>
			/// TwoColorShading here and FourColorShading in S57Options are separate flags in
			/// different tables.
			/// </summary>
			public bool TwoColorShading { get { return Get<bool>("TwoColorShading"); } set { Set("TwoColorShading", value); } }
			public bool UnderWaterObjects { get { return Get<bool>("UnderWaterObjects"); } set { Set("UnderWaterObjects", value); } }
			public bool UseHumanDataDictionary { get { return Get<bool>("UseHumanDataDictionary"); } set { Set("UseHumanDataDictionary", value); } }
			public bool VOR { get { return Get<bool>("VOR"); } set { Set("VOR", value); } }
			public bool VerticalObstructions { get { return Get<bool>("VerticalObstructions"); } set { Set("VerticalObstructions", value); } }
			/// <summary>
			/// VirtualCatography is the string passed to both Get and Set, so renaming this column
			/// means changing both occurrences on this line.
			/// </summary>
			public bool VirtualCatography { get { return Get<bool>("VirtualCatography"); } set { Set("VirtualCatography", value); } }
		}
		#endregion
	}
}
