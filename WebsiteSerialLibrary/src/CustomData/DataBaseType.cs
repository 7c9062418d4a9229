namespace WebsiteSerialLibrary.CustomData
{
    using Xenocode.Client.Attributes;

    /// <summary>
    /// This is the Base type for all <see cref="IDataConverter"/> objects.
    /// </summary>
    public abstract class DataBaseType
    {
        #region consts - Start from the front

        /// <summary>
        /// Type codes come before ':' in the string form, and DataConverterList matches them by
        /// prefix. Each code must be unique within a list, and must not contain ':', ',', space or
        /// tab, or the string forms will no longer split back apart.
        /// </summary>
        [RenameSymbol(false)]
        public const string TrialLength_TypeCh      = "T";
        [RenameSymbol(false)]
        public const string AdditionalProduct_TypeCh= "P";
        [RenameSymbol(false)]
        public const string Reseller_TypeCh         = "R";
        [RenameSymbol(false)]
        public const string Expiry_TypeCh           = "E";
        [RenameSymbol(false)]
        public const string Upgrade_TypeCh          = "U";
        [RenameSymbol(false)]
        public const string MacAddress_TypeCh       = "M";
        [RenameSymbol(false)]
        public const string VolumnSerial_TypeCh     = "V";
        [RenameSymbol(false)]
        public const string WinKey_TypeCh           = "W";

        #endregion consts - Start from the front

        #region Readonly Members

        /// <summary>
        /// Readonly for the Numeric Id that identifies this type.
        /// </summary>
        [RenameSymbol(false)]
        public readonly int Id;
        /// <summary>
        /// Readonly for the TypeCh this object reresents in Ascii format (string).
        /// </summary>
        [RenameSymbol(false)]
        public readonly string TypeCh;
        /// <summary>
        /// Readonly for the Number of bits taken up by the Id of this object.
        /// </summary>
        [RenameSymbol(false)]
        protected readonly int IdBits; 

        #endregion Readonly Members

        #region Public Methods (abstract)

        /// <summary>
        /// Standard ToBytes conversion.
        /// </summary>
        /// <returns> the byte[] representing this <see cref="DataBaseType"/>.</returns>
        [RenameSymbol(false)]
        public abstract byte[] ToBytes();
        
        /// <summary>
        /// Sets the <see cref="DataBaseType"/>'s Value based on the bytes.
        /// </summary>
        /// <param name="bytes"> byte array to convert to values.</param>
        /// <param name="startBytes"> startByte for conversion.</param>
        /// <param name="bytesRead"> the number of bytes used to set the value.</param>
        /// <returns> true if successful, false otherwise.</returns>
        [RenameSymbol(false)]
        public abstract bool SetBytes(byte[] bytes, int startBytes, out int bytesRead);
        
        /// <summary>
        /// Sets the <see cref="DataBaseType"/>'s value based on the String (call to ToString) represenatation.
        /// </summary>
        /// <param name="str"> standard string outout by ToString function.</param>
        /// <returns> true if succesful, false otherwise.</returns>
        [RenameSymbol(false)]
        protected abstract bool InternalSetString(string str);
        
        /// <summary>
        /// Converts the <see cref="DataBaseType"/> to a string representation, minus the TypeCh (usually a String).
        /// </summary>
        /// <returns> the string representation, less TypeCh.</returns>
        [RenameSymbol(false)]
        protected abstract string InternalToString();

        #endregion Public Methods (abstract)

        #region Constructor
        
        /// <summary>
        /// Base Constructor for <see cref="DataBaseType"/>
        /// </summary>
        /// <param name="id"> The Id number for this <see cref="DataBaseType"/></param>
        /// <param name="typeCh"> the Character code (string) that identifies this <see cref="DataBaseType"/></param>
        /// <param name="idBits"> the amount of bits that form the Id for this <see cref="DataBaseType"/></param>
        protected DataBaseType(int id, string typeCh, int idBits)
        {
            // DataConverter.construct passes its own Id, TypeCh and IdBits here, so each instance
            // carries the same identity as the converter that built it.
            Id = id;
            TypeCh = typeCh;
            IdBits = idBits;
        }

        #endregion Constructor

        #region Public Methods
        
        /// <summary>
        /// Given a string, Builds a <see cref="DataBaseType"/>, assuming input
        /// string is of the form [<see cref="TypeCh"/>]: [String Value].
        /// </summary>
        /// <param name="str"> assumed to be the expected string format.</param>
        /// <returns> true if string is valid, false otherwise.</returns>
        [RenameSymbol(false)]
        public virtual bool SetString(string str)
        {
            // make an array of strings splitting on ':'
            string[] parts = str.Split(new char[] { ':' });
            // Verify length, verify Typecode.
            return ((parts.Length == 2) && 
                    (parts[0].Length == TypeCh.Length) &&
                    (parts[0] == TypeCh) &&
                    InternalSetString(parts[1]));
        }
        
        /// <summary>
        /// Converts the <see cref="DataBaseType"/> to a standard string representation.
        /// </summary>
        /// <returns> the string representation of that.</returns>
        [RenameSymbol(false)]
        public override string ToString()
        {
            // Produces the "TypeCh:value" form that SetString accepts, for example "T:..." for a
            // trial length. SetString splits on every ':' and requires exactly two parts, so
            // InternalToString must never emit a ':'.
            return TypeCh + ":" + InternalToString();
        }

        #endregion Public Methods
    }
}
