using System;

namespace AlreRo.Modules.DockingAddOn
{
	/// <summary>
	/// A point on the vessel's outline (bow, a side, an edge, the stern) whose distance to the docks
	/// is shown while it is on.
	/// </summary>
	public class DockingPoint
	{
		#region Fields
		private string mName;
		private bool mIsOn;
		#endregion

		public DockingPoint(string name, bool isOn)
		{
			mName = name;
			mIsOn = isOn;
		}

		#region Properties
		public string Name
		{
			get { return mName; }
		}

		public bool IsOn
		{
			get { return mIsOn; }
			set { mIsOn = value; }
		}
		#endregion
	}
}
