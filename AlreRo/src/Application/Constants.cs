namespace AlreRo.Application
{
	/// <summary>
	/// Fixed values of the main window.
	/// </summary>
	public sealed class Constants
	{
		private Constants()
		{
		}

		/// <summary>
		/// The chart scales offered in View > Scale (1 : N), largest scale first.
		/// </summary>
		public static readonly int[] CondensedScales = new int[] {
			1000, 2500, 5000, 10000, 25000, 50000, 100000, 250000, 500000, 1000000, 2500000, 5000000, 10000000 };
	}
}
