using System;

namespace AlreRo.Common.Modeling.Orienteering.Locations
{
	/// <summary>
	/// A geographic name (cape, island, town …) of the Geo Location search: a mark with what the
	/// place is and where it lies (province, county), and any other note.
	/// </summary>
	[Serializable]
	public class GeoLocation : Marker
	{
		#region Fields
		private string mDescription = "";
		private string mProvince = "";
		private string mCounty = "";
		private string mOther = "";
		#endregion

		public string Description
		{
			get { return mDescription; }
			set { mDescription = value; OnModified(); }
		}

		public string Province
		{
			get { return mProvince; }
			set { mProvince = value; OnModified(); }
		}

		public string County
		{
			get { return mCounty; }
			set { mCounty = value; OnModified(); }
		}

		public string Other
		{
			get { return mOther; }
			set { mOther = value; OnModified(); }
		}
	}
}
