using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Options;

namespace AlreRo.Common.Interactive.Boat
{
	/// <summary>
	/// The own vessel's options: the COG and heading look-ahead vectors, the vessel predictor (time, number
	/// of ships, outline, colours and opacity by day and night), the swept path and where the COG vector
	/// starts. One instance (Instance) kept in the program state.
	/// </summary>
	[Serializable]
	public class Options : RecordOptions
	{
		#region Static fields
		private static Options mInstance;
		#endregion

		#region Fields
		private bool mCOGLookAheadEnabled = true;
		private double mCOGLookAheadTime = 6;
		private COGVectorLocation mCOGVectorLocation = COGVectorLocation.ConningPosition;
		private bool mExtendedVectors;
		private bool mHDGLookAheadEnabled;
		private double mHDGLookAheadTime = 6;
		private int mNumberOfPredictorShips = 3;
		private bool mShowOnlyPrimary;
		private bool mShowSweptPath;
		private bool mVesselPredictorAsOutline = true;
		private System.Drawing.Color mVesselPredictorDayColor = Color.Black;
		private double mVesselPredictorDayOpacity = 1;
		private bool mVesselPredictorEnable;
		private System.Drawing.Color mVesselPredictorNightColor = Color.Red;
		private double mVesselPredictorNightOpacity = 1;
		private bool mVesselPredictorOutlineWhenSolid;
		private TimeSpan mVesselPredictorTime = TimeSpan.FromMinutes(3);
		private int mVesselPredictorWeight = 1;
		#endregion

		#region Properties
		public bool COGLookAheadEnabled
		{
			get { return mCOGLookAheadEnabled; }
			set { mCOGLookAheadEnabled = value; }
		}

		public double COGLookAheadTime
		{
			get { return mCOGLookAheadTime; }
			set { mCOGLookAheadTime = value; }
		}

		public COGVectorLocation COGVectorLocation
		{
			get { return mCOGVectorLocation; }
			set { mCOGVectorLocation = value; }
		}

		public bool ExtendedVectors
		{
			get { return mExtendedVectors; }
			set { mExtendedVectors = value; }
		}

		public bool HDGLookAheadEnabled
		{
			get { return mHDGLookAheadEnabled; }
			set { mHDGLookAheadEnabled = value; }
		}

		public double HDGLookAheadTime
		{
			get { return mHDGLookAheadTime; }
			set { mHDGLookAheadTime = value; }
		}

		public int NumberOfPredictorShips
		{
			get { return mNumberOfPredictorShips; }
			set { mNumberOfPredictorShips = value; }
		}

		public bool ShowOnlyPrimary
		{
			get { return mShowOnlyPrimary; }
			set { mShowOnlyPrimary = value; }
		}

		public bool ShowSweptPath
		{
			get { return mShowSweptPath; }
			set { mShowSweptPath = value; }
		}

		public bool VesselPredictorAsOutline
		{
			get { return mVesselPredictorAsOutline; }
			set { mVesselPredictorAsOutline = value; }
		}

		public System.Drawing.Color VesselPredictorDayColor
		{
			get { return mVesselPredictorDayColor; }
			set { mVesselPredictorDayColor = value; }
		}

		public double VesselPredictorDayOpacity
		{
			get { return mVesselPredictorDayOpacity; }
			set { mVesselPredictorDayOpacity = value; }
		}

		public bool VesselPredictorEnable
		{
			get { return mVesselPredictorEnable; }
			set { mVesselPredictorEnable = value; }
		}

		public System.Drawing.Color VesselPredictorNightColor
		{
			get { return mVesselPredictorNightColor; }
			set { mVesselPredictorNightColor = value; }
		}

		public double VesselPredictorNightOpacity
		{
			get { return mVesselPredictorNightOpacity; }
			set { mVesselPredictorNightOpacity = value; }
		}

		public bool VesselPredictorOutlineWhenSolid
		{
			get { return mVesselPredictorOutlineWhenSolid; }
			set { mVesselPredictorOutlineWhenSolid = value; }
		}

		/// <summary>How far ahead the vessel predictor looks (Action.Increase/DecreasePredictorTime step it by 15 s).</summary>
		public TimeSpan VesselPredictorTime
		{
			get { return mVesselPredictorTime; }
			set { mVesselPredictorTime = value; }
		}

		public int VesselPredictorWeight
		{
			get { return mVesselPredictorWeight; }
			set { mVesselPredictorWeight = value; }
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "BoatOptions", or new ones kept there, so they
		/// are saved with the state.
		/// </summary>
		public static Options Load(ProgramState ps)
		{
			Options options = ps["BoatOptions"] as Options;
			if (options == null)
			{
				options = new Options();
				ps["BoatOptions"] = options;
			}
			if (options.Shape == null)
				options.Shape = new AlreRo.Common.Modeling.Orienteering.GPSShape();
			mInstance = options;
			return options;
		}
		#endregion

		/// <summary>
		/// The options loaded by Load, or null before.
		/// </summary>
		public static Options Instance
		{
			get { return mInstance; }
		}
	}
}
