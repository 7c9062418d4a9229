namespace WebsiteSerialLibrary.CustomData
{
    /// <summary>
    /// This class represents all <see cref="DataConverter{type}"/>
    /// that our Serial_number code uses as part of its validity
    /// check.
    /// </summary>
    public class SerialDataConverterList : DataConverterList
    {
        #region Singleton Creation

        /// <summary>
        /// Constructor for creation in the Singleton private nature.
        /// </summary>
        private SerialDataConverterList()
        {

            // Initialize List of Serial Converters
            mList = new IDataConverter[]
                     { new DataConverter<AdditionalProductType>(1, DataBaseType.AdditionalProduct_TypeCh, 3),
                       new DataConverter<TrialLengthType>(3, DataBaseType.TrialLength_TypeCh, 2),
                       new DataConverter<ResellerType>(10, DataBaseType.Reseller_TypeCh, 4),
                       new DataConverter<ExpiryType>(11, DataBaseType.Expiry_TypeCh, 4),
                       new DataConverter<HardwareIDType>(8, "HID", 4)
                     };
        }

        /// <summary>
        /// Singleton.
        /// </summary>
        public static readonly SerialDataConverterList Instance = new SerialDataConverterList();

        #endregion Singleton Creation
    }
}
