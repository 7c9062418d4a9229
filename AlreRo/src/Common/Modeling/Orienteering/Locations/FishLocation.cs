using System;

namespace AlreRo.Common.Modeling.Orienteering.Locations
{
	/// <summary>
	/// A fishing spot: a mark with the species caught there and its habitat.
	/// </summary>
	[Serializable]
	public class FishLocation : Marker
	{
		#region Fields
		private string mSpecies = "";
		private string mHabitat = "";
		private string mFullImagePath = "";
		#endregion

		/// <summary>The picture of the catch (a file path; "" when none).</summary>
		public string FullImagePath
		{
			get { return mFullImagePath; }
			set { mFullImagePath = value; OnModified(); }
		}

		public string Species
		{
			get { return mSpecies; }
			set { mSpecies = value; OnModified(); }
		}

		public string Habitat
		{
			get { return mHabitat; }
			set { mHabitat = value; OnModified(); }
		}
	}
}
