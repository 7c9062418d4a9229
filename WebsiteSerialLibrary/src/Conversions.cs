using System;
using System.Text;
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary
{
	/// <summary>
	/// Static class for conversion between integers, bytes, and characters.
	/// </summary>
	public class Conversions
	{

		/// <summary>
		/// Date output format used with DataToString and StringToDate.
		/// </summary>
        [RenameSymbol(false)]
        public const string DATE_OUTPUT_FORMAT = "MM'/'dd'/'yyyy HH:mm:ss";


        /// <summary>
        /// Scrambles bytes[start .. start+num-1] in place over three passes. Every byte must
        /// already be 0..32 because Rot16 throws above 32, and the output stays in 0..31.
        /// DescrambleBytes undoes it only if it mirrors these steps exactly: the same passes and
        /// operations, in reverse order.
        /// </summary>
        [RenameSymbol(false)]
        public static void ScrambleBytes(byte[] bytes, int start, int num)
        {
            // check range
            if ((start < 0) || ((start + num) > bytes.Length))
            {
                throw new ArgumentException("start and num range is out of range.");
            }

            // there are 3 passes
            for (int pass = 1; pass <= 3; pass++)
            {
                // byte and byte at 'undernearth'
                int endIndex = (start + num) - 1;
                // Later bytes are XORed with neighbours that this pass may already have changed,
                // so the k order matters. DescrambleBytes walks k backwards to see the same
                // neighbour values.
                for (int k = 0; k < num; k++)
                {
                    int index = start + k;
                    // The neighbour sits 'pass' positions further on and wraps around the range.
                    // With num 5 and pass 1, k 4 pairs with k 0.
                    int undernearthByteIndex = start + ((k + pass) % num);

                    byte curByte = bytes[index];

                    // operation 1: rotate byte by 16
                    curByte = Rot16(curByte);

                    // operation 2: checking bits
                    byte condBit = (byte)(1 << ((k + pass) % 5));
                    // condBit is one of 1, 2, 4, 8 or 16. The mask is the other four of the low
                    // five bits, so the two never overlap, as ConditionalInvert requires. For
                    // condBit 1, ~1 is 254, and 254 % 32 is 30.
                    byte invCondBit = (byte)((byte)(~condBit) % 32);
                    curByte = ConditionalInvert(curByte, condBit, invCondBit);

                    // operation 3: ^ with undernearth byte
                    if (undernearthByteIndex <= endIndex)
                    {
                        curByte = (byte)(curByte ^ bytes[undernearthByteIndex]);
                    }
                    bytes[index] = curByte;
                }
            }
        }

        /// <summary>
        /// Inverse of ScrambleBytes. Passes run 3 down to 1 and k runs num-1 down to 0, and each
        /// step undoes the scramble operations in the opposite order. Unlike ScrambleBytes, it does
        /// no range check.
        /// </summary>
        [RenameSymbol(false)]
        public static void DescrambleBytes(byte[] bytes, int start, int num)
        {
            // there are 3 passes
            for (int pass = 3; pass >= 1; pass--)
            {
                // byte and byte at 'undernearth'
                int endIndex = (start + num) - 1;
                for (int k = num - 1; k >= 0; k--)
                {
                    int index = start + k;
                    int undernearthByteIndex = start + ((k + pass) % num);

                    // The XOR comes first here because it was the last step when scrambling. The
                    // neighbour byte still holds the value it had when this byte was scrambled.
                    byte curByte = bytes[index];

                    // operation 1: ^ with undernearth byte
                    if (undernearthByteIndex <= endIndex)
                    {
                        curByte = (byte)(curByte ^ bytes[undernearthByteIndex]);
                    }

                    // operation 2: checking bits
                    byte condBit = (byte)(1 << ((k + pass) % 5));
                    byte invCondBit = (byte)((byte)(~condBit) % 32);
                    curByte = ConditionalInvert(curByte, condBit, invCondBit);

                    // operation 3: rotate byte by 16
                    curByte = Rot16(curByte);

                    bytes[index] = curByte;
                }
            }
        }

        /// <summary>
        /// Generates the semi-random bytes often stored at the start of serials.
        /// </summary>
        [RenameSymbol(false)]
        public static byte[] GenerateSemiRandom(byte productCode1, byte productCode2, byte major, byte minor, byte type, int user, byte[] data, string encryptKey)
        {
            // The array holds at least 16 bytes. Indexes 0..8 are fixed fields, and custom data
            // starts at index 9. data must not be null.
            byte[] final = new byte[Math.Max(9 + data.Length, 16)];   // max is 9 + max(serials.custom.length 7) = 16 bytes

            // 5 bytes that must end up in the final serials
            final[0] = productCode1;
            final[1] = productCode2;
            final[2] = major;
            final[3] = minor;
            final[4] = type;

            // 4 bytes that represent the user number
            final[5] = (byte)Conversions.ExtractBits(user, 0, 8);
            // The user number is stored low byte first. For example, 0x01020304 gives bytes 4, 3,
            // 2, 1 at indexes 5..8.
            final[6] = (byte)Conversions.ExtractBits(user, 8, 8);
            final[7] = (byte)Conversions.ExtractBits(user, 16, 8);
            final[8] = (byte)Conversions.ExtractBits(user, 24, 8);

            // copy custom data to end of bytes
            Array.Copy(data, 0, final, 9, data.Length);

            // replace all 0's with random values to keep the serial semi random
            for (int i = 0; i < final.Length; i++)
            {
                if (final[i] == 0)
                {
                    // A zero at index i becomes i, so index 0 stays zero.
                    final[i] = (byte)i;
                }
            }

            // Returns semi-random bytes.
            // Must all fit in the 4 group serial.  3 char postfix and extra characters do not need to hold this data.
            // bytes look like: prod P2, ver R3, type T2, reg number R4, lowrangecode D1, customdata D0-7 		-> R(n = random), P(n = prodcode), D(n = extra data)
            return Hardware.Encrypt(final, encryptKey);
        }


        /// <summary>
        /// Rotates a byte producing a byte that can be valid chat.  Special mix so characters are not repeated.
        /// Yes this definitly causes a loss of information, however we need a way to convert any vlaue to a valid char.
        /// </summary>
        /// <param name="val">Byte.</param>
        [RenameSymbol(false)]
        public static byte Rot16(byte val)
		{
			// restrict range of val to avoid strange results
			if (val > 32)
			{
                // Any value up to 32 is accepted, and 0 and 32 both give 16. For 0..31, applying
                // this twice returns the original value.
                throw new ArgumentException("val too big to rotate.");
			}

			// Adds 16 modulo 32. For example, 5 becomes 21 and 20 becomes 4.
			return ((byte)((((byte)(val % 32)) + 16) % 32));
		}

		/// <summary>
		/// is the value of val at bits specified in condition?
		///
		/// if val & cond != 0, we can invert at certain places as defined by invertMask
		///
		/// invert mask is the areas that can change
		///
		/// both condMask and invert should be [0, 32]
		/// condMask & invertMask should = 0 !!! 
		/// </summary>
        [RenameSymbol(false)]
        public static byte ConditionalInvert(byte val, byte condMask, byte invertMask)
		{
			// not allowed
			if ((condMask & invertMask) != 0)
			{
                // Because the two masks share no bits, inverting leaves the condition bit
                // unchanged. Calling this twice with the same masks therefore restores val, which
                // the descramble depends on.
                throw new ArgumentException("condition cannot use same bis as invert.");
			}

			// restrict range
			if (condMask >= 32)
			{
                throw new ArgumentException("condition is too big.");
			}

			// restrict range
			if (invertMask >= 32)
			{
                throw new ArgumentException("invert is too big.");
			}

			// if the invert condition is correct, else return the original val
			if ((val & condMask) != 0)
			{
				// Flips exactly the bits of invertMask and keeps all others.
				return (byte)((val & ~invertMask) | (invertMask & ~val));
			}
			else
			{
				return val;
			}
		}

        /// <summary>
        /// Extract a group of extra letters from the serial.
        /// </summary>
        [RenameSymbol(false)]
        public static byte[] ExtractExtraBytes(byte[] serialBytes, int startIndex, int extraLetters, int group)
		{
			// if there are no extra letters no extra bytes are needed
			if (extraLetters == 0)
			{
				return new byte[0];
			}

			// get num extra letters
			int numextra = group;
			int trav = startIndex;

			while (true)
			{
				// Stops with null if the group chain runs to the last byte without a terminating
				// group.
				if (trav >= serialBytes.Length - 1)
				{
					return null;
				}

				// Bit 4 of each group's first byte marks that another group follows.
				int bit = Conversions.ExtractBits(serialBytes[trav], 4, 1);

				if (bit != 1)
				{
					break;
				}

				trav += group;
				// Each set flag adds one more group. Two flagged groups followed by an unflagged
				// one give 3 * group bytes.
				numextra += group;
			}

			byte[] extra;
			extra = new byte[numextra];

			Array.Copy(serialBytes, startIndex, extra, 0, numextra);

			return extra;
		}

        [RenameSymbol(false)]
        public static int ExtractBits(int val, int startbit, int numbits)
        {
            int m;
            return ExtractBits(val, startbit, numbits, out m);
        }

        /// <summary>
        /// Extract bits form val, from startbit to startbit+numbits.
        /// </summary>
        [RenameSymbol(false)]
        public static int ExtractBits(int val, int startbit, int numbits, out int mask)
        {
            // checking for uints
            if (numbits < 0)
            {
                throw new ArgumentException("numbits is not valid.");
            }

            // checking for uints
            if (startbit < 0)
            {
                throw new ArgumentException("startbit is not valid.");
            }

            // check to make sure range is within bounds
            if ((startbit + numbits) > 32)
            {
                throw new ArgumentException("bit range is out of range.");
            }

            else
            {
                // For example, numbits 8 gives mask 255. ExtractBits(0x1234, 4, 8) returns 0x23.
                mask = (int)(Math.Pow(2, numbits) - 1);
            }

            int r = ((val >> startbit) & mask);

            return r;
        }

        [RenameSymbol(false)]
        public static void ExtractAndEncodeBits(ref byte b, int writeStart, int val, int readStart, int numbits)
		{
			val = ExtractBits(val, readStart, numbits);
			b = (byte)(b & (val << (8 - writeStart - readStart)));
		}

		/// <summary>
		/// Convert an built-in values char to a byte.
		/// </summary>
        [RenameSymbol(false)]
        public static byte InternalCharToByte(char ch)
		{
            // If the char is between 0 and 9 inclusive, return the normal byte conversion (0-9 aka min to max of byte val).
            if (ch >= '0' && ch <= '9')
			{
                // Together with A..V this makes a 32-symbol alphabet: '0'..'9' give 0..9 and
                // 'A'..'V' give 10..31.
                return (byte)(ch - '0');
			}
            // Otherwise, the character must be between A and V which means the byte value must be between 10 and 31.
			// The conversion is as such because we want A-V to be used as symbols in the alphabet.
            else if (ch >= 'A' && ch <= 'V')
			{
                return (byte)((ch - 'A') + 10);
			}
			// Must be invalid.
			else
			{
                throw new ArgumentException("Invalid char for converting to byte.");
			}
		}

		/// <summary>
		/// Converts a char array to a bytes array.
		/// </summary>
        [RenameSymbol(false)]
        public static byte[] CharToByte(char[] chars)
		{
			byte[] bytes = new byte[chars.Length];

			for (int i = 0; i < chars.Length; i++)
			{
				bytes[i] = Conversions.CharToByte(chars[i]);
			}

			return bytes;
		}

		/// <summary>
		/// Convert letter to byte.
		/// </summary>
        [RenameSymbol(false)]
        public static byte LetterToByte(char letter)
		{
			// Letters W..Z stand in for I, O, 0 and 1, matching ByteToLetter, which swaps those
			// four out of the letters it produces.
			switch (letter)
			{
				case 'W':
                    letter = 'I';
					break;
    			case 'X':
                    letter = 'O';
					break;
				case 'Y':
                    letter = '0';
					break;
				case 'Z':
                    letter = '1';
					break;
			}

            return InternalCharToByte(letter);
		}


		/// <summary>
		/// Converts a letter array to a bytes array.
		/// </summary>
        [RenameSymbol(false)]
        public static byte[] LetterToByte(char[] letters)
		{
			byte[] bytes = new byte[letters.Length];

			for (int i = 0; i < letters.Length; i++)
			{
				bytes[i] = Conversions.LetterToByte(letters[i]);
			}

			return bytes;
		}

        [RenameSymbol(false)]
        public static byte CharToByte(char letter)
        {
            // Here W, X, Y and Z read as 5, 6, 7 and 8.
            switch (letter)
            {
                case 'W':
                    letter = '5';
                    break;
                case 'X':
                    letter = '6';
                    break;
                case 'Y':
                    letter = '7';
                    break;
                case 'Z':
                    letter = '8';
                    break;
            }

            return Conversions.InternalCharToByte(letter);
        }

        /// <summary>
        /// Converts a string to a byte[] of its ascii bytes.
        /// </summary>
        [RenameSymbol(false)]
        public static byte[] ToByteArray(string s)
        {
            ASCIIEncoding asc = new ASCIIEncoding();
            return asc.GetBytes(s);
        }

        /// <summary>
        /// Convert any byte to char.
        /// </summary>
        [RenameSymbol(false)]
        public static char InternalByteToChar(byte val)
        {
            // Values above 31 throw, so callers must keep bytes within the 5-bit range.
            if (val <= 9)
			{
                return (char)(val + '0');
			}
            else if (val <= 31)
			{
                return (char)(val - 10 + 'A');
            }
			else
			{
                throw new ArgumentException("Invalid byte for converting to char.");
			}
        }


        /// <summary>
        /// Converts a byte array to a char array.
        /// </summary>
        [RenameSymbol(false)]
        public static char[] ByteToChar(byte[] vals)
		{
			char [] chars = new char[ vals.Length ];

			for (int i = 0; i < vals.Length; i++)
			{
				chars [ i ] = ByteToChar( vals[ i ] );
			}

			return chars;
		}

        /// <summary>
        /// Convert a byte (that is now a char) to a serial letter.
        /// </summary>
        [RenameSymbol(false)]
        public static char ByteToLetter(byte val)
		{
            char c = InternalByteToChar(val);

            // Avoids I, O, 0 and 1 in serial letters. LetterToByte maps W..Z back to them.
            switch (c)
			{
                case 'I':
                    return 'W';
                case 'O':
                    return 'X';
                case '0':
                    return 'Y';
                case '1':
                    return 'Z';
				default:
                    return c;
            }
        }


        /// <summary>
        /// Converts a byte array to a char array.
        /// </summary>
        [RenameSymbol(false)]
        public static char [] ByteToLetter(byte[] vals)
		{
			char [] chars = new char[ vals.Length ];

			for (int i = 0; i < vals.Length; i++)
			{
				chars [ i ] = ByteToLetter( vals[ i ] );
			}

			return chars;
		}

        [RenameSymbol(false)]
        public static char ByteToChar(byte val)
        {
            char c = InternalByteToChar(val);

            // Digits 6 to 9 are written as W to Z.
            switch (c)
            {
                case '6':
                    return 'W';
                case '7':
                    return 'X';
                case '8':
                    return 'Y';
                case '9':
                    return 'Z';
                default:
                    return c;
            }
        }

        /// <summary>
        /// Convert a data bytes to a readable string.
        /// </summary>
        [RenameSymbol(false)]
        public static String ToReadableString(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            int numBytes = bytes.Length;
            // Output is capped at 8 characters. Each byte is reduced modulo 32 first, so ToASCII
            // never throws here.
            int maxLength = 8;
            int maxString = Math.Min(numBytes, maxLength);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < maxString; i++)
            {
                byte b = (byte)(bytes[i] % 32);
                sb.Append(ToASCII(b));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Convert byte value to ascii.
        /// </summary>
        [RenameSymbol(false)]
        public static char ToASCII(byte bt)
        {
            int aIndex = 'A';
            int iIndex = 'I';
            int oIndex = 'O';
            int numIndex = '2';

            if (bt >= 0 && bt < 8)
            {
                return (char)(bt + numIndex);
            }
            else if (bt >= 8 && bt < 32)
            {
                int offset = bt - 8;
                int letter = offset + aIndex;

                // letter can not be I
                if (letter < iIndex)
                {
                    return (char)letter;
                }
                else if (letter + 1 < oIndex)
                {
                    // skip I
                    return (char)(letter + 1);
                }
                else
                {
                    // skip I and O
                    return (char)(letter + 2);
                }
            }
            else
            {
                throw new ArgumentException("byte is too big");
            }
        }

        /// <summary>
        /// Converts a date to string using Conversions.DATE_OUTPUT_FORMAT.
        /// </summary>
        /// <returns>The formatted date if successful, an empty string otherwise.</returns>
        [RenameSymbol(false)]
        public static String DateToString(System.DateTime date)
        {
            try
            {
                // The slashes are quoted, so the current culture's date separator is not used. HH
                // gives a 24-hour time.
                return date.ToString(DATE_OUTPUT_FORMAT);
            }
            catch
            {
                return System.String.Empty;
            }
        }

        /// <summary>
        /// Converts a string to a date using Conversions.DATE_OUTPUT_FORMAT.
        /// </summary>
        /// <returns>The date if successfull, DateTime.MinValue otherwise.</returns>
        [RenameSymbol(false)]
        public static System.DateTime StringToDate(string dateString)
        {
            try
            {
                // Parsing uses the invariant culture and needs the exact format. Any failure gives
                // DateTime.MinValue.
                return System.DateTime.ParseExact(dateString, DATE_OUTPUT_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch
            {
                return System.DateTime.MinValue;
            }
        }

        [RenameSymbol(false)]
        public static ProductCode GetProductCodeFromName(string productName)
        {
            // Names Argus and Meridian are not listed here, so they give NONE, although
            // GetProductNameFromCode and GetProductCodeString know them.
            switch (productName)
            {
                case "NavCruiser3Pro":
                    return ProductCode.BP;
                case "NavTester3":
                    return ProductCode.NT;
                case "BoatCruiser3":
                    return ProductCode.BC;
                case "SailCruiser3":
                    return ProductCode.SC;
                case "ChartDownloaderAddOn":
                    return ProductCode.C;
                case "DockingAddOn":
                    return ProductCode.D;
                case "TidesAndCurrentsAddOn":
                    return ProductCode.T;
                case "WeatherAddOn":
                    return ProductCode.G;
                case "ZenriTixAddOn":
                    return ProductCode.M;
                case "MaxProAddOn":
                    return ProductCode.P;
				case "ROTAddOn":
					return ProductCode.R;
				default:
                    return ProductCode.NONE;
            }
        }

        [RenameSymbol(false)]
        public static string GetProductNameFromCode(ProductCode code)
        {
            switch (code)
            {
                case ProductCode.BP:
                    return "NavCruiser3Pro";
                case ProductCode.NT:
                    return "NavTester3";
                case ProductCode.NP:
                    return "Argus";
                case ProductCode.MR:
                    return "Meridian";
                case ProductCode.BC:
                    return "BoatCruiser3";
                case ProductCode.SC:
                    return "SailCruiser3";
                case ProductCode.C:
                    return "ChartDownloaderAddOn";
                case ProductCode.D:
                    return "DockingAddOn";
                case ProductCode.T:
                    return "TidesAndCurrentsAddOn";
                case ProductCode.G:
                    return "WeatherAddOn";
                case ProductCode.M:
                    return "ZenriTixAddOn";
                case ProductCode.P:
                    return "MaxProAddOn";
				case ProductCode.R:
					return "ROTAddOn";
				default:
                    return null;
            }
        }

        [RenameSymbol(false)]
        public static string GetProductNameFromCodeString(string codeStr)
        {
            return GetProductNameFromCode(GetProductCodeFromCodeString(codeStr));
        }

        [RenameSymbol(false)]
        public static string GetProductCodeString(string productName)
        {
            switch (productName)
            {
                case "NavCruiser3Pro":
                    return "BP";
                case "NavTester3":
                    return "NT";
                case "Argus":
                    return "NP";
                case "Meridian":
                    return "MR";
                case "BoatCruiser3":
                    return "BC";
                case "SailCruiser3":
                    return "SC";
                case "ChartDownloaderAddOn":
                    return "C";
                case "DockingAddOn":
                    return "D";
                case "TidesAndCurrentsAddOn":
                    return "T";
                case "WeatherAddOn":
                    return "G";
                case "ZenriTixAddOn":
                    return "M";
                case "MaxProAddOn":
                    return "P";
				case "ROTAddOn":
					return "R";
				default:
                    return null;
            }
        }

        [RenameSymbol(false)]
        public static ProductCode GetProductCodeFromCodeString(string productCode)
        {
            // Matches the enum member name exactly, including case. Any unknown string gives NONE.
            // A null productCode throws.
            Array vals = System.Enum.GetValues(typeof(ProductCode));
            for (int i = 0; i < vals.Length; i++)
            {
                ProductCode pc = (ProductCode)(vals.GetValue(i));
                if (productCode.Equals(pc.ToString()))
                {
                    return pc;
                }
            }
            return ProductCode.NONE;
        }

        [RenameSymbol(false)]
        public static ProductType GetProductTypeFromTypeChar(char type)
        {
            // Matches on the first letter of each member name in declaration order, so the member
            // initials must stay distinct. 'E' matches Error.
            Array vals = System.Enum.GetValues(typeof(ProductType));
            for (int i = 0; i < vals.Length; i++)
            {
                ProductType pt = (ProductType)(vals.GetValue(i));
                if (type.Equals(pt.ToString()[0]))
                {
                    return pt;
                }
            }
            return ProductType.Error;
        }

        [RenameSymbol(false)]
        public static char GetProductTypeChar(ProductType type)
        {
            switch (type)
            {
                case ProductType.Full:
                    return 'F';
                case ProductType.Demo:
                    return 'D';
                case ProductType.Trial:
                    return 'T';
                case ProductType.Activation:
                    return 'A';
                case ProductType.Module:
                    return 'M';
                case ProductType.Beta:
                    return 'B';
                default:
                    return '-';
            }
        }

        [RenameSymbol(false)]
        public static int GetTrialPeriodLengthInDays(TrialLength trialLength)
        {
            // Month lengths are fixed day counts, for example MONTH is 30 and YEAR is 365.
            switch (trialLength)
            {
                case TrialLength.UNDEFINED:
                    return 0;
                case TrialLength.FORTNIGHT:
                    return 14;
                case TrialLength.MONTH:
                    return 30;
                case TrialLength.TWO_MONTH:
                    return 60;
                case TrialLength.THREE_MONTH:
                    return 90;
                case TrialLength.SIX_MONTH:
                    return 180;
                case TrialLength.YEAR:
                    return 365;
                default:
                    return 0;
            }
        }
    }
}
