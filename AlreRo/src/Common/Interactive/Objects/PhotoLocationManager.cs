namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// Places photographs were taken (the name is the photograph's file).
	/// </summary>
	public class PhotoLocationManager : LocationManager
	{
		public PhotoLocationManager()
		{
		}

		public override string Name
		{
			get { return "Photo"; }
		}

		protected override string LocationsFileName
		{
			get { return "Photos.txt"; }
		}
	}
}
