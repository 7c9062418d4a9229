/*
 * Builds and checks serial numbers in which each letter carries one byte. GenerateSerial packs a
 * generator version, a two-letter product code, major and minor version, a type, the user number,
 * module letters, optional custom letters and filler. Bits from GenerateSemiRandom are placed in
 * spare high bits and in the filler; the bytes are then scrambled and a checksum letter is
 * appended. DecodeSerial undoes these steps in reverse and recomputes the same pseudo-random bits,
 * so serials with altered fields are rejected. VerifySerial compares the decoded fields with
 * expected ones. GenerateBulk writes a header, then one checked serial per user number in a range,
 * as SQL insert lines.
 */
using System;
using Xenocode.Client.Attributes;
using System.IO;


namespace WebsiteSerialLibrary
{
	public class V3SerialGenerator
	{
		#region Fields

		/// <summary>
		///     The generator version that is embedded into every V3 serial.  This
		///     version indicates what version of the generator was used to create a 
		///     specific serial.
		/// </summary>
		private const int GENERATOR_VERSION = 1;
		/// <summary>
		/// Bounds match the bit widths used below: versions fit 4 bits and types 3 bits, and the
		/// value 31 sizes the per-letter tallies to 32 letter values.
		/// </summary>
		private const int MAX_VERSION = 15;
		private const int MAX_TYPE = 7;
		/// <summary>
		/// 262143 is 2^18 − 1: 10 bits in user_Low and user_High plus two 4-bit extension bytes.
		/// </summary>
		private const int MAX_USER = 262143;
		private const int MAX_PRODUCT = 31;
		/// <summary>
		/// Eleven is the fixed part of a serial: ten header letters plus the checksum letter.
		/// </summary>
		private const int MIN_SERIAL_LETTERS = 11;

        /// <summary>
        /// GenerateSerial and DecodeSerial both pass this to GenerateSemiRandom, so a serial
        /// decodes only where the same value is used.
        /// </summary>
        private const string ENCRYPT_KEY = "ENCRYPT-KEY-PLACEHOLDER";

		#endregion Fields
        #region Methods


        /// <summary>
        ///     Generates a lot of V3serials, verifies them and writes them to the db file.
        /// </summary>
        [RenameSymbol(false)]
        public static void GenerateBulk(V3SerialInfo info)
        {
            // Checked before any field is read or the output file is created.
            if (!info.Valid)
                throw new Exception("Invalid Parameters in V3SerialInfo passed to GenerateBulk");

            string product = info.Product_Code.ToString();
            // The type letter is just the first character of the type's string form.
            char type = info.Product_Type.ToString()[0];
            int major = info.MajorVer;
            int minor = info.MinorVer;
            int lowUser = info.LowRange;
            int highUser = info.HighRange;
            string custom = info.Custom;
            int minLength = info.MinLength;
            int inc = info.NumGroups;
            // Directory, file name without extension and extension are joined back together,
            // giving Directory\Filename.
            string filename = Path.Combine(info.Directory, Path.GetFileNameWithoutExtension(info.Filename)) + Path.GetExtension(info.Filename);
            string modules = info.AssociatedModules;

            // append is false, so an existing file is overwritten.
            StreamWriter sw = new StreamWriter(filename, false);
            try
            {
                sw.WriteLine("#Serial Number Generation Information:");
                sw.WriteLine("#ProductCode = " + product);
                sw.WriteLine("#Version     = " + info.Version);
                sw.WriteLine("#Low Range   = " + lowUser.ToString());
                sw.WriteLine("#High Range  = " + highUser.ToString());
                sw.WriteLine("#Type        = " + type);
                sw.WriteLine("#Custom      = " + custom);
                sw.Write("#Modules     = " + modules);
                sw.WriteLine();
                sw.WriteLine();

                // Exceptions propagate to the caller, and the finally block closes the writer
                // either way, so a failed run leaves the lines written so far.
                GenerateBulkSerials(sw, product, modules, major, minor, type, lowUser, highUser, custom, minLength, inc);

            }
            catch (Exception ex)
            {
                throw(ex);
            }
            finally
            {
                sw.Close();
            }
            
        }

        /// <summary>
        /// Helper for generating Bulk Serials.
        /// </summary>
        [RenameSymbol(false)]
        private static void GenerateBulkSerials(StreamWriter sw, string product, string modules, int major, int minor, char type, int lowerUser, int upperUser, string custom, int minLetters, int increment)
        {
            
            try
            {
                // The range is passed both as the two user values and as lower and upper, so a
                // reversed range or an out-of-range end fails before any serial is written.
                ValidateInputs(product, major, minor, type, lowerUser, upperUser, minLetters, increment, lowerUser, upperUser);
            }
            catch (Exception ex)
            {
                // Only the inner message is kept in the new exception.
                throw (new Exception("Exception caught during input validations.  " + ex.Message));
            }
             
            
            // Tallies indexed by letter value 0..31: letterCounts over the first 12 positions
            // together, charCounts per position.
            int[,] charCounts = new int[V3SerialGenerator.MAX_PRODUCT + 1, 12];
            int[] letterCounts = new int[V3SerialGenerator.MAX_PRODUCT + 1];
            int minCount = int.MaxValue;
            int maxCount = int.MinValue;
            int minCharCount = int.MaxValue; ;
            int maxCharCount = int.MinValue; ;
            // One serial per user number, inclusive at both ends, all with the same product,
            // modules, version, type and custom data.
            for (int u = lowerUser; u <= upperUser; u++)
            {
                string serial = GenerateSerial(product, modules, major, minor, type, u, custom, minLetters, increment);
                if (serial == null || serial.Equals(String.Empty))
                    throw new Exception("C# generator returned null.");

                //Verify The Serial
                byte[] letterBytes;
                string actCustom, actVersion;
                int actUser;
                bool result;
                // Built in the same major.minor form that DecodeSerial produces, so VerifySerial's
                // string comparison can match.
                actVersion = major.ToString() + "." + minor.ToString();
                // Each serial is decoded straight away, and one that doesn't round-trip stops the
                // run with an exception.
                result = VerifySerial(serial, product, modules, actVersion, type, out actUser, out actCustom);
                
                //Validate the serial that's created.
                if (!result)
                {
                    throw new Exception("Serial Number was not verified with usercode in C#: " + u);
                }
                if (u != actUser)
                {
                    throw new Exception("Extracted User Code is incorrect.");
                }
                if (actCustom == null)
                    throw new Exception("Extracted Custom Data is null.");
                // Only the length of the custom data is compared, not its content.
                if (actCustom.Length != custom.Length)
                    throw new Exception("Extracted Custom Data is incorrect.");


                // Positions 0 to 11 are tallied, so the serial must have at least 12 letters.
                letterBytes = Conversions.LetterToByte(serial.ToCharArray());
                for (int z = 0; z < 12; z++)
                {
                    letterCounts[letterBytes[z]]++;
                    charCounts[letterBytes[z], z]++;
                }

                //Add a dash every- increment.
                for (int f = increment; f < serial.Length; serial = serial.Insert(f, "-"), f += increment + 1);
                
                // The loop above has inserted a dash after every increment letters: 16 letters
                // with increment 4 become four groups of four, with no trailing dash, since f then
                // equals the grown length of 19.
                sw.Write("insert into v3serials(SerialNumber,ProductID,PackageID,Modules,InUse,WebSerial,PackageName)");
                sw.Write(" values(");
                sw.Write("\"" + serial + "\"");
                // The product code picks fixed ID columns and a package name, and BP and NT share
                // the same two IDs; any other code leaves the line with only the serial.
                switch (product)
                {
                    case "BC":
                        sw.Write(",36,58921, \"" + modules + "\",0,1,\"BoatCruiser Pro 3.0\");");
                        break;
                    case "SC":
                        sw.Write(",37,58922, \"" + modules + "\",0,1,\"SailCruiser Pro 3.0\");");
                        break;
                    case "BP":
                        sw.Write(",38,58923, \"" + modules + "\",0,1,\"NavCruiser Pro 3.0\");");
                        break;
                    case "NT":
                        sw.Write(",38,58923, \"" + modules + "\",0,1,\"AlreRo Tester 3.0\");");
                        break;
                    default:
                        break;
                }

                sw.WriteLine();
            }

            sw.WriteLine();

            // Smallest and largest overall tally across the 32 letter values, then the same per
            // position below.
            for (int a = 0; a < V3SerialGenerator.MAX_PRODUCT + 1; a++)
            {
                int curCount = letterCounts[a];
                if (curCount < minCount)
                    minCount = curCount;

                if (curCount > maxCount)
                    maxCount = curCount;
            }

            sw.WriteLine();

            for (int id = 0; id < 12; id++)
            {
                for (int a = 0; a < V3SerialGenerator.MAX_PRODUCT + 1; a++)
                {
                    int curCount = charCounts[a, id];
                    if (curCount < minCharCount)
                        minCharCount = curCount;

                    if (curCount > maxCharCount)
                        maxCharCount = curCount;
                }
                sw.WriteLine();
            }
        }

        /// <summary>
        ///     Generates a V3 serial number for NavTester 3 that adheres to the
        ///     format specified in the function headers..
        /// </summary>
        /// <param name="product">The two character Product ID.</param>
        /// <param name="modules">The module letters associated with the serial.</param>
        /// <param name="major">Major version ID (between 0 and V3SerialGenerator.MAX_VERSION.</param>
        /// <param name="minor">Minor version ID (between 0 and V3SerialGenerator.MAX_VERSION.</param>
        /// <param name="type">Additional Product Type (between 0 and V3SerialGenerator.MAX_TYPE.</param>
        /// <param name="user">The user code (between 0 and V3SerialGenerator.MAX_USER.</param>
        /// <param name="custom">The custom data passed in.</param>
        /// <param name="minLetters">The minimum number of letters to be outputted.</param>
        /// <param name="increment">The increment, determines how many dashes to be inserted into the output.</param>
        /// <returns>The serial number according to given parameters.  If any error occurs, returns a null string.</returns>
        [RenameSymbol(false)]
        public static string GenerateSerial(string product, string modules, int major, int minor, char type,
                                            int user, string custom, int minLetters, int increment)
        {
            // Semaphoring to prevent this from being called simulataneously
            lock (typeof(V3SerialGenerator))
            {
                // This overload's fixed 1..2 range always passes the order check, so only the
                // single user value is bounds-checked; bad input throws from here.
                ValidateInputs(product, major, minor, type, user, user, minLetters, increment);

                int numModuleBytes = modules.Length;
                const int FULL_MAX_BYTE = 16;
                // userLength is the bit length of user: 1000 gives ceil(log2 1001) = 10, 5000
                // gives 13, 0 gives 0.
                int userLength = (int)Math.Ceiling(Math.Log(user + 1, 2));
                // One extension byte per 4 bits beyond the first 10: 5000 needs ceil(3/4) = 1,
                // 262143 with 18 bits needs 2, and anything up to 1023 needs none.
                int extendedByteCount = (int)Math.Ceiling((Math.Max((userLength - 10), 0) / (double)4));
                int customLength = custom.Length;
                // The least that fits is 11 fixed letters plus modules, extension bytes and custom
                // letters; 2 modules, 1 extension byte and no custom data need 14.
                int minLettersNeeded = Math.Max(minLetters, 11 + numModuleBytes + extendedByteCount + customLength);
                // Rounds up to minLetters plus a whole multiple of increment: minLetters 12, need
                // 14 and increment 4 give 12 + 4·ceil(2/4) = 16, and a minLetters that already
                // covers the need is used as is.
                int numLettersInSerial = minLetters + increment * 
                    (int)Math.Ceiling((double)(minLettersNeeded - minLetters) / (double)increment);

                // The letters left over become filler: in that example 16 − 11 − 2 − 1 − 0 = 2.
                int addLetters = numLettersInSerial - 11 - numModuleBytes - extendedByteCount - customLength;

                byte prod_Code_1 = (Conversions.CharToByte(product[0]));
                byte prod_Code_2 = (Conversions.CharToByte(product[1]));
                byte[] moduleBytes = new byte[modules.Length];
                for (int i = 0; i < modules.Length; i++)
                {
                    moduleBytes[i] = (Conversions.CharToByte(modules[i]));
                }

                numModuleBytes = moduleBytes.Length;
                // DecodeSerial reads only the low 4 bits of this count, so up to 15 module letters
                // round-trip.
                byte totalModuleBytes = (byte)(numModuleBytes);
                byte versionMajor = (byte)major;
                byte versionMinor = (byte)minor;
                byte typeCode = (byte)CustomData.AdditionalProductType.CharToType(type);
                byte generatorVersion = (byte)GENERATOR_VERSION;
                // Bits 0–4 and 5–9 of user; higher bits go into extraUserBits.
                byte user_Low = (byte)Conversions.ExtractBits(user, 0, 5);
                byte user_High = (byte)Conversions.ExtractBits(user, 0 + 5, 5);
                // Flags tell the decoder which optional parts exist: 4 for extension bytes, 2 for
                // custom data, 1 for filler; DecodeSerial reads bits 2 and 0.
                byte moreBytes = (byte)((extendedByteCount > 0 ? 4 : 0) | (customLength > 0 ? 2 : 0) | (addLetters > 0 ? 1 : 0));
                byte[] extraUserBits = new byte[extendedByteCount];

                for (int i = 0; i < extendedByteCount; i++)
                {
                    // Bit 4, value 16, marks that another byte follows and is clear on the last;
                    // the low 4 bits carry user bits 10+4i, so 262143 gives 31 and then 15.
                    int continueBit = (i == extendedByteCount - 1) ? 0 : FULL_MAX_BYTE;
                    extraUserBits[i] = (byte)(continueBit | (Conversions.ExtractBits(user, 10 + i * 4, 4)));
                }

                byte[] custom_Bytes = new byte[customLength];
                for (int i = 0; i < customLength; i++)
                {
                    custom_Bytes[i] = (Conversions.CharToByte(custom[i]));
                }

                byte[] filler_Bytes = new byte[addLetters];
                for (int i = 0; i < addLetters; i++)
                {
                    // Filler uses the same continue bit; its low 4 bits are filled from
                    // semiRandomBytes below.
                    int continueBit = (i == addLetters - 1) ? 0 : FULL_MAX_BYTE;
                    filler_Bytes[i] = (byte)continueBit;
                }

                // Derived from product code, version, type and user; DecodeSerial recomputes it
                // from the decoded fields, so the bits placed below tie those fields together.
                byte[] semiRandomBytes = Conversions.GenerateSemiRandom(prod_Code_1, prod_Code_2, versionMajor,
                                                versionMinor, typeCode, user, (new byte[0]), ENCRYPT_KEY);
                int continueCounter = 0;
                int bitShift = 0;

                /*** Need to encrypt: versionMajor, versionMinor, typeCode, generatorVersion, moduleBytes, moreBytes, user_Low, user_High and first two extraUserBits ***/
                versionMajor = (byte)(versionMajor | (Conversions.ExtractBits((int)semiRandomBytes[0], bitShift++, 1) << 4));
                // semiRandomBytes[0] is spread over bit 4 of major and minor (its bits 0 and 1)
                // and bits 3–4 of type, generator version and moreBytes (its bits 2–3, 4–5 and
                // 6–7), above the ranges the stored values occupy.
                versionMinor = (byte)(versionMinor | (Conversions.ExtractBits((int)semiRandomBytes[0], bitShift++, 1) << 4));

                typeCode = (byte)(typeCode | (Conversions.ExtractBits((int)semiRandomBytes[0], bitShift, 2) << 3));
                bitShift += 2;
                generatorVersion = (byte)(generatorVersion | (Conversions.ExtractBits((int)semiRandomBytes[0], bitShift, 2) << 3));
                bitShift += 2;
                moreBytes = (byte)(moreBytes | (Conversions.ExtractBits((int)semiRandomBytes[0], bitShift, 2) << 3));

                bitShift = 0;
                continueCounter = 1;
                // Filler takes 4 bits at a time from index 1 on: even i uses the low nibble, odd i
                // the high one and then moves to the next byte, wrapping at the end, so 3 filler
                // bytes use byte 1 low, byte 1 high, byte 2 low.
                for (int i = 0; i < addLetters; i++)
                {
                    filler_Bytes[i] = (byte)(filler_Bytes[i] | (Conversions.ExtractBits((int)semiRandomBytes[continueCounter], bitShift, 4)));
                    if (i % 2 == 0)
                        bitShift = 4;
                    else
                    {
                        continueCounter = (continueCounter + 1) % semiRandomBytes.Length;
                        bitShift = 0;
                    }
                }
                /*******************************************************************************/

                byte[] serialBytes = new byte[numLettersInSerial];
                // Layout before scrambling: 0 generator version, 1–2 product, 3–4 version, 5 type,
                // 6 flags, 7–8 user, 9 module count, then modules, extension bytes, custom
                // letters, filler, and the last slot for the checksum.
                serialBytes[0] = generatorVersion;
                serialBytes[1] = prod_Code_1;
                serialBytes[2] = prod_Code_2;
                serialBytes[3] = versionMajor;
                serialBytes[4] = versionMinor;
                serialBytes[5] = typeCode;
                serialBytes[6] = moreBytes;
                serialBytes[7] = user_Low;
                serialBytes[8] = user_High;
                serialBytes[9] = totalModuleBytes;
                Array.Copy(moduleBytes, 0, serialBytes, 10, numModuleBytes);
                Array.Copy(extraUserBits, 0, serialBytes, 10 + numModuleBytes, extendedByteCount);
                Array.Copy(custom_Bytes, 0, serialBytes, 10 + numModuleBytes + extendedByteCount, customLength);
                Array.Copy(filler_Bytes, 0, serialBytes, 10 + numModuleBytes + extendedByteCount + customLength, addLetters);

                // Scrambling comes before the checksum; DecodeSerial checks the checksum first,
                // then calls DescrambleBytes with the same bounds.
                Conversions.ScrambleBytes(serialBytes, 0, serialBytes.Length - 1);

                uint total = 0;
                for (int u = 0; u < serialBytes.Length - 1; u++)
                {
                    total += serialBytes[u];
                }
                // The checksum is the sum of all other letters mod 32, so a sum of 517 gives 5; it
                // is XORed into every other letter, and DecodeSerial XORs it back out before
                // summing.
                byte fBytes = (byte)(total % 32);
                serialBytes[numLettersInSerial - 1] = fBytes;

                for (int u = 0; u < numLettersInSerial - 1; u++)
                {
                    serialBytes[u] = (byte)(serialBytes[u] ^ fBytes);
                }

                // ByteToLetter turns each byte into one letter.
                return new string(Conversions.ByteToLetter(serialBytes));
            }
        }

        /// <summary>
        ///     Validates the passed parameters to ensure all of them are within their specified
        ///     bounds.
        /// </summary>
        /// <param name="product">The 2 character product id.</param>
        /// <param name="major">The major version.</param>
        /// <param name="minor">The minor version.</param>
        /// <param name="type">The additional product type.</param>
        /// <param name="user1">The first user interval.</param>
        /// <param name="user2">The second user interval.</param>
        /// <param name="minLetters">The minimum number of letters</param>
        /// <param name="increment">The number of letters to increment by.</param>
        /// <param name="lowerUser">The lower bound of the user range.</param>
        /// <param name="upperUser">The upper bound of the user range.</param>
        /// <returns>True if all the parameters are fine, and an exception is thrown otherwise.</returns>
        [RenameSymbol(false)]
        public static bool ValidateInputs(string product, int major, int minor, char type, int user1,
                                            int user2, int minLetters, int increment, int lowerUser, int upperUser)
        {
            // Checks run in this order, and the first failing one throws; true is the only value
            // ever returned.
            if (upperUser < lowerUser)
                throw new ArgumentException("loweruser is greated than upper user.");

            byte t = (byte)CustomData.AdditionalProductType.CharToType(type);

            if (product == null)
                throw new ArgumentNullException("product");
            if (product.Length != 2)
                throw new ArgumentException("product is not of length 2.");

            product = product.ToUpper();
            
            if (major < 0 || major > V3SerialGenerator.MAX_VERSION)
                throw new ArgumentException("major is not a valid version.");
            if (minor < 0 || minor > V3SerialGenerator.MAX_VERSION)
                throw new ArgumentException("minor is not a valid version.");
            if (t < 0 || t > V3SerialGenerator.MAX_TYPE)
                throw new ArgumentException("type is not valid.");

            // Both user values must lie in 0..262143, the range the serial layout can hold.
            if (user1 < 0 || user1 > V3SerialGenerator.MAX_USER)
                throw new ArgumentException("user1 is not valid.");
            if (user2 < 0 || user2 > V3SerialGenerator.MAX_USER)
                throw new ArgumentException("user2 is not valid.");

            if (minLetters < 0)
                throw new ArgumentException("minLetters is not valid.");

            // increment must be 1..10, while minLetters only has to be non-negative.
            if (increment < 1 || increment > 10)
                throw new ArgumentException("increment is not valid.");

            return true;
        }

        [RenameSymbol(false)]
        public static bool ValidateInputs(string product, int major, int minor, char type, int user1,
                                            int user2, int minLetters, int increment)
        {
            // The range 1..2 always satisfies upper ≥ lower, so only the other checks apply.
            return ValidateInputs(product, major, minor, type, user1, user2, minLetters, increment,1,2);
        }

        /// <summary>
        ///     Verifies a V3 serial with the provided custom data and version/usercode.
        /// </summary>
        /// <param name="serial">The string serial number, may contain dashes.</param>
        /// <param name="product">The 2-character product.</param>
        /// <param name="modules">The expected module letters.</param>
        /// <param name="version">The version of the user code and custom data.</param>
        /// <param name="type">Additional Product type</param>
        /// <param name="user">The user code that was retrieved from the serial.  Ignored if return false.</param>
        /// <param name="custom">The custom data that was retrieved from the serial.  Ignored if return is false.</param>
        /// <returns>True if the serial number was verified, false otherwise.</returns>
        [RenameSymbol(false)]
        public static bool VerifySerial(string serial, string product, string modules, string version, char type, out int user, out string custom)
        {
            // These starting values are what the caller sees whenever false is returned.
            custom = null;
            user = Int32.MinValue;

            string actProduct, actVersion, actModules;
            char actType;
            int actUser;
            string actCustom;

            bool successfulDecode = DecodeSerial(
                    serial, out actProduct, out actModules, out actVersion, out actType, out actUser, out actCustom);

            if (!successfulDecode)
                return false;

            try
            {
                // Comparisons are exact and case-sensitive, with version in the decoder's
                // major.minor form such as 3.0; a null expected value throws, and the catch below
                // turns that into a mismatch.
                if (!product.Equals(actProduct) || !modules.Equals(actModules) || !version.Equals(actVersion) || !type.Equals(actType))
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
            user = actUser;
            custom = actCustom;
            return true;
        }

        /// <summary>
        /// Function that has the requirements for a Boatcruiser 3 key in order for the key to be valid.
        /// </summary>
        /// <param name="serial">Key to be tested.</param>
        /// <param name="productName">ProductName of this key -- NavCruiser3Pro</param>
        /// <param name="modules">Module letters encoded in the key.</param>
        /// <param name="version">versionnumber as encoded in the key, ex: 3.0</param>
        /// <returns>Boolean that indicated whether or not this key meets the requirements to be a valid Boatcruiser 3 key.</returns>
        [RenameSymbol(false)]
        public static bool DecodeSerial(string serial, out string productName, out string modules, out string version)
        {
            string productCode = null;
            char type;
            int user = -1;
            string custom = null;

            // The returned flag is the full decoder's success result; a name is looked up only on
            // success, and an unknown code or failed decode gives String.Empty.
            bool generatedExceptionOnFunctionCall = DecodeSerial(
                    serial, out productCode, out modules, out version, out type, out user, out custom);

            if (generatedExceptionOnFunctionCall)
            {
                string str = Conversions.GetProductNameFromCodeString(productCode);
                if (str != null)
                {
                    productName = str;
                    return generatedExceptionOnFunctionCall;
                }
            }
            productName = String.Empty;
            return generatedExceptionOnFunctionCall;
        }

        [RenameSymbol(false)]
        public static bool DecodeSerial(string serial, out string productCodeStr, out string modules, out string version, 
                                    out char type, out int user, out string custom)
        {
            // Outputs are preset so every early return leaves them defined; productCodeStr is set
            // once the header passes, before the later checks can still fail.
            productCodeStr = null;
            modules = null;
            version = null;
            type = 'F';

            // Start Decoding Information
            serial = serial.Replace("-", "");
            user = Int32.MinValue;
            custom = null;
            
            // Fewer than 11 letters after removing dashes can't hold the header and checksum.
            if (serial.Length < 11)
                return false;
 
            byte[] serialBytes = Conversions.LetterToByte(serial.ToCharArray());
            int count = serial.Length;

            // The last letter is the checksum: XORing it out of the others undoes GenerateSerial's
            // last step, and their sum mod 32 must then equal it.
            byte fBytes = serialBytes[count - 1];
            for (int z = 0; z < count - 1; z++)
            {
                serialBytes[z] = (byte)(serialBytes[z] ^ fBytes);
            }

            uint total2 = 0;
            for (int f = 0; f < serialBytes.Length - 1; f++)
            {
                total2 += serialBytes[f];
            }

            if (total2 % 32 != fBytes)
                return false;

            // Runs only after the checksum matched, with the bounds GenerateSerial scrambled with.
            Conversions.DescrambleBytes(serialBytes, 0, serialBytes.Length - 1);

            byte generatorVersion = serialBytes[0];
            byte prod_code_1 = serialBytes[1];
            byte prod_code_2 = serialBytes[2];
            byte versionMajor = serialBytes[3];
            byte versionMinor = serialBytes[4];
            byte typeCode = serialBytes[5];
            byte moreBytes = serialBytes[6];
            byte user_Low = serialBytes[7];
            byte user_High = serialBytes[8];
            byte numModuleBytes = serialBytes[9];

            // The version sits in the low 3 bits; bits 3–4 are checked against semiRandomBytes
            // further down.
            if (GENERATOR_VERSION != Conversions.ExtractBits((int)generatorVersion, 0, 3))
                return false;

            productCodeStr = new string(Conversions.ByteToChar(new byte[] { prod_code_1, prod_code_2 }));

            int curVerMajor = Conversions.ExtractBits(versionMajor, 0, 4);
            int curVerMinor = Conversions.ExtractBits(versionMinor, 0, 4);
            string curVer = curVerMajor.ToString() + "." + curVerMinor.ToString();
            
            Conversions.ExtractBits(typeCode, 0, 3);
            char curAdditionalType = CustomData.AdditionalProductType.TypeToChar(Conversions.ExtractBits(typeCode, 0, 3));

            // The low 4 bits give the module count, so at most 15 module letters are read from
            // index 10.
            int numBytesLeft = Conversions.ExtractBits(numModuleBytes, 0, 4);
            byte[] moduleBytes = new byte[numBytesLeft];
            Array.Copy(serialBytes, 10, moduleBytes, 0, numBytesLeft);
            if (moduleBytes == null)
                return false;
            numModuleBytes = (byte)(moduleBytes.Length);
            
            string curModules = new string(Conversions.ByteToChar(moduleBytes));

            // Flag bit 2, 0 or 1, goes to ExtractExtraBytes with the start offset; the array it
            // returns fixes how many extension bytes there are, and null rejects the serial.
            int extendedByteCount = Conversions.ExtractBits(moreBytes, 2, 1);
            byte[] extraUserBits = Conversions.ExtractExtraBytes(serialBytes, 10 + numModuleBytes,
                                                                 extendedByteCount, 1);
            if (extraUserBits == null)
                return false;

            extendedByteCount = extraUserBits.Length;
            byte[] custom_bytes = null;
            int customLength = 0;
            string custom2 = String.Empty;
            // Custom data is read only for type T: the letter one past the extension bytes
            // supplies its low 4 bits, so low bits 7 give "T7", and customLength 2 moves the
            // filler start past both letters.
            if (curAdditionalType.Equals ('T'))
            {
                // Handle Custom Data
                customLength = 2;
                custom_bytes = new byte[1];
                Array.Copy(serialBytes, 10 + numModuleBytes + extendedByteCount + 1, custom_bytes, 0, 1);
                custom2 = "T" + Conversions.ExtractBits((int)custom_bytes[0], 0, 4).ToString();
            }
            else
            {
                custom_bytes = new byte[0];
            }

            // Flag bit 0 says whether filler follows; ExtractExtraBytes then decides how many
            // filler letters there are.
            Int32 fillerLength = Conversions.ExtractBits(moreBytes, 0, 1);
            byte[] filler_bytes = Conversions.ExtractExtraBytes(serialBytes, 10 + numModuleBytes + extendedByteCount +
                                                                customLength, fillerLength, 1);
            if (filler_bytes == null)
                return false;

            fillerLength = filler_bytes.Length;

            //we need the user first to generate the keys.
            user = user_Low | (user_High << 5);
            // user is rebuilt from low 5 bits, next 5 bits shifted by 5 and each extension nibble
            // shifted by 10 + 4uc: for 5000 that is 8 + 28·32 + 4·1024.
            for (int uc = 0; uc < extraUserBits.Length; uc++)
            {
                user = user | Conversions.ExtractBits((int)extraUserBits[uc], 0, 4) << (10 + uc * 4);
            }
            
            // Mirrors GenerateSerial's call, with the decoded values masked to their stored
            // widths; any changed product, version, type or user yields different bytes and fails
            // the checks below.
            byte[] semiRandomBytes = Conversions.GenerateSemiRandom(prod_code_1, prod_code_2, (byte)Conversions.ExtractBits(curVerMajor, 0, 4), 
                (byte)Conversions.ExtractBits(curVerMinor, 0, 4), (byte)Conversions.ExtractBits(typeCode, 0, 3), 
                user, (new byte[0]), ENCRYPT_KEY);

            /*** Need to determine if decrypted: versionMajor, versionMinor, typeCode, generatorVersion, moduleBytes, moreBytes, 
             *  user_Low, user_High and first two extraUserBits ***/
            int continueCounter = 0;
            int bitShift = 0;

            // Same bit positions of semiRandomBytes[0] as GenerateSerial used, in the same order,
            // and any mismatch rejects the serial.
            if (Conversions.ExtractBits((int)versionMajor, 4, 1) != Conversions.ExtractBits((int)semiRandomBytes[0], bitShift++, 1))
                return false;
            if (Conversions.ExtractBits((int)versionMinor, 4, 1) != Conversions.ExtractBits((int)semiRandomBytes[0], bitShift++, 1))
                return false;
            if (Conversions.ExtractBits((int)typeCode, 3, 2) != Conversions.ExtractBits((int)semiRandomBytes[0], bitShift, 2))
                 return false;
            bitShift += 2;
            if (Conversions.ExtractBits((int)generatorVersion, 3, 2) != Conversions.ExtractBits((int)semiRandomBytes[0], bitShift, 2))
                return false;
            bitShift += 2;
            
            if (Conversions.ExtractBits((int)moreBytes, 3, 2) != Conversions.ExtractBits((int)semiRandomBytes[0], bitShift, 2))
                return false;

            bitShift = 0;
            continueCounter = 1;
            // Walks the filler nibbles exactly as GenerateSerial wrote them, starting at byte 1
            // and wrapping at the end.
            for (int i = 0; i < fillerLength; i++)
            {
                if (Conversions.ExtractBits((int)filler_bytes[i], 0, 4) != Conversions.ExtractBits((int)semiRandomBytes[continueCounter], bitShift, 4))
                    return false;
                if (i % 2 == 0)
                    bitShift = 4;
                else
                {
                    continueCounter = (continueCounter + 1) % semiRandomBytes.Length;
                    bitShift = 0;
                }
            }
            /*******************************************************************************/

            try
            {
                // Outputs are set only after every check has passed.
                version = curVer;
                modules = curModules;
                type = curAdditionalType;
                custom = custom2;
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }

		#endregion Methods
	}
}
