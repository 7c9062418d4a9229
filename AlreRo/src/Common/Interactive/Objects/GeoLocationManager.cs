using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Locations;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// Geographic names (capes, islands, towns …) the Geo Location search finds; one for the
	/// program, registered as "GeoLocationManager" when first asked for. A line of its file may
	/// go on with the place's description, province, county and other note
	/// ("name;latitude;longitude;description;province;county;other").
	/// </summary>
	public class GeoLocationManager : LocationManager
	{
		#region Fields
		private static GeoLocationManager mInstance;
		#endregion

		private GeoLocationManager()
		{
		}

		public static GeoLocationManager Instance
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new GeoLocationManager();
					ComponentToolbox.RegisterComponent("GeoLocationManager", mInstance);
				}
				return mInstance;
			}
		}

		public override string Name
		{
			get { return "Geo Location"; }
		}

		protected override string LocationsFileName
		{
			get { return "GeoLocations.txt"; }
		}

		protected override void ReadDetails(Marker place, string[] fields)
		{
			GeoLocation location = (GeoLocation)place;
			location.Description = fields.Length > 3 ? fields[3].Trim() : "";
			location.Province = fields.Length > 4 ? fields[4].Trim() : "";
			location.County = fields.Length > 5 ? fields[5].Trim() : "";
			location.Other = fields.Length > 6 ? fields[6].Trim() : "";
		}

		protected override ProjectedShape CreateShape()
		{
			return new GeoLocation();
		}
	}
}
