using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// What Action.ZoomToArea (and ZoomToAreaSmooth) zooms to: the positions to bring into the
	/// focused view and the margin, in pixels, kept around them.
	/// </summary>
	public class ZoomAreaArgs : ActionEventArgs
	{
		/// <summary>Where the margin is kept: SIDE on every side of the area.</summary>
		public enum OffsetType
		{
			SIDE
		}

		#region Fields
		private ICoordinate[] mCoords;
		private int mOffset;
		private OffsetType mType;
		#endregion

		public ZoomAreaArgs(ICoordinate[] coords, int offset, OffsetType type)
		{
			mCoords = coords;
			mOffset = offset;
			mType = type;
		}

		#region Properties
		public ICoordinate[] Coords
		{
			get { return mCoords; }
		}

		public int Offset
		{
			get { return mOffset; }
		}

		public OffsetType Type
		{
			get { return mType; }
		}
		#endregion
	}
}
