using System;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// The own vessel's model: its outline (named "Ship", "Ship2" or "Boat"), dimensions, the conning
	/// position's offsets, draft and turning radius. The vessel options hold it; a copy goes with a
	/// recorded track when the program closes.
	/// </summary>
	[Serializable]
	public class GPSShape : BoatShape, ICloneable
	{
		#region Types
		public delegate void Modified(GPSShape sender);
		#endregion

		#region Events
		/// <summary>Raised by InvokeModifiedEvent.</summary>
		[field: NonSerialized]
		public event Modified ModifiedEvent;
		#endregion

		#region Fields
		private BasePolygon mPolygon = BasePolygon.GetShape("Ship");
		private Length mConningOffsetX = Length.CreateDefault(0);
		private Length mConningOffsetY = Length.CreateDefault(0);
		private Length mDraft = Length.CreateDefault(0);
		private Length mTurningRadius = new Length.NauticalMile(0.1);
		private bool mShowBullsEyeWhenNotToScale = true;
		#endregion

		public GPSShape()
		{
			mLength = 10;
			mWidth = 4;
		}

		#region Properties
		/// <summary>The outline the vessel is drawn with.</summary>
		public BasePolygon Polygon
		{
			get { return mPolygon; }
			set { mPolygon = value; }
		}

		/// <summary>The outline's name ("Ship", "Ship2" or "Boat"); it picks the docking points.</summary>
		public string Name
		{
			get { return mPolygon == null ? null : mPolygon.Name; }
		}

		public Length Length
		{
			get { return new BoatLength(mLength); }
			set { mLength = value.BaseValue; }
		}

		/// <summary>The beam.</summary>
		public Length Width
		{
			get { return new BoatLength(mWidth); }
			set { mWidth = value.BaseValue; }
		}

		/// <summary>The conning position's offset from the centre line (starboard positive).</summary>
		public Length ConningOffsetX
		{
			get { return mConningOffsetX; }
			set { mConningOffsetX = value; }
		}

		/// <summary>The conning position's offset from the bow.</summary>
		public Length ConningOffsetY
		{
			get { return mConningOffsetY; }
			set { mConningOffsetY = value; }
		}

		public Length Draft
		{
			get { return mDraft; }
			set { mDraft = value; }
		}

		public Length TurningRadius
		{
			get { return mTurningRadius; }
			set { mTurningRadius = value; }
		}

		/// <summary>Whether a bull's eye marks the vessel when the chart's scale makes it too small to draw.</summary>
		public bool ShowBullsEyeWhenNotToScale
		{
			get { return mShowBullsEyeWhenNotToScale; }
			set { mShowBullsEyeWhenNotToScale = value; }
		}
		#endregion

		#region Methods
		/// <summary>Tells the listeners that the shape of sender changed.</summary>
		public void InvokeModifiedEvent(GPSShape sender)
		{
			if (ModifiedEvent != null)
				ModifiedEvent(sender);
		}

		/// <summary>A copy without the listeners.</summary>
		public object Clone()
		{
			GPSShape copy = (GPSShape)MemberwiseClone();
			copy.ModifiedEvent = null;
			return copy;
		}
		#endregion
	}
}
