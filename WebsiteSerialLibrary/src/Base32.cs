using System.Text;
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary
{
	/// <summary>
	/// Base32 encoding (RFC 4648 alphabet, no padding): every 5 bits of the input give one
	/// character, so 5 bytes give 8 characters.
	/// </summary>
	public class Base32
	{
		#region Fields

		private const string ALPHABET = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

		#endregion Fields

		#region Methods

		/// <summary>
		/// Encodes the bytes as a Base32 string.
		/// </summary>
		[RenameSymbol(false)]
		public static string ToBase32String(byte[] bytes)
		{
			StringBuilder sb = new StringBuilder((bytes.Length * 8 + 4) / 5);
			int buffer = 0;
			int bitsLeft = 0;
			foreach (byte b in bytes)
			{
				buffer = (buffer << 8) | b;
				bitsLeft += 8;
				while (bitsLeft >= 5)
				{
					bitsLeft -= 5;
					sb.Append(ALPHABET[(buffer >> bitsLeft) & 31]);
				}
			}
			if (bitsLeft > 0)
			{
				sb.Append(ALPHABET[(buffer << (5 - bitsLeft)) & 31]);
			}
			return sb.ToString();
		}

		#endregion Methods
	}
}
