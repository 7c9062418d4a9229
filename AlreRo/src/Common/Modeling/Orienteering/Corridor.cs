using System;
using System.Collections;
using System.Runtime.Serialization;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A corridor: a cautionary lane along a line of points on the chart. Its side lies the
	/// offset away from the line; a section (the stretch from point i to point i + 1) may have
	/// an offset of its own.
	/// </summary>
	[Serializable]
	public class Corridor : ProjectedShape
	{
		/// <summary>Who made the corridor: the user, or an administrator who handed it out.</summary>
		public enum CorridorSource
		{
			User,
			Admin
		}

		#region Fields
		/// <summary>Offset of a corridor that was given none.</summary>
		public static readonly Length DefaultOffset = new Length.Meter(100);

		private CorridorSource mSource = CorridorSource.User;
		[OptionalField]
		private Length mOffset;
		[OptionalField]
		private Hashtable mSectionOffsets;
		#endregion

		public CorridorSource Source
		{
			get { return mSource; }
			set { mSource = value; OnModified(); }
		}

		/// <summary>The offset of the corridor; setting it gives every section this offset.</summary>
		public Length Offset
		{
			get { return mOffset ?? DefaultOffset; }
			set
			{
				mOffset = value;
				mSectionOffsets = null;
				OnModified();
			}
		}

		/// <summary>The sections: one fewer than the points.</summary>
		public int SectionCount
		{
			get { return Math.Max(Count - 1, 0); }
		}

		/// <summary>The offset of the section (the corridor's, unless the section has its own).</summary>
		public Length GetSectionOffset(int section)
		{
			Length offset = mSectionOffsets == null ? null : (Length)mSectionOffsets[section];
			return offset ?? Offset;
		}

		public void SetSectionOffset(int section, Length offset)
		{
			if (mSectionOffsets == null)
				mSectionOffsets = new Hashtable();
			mSectionOffsets[section] = offset;
			OnModified();
		}
	}
}
