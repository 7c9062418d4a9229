namespace WebsiteSerialLibrary.CustomData
{
    using Xenocode.Client.Attributes;

    /// <summary>
    /// This abstract class forms the base of classes that represent String
    /// Types of <see cref="DataBaseType"/>
    /// </summary>
    public abstract class StringBaseType : CodeBaseType
    {
        #region consts

        /// <summary>
        /// BASE is constant for Alphabetical characters as our coding uses them.
        /// </summary>
        [RenameSymbol(false)]
        public const uint BASE = 37;

        #endregion consts

        #region Constructor

        /// <summary>
        /// Constructor that adheres to the <see cref="CodeBaseType.CodeBaseType"/> constructor but
        /// automatically passes in BASE (<see cref="BASE"/>) as the Code Base.
        /// </summary>
        /// <param name="id"> identifies what type of object this is.</param>
        /// <param name="typeCh"> character code to identify this type.</param>
        /// <param name="idBits"> number of bits the Id takes up.</param>
        protected StringBaseType(int id, string typeCh, int idBits)
            : base(id, typeCh, idBits, BASE)
        { }
        
        #endregion Constructor

        #region CodeBaseType (abstract members implementation)

        /// <summary>
        /// Converts a value sized 0 to Base-1 into a character representation of it.
        /// </summary>
        /// <param name="val"> the int to convert.</param>
        /// <returns> the new character representation of val.</returns>
        [RenameSymbol(false)]
        protected override char ByteToChar(byte val)
        {
            // val is a base-37 digit from 0 to 36. The -1 here is paired with the +1 in
            // CharToByte, so changing either one alone breaks the round trip.
            return (char)(Conversions.InternalByteToChar(val) - 1);
        }

        /// <summary>
        /// Converts a character to a value sized 0 to Base-1.
        /// </summary>
        /// <param name="ch"> the character to convert to the numeric value.</param>
        /// <returns> the numeric value.</returns>
        [RenameSymbol(false)]
        protected override byte CharToByte(char ch)
        {
            // A character that maps to 37 or more makes TryConvertFromBase reject the whole
            // string.
            return (byte)(Conversions.InternalCharToByte(ch) + 1);
        }

        #endregion CodeBaseType (abstract members implementation)
    }
}
