/*
 * Settings for a radar overlay made of one range ring and two numbered EBL/VRM sets, each with its
 * own bearing, range, colour, width, show, text, lock, indexing-line, opposite and COG flags.
 * Every property only reads or writes its backing field, with no range checks and no change
 * notification, so any value given is stored as is.
 */
using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The radar overlay: the range ring and two electronic bearing lines (EBL) with variable range markers
	/// (VRM), their colours, widths, labels and locks. The RadarDisplay holds them.
	/// </summary>
	[Serializable]
	public class RadarOptions
	{
		#region Fields
		/// <summary>
		/// For this [Serializable] class the fields, not the properties, are what gets serialized,
		/// so renaming or retyping a field changes how saved settings read back.
		/// </summary>
		private Angle mEBL1 = Angle.CreateDefault(0);
		private Angle mEBL2 = Angle.CreateDefault(0);
		/// <summary>
		/// The two sets start with different colours, red and blue, and the same width of 1.
		/// </summary>
		private System.Drawing.Color mEBLVRM1Color = Color.Red;
		private int mEBLVRM1Width = 1;
		private System.Drawing.Color mEBLVRM2Color = Color.Blue;
		private int mEBLVRM2Width = 1;
		/// <summary>
		/// Every lock and Show flag below has no initializer and so starts false.
		/// </summary>
		private bool mLockEBL1;
		private bool mLockEBL2;
		private bool mLockVRM1;
		private bool mLockVRM2;
		/// <summary>
		/// The ring colour is kept even while ShowRadarRing is false.
		/// </summary>
		private System.Drawing.Color mRadarRingColor = Color.Green;
		private bool mShowEBL1;
		private bool mShowEBL1Text;
		private bool mShowEBL2;
		private bool mShowEBL2Text;
		private bool mShowIndexingLine1;
		private bool mShowIndexingLine2;
		private bool mShowOppositeEBLVRM1;
		private bool mShowOppositeEBLVRM2;
		private bool mShowRadarRing;
		private bool mShowVRM1;
		private bool mShowVRM1Text;
		private bool mShowVRM2;
		private bool mShowVRM2Text;
		/// <summary>
		/// A plain double, unlike the Angle and Length fields, so it carries no unit of its own.
		/// </summary>
		private double mSmallRing = 0.5;
		private bool mUseCOGForEBLVRM1;
		private bool mUseCOGForEBLVRM2;
		/// <summary>
		/// Both range markers start at zero length, just as both bearings start at zero angle.
		/// </summary>
		private Length mVRM1 = Length.CreateDefault(0);
		private Length mVRM2 = Length.CreateDefault(0);
		#endregion

		#region Properties
		public Angle EBL1
		{
			get { return mEBL1; }
			set { mEBL1 = value; }
		}

		public Angle EBL2
		{
			get { return mEBL2; }
			set { mEBL2 = value; }
		}

		public System.Drawing.Color EBLVRM1Color
		{
			get { return mEBLVRM1Color; }
			set { mEBLVRM1Color = value; }
		}

		public int EBLVRM1Width
		{
			get { return mEBLVRM1Width; }
			set { mEBLVRM1Width = value; }
		}

		public System.Drawing.Color EBLVRM2Color
		{
			get { return mEBLVRM2Color; }
			set { mEBLVRM2Color = value; }
		}

		public int EBLVRM2Width
		{
			get { return mEBLVRM2Width; }
			set { mEBLVRM2Width = value; }
		}

		/// <summary>
		/// Lock and visibility are separate flags, so a locked line can be hidden and a shown one
		/// unlocked.
		/// </summary>
		public bool LockEBL1
		{
			get { return mLockEBL1; }
			set { mLockEBL1 = value; }
		}

		public bool LockEBL2
		{
			get { return mLockEBL2; }
			set { mLockEBL2 = value; }
		}

		public bool LockVRM1
		{
			get { return mLockVRM1; }
			set { mLockVRM1 = value; }
		}

		public bool LockVRM2
		{
			get { return mLockVRM2; }
			set { mLockVRM2 = value; }
		}

		public System.Drawing.Color RadarRingColor
		{
			get { return mRadarRingColor; }
			set { mRadarRingColor = value; }
		}

		public bool ShowEBL1
		{
			get { return mShowEBL1; }
			set { mShowEBL1 = value; }
		}

		public bool ShowEBL1Text
		{
			get { return mShowEBL1Text; }
			set { mShowEBL1Text = value; }
		}

		public bool ShowEBL2
		{
			get { return mShowEBL2; }
			set { mShowEBL2 = value; }
		}

		public bool ShowEBL2Text
		{
			get { return mShowEBL2Text; }
			set { mShowEBL2Text = value; }
		}

		public bool ShowIndexingLine1
		{
			get { return mShowIndexingLine1; }
			set { mShowIndexingLine1 = value; }
		}

		public bool ShowIndexingLine2
		{
			get { return mShowIndexingLine2; }
			set { mShowIndexingLine2 = value; }
		}

		public bool ShowOppositeEBLVRM1
		{
			get { return mShowOppositeEBLVRM1; }
			set { mShowOppositeEBLVRM1 = value; }
		}

		public bool ShowOppositeEBLVRM2
		{
			get { return mShowOppositeEBLVRM2; }
			set { mShowOppositeEBLVRM2 = value; }
		}

		public bool ShowRadarRing
		{
			get { return mShowRadarRing; }
			set { mShowRadarRing = value; }
		}

		public bool ShowVRM1
		{
			get { return mShowVRM1; }
			set { mShowVRM1 = value; }
		}

		public bool ShowVRM1Text
		{
			get { return mShowVRM1Text; }
			set { mShowVRM1Text = value; }
		}

		public bool ShowVRM2
		{
			get { return mShowVRM2; }
			set { mShowVRM2 = value; }
		}

		public bool ShowVRM2Text
		{
			get { return mShowVRM2Text; }
			set { mShowVRM2Text = value; }
		}

		/// <summary>
		/// The radius of the smallest range ring.
		/// </summary>
		public double SmallRing
		{
			get { return mSmallRing; }
			set { mSmallRing = value; }
		}

		/// <summary>
		/// Each set has its own COG flag, so the two sets can be switched independently.
		/// </summary>
		public bool UseCOGForEBLVRM1
		{
			get { return mUseCOGForEBLVRM1; }
			set { mUseCOGForEBLVRM1 = value; }
		}

		public bool UseCOGForEBLVRM2
		{
			get { return mUseCOGForEBLVRM2; }
			set { mUseCOGForEBLVRM2 = value; }
		}

		public Length VRM1
		{
			get { return mVRM1; }
			set { mVRM1 = value; }
		}

		/// <summary>
		/// Every set-1 member has a set-2 twin; a member added for one set needs its twin for the
		/// other.
		/// </summary>
		public Length VRM2
		{
			get { return mVRM2; }
			set { mVRM2 = value; }
		}
		#endregion
	}
}
