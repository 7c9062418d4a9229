using System;
using System.Runtime.Serialization;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A mark: a shape of one position, drawn with the named bitmap.
	/// </summary>
	[Serializable]
	public class Marker : ProjectedShape, ICoordinate, IAttachable
	{
		#region Fields
		private string mBitmapName = "";
		[OptionalField]
		private AttachmentCollection mAttachments;
		[OptionalField]
		private Alarms.AlarmTrigger mTrigger = Alarms.AlarmTrigger.Entry;
		[OptionalField]
		private Fundamental.Utility.Units.Length mArrivalRadius;
		[OptionalField]
		private bool mIsWheelover;
		#endregion

		public string BitmapName
		{
			get { return mBitmapName; }
			set { mBitmapName = value; OnModified(); }
		}

		/// <summary>The mark's position; null before it has one.</summary>
		public Coordinate Coordinate
		{
			get { return Count > 0 ? this[0] : null; }
			set
			{
				if (Count > 0)
					this[0] = value;
				else
					Add(value);
			}
		}

		public double LatitudeD
		{
			get { return Coordinate.LatitudeD; }
		}

		public double LongitudeD
		{
			get { return Coordinate.LongitudeD; }
		}

		/// <summary>The files attached to the mark (its photos).</summary>
		public AttachmentCollection Attachments
		{
			get { return mAttachments ?? (mAttachments = new AttachmentCollection()); }
		}

		/// <summary>Whether the mark's alarm goes off on entering its radius or on leaving it (an anchor's).</summary>
		public Alarms.AlarmTrigger Trigger
		{
			get { return mTrigger; }
			set { mTrigger = value; OnModified(); }
		}

		/// <summary>The radius of the mark's alarm; null until set (the alarm options' default then).</summary>
		public Fundamental.Utility.Units.Length ArrivalRadius
		{
			get { return mArrivalRadius; }
			set { mArrivalRadius = value; OnModified(); }
		}

		/// <summary>True for a route's wheel-over mark (kept out of the hidden objects a user may show).</summary>
		public bool IsWheelover
		{
			get { return mIsWheelover; }
			set { mIsWheelover = value; }
		}

		public bool HasAttachments
		{
			get { return mAttachments != null && mAttachments.Count > 0; }
		}

		public Coordinate GetCoordinate()
		{
			return Coordinate;
		}
	}
}
