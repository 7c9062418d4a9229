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
