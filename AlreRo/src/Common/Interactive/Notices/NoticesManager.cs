using System;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Notices
{
	/// <summary>
	/// The chart's layer of notices to mariners: marks placed for the session (create mode, one
	/// click each); whether the layer is shown is kept with the program state (OnLoad).
	/// </summary>
	public class NoticesManager : ProjectedShapeManager
	{
		#region Fields
		private static NoticesManager mInstance;
		#endregion

		private NoticesManager()
		{
		}

		public static NoticesManager Instance
		{
			get
			{
				if (mInstance == null)
					mInstance = new NoticesManager();
				return mInstance;
			}
		}

		public override string Name
		{
			get { return "Notice"; }
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Marker();
		}
	}
}
