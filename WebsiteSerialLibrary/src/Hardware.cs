/*
 * Derives machine identifiers and encryption keys from the hardware. A volume serial number comes
 * from the kernel32 GetVolumeInformation call. If that call can't be loaded, the first eight hex
 * digits of /etc/machine-id are used instead. GetComputerID folds the system drive's serial
 * through ConvertString into a five-byte Base32 string. Other methods list volume serials per
 * drive, WMI logical-disk serials and up to three adapter MAC addresses, or dump WMI tables to the
 * console or a text file. CreateKeys turns an ID string into a 16-byte key and IV, which Encrypt
 * and Decrypt pass to Encryption, so both directions need the same ID.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Xenocode.Client.Attributes;

using System.IO;
using System.Management;
using System.Net.NetworkInformation;

namespace WebsiteSerialLibrary
{
	public class Hardware
	{
        /// <summary>
        /// Holds the native entry point together with its managed fallback, which GetVolumeSN uses
        /// when the native call can't be loaded.
        /// </summary>
        private class NativeMethods
        {
            // Kernel32.dll
            private const String KERNEL32DLL = "kernel32.dll";

            [DllImport(KERNEL32DLL)]
            [RenameSymbol(false)]
            public static extern int GetVolumeInformation(
                string strPathName,
                StringBuilder strVolumeNameBuffer,
                UInt32 uintVolumeNameSize,
                ref UInt32 uintVolumeSerialNumber,
                ref UInt32 uintMaximumComponentLength,
                ref UInt32 uintFileSystemFlags,
                StringBuilder strFileSystemNameBuffer,
                UInt32 uintFileSystemNameSize);

            /// <summary>
            /// Stands in for GetVolumeInformation where kernel32 isn't there (Mono on Linux):
            /// the volume serial number is taken from this machine's ID in /etc/machine-id.
            /// </summary>
            public static UInt32 GetMachineSerialNumber()
            {
                // Parses the first eight characters as hexadecimal, so they fill all 32 bits of
                // the result; a shorter file or non-hex text throws.
                return Convert.ToUInt32(File.ReadAllText("/etc/machine-id").Substring(0, 8), 16);
            }
        }

        [RenameSymbol(false)]
        private static uint GetVolumeSN(string drive) 
        {
            // Both text buffers are 256 characters, matching the sizes passed to the call; only
            // the serial number is used afterwards.
            StringBuilder VolumeNameBuffer = new StringBuilder(256);
            UInt32 VolumeSerialNumber = 0, VolumeMaxComponentLength = 0, VolumeFileSystemFlags = 0;
            StringBuilder VolumeFileSystemNameBuffer = new StringBuilder(256);

            try
            {
                // The int return value is not inspected, so a call that fails without throwing
                // leaves VolumeSerialNumber at its initial 0.
                NativeMethods.GetVolumeInformation(drive, VolumeNameBuffer, 256, ref VolumeSerialNumber,
                        ref VolumeMaxComponentLength, ref VolumeFileSystemFlags, VolumeFileSystemNameBuffer, 256);
            }
            catch (TypeLoadException)
            {
                // No kernel32 (DllNotFoundException) or no such entry in it (EntryPointNotFoundException).
                VolumeSerialNumber = NativeMethods.GetMachineSerialNumber();
            }

            return VolumeSerialNumber;
        }

        [RenameSymbol(false)]
        public static string GetComputerID()
        {
            // Mono on Linux has no system directory, so no drive letter: C stands in.
            char drive = (Environment.SystemDirectory + "C")[0];
            // A system directory such as C:\Windows\system32 yields C, and the root path C:\ is
            // what GetVolumeInformation is given.
            uint vsn = GetVolumeSN(drive.ToString() + ":\\");
            // Gives four bytes in the host's byte order, low byte first on little-endian machines;
            // ConvertString then pads them to fourteen.
            Byte[] vsnBytes = BitConverter.GetBytes(vsn);

            return ConvertString(vsnBytes);
        }

        [RenameSymbol(false)]
        public static string[] GetVolumeSNs()
        {
            List<string> ls = new List<string>();
            List<string> drives = new List<string>();

            // Every drive is listed, whatever its type; di.ToString() gives a name such as C:\, so
            // an entry reads like C:\=1234567890, with the serial in decimal.
            foreach (DriveInfo di in DriveInfo.GetDrives())
            {
                string s = GetVolumeSN(di.ToString()).ToString();
                ls.Add(s);
                drives.Add(di.ToString());
            }

            // ls and drives are filled in step, so index i of each refers to the same drive.
            string[] output = new string[ls.Count];
            for (int i = 0; i < ls.Count; i++)
            {
                output[i] = drives[i] + "=" + ls[i];
            }

            return output;
        }

        [RenameSymbol(false)]
        public static string[] GetHardDriveIDs()
        {
            List<string> ls = new List<string>();
            List<string> drives = new List<string>();
            foreach (DriveInfo di in DriveInfo.GetDrives())
			{
                // Only fixed and optical drives are queried, and a serial already seen is dropped,
                // so two drives sharing a serial are reported once, under the first one
                // enumerated.
                if (di.DriveType == DriveType.Fixed || di.DriveType == DriveType.CDRom)
                {
                    if (di.ToString().Length >= 1) {
                        // Keeps just the drive letter, because the WMI key below takes a DeviceID
                        // of the form C: .
                        string drive = di.ToString().Substring(0, 1);
                        ManagementObject ldisk = new ManagementObject("win32_logicaldisk.deviceid=\"" + drive + ":\"");
                        ldisk.Get();
                        object o = ldisk["VolumeSerialNumber"];
                        // A drive whose VolumeSerialNumber property is null is skipped.
                        if (o != null)
                        {
                            string s = o.ToString();
                            if (!ls.Contains(s))
                            {
                                ls.Add(s);
                                drives.Add(di.ToString());
                            }
                        }
                    }
				}
			}

            string[] output = new string[ls.Count];
            for (int i = 0; i < ls.Count; i++)
            {
                output[i] = drives[i] + "=" + ls[i];
            }

            return output;
        }

        [RenameSymbol(false)]
        private static string[] GetIDs(string table, string column)
        {
            // Runs SELECT * over the table and prints every non-null property of each row to the
            // console, tagged with the table and a 1-based row number. It also collects the named
            // column's values as strings. A failure on one row skips only that row; a failure of
            // the query itself returns whatever was collected.
            List<string> al = new List<string>();
            try 
            {
                int i = 0;
                ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From " + table);
                foreach (ManagementObject mj in mos.Get())
                {
                    i++;
                    try
                    {
                        PropertyData[] pda = new PropertyData[mj.Properties.Count];
                        PropertyData[] pds = new PropertyData[mj.SystemProperties.Count];
                        mj.Properties.CopyTo(pda, 0);
                        mj.SystemProperties.CopyTo(pds, 0);
                        foreach (PropertyData pd in pda)
                        {
                            if (pd.Value != null)
                                Console.WriteLine(table + " " + i + " " + pd.Name + ": " + pd.Value);
                        }

                        object o = mj[column];
                        if (o != null)
                            al.Add(o.ToString());
                    }
                    catch { }
                }
            }
            catch { }

            return al.ToArray();
        }

        [RenameSymbol(false)]
        public static int GetNumCpus()
        {
            return 0;
        }

        [RenameSymbol(false)]
        public static string[] GetMacAddresses()
        {
            // Each slot keeps the first matching adapter, and an empty string means none was
            // found, so the result always has three entries: ethernet, wireless, bluetooth.
            string bluetoothMac = "";
            string ethernet = "";
            string wireless = "";

            List<string> ls = new List<string>();

            foreach (NetworkInterface netIF in NetworkInterface.GetAllNetworkInterfaces())
            {
                string mac = netIF.GetPhysicalAddress().ToString();

                // PhysicalAddress.ToString gives hex digits with no separators, so a six-byte MAC
                // is 12 characters; adapters with empty or other-length addresses are skipped.
                if (mac == string.Empty || mac.Length != 12)
                    continue;

                // Contains matches any interface type whose name includes Ethernet; among those, a
                // description mentioning Bluetooth sends the address to the bluetooth slot.
                if (netIF.NetworkInterfaceType.ToString().Contains("Ethernet"))
                {
                    // Once the bluetooth slot is taken, a further Bluetooth adapter falls through
                    // to the ethernet slot if that is still empty.
                    if (bluetoothMac == "" && netIF.Description.ToUpper().Contains("BLUETOOTH"))
                        bluetoothMac = mac;
                    else if (ethernet == "")
                        ethernet = mac;

                }
                else if (wireless == "" && netIF.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    wireless = mac;
            }

            //Ethernet 0
            //Wireless 1
            //Bluetooth 2

            ls.Add(ethernet);
            ls.Add(wireless);
            ls.Add(bluetoothMac);

            return ls.ToArray();
        }

        [RenameSymbol(false)]
        public static string GetAllIDs()
        {
            // Only prints WMI data through GetOthers; the caller always gets null.
            GetOthers();
            return null;
        }

        [RenameSymbol(false)]
        public static string[] GetOthers()
        {
            // Get Base Board--seems to work
            GetIDs("Win32_BaseBoard", "SerialNumber");

            GetIDs("Win32_processor", "ProcessorID");

            GetIDs("Win32_NetworkAdapterConfiguration", "MACAddress");

            GetIDs("Win32_LogicalDisk", "VolumeSerialNumber");

            GetIDs("Win32_OperatingSystem", "");

            GetIDs("Win32_CDRomDrive", "");

            GetIDs("Win32_ComputerSystem", "");

            GetIDs("Win32_PhysicalMedia", "");

            return null;
        }


        [RenameSymbol(false)]
        public static void WriteAllTables()
        {
            // Creates or overwrites HardwareInfo_<machine name>.txt in the current working
            // directory; WriteTable catches its own failures, so Close is reached after all eight
            // tables.
            StreamWriter sw = System.IO.File.CreateText("HardwareInfo_" + Environment.MachineName + ".txt");

            WriteTable(sw, "Win32_BaseBoard");

            WriteTable(sw, "Win32_processor");

            WriteTable(sw, "Win32_NetworkAdapterConfiguration");

            WriteTable(sw, "Win32_LogicalDisk");

            WriteTable(sw, "Win32_OperatingSystem");

            WriteTable(sw, "Win32_CDRomDrive");

            WriteTable(sw, "Win32_ComputerSystem");

            WriteTable(sw, "Win32_PhysicalMedia");

            sw.Close();
        }

        [RenameSymbol(false)]
        private static void WriteTable(StreamWriter sw, string table)
        {
            // Writes the same table/row/property lines that GetIDs prints, but to the given
            // writer; a failing row is skipped and a failing query writes nothing more.
            try
            {
                int i = 0;
                ManagementObjectSearcher mos = new ManagementObjectSearcher("Select * From " + table);
                foreach (ManagementObject mj in mos.Get())
                {
                    i++;
                    try
                    {
                        PropertyData[] pda = new PropertyData[mj.Properties.Count];
                        mj.Properties.CopyTo(pda, 0);
                        foreach (PropertyData pd in pda)
                        {
                            if (pd.Value != null)
                                sw.WriteLine(table + " " + i + " " + pd.Name + ": " + pd.Value);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        [RenameSymbol(false)]
        public static void CreateKeys(string id, out byte[] key, out byte[] iv)
        {
            // The ID is repeated until it is at least 16 characters, then a fixed suffix is added;
            // for id "AB" that gives 16 + 6 = 22 characters.
            int length = 16;
            string padded = id;
            while (padded.Length < length)
                padded += id;

            padded += "AlreRo";
            char[] c = padded.ToCharArray();
            int cLength = c.Length;

            key = new byte[length];
            iv = new byte[length];

            // Runs twice the character count, 44 times for 22 characters, XORing into slot j % 16;
            // slots 0–11 therefore take three contributions and slots 12–15 take two.
            for (int i = cLength * 2, j = 0; j < i; j++)
            {
                int k = j % cLength;
                // The cast keeps only the low 8 bits of each UTF-16 character.
                byte b = (byte)c[k];
                int index = j % length;
                key[index] ^= (byte)(b ^ (j + 3));
                // The IV step reads key[index] after this iteration updated it, so the two lines
                // must stay in this order.
                iv[index] ^= (byte)(~key[index] ^ (j + 4));
            }
        }

        [RenameSymbol(false)]
        public static byte[] Encrypt(byte[] input, string id)
        {

            byte[] key, iv;
            // Decrypt rebuilds the same key and IV only when given the same id.
            CreateKeys(id, out key, out iv);

            string curHwIds = Encryption.Encrypt(key, iv, input);

            // The string from Encryption.Encrypt is turned into ASCII bytes; an empty result gives
            // null rather than an empty array.
            byte[] output = Encoding .ASCII.GetBytes(curHwIds);
            int length = output.Length;
            if (length <= 0)
                return null;

            byte[] toReturn = new byte[length];
            Array.Copy(output, toReturn, length);
            return toReturn;
        }

        [RenameSymbol(false)]
        public static byte[] Decrypt(byte[] input, string id)
        {

            byte[] key, iv;
            CreateKeys(id, out key, out iv);

            string curHwIds = Encryption.Decrypt(key, iv, input);

            // Decrypted text goes back through ASCII, so characters outside ASCII become '?';
            // empty text gives null.
            byte[] output = Encoding.ASCII.GetBytes(curHwIds);
            int length = output.Length;
            if (length <= 0)
                return null;

            byte[] toReturn = new byte[length];
            Array.Copy(output, toReturn, length);
            return toReturn;
        }

        private static string ConvertString(string str)
        {
            //convert to bytes
            Byte[] data; 
            try{ 
                // Encodes with Encoding.Default, then hands the bytes to the byte overload; an
                // encoding failure is rethrown wrapped with this method's name.
                data = Encoding.Default.GetBytes(str);
            }
            catch (Exception e)
            {
                throw new Exception("Error in Hardware.ConvertString", e);
            }

            return ConvertString(data);
        }

        private static string ConvertString(Byte[] bytes)
        {
            // Null or empty input is replaced by the bytes of a fixed string, so the hashing below
            // always has data.
            if (bytes == null || bytes.Length <= 0)
                bytes = Encoding.Default.GetBytes("AlreRo");

            // Input under 10 bytes gets ten more appended, so the four bytes from GetComputerID
            // become 14; longer input is used in place and is modified.
            if (bytes.Length < 10)
            {
                Byte[] moreBytes = Encoding.Default.GetBytes("Technology");
                Byte[] newBytes = new Byte[bytes.Length + moreBytes.Length];
                Array.Copy(bytes, 0, newBytes, 0, bytes.Length);
                Array.Copy(moreBytes, 0, newBytes, bytes.Length, moreBytes.Length);
                bytes = newBytes;
            }

            // Each byte is inverted and XORed with its index plus the length; with 14 bytes, byte
            // 0 becomes ~b0 ^ 14 and byte 13 becomes ~b13 ^ 27.
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)((~bytes[i]) ^ (i + bytes.Length));

            // Folds everything from index 5 into slot i % 5; with 14 bytes, slot 0 takes bytes 5
            // and 10, slot 3 takes 8 and 13, and slot 4 takes only 9.
            for (int i = 5; i < bytes.Length; i++)
                bytes[i % 5] = (byte)(bytes[i % 5] ^ bytes[i]);

            // The first five bytes, 40 bits, are all that reach the Base32 result.
            Byte[] newID = new Byte[5];
            Array.Copy(bytes, 0, newID, 0, 5);

            return WebsiteSerialLibrary.Base32.ToBase32String(newID);
        }
	}
}
