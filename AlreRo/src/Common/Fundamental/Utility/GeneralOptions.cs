using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The general options by their registered name: the Option registered as "GeneralOptions".
	/// </summary>
	public static class GeneralOptions
	{
		/// <summary>The registered general options, or null before the start registered them.</summary>
		public static Option Instance
		{
			get { return ComponentToolbox.GetComponent("GeneralOptions") as Option; }
		}
	}
}
