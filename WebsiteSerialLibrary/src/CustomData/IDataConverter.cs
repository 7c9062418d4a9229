namespace WebsiteSerialLibrary.CustomData
{
	/// <summary>
	/// Converts one kind of custom serial data between bytes, strings and DataBaseType objects.
	/// </summary>
	public interface IDataConverter
	{
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        int Id{get;}

        /// <summary>
        /// A string identifying the data type; its shape is set by each implementation.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        string TypeCh{get;}
		
		/// <summary>
		/// Takes bytes from startByte and beyond and tries to retrieve the object of the given type.  If the byte[] does not
        /// have valid data for the requested type, it returns null.  If bytesRead is 0, or any data is missing,
        /// it tries to return a null value for that data.
		/// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        string BytesToString(byte[] bytes, int startByte, out int bytesRead);
        
		/// <summary>
		/// Converts the given object of the given type to a byte array.  If the type T is not accurate it could throw a runtime exception.
		/// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        byte[] StringToBytes(string value);
		
		/// <summary>
		/// Takes bytes from startByte and beyond and tries to retrieve the object of the given type.  If the byte[] does not
		/// have valid data for the requested type, it returns null.  If bytesRead is 0, or any data is missing,
		/// it tries to return a null value for that data.
		/// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        DataBaseType BytesToObject(byte[] bytes, int startByte, out int bytesRead);
        
		/// <summary>
		/// Converts the given object of the given type to a byte array.  If the type T is not accurate it could throw a runtime exception.
		/// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        DataBaseType StringToObject(string value);
		
		/// <summary>
		/// Determines if a given set of bytes is a valid set for the given type, starting at the startByte position.
		/// Returns false if type is not one of the server validated data types, or if the bytes given are not valid.
		/// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        bool ValidBytes(byte[] bytes, int startBytes, out int bytesRead);
        
        /// <summary>
        /// If the byte matches the id
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        bool ValidId(byte b);
		
		/// <summary>
        /// Returns true if the given string is an accurate serialization of the type.  Also, all strings return false if compared to the Encrypted_Data 
        /// enum type, since it should never be converted from a string.
		/// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
		bool ValidString(string value);
	}
}
