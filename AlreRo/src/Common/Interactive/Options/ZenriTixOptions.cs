/*
 * Holds the chart display settings as serializable fields behind pass-through properties: five
 * enums for priority, icon size, presentation, points of interest and name rotation, two Length
 * values for the safety contour and depth, and a long list of on/off flags. OnLoad fetches the
 * instance kept in the ProgramState under "ZenriTixOptions", creating and storing one when none is
 * there, and also records it in a static field that Instance returns, so code without the
 * ProgramState reaches the same object. OnLoad must run before Instance is read, and every later
 * OnLoad replaces what Instance returns.
 */
using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// What the ZenriTix (C-Map) charts show: the object classes, the presentation, the safety contour and
	/// depth, and the draw priority. One instance (Instance) kept in the program state.
	/// </summary>
	[Serializable]
	public class ZenriTixOptions
	{
		#region Types
		/// <summary>
		/// Members are numbered from 0 in declaration order and a serialized field keeps that
		/// number, so reordering or inserting members in this or the four enums below changes what
		/// saved settings mean.
		/// </summary>
		public enum CartridgePriority
		{
			Chart,
			Cartridge
		}

		public enum IconTextSize
		{
			Normal,
			Large
		}

		public enum MarinePresentation
		{
			Full,
			Simplified
		}

		/// <summary>
		/// Unlike the two-valued enums, this one has three states, with Off as a value rather than
		/// a separate flag.
		/// </summary>
		public enum POIMode
		{
			Icons,
			Text,
			Off
		}

		public enum NamesRotation
		{
			Horizontal,
			AlongObject
		}
		#endregion

		#region Static fields
		/// <summary>
		/// Static, so it is never part of the serialized object; only OnLoad sets it, and it is
		/// null until then.
		/// </summary>
		private static ZenriTixOptions mInstance;
		#endregion

		#region Fields
		/// <summary>
		/// Each enum field starts at its type's first member, the value 0 it would have without an
		/// initializer.
		/// </summary>
		private CartridgePriority mCDGPriority = CartridgePriority.Chart;
		private IconTextSize mIconTextSize = IconTextSize.Normal;
		private MarinePresentation mMarinePresentationMode = MarinePresentation.Full;
		private POIMode mPointOfInterestMode = POIMode.Icons;
		private NamesRotation mTextRotation = NamesRotation.Horizontal;
		/// <summary>
		/// The contour starts at 10 and the depth at 5; no check keeps either one above the other.
		/// </summary>
		private Length mSafetyContour = Length.CreateDefault(10);
		private Length mSafetyDepth = Length.CreateDefault(5);
		/// <summary>
		/// Flags with no initializer start false and those set to true start on, so a new instance
		/// has Buoys and Lights on and Grid and Roads off.
		/// </summary>
		private bool mAeroIDs;
		private bool mAirports = true;
		private bool mAreaContours = true;
		private bool mAreaPatterns;
		private bool mBuoys = true;
		private bool mCautionAreas = true;
		private bool mChartLock;
		private bool mControlledAirspace;
		private bool mCulturalFeatures;
		private bool mDepthContourLabels = true;
		private bool mDepths = true;
		private bool mEnRouteCommunicationObjects;
		/// <summary>
		/// Anti-clutter starts on and object overlap off; both are stored independently, so setting
		/// both true is accepted.
		/// </summary>
		private bool mEnableAntiClutter = true;
		private bool mEnableObjectOverlap;
		private bool mFIR;
		private bool mGrid;
		private bool mIntersection;
		private bool mLandmarks = true;
		private bool mLightAnimations;
		private bool mLightLetters;
		/// <summary>
		/// LightSectors, LightLetters and LightAnimations are kept apart from Lights; turning
		/// Lights off leaves their values as they are.
		/// </summary>
		private bool mLightSectors = true;
		private bool mLights = true;
		private bool mMORA;
		private bool mMixingLevels;
		private bool mNDB;
		private bool mNames = true;
		private bool mNaturalFeatures;
		private bool mNatureOfSeabed;
		private bool mOverZoom;
		private bool mPorts = true;
		private bool mRailways;
		private bool mRestrictedAreas = true;
		private bool mRivers;
		private bool mRoads;
		private bool mShowValueAddedData;
		private bool mSignals = true;
		private bool mSkipEmptyLevels;
		private bool mSoundings = true;
		private bool mTidesCurrents = true;
		private bool mTracksRoutes;
		private bool mTrueScales;
		private bool mTwoColorShading;
		private bool mUnderWaterObjects;
		private bool mUseHumanDataDictionary;
		private bool mVOR;
		private bool mVerticalObstructions;
		private bool mVirtualCartography;
		private bool mChartBorders;
		#endregion

		#region Properties
		/// <summary>
		/// Which data is drawn first where chart and cartridge data overlap.
		/// </summary>
		public CartridgePriority CDGPriority
		{
			get { return mCDGPriority; }
			set { mCDGPriority = value; }
		}

		/// <summary>
		/// Named Icon_TextSize because a property cannot share its name with the nested
		/// IconTextSize type; the other enum properties avoid the clash with different names such
		/// as MarinePresentationMode and TextRotation.
		/// </summary>
		public IconTextSize Icon_TextSize
		{
			get { return mIconTextSize; }
			set { mIconTextSize = value; }
		}

		public MarinePresentation MarinePresentationMode
		{
			get { return mMarinePresentationMode; }
			set { mMarinePresentationMode = value; }
		}

		public POIMode PointOfInterestMode
		{
			get { return mPointOfInterestMode; }
			set { mPointOfInterestMode = value; }
		}

		public NamesRotation TextRotation
		{
			get { return mTextRotation; }
			set { mTextRotation = value; }
		}

		public Length SafetyContour
		{
			get { return mSafetyContour; }
			set { mSafetyContour = value; }
		}

		public Length SafetyDepth
		{
			get { return mSafetyDepth; }
			set { mSafetyDepth = value; }
		}

		/// <summary>
		/// AeroIDs, ControlledAirspace, FIR, MORA, NDB and VOR all start off, while Airports starts
		/// on.
		/// </summary>
		public bool AeroIDs
		{
			get { return mAeroIDs; }
			set { mAeroIDs = value; }
		}

		public bool Airports
		{
			get { return mAirports; }
			set { mAirports = value; }
		}

		public bool AreaContours
		{
			get { return mAreaContours; }
			set { mAreaContours = value; }
		}

		public bool AreaPatterns
		{
			get { return mAreaPatterns; }
			set { mAreaPatterns = value; }
		}

		public bool Buoys
		{
			get { return mBuoys; }
			set { mBuoys = value; }
		}

		public bool CautionAreas
		{
			get { return mCautionAreas; }
			set { mCautionAreas = value; }
		}

		public bool ChartLock
		{
			get { return mChartLock; }
			set { mChartLock = value; }
		}

		public bool ControlledAirspace
		{
			get { return mControlledAirspace; }
			set { mControlledAirspace = value; }
		}

		public bool CulturalFeatures
		{
			get { return mCulturalFeatures; }
			set { mCulturalFeatures = value; }
		}

		public bool DepthContourLabels
		{
			get { return mDepthContourLabels; }
			set { mDepthContourLabels = value; }
		}

		/// <summary>
		/// Depths, Soundings and DepthContourLabels are three separate flags, all starting on.
		/// </summary>
		public bool Depths
		{
			get { return mDepths; }
			set { mDepths = value; }
		}

		public bool EnRouteCommunicationObjects
		{
			get { return mEnRouteCommunicationObjects; }
			set { mEnRouteCommunicationObjects = value; }
		}

		public bool EnableAntiClutter
		{
			get { return mEnableAntiClutter; }
			set { mEnableAntiClutter = value; }
		}

		public bool EnableObjectOverlap
		{
			get { return mEnableObjectOverlap; }
			set { mEnableObjectOverlap = value; }
		}

		public bool FIR
		{
			get { return mFIR; }
			set { mFIR = value; }
		}

		public bool Grid
		{
			get { return mGrid; }
			set { mGrid = value; }
		}

		public bool Intersection
		{
			get { return mIntersection; }
			set { mIntersection = value; }
		}

		public bool Landmarks
		{
			get { return mLandmarks; }
			set { mLandmarks = value; }
		}

		public bool LightAnimations
		{
			get { return mLightAnimations; }
			set { mLightAnimations = value; }
		}

		public bool LightLetters
		{
			get { return mLightLetters; }
			set { mLightLetters = value; }
		}

		public bool LightSectors
		{
			get { return mLightSectors; }
			set { mLightSectors = value; }
		}

		public bool Lights
		{
			get { return mLights; }
			set { mLights = value; }
		}

		public bool MORA
		{
			get { return mMORA; }
			set { mMORA = value; }
		}

		public bool MixingLevels
		{
			get { return mMixingLevels; }
			set { mMixingLevels = value; }
		}

		public bool NDB
		{
			get { return mNDB; }
			set { mNDB = value; }
		}

		public bool Names
		{
			get { return mNames; }
			set { mNames = value; }
		}

		public bool NaturalFeatures
		{
			get { return mNaturalFeatures; }
			set { mNaturalFeatures = value; }
		}

		public bool NatureOfSeabed
		{
			get { return mNatureOfSeabed; }
			set { mNatureOfSeabed = value; }
		}

		public bool OverZoom
		{
			get { return mOverZoom; }
			set { mOverZoom = value; }
		}

		public bool Ports
		{
			get { return mPorts; }
			set { mPorts = value; }
		}

		public bool Railways
		{
			get { return mRailways; }
			set { mRailways = value; }
		}

		public bool RestrictedAreas
		{
			get { return mRestrictedAreas; }
			set { mRestrictedAreas = value; }
		}

		public bool Rivers
		{
			get { return mRivers; }
			set { mRivers = value; }
		}

		public bool Roads
		{
			get { return mRoads; }
			set { mRoads = value; }
		}

		public bool ShowValueAddedData
		{
			get { return mShowValueAddedData; }
			set { mShowValueAddedData = value; }
		}

		public bool Signals
		{
			get { return mSignals; }
			set { mSignals = value; }
		}

		public bool SkipEmptyLevels
		{
			get { return mSkipEmptyLevels; }
			set { mSkipEmptyLevels = value; }
		}

		public bool Soundings
		{
			get { return mSoundings; }
			set { mSoundings = value; }
		}

		public bool TidesCurrents
		{
			get { return mTidesCurrents; }
			set { mTidesCurrents = value; }
		}

		public bool TracksRoutes
		{
			get { return mTracksRoutes; }
			set { mTracksRoutes = value; }
		}

		public bool TrueScales
		{
			get { return mTrueScales; }
			set { mTrueScales = value; }
		}

		public bool TwoColorShading
		{
			get { return mTwoColorShading; }
			set { mTwoColorShading = value; }
		}

		public bool UnderWaterObjects
		{
			get { return mUnderWaterObjects; }
			set { mUnderWaterObjects = value; }
		}

		public bool UseHumanDataDictionary
		{
			get { return mUseHumanDataDictionary; }
			set { mUseHumanDataDictionary = value; }
		}

		public bool VOR
		{
			get { return mVOR; }
			set { mVOR = value; }
		}

		public bool VerticalObstructions
		{
			get { return mVerticalObstructions; }
			set { mVerticalObstructions = value; }
		}

		public bool VirtualCartography
		{
			get { return mVirtualCartography; }
			set { mVirtualCartography = value; }
		}

		public bool ChartBorders
		{
			get { return mChartBorders; }
			set { mChartBorders = value; }
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "ZenriTixOptions", or new ones kept there, so they
		/// are saved with the state.
		/// </summary>
		public static ZenriTixOptions OnLoad(ProgramState ps)
		{
			// The as cast yields null when the entry is null or of another type, so in either case
			// a fresh instance replaces it.
			ZenriTixOptions options = ps["ZenriTixOptions"] as ZenriTixOptions;
			if (options == null)
			{
				options = new ZenriTixOptions();
				// Stored back so that a later OnLoad on the same state returns this object.
				ps["ZenriTixOptions"] = options;
			}
			// Set on both branches, so Instance follows the most recent OnLoad, whichever
			// ProgramState it was given.
			mInstance = options;
			return options;
		}
		#endregion

		/// <summary>
		/// The options loaded by OnLoad, or null before.
		/// </summary>
		public static ZenriTixOptions Instance
		{
			get { return mInstance; }
		}
	}
}
