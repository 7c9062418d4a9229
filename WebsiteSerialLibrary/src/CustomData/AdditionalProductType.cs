/*
 * Encodes a product entry of a two-character code, a major.minor version and a product type, both
 * as text like "AB3.2F" and as three bytes. InternalSetString splits text and runs the TryParse
 * helpers, which write straight into the fields. ToBytes and BytesToString are the two directions
 * of the byte layout, and SetBytes turns bytes into text for the base SetString.
 */
using System;
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary.CustomData
{
	public class AdditionalProductType : DataBaseType
	{
		// Set this to max number of Product Type chars
		[RenameSymbol(false)]
		public const string ProductTypes = "FLBDTURA";

		[RenameSymbol(false)]
		protected int mMajor;
		[RenameSymbol(false)]
		protected int mMinor;
		[RenameSymbol(false)]
		protected string mCode;
		[RenameSymbol(false)]
		protected ProductType mType;

		public AdditionalProductType(int id, string typeCh, int idBits)
			:
			base(id, typeCh, idBits)
		{
		}

		#region Overrides
		[RenameSymbol(false)]
		public override bool SetBytes(byte[] bytes, int startBytes, out int bytesRead)
		{
			// The decoded text begins with TypeCh and a colon, ahead of the form InternalToString
			// produces.
			return SetString(BytesToString(bytes, startBytes, out bytesRead));
		}

		[RenameSymbol(false)]
		protected override string InternalToString()
		{
			return mCode + mMajor + "." + mMinor + Enum.GetName(mType.GetType(), mType)[0];
		}

		[RenameSymbol(false)]
		protected override bool InternalSetString(string str)
		{
			if (str != null &&
				str.Length >= 6)
			{
				string code = str.Substring(0, 2);
				// Length - 3 skips the two code characters and the final type character, so
				// "AB3.2F" splits into "AB", "3.2" and "F".
				string version = str.Substring(2, str.Length - 3);
				string type = str.Substring(str.Length - 1, 1);

				
				// && stops at the first failure, but each helper has already written its field. A
				// bad version leaves mCode replaced, mMajor and mMinor at 0 and mType unchanged,
				// and a bad code throws instead of returning false.
				if (TryParseCode(code, out mCode) &&
					TryParseVersion(version, out mMajor, out mMinor) &&
					TryParseType(type, out mType))
				{
					return true;
				}
			}

			return false;

		}

		[RenameSymbol(false)]
		public override byte[] ToBytes()
		{
			byte[] charByte = Conversions.CharToByte(mCode.ToString().ToCharArray());
			byte[] retVal = new byte[3];
			// Byte 0 puts Id above the first code character, and byte 1 puts the type in the top
			// three bits above the second. Byte 2 holds major in the high nibble and minor in the
			// low, so 3.2 becomes 0x32; parsing keeps both within 0 to 15.
			retVal[0] = (byte)((Id << (8 - IdBits)) | charByte[0]);
			retVal[1] = (byte)(((byte)mType << 5) | charByte[1]);
			retVal[2] = (byte)((mMajor << 4) | mMinor);
				
			return retVal;
		}
		#endregion

		[RenameSymbol(false)]
		private static bool TryParseVersionElement(string version, out int value)
		{
			if (version != null)
			{
				version = version.Trim();
				if(int.TryParse(version, out value) &&
					value >= 0 &&
					value <= 15)
				{
					return true;
				}
			}
			value = 0;
			return false;
		}

		[RenameSymbol(false)]
		private static bool TryParseVersion(string version, out int major, out int minor)
		{
			if(version != null)
			{
				string[] tokens = version.Split('.');
				if(tokens.Length == 2 &&
					TryParseVersionElement(tokens[0], out major) &&
					TryParseVersionElement(tokens[1], out minor))
				{
					return true;
				}
			}

			major = 0;
			minor = 0;
			return false;
		}

		[RenameSymbol(false)]
		private static bool TryParseType(string type, out ProductType value)
		{
			if (type != null)
			{
				
				type = type.Trim();
				foreach (string name in Enum.GetNames(typeof(ProductType)))
				{
					// Accepts a full enum name or its initial, case-sensitively; names come in
					// value order, so on a shared initial the lower value wins.
					if (name[0].ToString() == type || name == type)
					{
						value = (ProductType)Enum.Parse(typeof(ProductType), name);
						return true;
					}
				}
			}
			value = ProductType.Full;
			return false;
		}

		[RenameSymbol(false)]
		private static bool TryParseCode(string code, out string value)
		{
			if (code != null)
			{
				code = code.Trim();

				//Validates the check character codes
				if (code.Length == 2)
				{
					Conversions.CharToByte(code.ToCharArray());					

					value = code;					
					return true;
				}
			}

			throw new Exception("Invalid Code");		
		}

		[RenameSymbol(false)]
		private string BytesToString(byte[] bytes, int startByte, out int bytesRead)
		{
			int id = Conversions.ExtractBits(bytes[startByte], 5, 3);
			int charByte1 = Conversions.ExtractBits(bytes[startByte], 0, 5);
			int type = Conversions.ExtractBits(bytes[startByte + 1], 5, 3);
			int charByte2 = Conversions.ExtractBits(bytes[startByte + 1], 0, 5);
			int major = Conversions.ExtractBits(bytes[startByte + 2], 4, 4);
			int minor = Conversions.ExtractBits(bytes[startByte + 2], 0, 4);

			if (id == Id)
			{
				string ch1 = Conversions.ByteToChar((byte)charByte1).ToString();
				string ch2 = Conversions.ByteToChar((byte)charByte2).ToString();
				string retVal = TypeCh + ":" + ch1 + ch2 + major + "." + minor +
					((ProductType)type).ToString()[0];

				bytesRead = 3;
				return retVal;
			}
			else
			{
				throw new Exception("Invalid Bytes");
			}

		}

		[RenameSymbol(false)]
		public static char TypeToChar(int type)
		{
			if (type >= 0 && type < ProductTypes.Length)
			{
				return ProductTypes[type];
			}
			else
			{
				throw new Exception("Invalid Product Type value");
			}
		}

		[RenameSymbol(false)]
		public static int CharToType(char type)
		{
			int val = ProductTypes.IndexOf(type);
			if (val < 0)
			{
				throw new Exception("Invalid Product Type char");
			}
			else
			{
				return val;
			}
		}
	} 
}
