namespace WebsiteSerialLibrary.CustomData
{
    /// <summary>
    /// This class represents all <see cref="DataConverter{type}"/>
    /// that our Activation_number code uses as part of its validity
    /// check.
    /// </summary>
    public class ActivationDataConverterList : DataConverterList
    {
        #region Singleton Creation

        /// <summary>
        /// Constructor for creation in the Singleton private nature.
        /// </summary>
        private ActivationDataConverterList()
        {
            // Initialize List of Activation Converters
            mList = new IDataConverter[]
                     { new DataConverter<TrialLengthType> (0, DataBaseType.TrialLength_TypeCh, 3),
                       new DataConverter<AdditionalProductType> (1, DataBaseType.AdditionalProduct_TypeCh, 3)
                     };
        }

        /// <summary>
        /// Singleton.
        /// </summary>
        public static readonly ActivationDataConverterList Instance = new ActivationDataConverterList();

        #endregion Singleton Creation
    }
}
