using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary
{
	/// <summary>
	///     Constant values that are used like product names.
	/// </summary>
	public class ProductInfoConstants
	{
		/// <summary>
		/// Holds every product constant below. The constants are compile-time values, so declaring
		/// this array before them still fills it with their strings. A new product constant appears
		/// here only if added to this list.
		/// </summary>
		[RenameSymbol(false)]
		public static string[] ProductNames = new string[]
				{BOATCRUISER_NAME, SAILCRUISER_NAME, NAVCRUISERPRO_NAME, NAVTESTER_NAME,
                 ARGUS_NAME, MERIDIAN_NAME};

		/// <summary>
		///     The NavCruiser Pro product.
		/// </summary>
		[RenameSymbol(false)]
		public const string NAVCRUISERPRO_NAME = "NavCruiser3Pro";

		/// <summary>
		///     NavTester 3
		/// </summary>
		[RenameSymbol(false)]
		public const string NAVTESTER_NAME = "NavTester3";

		/// <summary>
		///     Argus
		/// </summary>
		[RenameSymbol(false)]
		public const string ARGUS_NAME = "Argus";

        /// <summary>
        ///     Meridian
        /// </summary>
        [RenameSymbol(false)]
        public const string MERIDIAN_NAME = "Meridian";

		/// <summary>
		///     BoatCruiser
		/// </summary>
		[RenameSymbol(false)]
		public const string BOATCRUISER_NAME = "BoatCruiser3";

        /// <summary>
        ///     SailCruiser
        /// </summary>
        [RenameSymbol(false)]
        public const string SAILCRUISER_NAME = "SailCruiser3";

		/// <summary>
		/// The stored strings differ from the constant names, for example CHARTUPDATER_NAME is
		/// "ChartDownloaderAddOn" and ZENRITIX_MAX_PRO_NAME is "MaxProAddOn", so compare against
		/// the values rather than the identifiers.
		/// </summary>
		[RenameSymbol(false)]
		public static string[] ModuleNames = new string[]
				{CHARTUPDATER_NAME, DOCKING_NAME, TIDES_AND_CURRENTS_NAME, WEATHER_NAME,
                 ZENRITIX_MAX_NAME, ZENRITIX_MAX_PRO_NAME, ROT_NAME};

		/// <summary>
		///     ChartUpdater AddOn
		/// </summary>
		[RenameSymbol(false)]
		public const string CHARTUPDATER_NAME = "ChartDownloaderAddOn";

		/// <summary>
		///     Docking Add On
		/// </summary>
		[RenameSymbol(false)]
		public const string DOCKING_NAME = "DockingAddOn";

		/// <summary>
		///     Tides And Currents AddOn
		/// </summary>
		[RenameSymbol(false)]
		public const string TIDES_AND_CURRENTS_NAME = "TidesAndCurrentsAddOn";

		/// <summary>
		///     Weather Add On
		/// </summary>
		[RenameSymbol(false)]
		public const string WEATHER_NAME = "WeatherAddOn";

		/// <summary>
		///     ZenriTix Max Add On
		/// </summary>
		[RenameSymbol(false)]
		public const string ZENRITIX_MAX_NAME = "ZenriTixAddOn";
        
		/// <summary>
		///     ZenriTix Max Pro Add On
		/// </summary>
		[RenameSymbol(false)]
		public const string ZENRITIX_MAX_PRO_NAME = "MaxProAddOn";
        
        /// <summary>
        /// Last entry in ModuleNames, listed with the other add-on names.
        /// </summary>
        [RenameSymbol(false)]
        public const string ROT_NAME = "ROTAddOn";

	}
}
