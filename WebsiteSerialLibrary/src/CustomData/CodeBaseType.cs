namespace WebsiteSerialLibrary.CustomData
{
    using System;
    using System.Collections.Generic;

    using Xenocode.Client.Attributes;

    /// <summary>
    /// This abstract class forms the base of data types that utilize coding such
    /// as alphabets, hex, base64 encoding, etc.
    /// </summary>
    public abstract class CodeBaseType : UIntBaseType
    {
        #region Public readonly Properties

        /// <summary>
        /// Readonly for the Base that this class is encoding uints with.
        /// </summary>
        [RenameSymbol(false)]
        public readonly uint Base;

        #endregion Public readonly Properties

        #region Protected Abstract Methods

        /// <summary>
        /// Converts a value (0 to Base) into a character representation in this codes
        /// alphabet.
        /// </summary>
        /// <param name="val"> the value to convert to the Character representation.</param>
        /// <returns> the char representation of the input val.</returns>
        [RenameSymbol(false)]
        protected abstract char ByteToChar(byte val);

        /// <summary>
        /// Converts a character of this codes alphabet into its value (0 to Base).
        /// </summary>
        /// <param name="ch"> the character to convert.</param>
        /// <returns> the value the character represents.</returns>
        [RenameSymbol(false)]
        protected abstract byte CharToByte(char ch);

        #endregion Protected Abstract Methods

        #region Constructor

        /// <summary>
        /// Constructor that adheres to the <see cref="DataBaseType"/> constructor, but
        /// also adds the base paramater.
        /// </summary>
        /// <param name="id"> identifies what type of object this is.</param>
        /// <param name="typeCh"> character code to identify this type.</param>
        /// <param name="idBits"> number of bits the Id takes up.</param>
        /// <param name="ubase"> integral based number to use when encoding the value.</param>
        protected CodeBaseType(int id, string typeCh, int idBits, uint ubase)
            : base(id, typeCh, idBits)
        {
            // Record the base.
            Base = ubase;
        }
        
        #endregion Constructor
        
        #region Protected Methods (overridden)

        /// <summary>
        /// Converts a string to this object.
        /// </summary>
        /// <param name="str"> the string to convert.</param>
        /// <returns> true if the conversion was successful, false otherwise.</returns>
        [RenameSymbol(false)]
        protected override bool InternalSetString(string str)
        {
            // Convert the Character Hash back to the numeric representation, using our alphabet.
            byte[] tData = CharToByte(str);

            // Decode the BaseEncoded Numeric Hash into a decimal number.
            uint val;
            // Only each digit's range is checked here, not the digit count, so in an unchecked
            // context a value past uint.MaxValue wraps instead of failing. An empty string passes
            // and gives 0.
            if (!TryConvertFromBase(tData, Base, out val))
            {
                return false;
            }

            // Can't error since we called TryToConvertFromBase succesfully.
            Data = val;

            // Data is assigned only on success, so a rejected string leaves the previous value in
            // place.
            return true;
        }

        /// <summary>
        /// Converts the <see cref="DataBaseType"/> to the string representation minus
        /// the TypeCh.
        /// </summary>
        /// <returns> the string representation of the <see cref="DataBaseType"/> with no TypeCh</returns>
        [RenameSymbol(false)]
        protected override string InternalToString()
        {
            // Encode the Decimal number into this objects Base numbering.
            byte[] val;
            if (!TryConvertToBase(Data, Base, out val))
            {
                throw new Exception("Could Not Covert To String.");
            }

            // A Data of 0 gives no digits, so the text after the ':' is empty. That empty text
            // parses back to 0.
            return ByteToChar(val);
        }

        #endregion Protected Methods (overridden)

        #region Protected Methods

        /// <summary>
        /// Converts a byte array to a character string using the values
        /// from the <see cref="ByteToChar(byte)"/> function.
        /// </summary>
        /// <param name="val"> the value we want to convert to the character representation.</param>
        /// <returns> the character representation as a string.</returns>
        [RenameSymbol(false)]
        protected string ByteToChar(byte[] val)
        {
            // One output character per digit, in the same order: the most significant digit comes
            // first.
            char[] characters = new char[val.Length];
            for (int i = 0; i < val.Length; i++)
            {
                characters[i] = ByteToChar(val[i]);
            }

            return new string(characters);
        }

        /// <summary>
        /// Converts a character string to a byte array using the values
        /// from the <see cref="CharToByte(char)"/> function.
        /// </summary>
        /// <param name="ch"> the character string to convert to the byte representation.</param>
        /// <returns> the byte representation as an array of bytes.</returns>
        [RenameSymbol(false)]
        protected byte[] CharToByte(string ch)
        {
            // The result holds one digit per character. Range checking against Base is left to
            // TryConvertFromBase.
            byte[] val = new byte[ch.Length];
            for (int i = 0; i < ch.Length; i++)
            {
                val[i] = CharToByte(ch[i]);
            }

            return val;
        }

        #endregion Protected Methods

        #region Private Methods (Conversions Base - Helpers)

        /// <summary>
        /// Convertes an unsigned integer to a given base.
        /// </summary>
        /// <param name="i"> the unsigned integer to convert.</param>
        /// <param name="Base"> the Base to convert the unsigned integer to.</param>
        /// <param name="str"> the digits that are being returned by this function (passed in as out, because of 100% validation confidence).</param>
        /// <returns> true if successful, false otherwise.</returns>
        [RenameSymbol(false)]
        private static bool TryConvertToBase(uint i, uint Base, out byte[] str)
        {
            // Base must be at least 2. With 1 the loop never ends, and with 0 it divides by zero.
            // Base must also be at most 256, since each digit is cast to a byte.
            List<byte> list = new List<byte>();
            // Zero produces an empty array rather than a single 0 digit, so leading zeros never
            // appear in the output.
            while (i > 0)
            {
                uint mod = i % Base;
                i /= Base;
                // Digits are prepended, which puts the most significant digit first. Example in
                // base 37: 100 gives 100 % 37 = 26 and 100 / 37 = 2, then 2 gives 2, so the result
                // is [2, 26].
                list.Insert(0, (byte)mod);
            }

            str = list.ToArray();

            return true;
        }

        /// <summary>
        /// Converts a string (Base defined) to an unsigned integer.
        /// </summary>
        /// <param name="str"> the array of bytes to convert - COAlphabet.</param>
        /// <param name="Base"> the base the array is (between 2 andd 37).</param>
        /// <param name="ret"> the return value.</param>
        /// <returns> true if succesful, false otherwise.</returns>
        [RenameSymbol(false)]
        private static bool TryConvertFromBase(byte[] str, uint Base, out uint ret)
        {
            // Reverses TryConvertToBase by Horner's rule. Example: [2, 26] in base 37 gives 0*37+2
            // = 2, then 2*37+26 = 100. Leading zero digits are accepted, so [0, 2, 26] also gives
            // 100.
            ret = 0;
            for (int i = 0; i < str.Length; i++)
            {
                ret = ret * Base;
                uint cur = str[i];

                // A digit outside 0..Base-1 rejects the whole array, and ret is reset to 0 so no
                // partial value escapes.
                if (cur >= Base)
                {
                    ret = 0;
                    return false;
                }

                ret = ret + cur;
            }

            return true;
        }

        #endregion Private Methods (Conversions Base - Helpers)
    }
}
