using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping.View
{
	/// <summary>
	/// A tide station of the ZenriTix charts (a chart object), for the ZenriTix tide dialog.
	/// </summary>
	public class ZenriTixTideInfo : ITideInfo
	{
		#region Fields
		private ZenriTixObjectPtr mPtr;
		#endregion

		public ZenriTixTideInfo(ZenriTixObjectPtr ptr)
		{
			mPtr = ptr;
		}

		/// <summary>The station's chart object.</summary>
		public ZenriTixObjectPtr Ptr
		{
			get { return mPtr; }
		}

		public string Name
		{
			get { return new ZenriTixObject(mPtr).ToString(); }
		}

		public Coordinate Position
		{
			get { return new Coordinate(mPtr.lat, mPtr.lon); }
		}
	}
}
