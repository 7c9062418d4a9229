/*
 * Holds a hardware identifier as the unsigned integer Data, read from and written as decimal text.
 */
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary.CustomData
{
	public class HardwareIDType : UIntBaseType
	{
		public HardwareIDType(int id, string typeCh, int idBits) : base (id, typeCh, idBits)
		{

		}

		#region Overrides

		[RenameSymbol(false)]
		protected override bool InternalSetString(string str)
		{
			// Bad or out-of-range text returns false and zeroes Data.
			return uint.TryParse(str, out Data);
		}
		[RenameSymbol(false)]
		protected override string InternalToString()
		{
			return Data.ToString();
		}
		#endregion
	}
}
