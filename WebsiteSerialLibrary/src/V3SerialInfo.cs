/*
 * Holds the settings for one batch of serial numbers: product code and type, version, a numeric
 * range, letter grouping, a custom string, associated modules and an output path. Validity is
 * checked through properties that derive Directory and Filename from FilePath. Reading
 * ValidDirectory creates a missing directory.
 */
using System;
using System.IO;
using System.Management;
using Xenocode.Client.Attributes;

namespace WebsiteSerialLibrary
{
	public class V3SerialInfo
	{
		[RenameSymbol(false)]
		public ProductCode Product_Code;
		[RenameSymbol(false)]
		public ProductType Product_Type;
		[RenameSymbol(false)]
		public int MajorVer = 3;
		[RenameSymbol(false)]
		public int MinorVer;
		[RenameSymbol(false)]
		public int LowRange = 1;
		[RenameSymbol(false)]
		public int HighRange = 10;
		[RenameSymbol(false)]
		public string Custom;
		[RenameSymbol(false)]
		public string FilePath;
		/// <summary>
		/// Together the defaults give five groups of five letters, 25 characters, equal to
		/// MinLength.
		/// </summary>
		[RenameSymbol(false)]
		public int MinLength = 25;
		[RenameSymbol(false)]
		public int NumGroups = 5;
		[RenameSymbol(false)]
		public int LettersPerGroup = 5;
		[RenameSymbol(false)]
		public string AssociatedModules;

		public V3SerialInfo() { }

		public V3SerialInfo(
			ProductCode productCode,
			string modules,
			ProductType productType, 
			int major, 
			int minor, 
			int start, 
			int end, 
			string custom,
			int minLength,
			int numGroups,
			int lettersPerGroup,
			string filepath)
		{
			Product_Code = productCode;
			Product_Type = productType;
			MajorVer = major;
			MinorVer = minor;
			LowRange = start;
			HighRange = end;
			Custom = custom;
			MinLength = minLength;
			NumGroups = numGroups;
			LettersPerGroup = lettersPerGroup;
			FilePath = filepath;
			AssociatedModules = modules;
		}

		[RenameSymbol(false)]
		public bool SaveToFile(string file)
		{

			return true;
		}
		
		[RenameSymbol(false)]
		public bool SaveToFile(string directory, string file)
		{
			
			// Returns false when the directory is absent; otherwise the combined path goes to the
			// one-argument overload.
			DirectoryInfo info = new DirectoryInfo(directory);
			if(!info.Exists)
			{
				return false;
			}

			string fullName = Path.Combine(directory, file);

   		return SaveToFile(fullName);
		}
		
		[RenameSymbol(false)]
		public bool Valid
		{
			get
			{
				// ValidDirectory runs twice here, once directly and once inside ValidFilename.
				return (ValidCustom &&
					ValidDirectory &&
					ValidFilename);
			}
		}

		[RenameSymbol(false)]
		public bool ValidCustom
		{
			get
			{
				return true;
			}
		}
		
		[RenameSymbol(false)]
		public bool ValidDirectory
		{
			get
			{
				try
				{
					// A null FilePath makes Filename null and the Directory getter throw, which
					// the catch turns into false.
					if(Directory == null) return false;

					DirectoryInfo info = new DirectoryInfo(Directory);
					if(!info.Exists)
					{
						System.IO.Directory.CreateDirectory(Directory);
					}
					return true;
				}
				catch
				{
					return false;
				}
			}
		}
		[RenameSymbol(false)]
		public bool ValidFilename
		{
			get
			{
				try
				{
					if(ValidDirectory)
					{
						// FileInfo's constructor throws on a malformed path, turning the result
						// false; the file need not exist.
						FileInfo info = new FileInfo(FilePath);
						return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			}
		}
		[RenameSymbol(false)]
		public string Version
		{
			get
			{
				return MajorVer + "." + MinorVer;
			}
		}

		[RenameSymbol(false)]
		public string Directory
		{
			get
			{
				string name = Filename;
				int pos = FilePath.Length - name.Length;
				return FilePath.Substring(0, pos);
			}
		}

		[RenameSymbol(false)]
		public string Filename
		{
			get
			{				
				return Path.GetFileName(FilePath);
			}
		}

		[RenameSymbol(false)]
		public static string[] GetValidProductCodes()
		{
			// Names come back in enum value order.
			return Enum.GetNames(typeof(ProductCode));
		}

		[RenameSymbol(false)]
		public static string[] GetValidProductTypes()
		{
			return Enum.GetNames(typeof(ProductType));
		}
	}
}
