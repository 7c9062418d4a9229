/*
 * Moves chart display settings between live components and rows of the profile dataset mDataSet,
 * one row per profile. LoadS57Options copies the current profile's S57Options row into the
 * PLOptions component and then calls OnSettingsChanged. The Save methods go the other way: they
 * copy PLOptions, the ViewManager's ChartViewOptions, the ZenriTix singleton and the S63 file
 * locater into rows keyed by profile name. When no row exists they create one, and they accept
 * changes so the table shows no pending edits. MigrateOldDisplayCategorySettings spreads legacy
 * single flags into Base, Standard and All columns across every S57 row, and
 * LoadCommsManagerSettings reads global settings to decide whether the PPN manager connects.
 */
using System;
using System.Xml.Serialization;
using ErrorLog = AlreRo.Common.Fundamental.Foundation.ErrorLog;
using System.Data;
using System.Windows.Forms;

using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation;
using AlreRo.Common.Modeling.Mapping.View;

using ApplicationManager = AlreRo.Common.Fundamental.Foundation.ApplicationManager;
using ComponentToolbox = AlreRo.Common.Fundamental.Foundation.ComponentToolbox;

using Measure = AlreRo.Common.Fundamental.Utility.Units.Measure;

namespace AlreRo.Application.Profiles
{
	public partial class ProfileManager
	{	
		#region S57Options
		/// <summary>
		/// Reads the S57Options row for ProfileName and pushes its values into the shared PLOptions
		/// component. Nothing changes when the component is missing or the profile has no row. Any
		/// exception is logged. In that case OnSettingsChanged is not reached, so PLOptions may
		/// hold a mix of loaded and earlier values without listeners being told.
		/// </summary>
		private void LoadS57Options()
		{
			try
			{
				PLOptions pl = (ComponentToolbox.GetComponent("PLOptions") as PLOptions);
				if (pl == null) return;

				// FindByProfile looks the row up by the table's Profile key, so a profile has at
				// most one S57Options row.
				ProfileData.S57OptionsDataTable table = mDataSet.S57Options;
				ProfileData.S57OptionsRow row = table.FindByProfile(this.ProfileName);

				if (row == null) return;

				// Contour and depth columns are narrowed to float here, and SaveS57Options writes
				// the float properties straight back, so the stored numbers keep the same units in
				// both directions.
				pl.DeepContour = (float)row.DeepContourLength;
				pl.DisplayLights = row.DisplayLights;
				pl.DisplayText = row.DisplayText;
				pl.FillDredgedAreas = row.FillDredgedAreas;
				pl.FourColorShading = row.FourColorShading;
				pl.FullLengthLightSectorLines = row.FullLengthLightSectorLines;
				pl.HighlightSafetyContour = row.HighlightSafetyContour;
				pl.MaxExpansionFactor = row.MaxExpansionFactor;
				// Sounding limits are kept as a single base value and rebuilt into Length objects
				// here; SaveS57Options stores MaxSndg.BaseValue and MinSndg.BaseValue, the inverse
				// of this step.
				pl.MaxSndg = Length.CreateDefault(row.MaxSoundingLength);
				pl.MinSndg = Length.CreateDefault(row.MinSoundingLength);
				pl.SafetyContour = (float)row.SafetyContourLength;
				pl.SafetyDepth = (float)row.SafetyDepthLength;
				pl.ShallowContour = (float)row.ShallowContourLength;
				pl.ShowDepthContourLabels = row.ShowDepthContourLabels;
				pl.ShowFractionalSoundings = row.ShowFractionalSoundings;
				pl.ShowImportantTextOnly = row.ShowImportantTextOnly;
				pl.ShowLightDesc = row.ShowLightDescriptions;
				pl.ShowSoundings = row.ShowSoundings;
				pl.ShowWaterTurbulence = row.ShowWaterTurbulence;
				pl.UsePaperChartSymbols = row.UsePaperChartSymbols;
				pl.UseScaleRanges = row.UseSCAMIN;
				pl.UseSoundingRange = row.UseSoundingRange;
				pl.UseSymbolizedAreaBoundarySymbols = row.UseSymbolizedAreaBoundarySymbols;
				// The stored integer is cast straight to the enum, so the column must hold one of
				// DisplayCategory's numeric values; SaveS57Options writes (int)pl.DisplayCategory.
				pl.DisplayCategory = (PresentationLibrary.DisplayCategory)row.DisplayCategoryEnum;
				
				//Text Size.
				if (row.TextSize > 0)
					pl.TextSize = row.TextSize;
				else
				{
					// A positive TextSize wins, and only a zero or negative value falls back to
					// TextSizeEnum. For example, TextSize 0 with Larger gives 17, and with Largest
					// it gives 21. An enum value outside the three cases leaves pl.TextSize as it
					// was. SaveS57Options always stores pl.TextSize, so a saved profile normally
					// takes the positive branch on its next load.
					SizeEnum sizeEnum = (SizeEnum)row.TextSizeEnum;

					switch (sizeEnum)
					{
						case SizeEnum.Normal:
							pl.TextSize = 13;
							break;
						case SizeEnum.Larger:
							pl.TextSize = 17;
							break;
						case SizeEnum.Largest:
							pl.TextSize = 21;
							break;
					}
				}

				//Sounding Size
				if (row.SoundingSize > 0)
					pl.SoundingSize = row.SoundingSize;
				else
				{
					// Same fallback as the text size but with smaller steps: Normal 13, Larger 15,
					// Largest 17. An unmatched value leaves pl.SoundingSize unchanged.
					SizeEnum sizeEnum = (SizeEnum)row.SoundingSizeEnum;

					switch (sizeEnum)
					{
						case SizeEnum.Normal:
							pl.SoundingSize = 13;
							break;
						case SizeEnum.Larger:
							pl.SoundingSize = 15;
							break;
						case SizeEnum.Largest:
							pl.SoundingSize = 17;
							break;
					}
				}

				// Symbol size has no explicit numeric column and always comes from the enum.
				pl.SymbolSize = (SizeEnum)row.SymbolSizeEnum;
				// Feature groups carry flags suffixed Base, Standard and All (StrictImo uses
				// AllOther). The column names and PLOptions property names differ in spelling, and
				// the same pairings are mirrored in SaveS57Options.
				pl.Beacons_All = row.BeaconsAll;
				pl.Beacons_Base = row.BeaconsBase;
				pl.Beacons_Standard = row.BeaconsStandard;
				pl.Buoys_All = row.BuoysAll;
				pl.Buoys_Base = row.BuoysBase;
				pl.Buoys_Standard = row.BuoysStandard;
				pl.DisplayLights_All = row.LightsAll;
				pl.DisplayLights_Base = row.LightsBase;
				pl.DisplayLights_Standard = row.LightsStandard;
				pl.DisplayText_All = row.TextAll;
				pl.DisplayText_Base = row.TextBase;
				pl.DisplayText_Standard = row.TextStandard;
				pl.Lakes_All = row.LakesAll;
				pl.Lakes_Base = row.LakesBase;
				pl.Lakes_Standard = row.LakesStandard;
				pl.LandElevation_All = row.LandElevationAll;
				pl.LandElevation_Base = row.LandElevationBase;
				pl.LandElevation_Standard = row.LandElevationStandard;
				pl.PrecautionaryAreas_All = row.PrecautionaryAreasAll;
				pl.PrecautionaryAreas_Base = row.PrecautionaryAreasBase;
				pl.PrecautionaryAreas_Standard = row.PrecautionaryAreasStandard;
				pl.SeabedAreas_All = row.SeabedAreasAll;
				pl.SeabedAreas_Base = row.SeabedAreasBase;
				pl.SeabedAreas_Standard = row.SeabedAreasStandard;
				pl.ShowAllDepthContours_All = row.DepthContoursAll;
				pl.ShowAllDepthContours_Base = row.DepthContoursBase;
				pl.ShowAllDepthContours_Standard = row.DepthContoursStandard;
				pl.ShowDepthContourLabels_All = row.DepthContourLabelsAll;
				pl.ShowDepthContourLabels_Base = row.DepthContourLabelsBase;
				pl.ShowDepthContourLabels_Standard = row.DepthContourLabelsStandard;
				pl.ShowImportantTextOnly_All = row.ImportantTextOnlyAll;
				pl.ShowImportantTextOnly_Base = row.ImportantTextOnlyBase;
				pl.ShowImportantTextOnly_Standard = row.ImportantTextOnlyStandard;
				pl.ShowQualityOfData_All = row.QualityOfDataAll;
				pl.ShowQualityOfData_Base = row.QualityOfDataBase;
				pl.ShowQualityOfData_Standard = row.QualityOfDataStandard;
				pl.ShowSoundings_All = row.SoundingsAll;
				pl.ShowSoundings_Base = row.SoundingsBase;
				pl.ShowSoundings_Standard = row.SoundingsStandard;
				pl.ShowWaterTurbulence_All = row.WaterTurbulenceAll;
				pl.ShowWaterTurbulence_Base = row.WaterTurbulenceBase;
				pl.ShowWaterTurbulence_Standard = row.WaterTurbulenceStandard;
				pl.SubmarineCables_All = row.SubmarineCableAll;
				pl.SubmarineCables_Base = row.SubmarineCableBase;
				pl.SubmarineCables_Standard = row.SubmarineCableStandard;
				pl.LandShoreFeatures_Base = row.LandShoreFeaturesBase;
				pl.LandShoreFeatures_Standard = row.LandShoreFeaturesStandard;
				pl.LandShoreFeatures_All = row.LandShoreFeaturesAll;
				pl.TrafficSeparationSchemes_Base = row.TrafficSeparationSchemes_Base;
				pl.TrafficSeparationSchemes_Standard = row.TrafficSeparationSchemes_Standard;
				pl.TrafficSeparationSchemes_All = row.TrafficSeparationSchemes_All;
				pl.InshoreTrafficZones_Base = row.InshoreTrafficZones_Base;
				pl.InshoreTrafficZones_Standard = row.InshoreTrafficZones_Standard;
				pl.InshoreTrafficZones_All = row.InshoreTrafficZones_All;
				pl.LightFloatVessel_Base = row.LightFloatVessel_Base;
				pl.LightFloatVessel_Standard = row.LightFloatVessel_Standard;
				pl.LightFloatVessel_All = row.LightFloatVessel_All;
				pl.RadioCallInPoints_Base = row.RadioCallInPoints_Base;
				pl.RadioCallInPoints_Standard = row.RadioCallInPoints_Standard;
				pl.RadioCallInPoints_All = row.RadioCallInPoints_All;
				pl.LightDescriptions_Base = row.LightDescriptions_Base;
				pl.LightDescriptions_Standard = row.LightDescriptions_Standard;
				pl.LightDescriptions_All = row.LightDescriptions_All;
				pl.FullLengthLightSectorLines_Base = row.FullLengthLightSectorLines_Base;
				pl.FullLengthLightSectorLines_Standard = row.FullLengthLightSectorLines_Standard;
				pl.FullLengthLightSectorLines_All = row.FullLengthLightSectorLines_All;
				pl.NavigationalSystemOfMarks_Base = row.NavigationalSystemOfMarks_Base;
				pl.NavigationalSystemOfMarks_Standard = row.NavigationalSystemOfMarks_Standard;
				pl.NavigationalSystemOfMarks_All = row.NavigationalSystemOfMarks_All;
				pl.Berth_Base = row.Berth_Base;
				pl.Berth_Standard = row.Berth_Standard;
				pl.Berth_All = row.Berth_All;
				pl.StrictImoBase = row.StrictImoBase;
				pl.StrictImoStandard = row.StrictImoStandard;
				pl.StrictImoAllOther = row.StrictImoAllOther;
				pl.EnableDynamicDeclutter = row.EnableDynamicDeclutter;


				// Runs after the triples above were copied. For the current profile, the migration
				// overwrites them in PLOptions with the legacy single flags. It also rewrites and
				// clears the flag on every S57Options row, not only this one.
				if (row.IsUpgradeToNewEncFormat == true)
					MigrateOldDisplayCategorySettings();

				// Called after all assignments and any migration, so listeners see the complete
				// set of loaded values.
				pl.OnSettingsChanged();
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error loading S-57 Options");
			}
		}

		/// <summary>
		/// Copies eight legacy single flags of each S57Options row into its Base, Standard and All
		/// columns and clears IsUpgradeToNewEncFormat, so the callers' flag check does not migrate
		/// that row again. For the active profile's row, the same values are also written into
		/// PLOptions. No row is touched when PLOptions is missing. The row edits are left pending:
		/// SaveS57Options accepts them in its finally block, while LoadS57Options does not.
		/// </summary>
		public void MigrateOldDisplayCategorySettings()
		{

			PLOptions pl = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
			if (pl == null)
				return;
			


			ProfileData.S57OptionsDataTable table = mDataSet.S57Options;
			// Walks every row in the table, so all profiles are upgraded at once; a row that has
			// been created but not yet added to the table is not visited.
			foreach (ProfileData.S57OptionsRow row in table)
			{
				// Clean up the old switch.
				row.IsUpgradeToNewEncFormat = false;

				// Port the old settings to the Base, Standard and All settings.
				row.DepthContourLabelsBase = row.DepthContourLabelsStandard = row.DepthContourLabelsAll = row.ShowDepthContourLabels;
				// Chained assignment gives all three columns the same legacy value; for example,
				// ShowImportantTextOnly true sets Base, Standard and All to true.
				row.ImportantTextOnlyBase = row.ImportantTextOnlyStandard = row.ImportantTextOnlyAll = row.ShowImportantTextOnly;
				row.LightDescriptions_Base = row.LightDescriptions_Standard = row.LightDescriptions_All = row.ShowLightDescriptions;
				row.SoundingsBase = row.SoundingsStandard = row.SoundingsAll = row.ShowSoundings;
				row.WaterTurbulenceBase = row.WaterTurbulenceStandard = row.WaterTurbulenceAll = row.ShowWaterTurbulence;
				row.LightsBase = row.LightsStandard = row.LightsAll = row.DisplayLights;
				row.FullLengthLightSectorLines_Base = row.FullLengthLightSectorLines_Standard = row.FullLengthLightSectorLines_All = row.FullLengthLightSectorLines;
				row.TextBase = row.TextStandard = row.TextAll = row.DisplayText;


				// Only the row whose Profile equals mProfileName is mirrored into the live
				// PLOptions component.
				if (row.Profile == this.mProfileName)
				{
					pl.ShowDepthContourLabels_Base = pl.ShowDepthContourLabels_Standard = pl.ShowDepthContourLabels_All = row.ShowDepthContourLabels;
					pl.ShowImportantTextOnly_Base = pl.ShowImportantTextOnly_Standard = pl.ShowImportantTextOnly_All = row.ShowImportantTextOnly;
					pl.LightDescriptions_Base = pl.LightDescriptions_Standard = pl.LightDescriptions_All = row.ShowLightDescriptions;
					pl.ShowSoundings_Base = pl.ShowSoundings_Standard = pl.ShowSoundings_All = pl.ShowSoundings;
					pl.ShowWaterTurbulence_Base = pl.ShowWaterTurbulence_Standard = pl.ShowWaterTurbulence_All = row.ShowWaterTurbulence;
					pl.DisplayLights_Base = pl.DisplayLights_Standard = pl.DisplayLights_All = row.DisplayLights;
					pl.FullLengthLightSectorLines_Base = pl.FullLengthLightSectorLines_Standard = pl.FullLengthLightSectorLines_All = row.FullLengthLightSectorLines;
					pl.DisplayText_Base = pl.DisplayText_Standard = pl.DisplayText_All = row.DisplayText;
				}
			}
		}
		
		#endregion
	
		#region ChartViewOptions
		/// <summary>
		/// Copies the ViewManager's ChartViewOptions into the profile's ChartViewOptions row,
		/// creating the row when missing. Returns before touching the table when the manager or its
		/// options are absent.
		/// </summary>
		private void SaveChartViewOptions()
		{
			ViewManager manager = (ComponentToolbox.GetComponent("ViewManager") as ViewManager);
			if (manager == null)
				return;

			ChartViewOptions vo = manager.ChartViewOptions;
			if (vo == null)
				return;

			ProfileData.ChartViewOptionsDataTable table = mDataSet.ChartViewOptions;
			ProfileData.ChartViewOptionsRow row = table.FindByProfile(this.ProfileName);

			// bNew marks a detached row so the finally block adds it once; a row returned by
			// FindByProfile already belongs to the table, and DataTable.Rows.Add throws for such a
			// row.
			bool bNew = false;

			try
			{
				if (row == null)
				{
					row = table.NewChartViewOptionsRow();
					bNew = true;
				}

				// Profile is written even on an existing row, so the key always equals the name
				// the row was found by.
				row.Profile = this.ProfileName;
				row.DefaultAISFollowViewEnum = (int)vo.DefaultAISFollowView;
				row.DefaultNavigationFollowViewEnum = (int)vo.DefaultNavigationFollowView;

				// FollowMode is mapped to fixed integers rather than cast, so the stored numbers
				// do not depend on the enum's own values; FollowMode.Point stores 3. A mode
				// outside these five leaves the column at its previous or default value.
				switch (vo.PrimaryFollowMode)
				{
					case FollowMode.None: row.PrimaryFollowModeEnum = 0; break;
					case FollowMode.Center: row.PrimaryFollowModeEnum = 1; break;
					case FollowMode.Screen: row.PrimaryFollowModeEnum = 2; break;
					case FollowMode.Point: row.PrimaryFollowModeEnum = 3; break;
					case FollowMode.Ellipse: row.PrimaryFollowModeEnum = 4; break;
				}

				// Rotation modes, unlike follow modes, are stored by direct cast, so their numbers
				// follow the enum's declared values.
				row.PrimaryRotationModeEnum =  (int)vo.PrimaryRotationMode;
				row.RotationFilter = vo.RotationFilter;
				row.ScreenFollowModeTime = vo.ScreenFollowModeTime;

				// Same fixed 0 to 4 mapping as the primary follow mode.
				switch (vo.SecondaryFollowMode)
				{
					case FollowMode.None: row.SecondaryFollowModeEnum = 0; break;
					case FollowMode.Center: row.SecondaryFollowModeEnum = 1; break;
					case FollowMode.Screen: row.SecondaryFollowModeEnum = 2; break;
					case FollowMode.Point: row.SecondaryFollowModeEnum = 3; break;
					case FollowMode.Ellipse: row.SecondaryFollowModeEnum = 4; break;
				}

				row.SecondaryRotationModeEnum = (int)vo.SecondaryRotationMode;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving Chart View Options.");
			}
			finally
			{
				// Runs even after an exception, so a new row is still added with whatever fields
				// were assigned before the failure.
				if (bNew)
					table.Rows.Add(row);

				// Accepting both row and table leaves no Added or Modified state, so HasChanges
				// and GetChanges on the dataset do not report these edits.
				row.AcceptChanges();
				table.AcceptChanges();
			}
		}
		#endregion

		#region ZenriTixOptions
		/// <summary>
		/// Mirrors the ZenriTixOptions singleton into this profile's row. Add/accept follows the same
		/// rules as SaveChartViewOptions.
		/// </summary>
		private void SaveZenriTixOptions()
		{
			ZenriTixOptions options = ZenriTixOptions.Instance;
			if (options == null)
				return;

			ProfileData.ZenriTixOptionsDataTable table = mDataSet.ZenriTixOptions;
			ProfileData.ZenriTixOptionsRow row = table.FindByProfile(this.ProfileName);

			bool bNew = false;

			try
			{
				if (row == null)
				{
					row = table.NewZenriTixOptionsRow();
					bNew = true;
				}

				row.Profile = this.ProfileName;
				row.AeroIDs = options.AeroIDs;
				row.Airports = options.Airports;
				row.AreaContours = options.AreaContours;
				row.AreaPatterns = options.AreaPatterns; 
				row.Buoys = options.Buoys;
				// Enum-valued options are stored by direct cast, so these columns hold the enums'
				// numeric values.
				row.CartridgeEnum = (int)(options.CDGPriority);
				row.CautionAreas = options.CautionAreas;
				row.ChartLock = options.ChartLock;
				row.ControlledAirspace = options.ControlledAirspace;
				row.CulturalFeatures = options.CulturalFeatures;
				row.DepthCountourLabels = options.DepthContourLabels;
				row.Depths = options.Depths;
				row.EnableAntiClutter = options.EnableAntiClutter;
				row.EnableObjectOverlap = options.EnableObjectOverlap;
				row.EnrouteComms = options.EnRouteCommunicationObjects;
				row.FIR = options.FIR;
				row.IconTextSizeEnum = (int)options.Icon_TextSize;
				row.Intersection = options.Intersection;
				row.Landmarks = options.Landmarks;
				row.LightAnimations = options.LightAnimations;
				row.LightLetters = options.LightLetters;
				row.Lights = options.Lights;
				row.LightSectors = options.LightSectors;
				row.MarineEnum = (int)(options.MarinePresentationMode);
				row.MixingLevels = options.MixingLevels;
				row.MORA = options.MORA;
				row.Names = options.Names;
				row.NaturalFeatures = options.NaturalFeatures;
				row.NatureOfSeabed = options.NatureOfSeabed;
				row.NDB = options.NDB;
				row.OverZoom = options.OverZoom;
				row.PointOfEnum = (int)(options.PointOfInterestMode);
				row.Ports = options.Ports;
				row.Railways = options.Railways;
				row.RestrictedAreas = options.RestrictedAreas;
				row.Rivers = options.Rivers;
				row.Roads = options.Roads;
				// Both safety values are cast to Measure and stored as BaseValue, the same
				// base-value form SaveS57Options uses for sounding limits.
				row.SafetyContourLength = ((Measure)options.SafetyContour).BaseValue;
				row.SafetyDepthLength = ((Measure)options.SafetyDepth).BaseValue;
				row.ShowValueAddedData = options.ShowValueAddedData;
				row.Signals = options.Signals;
				row.SkipEmptyLevels = options.SkipEmptyLevels;
				row.Soundings = options.Soundings;
				row.TextRotationEnum = (int)options.TextRotation;
				row.TidesCurrents = options.TidesCurrents;
				row.TracksRoutes = options.TracksRoutes;
				row.TrueScales = options.TrueScales;
				row.TwoColorShading = options.TwoColorShading;
				row.UnderWaterObjects = options.UnderWaterObjects;
				row.UseHumanDataDictionary = options.UseHumanDataDictionary;
				row.VerticalObstructions = options.VerticalObstructions;
				row.VirtualCatography = options.VirtualCartography;
				row.VOR = options.VOR;
				row.Grid = options.Grid;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving ZenriTix Options.");
			}
			finally
			{
				if (bNew)
					table.Rows.Add(row);

				row.AcceptChanges();
				table.AcceptChanges();
			}
		}
		#endregion
	
		#region S63Info
		/// <summary>
		/// Stores the S63 file locater's permit file, products file and user permit in the
		/// profile's S63Info row. Unlike the other save methods, it finds the row with a
		/// DataTable.Select filter rather than FindByProfile. It does nothing when the
		/// S63FileLocater component is absent.
		/// </summary>
		private void SaveS63Info()
		{
			ProfileManager manager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

			ProfileData manDataSet = manager.GetDataset();

			S63FilesLocater s63FilesLocater = ComponentToolbox.GetComponent("S63FileLocater") as S63FilesLocater;

			if (s63FilesLocater != null)
			{
				string profileName = manager.Name;
				string permitAddress = s63FilesLocater.PermitAddress;
				string productAddress = s63FilesLocater.ProductsAddress;
				string user_permit = s63FilesLocater.UserPermit;

				ProfileData.S63InfoDataTable s63infoTable = mDataSet.S63Info;
				// Single quotes are doubled, as DataTable filter expressions require, and a null
				// name becomes an empty string; a profile named Chart's Set gives the filter
				// Profile = 'Chart''s Set'.
				ProfileData.S63InfoRow[] rows = s63infoTable.Select("Profile = '" + (this.ProfileName ?? String.Empty).Replace("'", "''") + "'") as ProfileData.S63InfoRow[];
				ProfileData.S63InfoRow row = s63infoTable.NewS63InfoRow();
				bool bNew = false;

				try
				{
					// With no match, a fresh row is created and added in finally; otherwise the
					// first matching row is updated in place.
					if (rows.Length < 1)
					{
						bNew = true;
						row = s63infoTable.NewS63InfoRow();
					}
					else
					{
						row = rows[0];
					}

					row.Profile = this.ProfileName;
					row.PermitFile = permitAddress;
					row.ProductsFile = productAddress;
					row.UserPermit = user_permit;
				}
				catch (Exception e)
				{
					ErrorLog.Add(e, "Error saving AIS Settings.");
				}
				finally
				{
					if (bNew)
						s63infoTable.Rows.Add(row);

					row.AcceptChanges();
					s63infoTable.AcceptChanges();
				}
			}
		}
		#endregion
	
		#region CommsManagerSettings
		/// <summary>
		/// Inverse of LoadS57Options: copies each PLOptions setting into the profile's S57Options
		/// row, creating it if needed. TextSize and SoundingSize are stored as explicit numbers, so
		/// later loads skip the enum fallback whenever they are positive.
		/// </summary>
		private void SaveS57Options()
		{
			PLOptions pl = (ComponentToolbox.GetComponent("PLOptions") as PLOptions);
			if (pl == null) return;

			ProfileData.S57OptionsDataTable table = mDataSet.S57Options;
			ProfileData.S57OptionsRow row = table.FindByProfile(this.ProfileName);

			bool bNew = false;
			try
			{
				if (row == null)
				{
					bNew = true;
					row = table.NewS57OptionsRow();
				}
				
				row.Profile = this.ProfileName;
				row.DeepContourLength = pl.DeepContour;
				row.DisplayLights = pl.DisplayLights;
				row.DisplayText = pl.DisplayText;
				row.FillDredgedAreas = pl.FillDredgedAreas;
				row.FourColorShading = pl.FourColorShading;
				row.FullLengthLightSectorLines = pl.FullLengthLightSectorLines;
				row.HighlightSafetyContour = pl.HighlightSafetyContour;
				row.MaxExpansionFactor = pl.MaxExpansionFactor;
				// Only the base value of each Length is kept; LoadS57Options rebuilds the objects
				// with Length.CreateDefault.
				row.MaxSoundingLength = pl.MaxSndg.BaseValue;
				row.MinSoundingLength = pl.MinSndg.BaseValue;
				row.SafetyContourLength = pl.SafetyContour;
				row.SafetyDepthLength = pl.SafetyDepth;
				row.ShallowContourLength = pl.ShallowContour;
				row.ShowDepthContourLabels = pl.ShowDepthContourLabels;
				row.ShowFractionalSoundings = pl.ShowFractionalSoundings;
				row.ShowImportantTextOnly = pl.ShowImportantTextOnly;
				row.ShowLightDescriptions = pl.ShowLightDesc;
				row.ShowSoundings = pl.ShowSoundings;
				row.ShowWaterTurbulence = pl.ShowWaterTurbulence;
				row.UsePaperChartSymbols = pl.UsePaperChartSymbols;
				row.UseSCAMIN = pl.UseScaleRanges;
				row.UseSoundingRange = pl.UseSoundingRange;
				row.UseSymbolizedAreaBoundarySymbols = pl.UseSymbolizedAreaBoundarySymbols;
				row.DisplayCategoryEnum = (int)pl.DisplayCategory;
				row.TextSize = pl.TextSize;
				row.SoundingSize = pl.SoundingSize;
				row.SymbolSizeEnum = (int)pl.SymbolSize;
				row.BeaconsAll = pl.Beacons_All;
				row.BeaconsBase = pl.Beacons_Base;
				row.BeaconsStandard = pl.Beacons_Standard;
				row.BuoysAll = pl.Buoys_All;
				row.BuoysBase = pl.Buoys_Base;
				row.BuoysStandard = pl.Buoys_Standard;
				row.LightsAll = pl.DisplayLights_All;
				row.LightsBase = pl.DisplayLights_Base;
				row.LightsStandard = pl.DisplayLights_Standard;
				row.TextAll = pl.DisplayText_All;
				row.TextBase = pl.DisplayText_Base;
				row.TextStandard = pl.DisplayText_Standard;
				row.LakesAll = pl.Lakes_All;
				row.LakesBase = pl.Lakes_Base;
				row.LakesStandard = pl.Lakes_Standard;
				row.LandElevationAll = pl.LandElevation_All;
				row.LandElevationBase = pl.LandElevation_Base;
				row.LandElevationStandard = pl.LandElevation_Standard;
				row.PrecautionaryAreasAll = pl.PrecautionaryAreas_All;
				row.PrecautionaryAreasBase = pl.PrecautionaryAreas_Base;
				row.PrecautionaryAreasStandard = pl.PrecautionaryAreas_Standard;
				row.SeabedAreasAll = pl.SeabedAreas_All;
				row.SeabedAreasBase = pl.SeabedAreas_Base;
				row.SeabedAreasStandard = pl.SeabedAreas_Standard;
				row.DepthContoursAll = pl.ShowAllDepthContours_All;
				row.DepthContoursBase = pl.ShowAllDepthContours_Base;
				row.DepthContoursStandard = pl.ShowAllDepthContours_Standard;
				row.DepthContourLabelsAll = pl.ShowDepthContourLabels_All;
				row.DepthContourLabelsBase = pl.ShowDepthContourLabels_Base;
				row.DepthContourLabelsStandard = pl.ShowDepthContourLabels_Standard;
				row.ImportantTextOnlyAll = pl.ShowImportantTextOnly_All;
				row.ImportantTextOnlyBase = pl.ShowImportantTextOnly_Base;
				row.ImportantTextOnlyStandard = pl.ShowImportantTextOnly_Standard;
				row.QualityOfDataAll = pl.ShowQualityOfData_All;
				row.QualityOfDataBase = pl.ShowQualityOfData_Base;
				row.QualityOfDataStandard = pl.ShowQualityOfData_Standard;
				row.SoundingsAll = pl.ShowSoundings_All;
				row.SoundingsBase = pl.ShowSoundings_Base;
				row.SoundingsStandard = pl.ShowSoundings_Standard;
				row.WaterTurbulenceAll = pl.ShowWaterTurbulence_All;
				row.WaterTurbulenceBase = pl.ShowWaterTurbulence_Base;
				row.WaterTurbulenceStandard = pl.ShowWaterTurbulence_Standard;
				row.SubmarineCableAll = pl.SubmarineCables_All;
				row.SubmarineCableBase = pl.SubmarineCables_Base;
				row.SubmarineCableStandard = pl.SubmarineCables_Standard;
				row.LandShoreFeaturesBase = pl.LandShoreFeatures_Base;
				row.LandShoreFeaturesStandard = pl.LandShoreFeatures_Standard;
				row.LandShoreFeaturesAll = pl.LandShoreFeatures_All;
				row.TrafficSeparationSchemes_Base = pl.TrafficSeparationSchemes_Base;
				row.TrafficSeparationSchemes_Standard = pl.TrafficSeparationSchemes_Standard;
				row.TrafficSeparationSchemes_All = pl.TrafficSeparationSchemes_All;
				row.InshoreTrafficZones_Base = pl.InshoreTrafficZones_Base;
				row.InshoreTrafficZones_Standard = pl.InshoreTrafficZones_Standard;
				row.InshoreTrafficZones_All = pl.InshoreTrafficZones_All;
				row.LightFloatVessel_Base = pl.LightFloatVessel_Base;
				row.LightFloatVessel_Standard = pl.LightFloatVessel_Standard;
				row.LightFloatVessel_All = pl.LightFloatVessel_All;
				row.RadioCallInPoints_Base = pl.RadioCallInPoints_Base;
				row.RadioCallInPoints_Standard = pl.RadioCallInPoints_Standard;
				row.RadioCallInPoints_All = pl.RadioCallInPoints_All;
				row.LightDescriptions_Base = pl.LightDescriptions_Base;
				row.LightDescriptions_Standard = pl.LightDescriptions_Standard;
				row.LightDescriptions_All = pl.LightDescriptions_All;
				row.FullLengthLightSectorLines_Base = pl.FullLengthLightSectorLines_Base;
				row.FullLengthLightSectorLines_Standard = pl.FullLengthLightSectorLines_Standard;
				row.FullLengthLightSectorLines_All = pl.FullLengthLightSectorLines_All;
				row.NavigationalSystemOfMarks_Base = pl.NavigationalSystemOfMarks_Base;
				row.NavigationalSystemOfMarks_Standard = pl.NavigationalSystemOfMarks_Standard;
				row.NavigationalSystemOfMarks_All = pl.NavigationalSystemOfMarks_All;
				row.Berth_Base = pl.Berth_Base;
				row.Berth_Standard = pl.Berth_Standard;
				row.Berth_All = pl.Berth_All;
				row.StrictImoBase = pl.StrictImoBase;
				row.StrictImoStandard = pl.StrictImoStandard;
				row.StrictImoAllOther = pl.StrictImoAllOther;
				row.EnableDynamicDeclutter = pl.EnableDynamicDeclutter;

				// For an existing row with the flag set, migration runs after the triples above
				// were filled from PLOptions. It replaces them with the legacy single flags and
				// pushes those into PLOptions as well. A new row is not yet in the table, so the
				// migration loop does not reach it.
				if (row.IsUpgradeToNewEncFormat == true)
					MigrateOldDisplayCategorySettings();
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Error saving S-57 Options.");
			}
			finally
			{
				// table.AcceptChanges covers every row, so it also accepts the edits
				// MigrateOldDisplayCategorySettings made to other profiles' rows.
				if (bNew)
					table.Rows.Add(row);

				row.AcceptChanges();
				table.AcceptChanges();
			}
		}
		
		
		
		/// <summary>
		/// Applies the global comms setting to the PPN manager. The first CommsManagerSettings row
		/// is used. When that table is empty, a new row that is never added to the table supplies
		/// the column defaults instead.
		/// </summary>
		private void LoadCommsManagerSettings()
		{
			GlobalSettings globalSettings = ReadGlobalSettingsWithAutoRecovery();
			GlobalSettings.CommsManagerSettingsRow globalSettingsRow;

			//If Settings exist in xml then update with those settings.
			if (globalSettings.CommsManagerSettings.Rows.Count > 0)
			{
				globalSettingsRow = globalSettings.CommsManagerSettings.Rows[0] as GlobalSettings.CommsManagerSettingsRow;
			}
			else
			{
				globalSettingsRow = globalSettings.CommsManagerSettings.NewCommsManagerSettingsRow();
			}
		

			PPNManager ppn = ComponentToolbox.GetComponent("PPNManager") as PPNManager;

			if (ppn != null)
			{
				// ConnectToPPN is assigned on every call, so a false setting also turns off an
				// earlier true value.
				ppn.ConnectToPPN = globalSettingsRow.UseDeviceCommsManager;
				
				if (ppn.ConnectToPPN == true)
					
				{	
					// The command port is opened only while the application is starting up; a call
					// at any other time changes ConnectToPPN but does not open the port.
					if(ApplicationManager.StartingUp)
					{
						ppn.OpenCommandPort();
					}
				}
			}
		}
		#endregion
	}
}
