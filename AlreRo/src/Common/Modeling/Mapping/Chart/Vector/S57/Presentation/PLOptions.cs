/*
 * Holds the S-57 chart display settings as one serializable object that a program state keeps and
 * callers share. OnLoad looks the object up under the key "PLOptions" in a ProgramState and
 * creates and stores a default one when none is found, so callers loading from the same state get
 * the same instance. Nearly every property is a plain field accessor whose setter raises nothing,
 * so a caller changes any number of them and then calls OnSettingsChanged once to raise
 * OptionsModified. EnableDynamicDeclutter and UseScaleRanges instead raise their own event from
 * the setter, and only when the value really changes. The three events are marked NonSerialized,
 * so a deserialized instance starts with no subscribers and listeners must subscribe again.
 */
using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Options;

namespace AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation
{
	/// <summary>
	/// The S-57 (ENC) presentation options: contours and depths, sizes, the display category and, for
	/// each object group, whether it shows in the Base, Standard and All categories.
	/// </summary>
	[Serializable]
	public class PLOptions
	{
		#region Events
		/// <summary>
		/// Raised by OnSettingsChanged after the settings changed together.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler OptionsModified;
		/// <summary>
		/// Raised when UseScaleRanges changed.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler ScaminChanged;
		/// <summary>
		/// Raised when EnableDynamicDeclutter changed.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler DynamicDeclutterChanged;
		#endregion

		#region Fields
		/// <summary>
		/// Most object groups have a triplet of flags, one for each display category, exposed as
		/// Group_All, Group_Base and Group_Standard. Like every bool field in this class, each has
		/// no initializer and starts false, so a fresh instance from OnLoad has all of them off
		/// until a caller sets them.
		/// </summary>
		private bool mBeaconsAll;
		private bool mBeaconsBase;
		private bool mBeaconsStandard;
		private bool mBerthAll;
		private bool mBerthBase;
		private bool mBerthStandard;
		private bool mBuoysAll;
		private bool mBuoysBase;
		private bool mBuoysStandard;
		/// <summary>
		/// The depth values are floats with defaults DeepContour 30, SafetyContour 10, SafetyDepth
		/// 5 and ShallowContour 2. The setters store any value as given, so keeping the order of
		/// the defaults (2 below 10 below 30) is left to the caller.
		/// </summary>
		private float mDeepContour = 30f;
		/// <summary>
		/// Defaults to Standard, the middle one of PresentationLibrary.DisplayCategory's Base,
		/// Standard and All.
		/// </summary>
		private PresentationLibrary.DisplayCategory mDisplayCategory = PresentationLibrary.DisplayCategory.Standard;
		/// <summary>
		/// DisplayLights stands apart from DisplayLights_All, _Base and _Standard, and nothing in
		/// this class derives one from the others. The same holds for DisplayText,
		/// FullLengthLightSectorLines, ShowDepthContourLabels, ShowImportantTextOnly, ShowSoundings
		/// and ShowWaterTurbulence beside their triplets.
		/// </summary>
		private bool mDisplayLights;
		private bool mDisplayLightsAll;
		private bool mDisplayLightsBase;
		private bool mDisplayLightsStandard;
		private bool mDisplayText;
		private bool mDisplayTextAll;
		private bool mDisplayTextBase;
		private bool mDisplayTextStandard;
		private bool mFillDredgedAreas;
		private bool mFourColorShading;
		private bool mFullLengthLightSectorLines;
		private bool mFullLengthLightSectorLinesAll;
		private bool mFullLengthLightSectorLinesBase;
		private bool mFullLengthLightSectorLinesStandard;
		private bool mHighlightSafetyContour;
		private bool mInshoreTrafficZonesAll;
		private bool mInshoreTrafficZonesBase;
		private bool mInshoreTrafficZonesStandard;
		private bool mLakesAll;
		private bool mLakesBase;
		private bool mLakesStandard;
		private bool mLandElevationAll;
		private bool mLandElevationBase;
		private bool mLandElevationStandard;
		private bool mLandShoreFeaturesAll;
		private bool mLandShoreFeaturesBase;
		private bool mLandShoreFeaturesStandard;
		private bool mLightDescriptionsAll;
		private bool mLightDescriptionsBase;
		private bool mLightDescriptionsStandard;
		private bool mLightFloatVesselAll;
		private bool mLightFloatVesselBase;
		private bool mLightFloatVesselStandard;
		/// <summary>
		/// Defaults to 4; like the other numeric settings it is stored as given, with no range
		/// enforced in this class.
		/// </summary>
		private double mMaxExpansionFactor = 4;
		/// <summary>
		/// The sounding bounds are made with Length.CreateDefault from 1000 and 0. They are set
		/// independently of each other and of the UseSoundingRange flag; this class never compares
		/// MinSndg with MaxSndg.
		/// </summary>
		private Length mMaxSndg = Length.CreateDefault(1000);
		private Length mMinSndg = Length.CreateDefault(0);
		private bool mNavigationalSystemOfMarksAll;
		private bool mNavigationalSystemOfMarksBase;
		private bool mNavigationalSystemOfMarksStandard;
		private bool mPrecautionaryAreasAll;
		private bool mPrecautionaryAreasBase;
		private bool mPrecautionaryAreasStandard;
		private bool mRadioCallInPointsAll;
		private bool mRadioCallInPointsBase;
		private bool mRadioCallInPointsStandard;
		private float mSafetyContour = 10f;
		private float mSafetyDepth = 5f;
		private bool mSeabedAreasAll;
		private bool mSeabedAreasBase;
		private bool mSeabedAreasStandard;
		private float mShallowContour = 2f;
		private bool mShowAllDepthContoursAll;
		private bool mShowAllDepthContoursBase;
		private bool mShowAllDepthContoursStandard;
		private bool mShowDepthContourLabels;
		private bool mShowDepthContourLabelsAll;
		private bool mShowDepthContourLabelsBase;
		private bool mShowDepthContourLabelsStandard;
		private bool mShowFractionalSoundings;
		private bool mShowImportantTextOnly;
		private bool mShowImportantTextOnlyAll;
		private bool mShowImportantTextOnlyBase;
		private bool mShowImportantTextOnlyStandard;
		private bool mShowLightDesc;
		private bool mShowQualityOfDataAll;
		private bool mShowQualityOfDataBase;
		private bool mShowQualityOfDataStandard;
		private bool mShowSoundings;
		private bool mShowSoundingsAll;
		private bool mShowSoundingsBase;
		private bool mShowSoundingsStandard;
		private bool mShowWaterTurbulence;
		private bool mShowWaterTurbulenceAll;
		private bool mShowWaterTurbulenceBase;
		private bool mShowWaterTurbulenceStandard;
		/// <summary>
		/// SoundingSize and TextSize are plain ints that both default to 13, while SymbolSize uses
		/// the SizeEnum scale and starts at Normal.
		/// </summary>
		private int mSoundingSize = 13;
		/// <summary>
		/// These three break the naming of the other triplets: their properties are
		/// StrictImoAllOther, StrictImoBase and StrictImoStandard, with no underscore and AllOther
		/// where the others have All.
		/// </summary>
		private bool mStrictImoAllOther;
		private bool mStrictImoBase;
		private bool mStrictImoStandard;
		private bool mSubmarineCablesAll;
		private bool mSubmarineCablesBase;
		private bool mSubmarineCablesStandard;
		private SizeEnum mSymbolSize = SizeEnum.Normal;
		private int mTextSize = 13;
		private bool mTrafficSeparationSchemesAll;
		private bool mTrafficSeparationSchemesBase;
		private bool mTrafficSeparationSchemesStandard;
		private bool mUsePaperChartSymbols;
		private bool mUseSoundingRange;
		private bool mUseSymbolizedAreaBoundarySymbols;
		/// <summary>
		/// These are the only two fields whose setters raise events; every other setter here only
		/// stores its value.
		/// </summary>
		private bool mEnableDynamicDeclutter;
		private bool mUseScaleRanges;
		#endregion

		#region Properties
		/// <summary>
		/// Each property up to EnableDynamicDeclutter reads and writes one field directly and
		/// raises no event, so after changing settings a caller has to call OnSettingsChanged for
		/// listeners to hear of it. The underscore in a property name such as Beacons_All is absent
		/// from its field, mBeaconsAll. If the state is stored by the runtime serialization that
		/// the Serializable attribute serves, field names are what is stored, so renaming a field
		/// can stop options saved before the rename from loading into it.
		/// </summary>
		public bool Beacons_All
		{
			get { return mBeaconsAll; }
			set { mBeaconsAll = value; }
		}

		public bool Beacons_Base
		{
			get { return mBeaconsBase; }
			set { mBeaconsBase = value; }
		}

		public bool Beacons_Standard
		{
			get { return mBeaconsStandard; }
			set { mBeaconsStandard = value; }
		}

		public bool Berth_All
		{
			get { return mBerthAll; }
			set { mBerthAll = value; }
		}

		public bool Berth_Base
		{
			get { return mBerthBase; }
			set { mBerthBase = value; }
		}

		public bool Berth_Standard
		{
			get { return mBerthStandard; }
			set { mBerthStandard = value; }
		}

		public bool Buoys_All
		{
			get { return mBuoysAll; }
			set { mBuoysAll = value; }
		}

		public bool Buoys_Base
		{
			get { return mBuoysBase; }
			set { mBuoysBase = value; }
		}

		public bool Buoys_Standard
		{
			get { return mBuoysStandard; }
			set { mBuoysStandard = value; }
		}

		public float DeepContour
		{
			get { return mDeepContour; }
			set { mDeepContour = value; }
		}

		/// <summary>
		/// Changing the category raises no event either; as with the flags, OnSettingsChanged is
		/// what tells listeners.
		/// </summary>
		public PresentationLibrary.DisplayCategory DisplayCategory
		{
			get { return mDisplayCategory; }
			set { mDisplayCategory = value; }
		}

		public bool DisplayLights
		{
			get { return mDisplayLights; }
			set { mDisplayLights = value; }
		}

		public bool DisplayLights_All
		{
			get { return mDisplayLightsAll; }
			set { mDisplayLightsAll = value; }
		}

		public bool DisplayLights_Base
		{
			get { return mDisplayLightsBase; }
			set { mDisplayLightsBase = value; }
		}

		public bool DisplayLights_Standard
		{
			get { return mDisplayLightsStandard; }
			set { mDisplayLightsStandard = value; }
		}

		public bool DisplayText
		{
			get { return mDisplayText; }
			set { mDisplayText = value; }
		}

		public bool DisplayText_All
		{
			get { return mDisplayTextAll; }
			set { mDisplayTextAll = value; }
		}

		public bool DisplayText_Base
		{
			get { return mDisplayTextBase; }
			set { mDisplayTextBase = value; }
		}

		public bool DisplayText_Standard
		{
			get { return mDisplayTextStandard; }
			set { mDisplayTextStandard = value; }
		}

		public bool FillDredgedAreas
		{
			get { return mFillDredgedAreas; }
			set { mFillDredgedAreas = value; }
		}

		public bool FourColorShading
		{
			get { return mFourColorShading; }
			set { mFourColorShading = value; }
		}

		public bool FullLengthLightSectorLines
		{
			get { return mFullLengthLightSectorLines; }
			set { mFullLengthLightSectorLines = value; }
		}

		public bool FullLengthLightSectorLines_All
		{
			get { return mFullLengthLightSectorLinesAll; }
			set { mFullLengthLightSectorLinesAll = value; }
		}

		public bool FullLengthLightSectorLines_Base
		{
			get { return mFullLengthLightSectorLinesBase; }
			set { mFullLengthLightSectorLinesBase = value; }
		}

		public bool FullLengthLightSectorLines_Standard
		{
			get { return mFullLengthLightSectorLinesStandard; }
			set { mFullLengthLightSectorLinesStandard = value; }
		}

		public bool HighlightSafetyContour
		{
			get { return mHighlightSafetyContour; }
			set { mHighlightSafetyContour = value; }
		}

		public bool InshoreTrafficZones_All
		{
			get { return mInshoreTrafficZonesAll; }
			set { mInshoreTrafficZonesAll = value; }
		}

		public bool InshoreTrafficZones_Base
		{
			get { return mInshoreTrafficZonesBase; }
			set { mInshoreTrafficZonesBase = value; }
		}

		public bool InshoreTrafficZones_Standard
		{
			get { return mInshoreTrafficZonesStandard; }
			set { mInshoreTrafficZonesStandard = value; }
		}

		public bool Lakes_All
		{
			get { return mLakesAll; }
			set { mLakesAll = value; }
		}

		public bool Lakes_Base
		{
			get { return mLakesBase; }
			set { mLakesBase = value; }
		}

		public bool Lakes_Standard
		{
			get { return mLakesStandard; }
			set { mLakesStandard = value; }
		}

		public bool LandElevation_All
		{
			get { return mLandElevationAll; }
			set { mLandElevationAll = value; }
		}

		public bool LandElevation_Base
		{
			get { return mLandElevationBase; }
			set { mLandElevationBase = value; }
		}

		public bool LandElevation_Standard
		{
			get { return mLandElevationStandard; }
			set { mLandElevationStandard = value; }
		}

		public bool LandShoreFeatures_All
		{
			get { return mLandShoreFeaturesAll; }
			set { mLandShoreFeaturesAll = value; }
		}

		public bool LandShoreFeatures_Base
		{
			get { return mLandShoreFeaturesBase; }
			set { mLandShoreFeaturesBase = value; }
		}

		public bool LandShoreFeatures_Standard
		{
			get { return mLandShoreFeaturesStandard; }
			set { mLandShoreFeaturesStandard = value; }
		}

		public bool LightDescriptions_All
		{
			get { return mLightDescriptionsAll; }
			set { mLightDescriptionsAll = value; }
		}

		public bool LightDescriptions_Base
		{
			get { return mLightDescriptionsBase; }
			set { mLightDescriptionsBase = value; }
		}

		public bool LightDescriptions_Standard
		{
			get { return mLightDescriptionsStandard; }
			set { mLightDescriptionsStandard = value; }
		}

		public bool LightFloatVessel_All
		{
			get { return mLightFloatVesselAll; }
			set { mLightFloatVesselAll = value; }
		}

		public bool LightFloatVessel_Base
		{
			get { return mLightFloatVesselBase; }
			set { mLightFloatVesselBase = value; }
		}

		public bool LightFloatVessel_Standard
		{
			get { return mLightFloatVesselStandard; }
			set { mLightFloatVesselStandard = value; }
		}

		public double MaxExpansionFactor
		{
			get { return mMaxExpansionFactor; }
			set { mMaxExpansionFactor = value; }
		}

		public Length MaxSndg
		{
			get { return mMaxSndg; }
			set { mMaxSndg = value; }
		}

		public Length MinSndg
		{
			get { return mMinSndg; }
			set { mMinSndg = value; }
		}

		public bool NavigationalSystemOfMarks_All
		{
			get { return mNavigationalSystemOfMarksAll; }
			set { mNavigationalSystemOfMarksAll = value; }
		}

		public bool NavigationalSystemOfMarks_Base
		{
			get { return mNavigationalSystemOfMarksBase; }
			set { mNavigationalSystemOfMarksBase = value; }
		}

		public bool NavigationalSystemOfMarks_Standard
		{
			get { return mNavigationalSystemOfMarksStandard; }
			set { mNavigationalSystemOfMarksStandard = value; }
		}

		public bool PrecautionaryAreas_All
		{
			get { return mPrecautionaryAreasAll; }
			set { mPrecautionaryAreasAll = value; }
		}

		public bool PrecautionaryAreas_Base
		{
			get { return mPrecautionaryAreasBase; }
			set { mPrecautionaryAreasBase = value; }
		}

		public bool PrecautionaryAreas_Standard
		{
			get { return mPrecautionaryAreasStandard; }
			set { mPrecautionaryAreasStandard = value; }
		}

		public bool RadioCallInPoints_All
		{
			get { return mRadioCallInPointsAll; }
			set { mRadioCallInPointsAll = value; }
		}

		public bool RadioCallInPoints_Base
		{
			get { return mRadioCallInPointsBase; }
			set { mRadioCallInPointsBase = value; }
		}

		public bool RadioCallInPoints_Standard
		{
			get { return mRadioCallInPointsStandard; }
			set { mRadioCallInPointsStandard = value; }
		}

		/// <summary>
		/// SafetyContour and the other contour values are bare floats with no unit attached in this
		/// class, unlike MaxSndg and MinSndg, which are Length values.
		/// </summary>
		public float SafetyContour
		{
			get { return mSafetyContour; }
			set { mSafetyContour = value; }
		}

		public float SafetyDepth
		{
			get { return mSafetyDepth; }
			set { mSafetyDepth = value; }
		}

		public bool SeabedAreas_All
		{
			get { return mSeabedAreasAll; }
			set { mSeabedAreasAll = value; }
		}

		public bool SeabedAreas_Base
		{
			get { return mSeabedAreasBase; }
			set { mSeabedAreasBase = value; }
		}

		public bool SeabedAreas_Standard
		{
			get { return mSeabedAreasStandard; }
			set { mSeabedAreasStandard = value; }
		}

		public float ShallowContour
		{
			get { return mShallowContour; }
			set { mShallowContour = value; }
		}

		public bool ShowAllDepthContours_All
		{
			get { return mShowAllDepthContoursAll; }
			set { mShowAllDepthContoursAll = value; }
		}

		public bool ShowAllDepthContours_Base
		{
			get { return mShowAllDepthContoursBase; }
			set { mShowAllDepthContoursBase = value; }
		}

		public bool ShowAllDepthContours_Standard
		{
			get { return mShowAllDepthContoursStandard; }
			set { mShowAllDepthContoursStandard = value; }
		}

		public bool ShowDepthContourLabels
		{
			get { return mShowDepthContourLabels; }
			set { mShowDepthContourLabels = value; }
		}

		public bool ShowDepthContourLabels_All
		{
			get { return mShowDepthContourLabelsAll; }
			set { mShowDepthContourLabelsAll = value; }
		}

		public bool ShowDepthContourLabels_Base
		{
			get { return mShowDepthContourLabelsBase; }
			set { mShowDepthContourLabelsBase = value; }
		}

		public bool ShowDepthContourLabels_Standard
		{
			get { return mShowDepthContourLabelsStandard; }
			set { mShowDepthContourLabelsStandard = value; }
		}

		public bool ShowFractionalSoundings
		{
			get { return mShowFractionalSoundings; }
			set { mShowFractionalSoundings = value; }
		}

		public bool ShowImportantTextOnly
		{
			get { return mShowImportantTextOnly; }
			set { mShowImportantTextOnly = value; }
		}

		public bool ShowImportantTextOnly_All
		{
			get { return mShowImportantTextOnlyAll; }
			set { mShowImportantTextOnlyAll = value; }
		}

		public bool ShowImportantTextOnly_Base
		{
			get { return mShowImportantTextOnlyBase; }
			set { mShowImportantTextOnlyBase = value; }
		}

		public bool ShowImportantTextOnly_Standard
		{
			get { return mShowImportantTextOnlyStandard; }
			set { mShowImportantTextOnlyStandard = value; }
		}

		/// <summary>
		/// ShowLightDesc is a flag of its own, separate from the LightDescriptions_All, _Base and
		/// _Standard triplet; setting one leaves the others unchanged.
		/// </summary>
		public bool ShowLightDesc
		{
			get { return mShowLightDesc; }
			set { mShowLightDesc = value; }
		}

		public bool ShowQualityOfData_All
		{
			get { return mShowQualityOfDataAll; }
			set { mShowQualityOfDataAll = value; }
		}

		public bool ShowQualityOfData_Base
		{
			get { return mShowQualityOfDataBase; }
			set { mShowQualityOfDataBase = value; }
		}

		public bool ShowQualityOfData_Standard
		{
			get { return mShowQualityOfDataStandard; }
			set { mShowQualityOfDataStandard = value; }
		}

		public bool ShowSoundings
		{
			get { return mShowSoundings; }
			set { mShowSoundings = value; }
		}

		public bool ShowSoundings_All
		{
			get { return mShowSoundingsAll; }
			set { mShowSoundingsAll = value; }
		}

		public bool ShowSoundings_Base
		{
			get { return mShowSoundingsBase; }
			set { mShowSoundingsBase = value; }
		}

		public bool ShowSoundings_Standard
		{
			get { return mShowSoundingsStandard; }
			set { mShowSoundingsStandard = value; }
		}

		public bool ShowWaterTurbulence
		{
			get { return mShowWaterTurbulence; }
			set { mShowWaterTurbulence = value; }
		}

		public bool ShowWaterTurbulence_All
		{
			get { return mShowWaterTurbulenceAll; }
			set { mShowWaterTurbulenceAll = value; }
		}

		public bool ShowWaterTurbulence_Base
		{
			get { return mShowWaterTurbulenceBase; }
			set { mShowWaterTurbulenceBase = value; }
		}

		public bool ShowWaterTurbulence_Standard
		{
			get { return mShowWaterTurbulenceStandard; }
			set { mShowWaterTurbulenceStandard = value; }
		}

		public int SoundingSize
		{
			get { return mSoundingSize; }
			set { mSoundingSize = value; }
		}

		public bool StrictImoAllOther
		{
			get { return mStrictImoAllOther; }
			set { mStrictImoAllOther = value; }
		}

		public bool StrictImoBase
		{
			get { return mStrictImoBase; }
			set { mStrictImoBase = value; }
		}

		public bool StrictImoStandard
		{
			get { return mStrictImoStandard; }
			set { mStrictImoStandard = value; }
		}

		public bool SubmarineCables_All
		{
			get { return mSubmarineCablesAll; }
			set { mSubmarineCablesAll = value; }
		}

		public bool SubmarineCables_Base
		{
			get { return mSubmarineCablesBase; }
			set { mSubmarineCablesBase = value; }
		}

		public bool SubmarineCables_Standard
		{
			get { return mSubmarineCablesStandard; }
			set { mSubmarineCablesStandard = value; }
		}

		public SizeEnum SymbolSize
		{
			get { return mSymbolSize; }
			set { mSymbolSize = value; }
		}

		public int TextSize
		{
			get { return mTextSize; }
			set { mTextSize = value; }
		}

		public bool TrafficSeparationSchemes_All
		{
			get { return mTrafficSeparationSchemesAll; }
			set { mTrafficSeparationSchemesAll = value; }
		}

		public bool TrafficSeparationSchemes_Base
		{
			get { return mTrafficSeparationSchemesBase; }
			set { mTrafficSeparationSchemesBase = value; }
		}

		public bool TrafficSeparationSchemes_Standard
		{
			get { return mTrafficSeparationSchemesStandard; }
			set { mTrafficSeparationSchemesStandard = value; }
		}

		public bool UsePaperChartSymbols
		{
			get { return mUsePaperChartSymbols; }
			set { mUsePaperChartSymbols = value; }
		}

		/// <summary>
		/// Setting this flag leaves MinSndg and MaxSndg as they were; the flag and the bounds are
		/// stored separately.
		/// </summary>
		public bool UseSoundingRange
		{
			get { return mUseSoundingRange; }
			set { mUseSoundingRange = value; }
		}

		public bool UseSymbolizedAreaBoundarySymbols
		{
			get { return mUseSymbolizedAreaBoundarySymbols; }
			set { mUseSymbolizedAreaBoundarySymbols = value; }
		}

		/// <summary>
		/// A change raises DynamicDeclutterChanged.
		/// </summary>
		public bool EnableDynamicDeclutter
		{
			get { return mEnableDynamicDeclutter; }
			set
			{
				// Writing the value already held returns here, so repeated writes of the same
				// value raise nothing; going from false to true raises DynamicDeclutterChanged
				// exactly once.
				if (mEnableDynamicDeclutter == value)
					return;
				// The field is written before the event is raised, so a handler that reads
				// EnableDynamicDeclutter already sees the new value.
				mEnableDynamicDeclutter = value;
				// With no subscriber, as on a deserialized instance whose NonSerialized event
				// starts empty, the change is stored silently. OptionsModified is not raised here,
				// so a listener of that event alone learns of this change only when
				// OnSettingsChanged is called.
				if (DynamicDeclutterChanged != null)
					DynamicDeclutterChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// A change raises ScaminChanged.
		/// </summary>
		public bool UseScaleRanges
		{
			get { return mUseScaleRanges; }
			set
			{
				// Same pattern as EnableDynamicDeclutter: an equal value returns at once and
				// raises nothing.
				if (mUseScaleRanges == value)
					return;
				// Stored before the event so handlers reading UseScaleRanges see the value that
				// triggered them.
				mUseScaleRanges = value;
				// The event raised is ScaminChanged, not one named after this property; it is
				// raised from this setter and nowhere else in the class.
				if (ScaminChanged != null)
					ScaminChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "PLOptions", or new ones kept there, so they
		/// are saved with the state.
		/// </summary>
		public static PLOptions OnLoad(ProgramState ps)
		{
			// The as cast gives null both when the indexer returns null and when it returns an
			// object that is not PLOptions; either way a new default instance is made and put
			// under the key.
			PLOptions options = ps["PLOptions"] as PLOptions;
			if (options == null)
			{
				options = new PLOptions();
				// Storing the new instance under the same key lets a later OnLoad on this state
				// find it and return the same object, so those callers share one set of options
				// and one set of event subscribers.
				ps["PLOptions"] = options;
			}
			return options;
		}
		#endregion

		/// <summary>
		/// Tells the listeners (the vector chart views) that the settings changed.
		/// </summary>
		public void OnSettingsChanged()
		{
			// Raises only OptionsModified: subscribers of DynamicDeclutterChanged or ScaminChanged
			// are not told. Nothing compares old and new values here, so each call raises the
			// event once whenever a handler is attached, even if no setting changed.
			if (OptionsModified != null)
				OptionsModified(this, EventArgs.Empty);
		}
	}
}
