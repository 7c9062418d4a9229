/*
 * Gives the marina layer its name and its data-folder file, Marinas.txt, which LocationManager
 * reads at OnLoad.
 */
namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// Marinas and harbours.
	/// </summary>
	public class MarinaLocationManager : LocationManager
	{
		public MarinaLocationManager()
		{
		}

		public override string Name
		{
			get { return "Marina"; }
		}

		protected override string LocationsFileName
		{
			get { return "Marinas.txt"; }
		}
	}
}
