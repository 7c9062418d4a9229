namespace WebsiteSerialLibrary.CustomData
{
    using Xenocode.Client.Attributes;

    /// <summary>
    /// Uses Generics to write a Templated DataConverter.  This allows
    /// a single Data Converter to be written to convert bytes to and from
    /// Any <see cref="DataBaseType"/>.
    /// </summary>
    /// <typeparam name="type">the Type that this DataConverter is responsible for.</typeparam>
    public class DataConverter<type> : IDataConverter
        where type : DataBaseType
    {     
        #region Private Members

        /// <summary>
        /// Readonly for the Id of this DataConverter.
        /// </summary>
        [RenameSymbol(false)]
        public readonly int mId;

        /// <summary>
        /// Readonly for the TypeCh (the Type Character string in Ascii) of this DataConverter.
        /// </summary>
        [RenameSymbol(false)]
        public readonly string mTypeCh;

        /// <summary>
        /// Readonly for the number of bits that make up the Id of this DataConverter.
        /// </summary>
        [RenameSymbol(false)]
        public readonly int mIdBits;

        #endregion Private Members

        #region Constructors

        /// <summary>
        /// Construts this DataConverter object using the passed in Id, TypeCh and the number of bits
        /// used for the Id.
        /// </summary>
        /// <param name="id">the Id for this Converter.</param>
        /// <param name="typeCh">the TypeCh for this Converter.</param>
        /// <param name="idBits">the number of bits that make up the Id of this Converter.</param>
        public DataConverter(int id, string typeCh, int idBits)
        {
            // ValidId compares Id against mIdBits bits taken from a byte, so Id must fit in idBits
            // bits, or no byte can ever match it. idBits is also used as 8 - mIdBits, so it is
            // expected to be between 1 and 8.
            mId = id;
            mTypeCh = typeCh;
            mIdBits = idBits;
        }

        #endregion Constructors

        #region Conversion Methods
        
        /// <summary>
        /// Private Constructor for <see cref="DataBaseType"/>'s.  This Only creates
        /// the new <see cref="DataBaseType"/>, passing it this converter's Id, TypeCh
        /// and number of Id bits.
        /// </summary>
        /// <returns>a new instance of the Type passed to this Generic <see cref="DataConverter{type}"/>.</returns>
        [RenameSymbol(false)]
        private type construct()
        {
            // Reflection is used so we don't have to put a new() constraint on the type.
            object[] @params = new object[] { Id, TypeCh, mIdBits };
            // GetConstructor with only a Type[] argument finds public instance constructors only.
            // Every concrete type therefore needs a public (int, string, int) constructor;
            // otherwise constructor is null and the Invoke call throws.
            System.Reflection.ConstructorInfo constructor = typeof(type).GetConstructor(new System.Type[] { typeof(int), typeof(string), typeof(int) });
            // Any exception thrown inside the constructor reaches the caller wrapped in a
            // TargetInvocationException.
            return (type)constructor.Invoke(@params);
        }

        /// <summary>
        /// Converts the incomming bytes to a new Value of the type that this
        /// Converter is responsible for.  The number of bytes that form an object
        /// is handled by this object.
        /// </summary>
        /// <param name="bytes"> the bytes to convert.</param>
        /// <param name="startByte"> the first byte in the byte[] to utilize.</param>
        /// <param name="bytesRead"> the number of bytes used to create the value.</param>
        /// <returns> the new value, or null if the bytes could not be converted.</returns>
        [RenameSymbol(false)]
        public type construct(byte[] bytes, int startByte, out int bytesRead)
        {
            // Create a new Value
            type val = construct();

            // Attempt to set the Value from Bytes.
            if ( val.SetBytes(bytes, startByte, out bytesRead) )
            {
                // return the new Value
                return val;
            }

            // return that we were not Successful.
            return null;
        }

        /// <summary>
        /// Converts the <see cref="str"/> to a new Value of the type
        /// that this Converter is responsible for.
        /// </summary>
        /// <param name="str"> the <see cref="string"/> to interprit.</param>
        /// <returns> the Value object this converter has created, or null if the string is invalid.</returns>
        [RenameSymbol(false)]
        public type construct(string str)
        {
            // Create a new Value object
            type val = construct();

            // If we were able to set the String...
            if ( val.SetString(str) )
            {
                // Return this new Value.
                return val;
            }

            // Return null because we were unable to set the String.
            return null;
        }

        

        #endregion Conversion Methods

        #region IDataConverter implementation

        /// <summary>
        /// Returns the 'Type Identifier'.  Which is a number that displays what
        /// 'Type' of value this IDataConverter is responsible for.
        /// </summary>
        [RenameSymbol(false)]
        public int Id
        {
            get { return mId; }
        }

        /// <summary>
        /// Returns the 'Type Identifier in Ascii Format'.  Which is a string character
        /// that displays what 'Type' of value this IDataConverter is responsible for.
        /// </summary>
        [RenameSymbol(false)]
        public string TypeCh
        {
            get { return mTypeCh; }
        }
        /// <summary>
        /// Performs the Conversion from Bytes to Value.  The startByte specifies where
        /// in the byte array should conversion begin, and the out var bytesRead tells how
        /// many bytes were used to create the returned Value.  If the out bytesRead
        /// equals 0, the function was unsuccesful in constructing a valid Object.
        /// </summary>
        /// <param name="bytes">the Bytes to Convert.</param>
        /// <param name="startByte">the first byte in the byte[] to utilize.</param>
        /// <param name="bytesRead">the number of bytes read (used to make the value).</param>
        /// <returns>the newly converted value, or null if there was an error.</returns>
        [RenameSymbol(false)]
        public type BytesToValue(byte[] bytes, int startByte, out int bytesRead)
        {
            return construct(bytes, startByte, out bytesRead);
        }
    
        /// <summary>
        /// Performs a Conversion from Bytes to a String for the type that
        /// this Converter is responsible for.
        /// </summary>
        /// <param name="bytes">the Bytes to convert.</param>
        /// <param name="startByte">the first byte in the byte[] to consider.</param>
        /// <param name="bytesRead">the number of bytes read (used to make the string).</param>
        /// <returns>the conversion of the bytes to a string.</returns>
        [RenameSymbol(false)]
        public string BytesToString(byte[] bytes, int startByte, out int bytesRead)
        {
            // construct returns null when SetBytes fails. In that case the ToString call below
            // throws, so callers must pass bytes that convert.
            type val = construct(bytes, startByte, out bytesRead);

            return val.ToString();
        }

        /// <summary>
        /// Standard Generic Function.  Returns the <see cref="DataBaseType.ToBytes"/> function
        /// of the type this Converter is constructed to Govern.
        /// </summary>
        /// <param name="value">the value to convert to a byte array.</param>
        /// <returns>the byte array.</returns>
        [RenameSymbol(false)]
        public byte[] ValueToBytes(type value)
        {
            // value must not be null.
            return value.ToBytes();
        }

        /// <summary>
        /// Creates a new object of this Converters Generic type, then
        /// calls ToBytes on the Value created.
        /// </summary>
        /// <param name="value">the string to convert.</param>
        /// <returns>the byte array gotton from calling ToBytes on the value.</returns>
        [RenameSymbol(false)]
        public byte[] StringToBytes(string value)
        {
            // Create a new value
            type val = construct(value);

            // convert it
            return val.ToBytes();
        }

        /// <summary>
        /// Converts the passed in string to a new Value Object.
        /// </summary>
        /// <param name="value">the string to convert.</param>
        /// <returns>the new value object, or null if there was an error.</returns>
        [RenameSymbol(false)]
        public type StringToValue(string value)
        {
            return construct(value);
        }

        /// <summary>
        /// Performs the conversion from Value to String.
        /// 
        /// This happens just simply by calling ToString on the Value.
        /// </summary>
        /// <param name="value">the value to convert.</param>
        /// <returns>the value converted to a string.</returns>
        [RenameSymbol(false)]
        public string ValueToString(type value)
        {
            // value must not be null.
            return value.ToString();
        }

        /// <summary>
        /// Dynamically Constructs a New <see cref="DataBaseType"/> representing the type that 
        /// this DataConverter Governs.
        /// </summary>
        /// <param name="bytes"> the bytes to convert into a datatype.</param>
        /// <param name="startByte"> the startbyte for conversion.</param>
        /// <param name="bytesRead"> the number of bytes used to create the returned <see cref="DataBaseType"/>.</param>
        /// <returns> the new <see cref="DataBaseType"/>.</returns>
        [RenameSymbol(false)]
        public DataBaseType BytesToObject(byte[] bytes, int startByte, out int bytesRead)
        {
            // Create a New <type>
            type val = BytesToValue(bytes, startByte, out bytesRead);
            // return it as a <see cref="DataBaseType"/>.
            return val;
        }

        /// <summary>
        /// Dynamically Constructs a New <see cref="DataBaseType"/> representing the type that
        /// this DataConverter Governs.
        /// </summary>
        /// <param name="value"> the string representation of the <see cref="DataBaseType"/> to create.</param>
        /// <returns> the newly created <see cref="DataBaseType"/>.</returns>
        [RenameSymbol(false)]
        public DataBaseType StringToObject(string value)
        {
            // create a new <type> object.
            return StringToValue(value);
        }

        /// <summary>
        /// Validates to see if the incomming byte is valid.  Usually a a validity check will be
        /// done to see if the byte is in a 'Valid' range of allowed values.
        /// 
        /// The Default Implementation is to construct a new 'value' based on argument <see cref="bytes"/>
        /// using ourself, and as long as the Object returned is not null - it is assumed to be valid.
        /// </summary>
        /// <param name="bytes"> the bytes to validate for this converter</param>
        /// <param name="startBytes"> the location in the Array to begin reading bytes from.</param>
        /// <param name="bytesRead"> contains the count of the number of bytes read.</param>
        /// <returns> true if valid, false otherwise.</returns>
        [RenameSymbol(false)]
        public virtual bool ValidBytes(byte[] bytes, int startBytes, out int bytesRead)
        {
            // Exceptions from SetBytes, such as a startBytes past the array end, are turned into a
            // false result here.
            try
            {
                // construct it
                DataBaseType val = BytesToValue(bytes, startBytes, out bytesRead);
                // Validity is result of not null.
                return (val != null);
            }
            catch { }
            // Report 0 bytes read.
            bytesRead = 0;
            // bytesRead is forced to 0 only on the exception path. When SetBytes returns false,
            // bytesRead keeps whatever SetBytes reported.
            return false;
        }

        /// <summary>
        /// Validates to see if the byte array parameter correctly matches the Id for
        /// this <see cref="IDataConverter"/>.
        /// 
        /// The default implementation extracts the Id's leftmost bits (1 to mIdBits)
        /// and compares it to this converters Id.
        /// </summary>
        /// <param name="b"> the byte being inspected.</param>
        /// <returns> true if valid, false otherwise.</returns>
        [RenameSymbol(false)]
        public virtual bool ValidId(byte b)
        {
            // The conversion: Extracts the ID from Byte b, compares it to this 'Converters Id'.
            int val = Conversions.ExtractBits(b, (8 - mIdBits), mIdBits);
            // Several converters in one list may share the same bit pattern. DataConverterList
            // then tries them in list order until one converts.
            return Id == val;
        }

        /// <summary>
        /// Validates to verify if the input string parameter can be converted to
        /// this converters Object Type.
        /// </summary>
        /// <param name="value"> the string to validate</param>
        /// <returns> true if valid, false otherwise.</returns>
        [RenameSymbol(false)]
        public virtual bool ValidString(string value)
        {
            // A null value throws inside SetString's Split, and the catch turns that into false.
            try
            {
                // convert string to a value, if successful it is valid
                DataBaseType val = StringToValue(value);
                // verify validity not null
                return (val != null);
            }
            catch { }
            return false;
        }

        #endregion IDataConverter implementation
    }
}
