namespace WebsiteSerialLibrary.CustomData
{
    using Xenocode.Client.Attributes;

    /// <summary>
    /// This abstract class forms the basis for all classes that use an
    /// unsigned integer as their object - the cost of which is literally
    /// 4 bytes in their runtime footprint.
    /// </summary>
    public abstract class UIntBaseType : DataBaseType
    {
        #region Protected Members

        /// <summary>
        /// From the Compression standard, now implemented is a 7bit byte.
        /// The MSB of the byte is the continuation bit, so we only need to read 7 bits into
        /// this member.  This allows us to compress the data we are storing in transit.
        /// 
        /// Note - this holds the Count of Days for Date Based serials.
        /// </summary>
        [RenameSymbol(false)]
        protected uint Data;

        #endregion Protected Members

        #region Constructor

        /// <summary>
        /// Constructor that adheres to the <see cref="DataBaseType"/> constructor.
        /// </summary>
        /// <param name="id"> identifies what type of object this is.</param>
        /// <param name="typeCh"> character code to identify this type.</param>
        /// <param name="idBits"> number of bits the Id takes up.</param>
        protected UIntBaseType(int id, string typeCh, int idBits)
            : base(id, typeCh, idBits)
        { }
        
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Converts an array of bytes to an unsigned integer object.
        /// </summary>
        /// <param name="bytes"> bytes to convert</param>
        /// <param name="startByte"> the first byte to begin converting at.</param>
        /// <param name="bytesRead"> contains the amount of bytes used to construct the unsigned integer object.</param>
        /// <returns> true if succesful, false otherwise.</returns>
        [RenameSymbol(false)]
        public override bool SetBytes(byte[] bytes, int startByte, out int bytesRead)
        {
            // Make sure there is enough length in the array to convert.
            if ((bytes != null) && (bytes.Length >= 1))
            {
                // Make sure this is the correct Type of Serial.
                int tempId = Conversions.ExtractBits(bytes[startByte], (8 - IdBits), IdBits);
                if (Id != tempId)
                {
                    bytesRead = 0;
                    return false;
                }

                // Determine if this byte is the last Byte representing this value.
                bool moreBytes = Conversions.ExtractBits(bytes[startByte], (8 - IdBits - 1), 1) != 0;

                // Extract the Left over Bits and Continue...
                uint tempMask = (uint)((1 << (8 - IdBits - 1)) - 1);
                uint first = bytes[startByte] & tempMask;

                // bytesRead is 1 based representation of total number of bytes we have read.
                bytesRead = 0;
                uint date = 0;
                // Just Mask the High Bit of the Byte - using this one to count in the next.
                uint highBit = 0x80;
                uint highBitMask = ~highBit;
                for (int i = startByte; i < bytes.Length; i++)
                {                    
                    // OR the date with the bit's value (reconstructing the date)
                    date = (date << 7) | (i == startByte ? first : bytes[i] & highBitMask);

                    // HighBit == 0x00 always for byte 0.
                    if ( ((i > startByte) && ((bytes[i] & highBit) == 0)) || !moreBytes) // Continuation bit not set, no more bytes.
                    {
                        bytesRead = i - startByte + 1;
                        break;
                    }
                }

                if (bytesRead > 0)
                {
                    Data = date;

                    return true; // Completed successfully.
                }
            }

            bytesRead = 0; // Unsuccessful.
            return false;
        }

        /// <summary>
        /// Converts the <see cref="DataBaseType"/> to a byte array.
        /// </summary>
        /// <returns> the byte array created.</returns>
        [RenameSymbol(false)]
        public override byte[] ToBytes()
        {
            uint val = Data;

            // Calculate number of UInt Bits
            int valBits = (int)System.Math.Ceiling((System.Math.Log(val + 1, 2)));            

            // The first byte holds the Id, the continuation bit and (8 - IdBits - 1) data bits;
            //  every further byte holds 7 data bits with its high bit used as continuation bit.
            int numBytes = System.Math.Max((int)(System.Math.Ceiling(((valBits - (8 - IdBits - 1)) / 7.0))), 0) + 1; // Add 1 for first 7-Bit Frame.
            byte [] bytes = new byte[numBytes];

            for (int i = numBytes-1; i >= 0; i--)
            {
                // if byte is first, then it wants to read the lowest order bits.
                if (i == numBytes - 1) // Top (First Byte)
                {
                    bytes[i] = (byte)(val & 0x7F); // Read low 7 Bits
                }
                else if (i > 0) // Interior bytes + 1
                {
                    bytes[i] = (byte)(val | 0x80); // Turn First Bit On
                }
                else // First Byte.
                {
                    bytes[i] = (byte)(val); // Read 7 bits
                }

                // Move over the bit pattern for the next Byte.
                // as we go from least significant to most significant, this statement
                // is redundent on the final iteration of i - so we put it last.
                val = val >> 7;
            }

            // set up the correct byte array.
            int customBit = numBytes > 1 ? 1 : 0;
            
            // {X0}XXXXX == Id
            bytes[0] = (byte)((Id << (8 - IdBits)) | (customBit << (8 - IdBits - 1)) | bytes[0]);

            return bytes;
        }

        #endregion Public Methods
    }
}
