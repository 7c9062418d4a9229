using System;
using System.IO;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Security.AccessControl;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Runtime.InteropServices;
using WebsiteSerialLibrary;
using Xenocode.Client.Attributes;

namespace V3SerialLibrary
{
    public class V3SerialInterface
	{
        #region Public Serial Generation methods

        public static string GenerateSerial(ProductCode product, string modules, string version, ProductType type, int user, string custom, int minLetters, int increment)
        {
            return V3WebInterface.GenerateSerial(product, modules, version, type, user, custom, minLetters, increment);
        }

        public static string GenerateSerial(string product, string modules, string version, char type, int user, string custom, int minLetters, int increment)
        {
            return V3WebInterface.GenerateSerial(product, modules, version, type, user, custom, minLetters, increment);
        }

        public static string GenerateSerial(V3SerialInfo info, int minLetters, int increment)
        {
            return V3WebInterface.GenerateSerial(info, minLetters, increment);
        }
        #endregion

        #region Properties
        [RenameSymbol(false)]
        public static bool DecodeSerial(string serial, out string productName, out string modules, out string version)
        {
            return V3WebInterface.DecodeSerial(serial, out productName, out modules, out version);
        }

        [RenameSymbol(false)]
        public static bool DecodeSerial(string serial, out string productCodeStr, out string modules, out string version, out char type, out int user, out string custom)
        {
            return V3WebInterface.DecodeSerial(serial, out productCodeStr, out modules, out version, out type, out user, out custom);
        }
        [RenameSymbol(false)]
        public static string EncryptString(string serial) { return Encryption.Encrypt(serial); }
        [RenameSymbol(false)]
        public static string DecryptString(string serial) { return Encryption.Decrypt(serial); }
        [RenameSymbol(false)]
        public static string GenerateActivationCode(string serial)
        {
            return Activation.GetActivationCode(serial);
        }

        [RenameSymbol(false)]
        public static string GenerateActivationCode(string serial, string hardwareID)
        {
            return Activation.GetActivationCode(serial, hardwareID);
        }
        // Will return a valid Activation code if the serial,id,product combination is registered for inline activation
        [RenameSymbol(false)]
        public static string GetActivationCodeFromWeb(string serial, string id, string productName, string version)
        {
            System.Net.WebProxy proxy = new System.Net.WebProxy("http://activation.example:80", true);
            WebActivation.V3WebActivation.WebActivationService webservice = new WebActivation.V3WebActivation.WebActivationService();
            webservice.Proxy = proxy;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = TrustAllCertificatesCallback;
            string rtn = null;
            try { rtn = webservice.ReturnWebActivation(serial, id); }
            catch (Exception error) { rtn = "incomplete"; }

            string message = null;
            Console.WriteLine(rtn);
            switch (rtn)
            {
                case "blacklisted":
                    message = "Im sorry but your serial number is not valid";
                    return message;
                case "Database Error":
                    message = "Im sorry but the program cannot generate activations at this time";
                    return message;
                case "incomplete":
                    message = "Im sorry but the program cannot activate at this time";
                    return message;
            }
            return rtn;
        }
        //This function will request for a Maintenance ID. It will return a string Maintenance_ID or an empty string.
        [RenameSymbol(false)]
        public static string GetS63IDCodeFromWeb(string serial, string hwid)
        {
            System.Net.WebProxy proxy = new System.Net.WebProxy("http://activation.example:80", true);
            WebActivation.V3WebActivation.WebActivationService webservice = new WebActivation.V3WebActivation.WebActivationService();
            webservice.Proxy = proxy;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = TrustAllCertificatesCallback;
            string rtn = null;
            try { rtn = webservice.RequestS63ID(serial, hwid); }
            catch (Exception error) { rtn = "null"; }

            if (rtn == "null")
            {
                return String.Empty;
            }
            else
            {
                return rtn;
            }
        }
        #endregion

        #region Maintenance related methods
        [RenameSymbol(false)]
        public static bool VerifyMaintenanceFromWeb(string serial)
        {
            System.Net.WebProxy proxy = new System.Net.WebProxy("http://activation.example:80", true);
            WebActivation.V3WebActivation.WebActivationService webservice = new WebActivation.V3WebActivation.WebActivationService();
            webservice.Proxy = proxy;
            System.Net.ServicePointManager.ServerCertificateValidationCallback = TrustAllCertificatesCallback;
            try { return webservice.VerifyMaintenence(serial); }
            catch (Exception error) { return true; }
        }
        #endregion

        #region Installation and version checking methods
        /// <summary>
        /// Verifies whether a product can be installed given the serial being used and the version of the product being installed.
        /// </summary>
        /// <param name="product">Product Name or Product Code.</param>
        /// <param name="serial">Serial Number.</param>
        /// <param name="modules">Module Code. Just enter the code not the entire product code</param>
        /// <param name="version">Version number (or version of module if not updating base product).</param>
        /// <returns>True if serial and product combination are of the same version or an older version. False otherwise.</returns>
        /// <remarks>Returns true if serial has infinite maintenance or has maintenance above the version being set.</remarks>
        [RenameSymbol(false)]
        public static bool CanInstallProduct(string product, string serial, string modules, string version)
        {
            return V3WebInterface.CanInstallProduct(product, serial, modules, version);
        }
        [RenameSymbol(false)]
        public static bool SerialValid(string serial, string product, string modules, string version, char type, int user, string custom)
        {
            return V3WebInterface.SerialValid(serial, product, modules, version, type,user, custom);
        }
        [RenameSymbol(false)]
        public static bool SerialValid(string serial, string productName, string modules, string version)
        {
            return V3WebInterface.SerialValid(serial, productName, modules, version);
        }
        [RenameSymbol(false)]
        public static bool SerialValid(string serial, string productName)
        {
            return V3WebInterface.SerialValid(serial, productName);
        }
        [RenameSymbol(false)]
        public static bool SerialMatchesProduct(string serial, string product)
        {
            return V3WebInterface.SerialMatchesProduct(serial, product);
        }
        #endregion

        #region Activation Code Validation
        // In this format the caller does not have to specify the hardware ID because it is contained in the activation code
        [RenameSymbol(false)]
        public static bool ActivationCodeValid(string serial, string activationCode)
        {
			return Activation.ActivationValid(serial, activationCode);
        }
        //In this format the caller has to specify the hardware ID in string format to verify the activation code.
        [RenameSymbol(false)]
        public static bool ActivationCodeValid(string serial, string hardwareID, string activationCode)
        {
            return Activation.IsValidActivationCode(serial, hardwareID, activationCode);
        }
        #endregion

        #region Extract Serial Information
        [RenameSymbol(false)]
        public static string ExtractProductCodeString(string serial)
        {
            return V3WebInterface.ExtractProductCodeString(serial);
        }

        [RenameSymbol(false)]
        public static string ExtractProductName(string serial)
        {
            return V3WebInterface.ExtractProductName(serial);
        }

        [RenameSymbol(false)]
        public static string ExtractModules(string serial)
        {
            return V3WebInterface.ExtractModules(serial);
        }

        [RenameSymbol(false)]
        public static ProductCode[] ExtractModuleCodes(string serial)
        {
            return V3WebInterface.ExtractModuleCodes(serial);
        }

        [RenameSymbol(false)]
        public static string ExtractVersion(string serial)
        {
            return V3WebInterface.ExtractVersion(serial);
        }

        [RenameSymbol(false)]
        public static char ExtractType(string serial)
        {
            return V3WebInterface.ExtractType(serial);
        }

        [RenameSymbol(false)]
        public static int ExtractTrialPeriodLength(string serial)
        {
            return V3WebInterface.ExtractTrialPeriodLength(serial);
        }

        [RenameSymbol(false)]
        public static int ExtractUser(string serial)
        {
            return V3WebInterface.ExtractUser(serial);
        }
        
        [RenameSymbol(false)]
        public static string ExtractCustom(string serial)
        {
            return V3WebInterface.ExtractCustom(serial);
        }
        #endregion

        #region Other general methods
        [RenameSymbol(false)]
        public static string GetComputerID()
        {
            return V3WebInterface.GetComputerID();
        }
        [RenameSymbol(false)]
        public static string GetLastUpdateVersionForProduct(string product)
        {
            return V3WebInterface.GetLastUpdateVersionForProduct(product);
        }
        /// <summary>
        /// Certificate validation callback used for the WebActivation calls.
        /// Accepts only certificates that pass the standard SSL policy checks.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        [RenameSymbol(false)]
        public static bool TrustAllCertificatesCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        #endregion

        #region permissions settings
        /// <summary>
        /// Sets the Everyone group to have full control for the file that is specified by trhe file name.
        /// </summary>
        /// <param name="filename">Full path and filename of the file that needs to have permission set.</param>
        [RenameSymbol(false)]
        public static void SetWritePermissionForAll(string filename)
        {
            // Mono on Linux has no access control lists: the file keeps its Unix permissions.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                return;
            }

            // Get the Security Identifier for the Everyone group and then get the actual account.
            SecurityIdentifier sid_everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            NTAccount acc_everyone = (NTAccount)sid_everyone.Translate(typeof(NTAccount));

            // Create a new file access control
            FileSecurity fs = File.GetAccessControl(filename);
            // Add a new rule
            fs.AddAccessRule(new FileSystemAccessRule(acc_everyone, FileSystemRights.FullControl, AccessControlType.Allow));
            // Set the rule
            File.SetAccessControl(filename, fs);
        }
        #endregion
    }
}
