/*
 * Exposes static entry points that build, decode and check serials and activation codes, mostly by
 * forwarding to V3SerialGenerator, Activation, Encryption and Hardware. The generation overloads
 * narrow in: the string overload turns product and type text into enums, and the enum overload
 * splits the version and turns the type back into a letter. Both end in
 * V3SerialGenerator.GenerateSerial. Validation and the Extract methods each decode the whole
 * serial again and compare or return one field, so reading several fields decodes the serial once
 * per field. No state is kept between calls.
 */
using System;

namespace WebsiteSerialLibrary
{
    /// <summary>
    /// Wrapper class included to group serial generation and extraction methods.
    /// </summary>
    public class V3WebInterface
    {
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GenerateSerial(ProductCode product, string modules, string version, ProductType type, int user, string custom, int minLetters, int increment)
        {
            if (version != null)
            {
                try
                {
                    string[] vers = version.Split('.');
                    
                    // We can accept version formats of <major>.<minor> and <major>.<minor>.<point>.<build>
                    // since the SerialGenerator only cares about major & minor version
                    if (vers.Length != 4 && vers.Length != 2)
                    {
                        return System.String.Empty;
                    }
                    
                    // Convert.ToInt32 throws FormatException on text such as "3a" and
                    // OverflowException beyond int range; both land in the catch below and give an
                    // empty string.
                    int major = System.Convert.ToInt32(vers[0]);
                    int minor = System.Convert.ToInt32(vers[1]);
                    
                    // ProductType is an enum but the serial library still uses its string form of a char instead of the enum
                    string typeStr = type.ToString();
                    // The first letter of the enum name is used: Full gives 'F', Demo 'D', Module
                    // 'M', Trial 'T', Beta 'B' and Activation 'A', the same letters
                    // Conversions.GetProductTypeChar returns.
                    char typeCh = typeStr[0];
                    
                    // Convert the various values into their corresponding versions and use them to generate a serial via the generic V3SerialGenerator method
                    string serialStr = V3SerialGenerator.GenerateSerial(product.ToString(), modules, major, minor, typeCh, user,
                        custom, minLetters, increment);
                        
                    return serialStr;
                }
                catch
                {
                    return System.String.Empty;
                }
            }
            else
            {
                return System.String.Empty;
            }
        }
        
        /// <summary>
        /// Takes the product as a code string such as "BP" or "C", matched case-sensitively against
        /// ProductCode names, and the type as a letter matched against the first letter of each
        /// ProductType name. A null product or version gives an empty string, and a null modules
        /// string is passed on as empty. Exceptions raised here are rethrown to the caller, while
        /// the enum overload it calls catches its own.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GenerateSerial(string product, string modules, string version, char type, int user, string custom, int minLetters, int increment)
        {
            // Call the main GenerateSerial that uses a product code enum value as its first param, but first convert the given product string to an enum
            try
            {
                if (product == null || version == null)
                {
                    return System.String.Empty;
                }
                if (modules == null)
                {
                    modules = System.String.Empty;
                }
                
                // Convert product string to product code enum
                ProductCode pc = Conversions.GetProductCodeFromCodeString(product);
                // Check that the conversion succeeded
                if (pc == ProductCode.NONE)
                {
                    // Both an unknown code and the literal text "NONE" end here, since "NONE"
                    // matches the NONE member by name.
                    return System.String.Empty;
                }
                // Convert a product type character to its enum value for the next function call
                ProductType pt = Conversions.GetProductTypeFromTypeChar(type);
                // The letter 'E' matches Error by its first letter and is turned away here, along
                // with letters that match no type; lowercase letters such as 'f' match nothing.
                if (pt == ProductType.Error)
                {
                    return System.String.Empty;
                }
                
                // Call the first GenerateSerial
                return GenerateSerial(pc, modules, version, pt, user, custom, minLetters, increment);
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }
        
        /// <summary>
        /// Builds a serial from a V3SerialInfo, passing LowRange as the user number and Custom as
        /// the custom data. A null info, or a minLetters or increment of zero or less, gives an
        /// empty string; the other overloads do not make these two checks. Exceptions from the
        /// generator reach the caller.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GenerateSerial(V3SerialInfo info, int minLetters, int increment)
        {
            if (info != null && minLetters > 0 && increment > 0)
            {
                try
                {
                    // Convert the product type enum to its character form
                    string tStr = info.Product_Type.ToString();
                    char t = tStr[0];
                    
                    // Generate the serial from the info fields
                    string s = V3SerialGenerator.GenerateSerial(info.Product_Code.ToString(), info.AssociatedModules,
                    info.MajorVer, info.MinorVer, t, info.LowRange, info.Custom, minLetters, increment);
                        
                    return s;
                }
                catch (System.Exception e)
                {
                    throw e;
                }
            }
            else
            {
                return System.String.Empty;
            }
        }
        
        /// <summary>
        /// The callers below treat this overload's first out value as a product name, such as
        /// "NavCruiser3Pro", and the seven-out overload's first value as a code string, such as
        /// "BP".
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool DecodeSerial(string serial, out string productName, out string modules, out string version)
        {
            return V3SerialGenerator.DecodeSerial(serial, out productName, out modules, out version);
        }
        
        /// <summary>
        /// Every Extract method below calls this overload and keeps just one of its outputs.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool DecodeSerial(string serial, out string productCodeStr, out string modules, out string version, out char type, out int user, out string custom)
        {
            return V3SerialGenerator.DecodeSerial(serial, out productCodeStr, out modules, out version, out type, out user, out custom);
        }
        
        /// <summary>
        /// No argument checks are made before forwarding, here or in DecryptString.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string EncryptString(string serial)
        {
            return Encryption.Encrypt(serial);
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string DecryptString(string serial)
        {
            return Encryption.Decrypt(serial);
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GenerateActivationCode(string serial)
        {
            return Activation.GetActivationCode(serial);
        }
        
        /// <summary>
        /// The hardware ID is passed through unchanged to Activation.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GenerateActivationCode(string serial, string hardwareID)
        {
            return Activation.GetActivationCode(serial, hardwareID);
        }
        
        /// <summary>
        /// Returns true only when product is a name known to Conversions.GetProductCodeString, such
        /// as "NavCruiser3Pro", "Argus" or "ROTAddOn", the serial is non-empty, and the
        /// four-argument SerialValid accepts it. The code string found only serves as this gate.
        /// Any exception, for example from a null modules or version once the serial decodes, gives
        /// false.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool CanInstallProduct(string product, string serial, string modules, string version)
        {
            try
            {
                String productCode = null;
                bool isValid = false;
                if(product != null)
                {
                    productCode = Conversions.GetProductCodeString(product);
                }
                if(productCode != null && serial != null && !serial.Equals(System.String.Empty))
                {
                    isValid = SerialValid(serial, product, modules, version);
                }
                return isValid;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Requires exact, case-sensitive equality of the decoded product code, modules and type,
        /// then compares only the major parts of the two versions. There is no catch here, so a
        /// null product, modules or version raises NullReferenceException once the serial decodes.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool SerialValid(string serial, string product, string modules, string version, char type, int user, string custom)
        {
            string serialProduct = null;
            string serialModules = null;
            string serialVersion = null;
            char serialType;
            int serialUser;
            string serialCustom = null;
            if(V3SerialGenerator.DecodeSerial(serial, out serialProduct, out serialModules, out serialVersion, out serialType, out serialUser, out serialCustom))
            {
                if(product.Equals(serialProduct) && modules.Equals(serialModules) && type.Equals(serialType))
                {
                    // serialVerArray is split from the version argument and givenVerArray from the
                    // decoded version.
                    string [] serialVerArray = version.Split('.');
                    string [] givenVerArray = serialVersion.Split('.');
                    // A version without a dot, such as "3", yields one part and fails here.
                    if(serialVerArray == null || givenVerArray == null || givenVerArray.Length < 2 || serialVerArray.Length < 2)
                    {
                        return false;
                    }
                    // Only the major parts must match: "3.0" against a decoded "3.7" passes, while
                    // "3.0" against "4.0" fails. The comparison is textual, so "03" and "3"
                    // differ.
                    if(!serialVerArray[0].Equals(givenVerArray[0]))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Runs the same checks as the seven-argument overload except for the type, using the
        /// three-out decode. CanInstallProduct passes a product name as productName, which is
        /// compared with the decoded first value.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool SerialValid(string serial, string productName, string modules, string version)
        {
            string serialProduct = null;
            string serialModules = null;
            string serialVersion = null;
            if(V3SerialGenerator.DecodeSerial(serial, out serialProduct, out serialModules, out serialVersion))
            {
                if(productName.Equals(serialProduct) && modules.Equals(serialModules))
                {
                    // Same major-only rule applies: "2.1" against a decoded "2.9" passes.
                    string [] serialVerArray = version.Split('.');
                    string [] givenVerArray = serialVersion.Split('.');
                    if(serialVerArray == null || givenVerArray == null || givenVerArray.Length < 2 || serialVerArray.Length < 2)
                    {
                        return false;
                    }
                    if(!serialVerArray[0].Equals(givenVerArray[0]))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Accepts any serial that decodes with a matching first value, whatever its modules,
        /// version or type; a null productName throws once decoding succeeds.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool SerialValid(string serial, string productName)
        {
            string serialProduct = null;
            string serialModules = null;
            string serialVersion = null;
            if(V3SerialGenerator.DecodeSerial(serial, out serialProduct, out serialModules, out serialVersion))
            {
                if(productName.Equals(serialProduct))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Expects a code string of at most two characters, such as "BP" or "C"; null or longer
        /// text gives false without decoding. The comparison is against the code string from the
        /// seven-out decode.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool SerialMatchesProduct(string serial, string product)
        {
            if(product == null || product.Length > 2)
            {
                return false;
            }
            string serialProductCode = ExtractProductCodeString(serial);
            if(serialProductCode != null && serialProductCode.Equals(product))
            {
                return true;
            }
            return false;
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool ActivationCodeValid(string serial, string activationCode)
        {
            return Activation.ActivationValid(serial, activationCode);
        }
        
        /// <summary>
        /// Unlike the two-argument form, which uses Activation.ActivationValid, this form checks
        /// through Activation.IsValidActivationCode with the given hardware ID.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static bool ActivationCodeValid(string serial, string hardwareID, string activationCode)
        {
            return Activation.IsValidActivationCode(serial, hardwareID, activationCode);
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string ExtractProductCodeString(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                return pc;
            }
            // A failed decode gives an empty string rather than null.
            return System.String.Empty;
        }
        
        /// <summary>
        /// Maps code string to enum by name and then to a product name, so "NP" gives "Argus" and
        /// "MR" gives "Meridian". A failed decode, or a code with no name, including "NONE",
        /// returns an empty string.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string ExtractProductName(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                string product = Conversions.GetProductNameFromCodeString(pc);
                if (product != null)
                {
                    return product;
                }
            }
            return System.String.Empty;
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string ExtractModules(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                return m;
            }
            // ExtractModuleCodes depends on this empty result to detect a failed decode.
            return System.String.Empty;
        }
        
        /// <summary>
        /// Reads each module character as a one-letter ProductCode name, so only C, D, T, G, M, P
        /// and R can match and other characters are dropped; "CTX" gives { C, T }. Returns null
        /// when decoding fails or there are no modules, and an empty array when characters exist
        /// but none match.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static ProductCode[] ExtractModuleCodes(string serial)
        {
            string modules = ExtractModules(serial);
            if (modules != null && modules.Length > 0)
            {
                System.Collections.ArrayList moduleCodes = new System.Collections.ArrayList();
                for (int i = 0; i < modules.Length; i++)
                {
                    char m = modules[i];
                    ProductCode pc = Conversions.GetProductCodeFromCodeString(m.ToString());
                    if(pc != ProductCode.NONE)
                    {
                        moduleCodes.Add(pc);
                    }
                }
                // ToArray with the element type builds a typed array, which the cast to
                // ProductCode[] needs.
                return (ProductCode[])(moduleCodes.ToArray(typeof(ProductCode)));
            }
            return null;
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string ExtractVersion(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                return v;
            }
            return System.String.Empty;
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static char ExtractType(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                return t;
            }
            // '0' marks a decode failure; it is not the first letter of any ProductType name.
            return '0';
        }
        
        /// <summary>
        /// The number after the first character of the custom data is returned as it is, not turned
        /// into days: "T3" gives 3, which as a TrialLength is TWO_MONTH, or 60 days through
        /// Conversions.GetTrialPeriodLengthInDays. Any first character is accepted.
        /// </summary>
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static int ExtractTrialPeriodLength(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                try
                {
                    // Trial serials carry "T<n>" as custom data, n being the TrialLength.
                    int length = System.Convert.ToInt32(c.Substring(1));
                    return length;
                }
                catch
                {
                    // Null custom data, a lone "T" (empty text after it) or non-numeric text all
                    // throw inside the try and give 0, the same value as UNDEFINED.
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static int ExtractUser(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                return u;
            }
            // -1 marks a decode failure here, where the other Extract methods use an empty string,
            // '0' or 0.
            return -1;
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string ExtractCustom(string serial)
        {
            string pc = null;
            string m = null;
            string v = null;
            char t;
            int u;
            string c = null;
            
            if (V3SerialGenerator.DecodeSerial(serial, out pc, out m, out v, out t, out u, out c))
            {
                return c;
            }
            return System.String.Empty;
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GetComputerID()
        {
            // Forwards to Hardware.GetComputerID; the form of the ID is decided there.
            return Hardware.GetComputerID();
        }
        
        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static string GetLastUpdateVersionForProduct(string product)
        {
            return System.String.Empty;
        }
    }
}
