using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// Geographic names (capes, islands, towns …) the Geo Location search finds; one for the
	/// program, registered as "GeoLocationManager" when first asked for.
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
	}
}
