using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary.CustomData
{
	// This class is just a Code base type with a Base of 27, so we only need 
	// to worry about overriding the ByteToChar and CharToByte methods

	public class ResellerType : CodeBaseType
	{
		[RenameSymbol(false)]
		public const uint BASE = (uint)(1 + 'Z' - 'A'); // Alphabet Characters + 0;

		public ResellerType(int id, string typeCh, int idBits) : base (id, typeCh, idBits, BASE)
		{
		}

		#region Overrides

		// Converts a byte to a char depending on the base
		[RenameSymbol(false)]
		protected override char ByteToChar(byte val)
		{
			// Values are offset by one: 1 gives 'A' and 26 gives 'Z'.
			return (char)((val - 1) + 'A');
		}

		// Converts a char to a byte depending on the base
		[RenameSymbol(false)]
		protected override byte CharToByte(char ch)
		{
			// This is the inverse of ByteToChar. Characters below 'A' go negative and wrap when
			// cast to byte.
			return (byte)((ch - 'A') + 1);
		}

		#endregion
	}
}
