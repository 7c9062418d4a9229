/*
 * xUnit makes a new instance for each test, so the constructor and Dispose run around every test,
 * and each test starts with neither the info file nor its backup present. Tests reach the real
 * file through ProductInfoFile's static path and instance methods. The licence tests write
 * separate files through SaveLicence and read them back with ReadLicence.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using V3SerialLibrary;
using Xunit;

namespace Serial.Tests
{
	/// <summary>
	/// The product-info file AlreRoProducts.xml and the licence queries on it. The program's own
	/// file is kept aside during each test and put back after; it only ever gets DEMO entries,
	/// while generated serials and activation codes go to files in a temporary folder.
	/// </summary>
	public class ProductInfoFileTests : IDisposable
	{
		/// <summary>
		/// The Guid makes a separate folder for each instance, so kept files from two test
		/// instances never collide.
		/// </summary>
		private readonly string mTemp = Path.Combine(Path.GetTempPath(), "productinfo-" + Guid.NewGuid().ToString("N"));

		public ProductInfoFileTests()
		{
			Directory.CreateDirectory(mTemp);
			foreach (string ext in new[] { "", ".backup" })
			{
				if (File.Exists(ProductInfoFile.InfoFilePath + ext))
				{
					File.Move(ProductInfoFile.InfoFilePath + ext, Path.Combine(mTemp, "kept" + ext));
				}
			}
		}

		public void Dispose()
		{
			foreach (string ext in new[] { "", ".backup" })
			{
				// File.Delete doesn't throw for a missing file, so this also works when a test
				// wrote nothing.
				File.Delete(ProductInfoFile.InfoFilePath + ext);
				if (File.Exists(Path.Combine(mTemp, "kept" + ext)))
				{
					File.Move(Path.Combine(mTemp, "kept" + ext), ProductInfoFile.InfoFilePath + ext);
				}
			}
			// The recursive delete also removes the licence files the tests wrote there.
			Directory.Delete(mTemp, true);
		}

		private static void SaveLicence(string path, string serial, string activation, string version)
		{
			ProductInfoFile writer = new ProductInfoFile("NavCruiser3Pro");
			// Only version, serial and activation change between calls; every other argument stays
			// at its empty or default value.
			writer.AddProductInformation("NavCruiser3Pro", version, serial, activation, null, false, true,
				DateTime.MinValue, false, null, DateTime.MinValue, null, null, false, false, null, null, null, null, null);
			Assert.True(writer.SaveInfoFile(path));
		}

		private static ProductInfoFile ReadLicence(string path)
		{
			// ReadInfoFile only reads once the program's own info file exists.
			if (!ProductInfoFile.InfoFileExists)
			{
				// Creating a demo entry for another product is enough to make the program's own
				// file exist.
				new ProductInfoFile("SailCruiser3").EnsureDemoAtLeast();
			}
			ProductInfoFile info = new ProductInfoFile("NavCruiser3Pro");
			Assert.True(info.ReadInfoFile(path));
			return info;
		}

		[Fact]
		public void InfoFile_SavedReadAndListed()
		{
			DateTime reminder = new DateTime(2011, 3, 4, 5, 6, 7);
			ProductInfoFile navCruiser = new ProductInfoFile("NavCruiser3Pro");
			// EnsureDemoAtLeast, AddProductInformation and the ReminderDate setter all reach the
			// file, since a separate instance reads their results back.
			navCruiser.EnsureDemoAtLeast();
			navCruiser.AddProductInformation("BoatCruiser3", "3.0", null, null, @"\opt\BoatCruiser3", true, false,
				DateTime.MinValue, false, null, DateTime.MinValue, "default", null, false, false, null, null, null, null, null);
			navCruiser.ReminderDate = reminder;

			ProductInfoFile read = new ProductInfoFile("NavCruiser3Pro");
			Assert.True(read.ReadInfoFile());
			Assert.True(read.IsDemo);
			Assert.Equal(reminder, read.ReminderDate);
			Assert.True(new ProductInfoFile("BoatCruiser3").ReadInfoFile());
			Assert.Equal("Valid", ProductInfoFile.VerifyMaintenence);
			// Installed products are listed in the order their entries were added.
			Assert.Equal(new object[] { "NavCruiser3Pro", "BoatCruiser3" }, ProductInfoFile.InstalledProductsV3.ToArray());
			Assert.Equal(@"\opt\BoatCruiser3", ProductInfoFile.GetProductInstallDirectory("BoatCruiser3"));
			Assert.Equal(navCruiser.DefaultInstallDirectory, ProductInfoFile.GetProductInstallDirectory("NavCruiser3Pro"));
			// A product without an entry gives an empty install directory.
			Assert.Equal("", ProductInfoFile.GetProductInstallDirectory("SailCruiser3"));
		}

		[Fact]
		public void InfoFile_MissingCorruptOrWithoutTheProduct()
		{
			// With no file, reading fails and the installed list is empty.
			Assert.False(new ProductInfoFile("NavCruiser3Pro").ReadInfoFile());
			Assert.Empty(ProductInfoFile.InstalledProductsV3);

			ProductInfoFile navCruiser = new ProductInfoFile("NavCruiser3Pro");
			navCruiser.EnsureDemoAtLeast();
			navCruiser.FirstRun = false;
			ProductInfoFile other = new ProductInfoFile("SailCruiser3");
			// When the file exists but lacks the product, ReadInfoFile returns false and sets
			// FileOpenFailed.
			Assert.False(other.ReadInfoFile());
			Assert.True(other.FileOpenFailed);

			// A file cut short falls back to the backup that the last save left.
			File.WriteAllText(ProductInfoFile.InfoFilePath, "<ProductInfoData><Products>");
			ProductInfoFile read = new ProductInfoFile("NavCruiser3Pro");
			Assert.True(read.ReadInfoFile());
			Assert.True(read.IsDemo);
			// FirstRun reads true even though it was just set false, so the backup holds the file
			// as it was before the last save.
			Assert.True(read.FirstRun);
			// An empty product name throws a plain Exception, the exact type Assert.Throws
			// requires.
			Assert.Throws<Exception>(() => new ProductInfoFile(""));

			// An older entry without the charts flags reads; one that doesn't read (no first-run flag)
			// leaves the other products' entries in the file when it is saved.
			new ProductInfoFile("BoatCruiser3").EnsureDemoAtLeast();
			XDocument file = XDocument.Load(ProductInfoFile.InfoFilePath);
			XElement entry = file.Root.Elements("Products").Single(p => (string)p.Element("ProductName") == "NavCruiser3Pro");
			entry.Element("ChartsInstalled").Remove();
			file.Save(ProductInfoFile.InfoFilePath);
			Assert.True(new ProductInfoFile("NavCruiser3Pro").ReadInfoFile());
			entry.Element("FirstRun").Remove();
			file.Save(ProductInfoFile.InfoFilePath);
			ProductInfoFile unread = new ProductInfoFile("NavCruiser3Pro");
			// Without the FirstRun element the entry no longer reads.
			Assert.False(unread.ReadInfoFile());
			// This setter saves the file, and the assertion shows the other product's entry
			// survives that save.
			unread.ChartsImported = true;
			Assert.Contains("BoatCruiser3", ProductInfoFile.InstalledProductsV3.Cast<string>());
		}

		[Fact]
		public void Licence_QueriesOnTheInfoFile()
		{
			string licence = Path.Combine(mTemp, "licence.xml");
			// A trial serial with modules and custom data; the assertions below show it yields 30
			// trial days and the listed module associations.
			string serial = V3SerialInterface.GenerateSerial("BP", "DT", "3.0", 'T', 7, "T2", 25, 5);
			SaveLicence(licence, serial, V3SerialInterface.GenerateActivationCode(serial), null);

			ProductInfoFile info = ReadLicence(licence);
			Assert.True(info.SerialValid);
			Assert.True(info.ActivationValid);
			Assert.True(info.IsTrial);
			Assert.False(info.IsDemo || info.IsBeta);
			Assert.Equal(30, info.ExtractTrialPeriodDays());
			Assert.True(info.DockingModuleAssociated);
			Assert.True(info.TidesCurrentModuleAssociated);
			Assert.True(info.IsModuleAssociated("ZenriTixAddOn"));
			Assert.False(info.ChartUpdaterModuleAssociated);
			Assert.Equal(7, info.UserCode);

			SaveLicence(licence, "DEMO", null, null);
			info = ReadLicence(licence);
			Assert.True(info.IsDemo && info.ActivationValid && info.ChartUpdaterModuleAssociated);
			Assert.False(info.WeatherModuleAssociated);
			SaveLicence(licence, "BETA", null, null);
			Assert.True(ReadLicence(licence).WeatherModuleAssociated);
		}

		[Fact]
		public void Licence_RefusedForOtherVersionMachineOrNoSerial()
		{
			string licence = Path.Combine(mTemp, "licence.xml");
			string serial = V3SerialInterface.GenerateSerial("BP", "CD", "3.0", 'F', 8, "", 25, 5);
			// The info file records version 4.0 against a 3.0 serial, and the activation code is
			// bound to machine ID ABCDEFGH.
			SaveLicence(licence, serial, V3SerialInterface.GenerateActivationCode(serial, "ABCDEFGH"), "4.0");

			ProductInfoFile info = ReadLicence(licence);
			Assert.False(info.SerialValid);
			// The activation is valid only if this machine's ID is ABCDEFGH.
			Assert.Equal(V3SerialInterface.GetComputerID() == "ABCDEFGH", info.ActivationValid);
			Assert.False(info.IsTrial);
			Assert.Equal(0, info.ExtractTrialPeriodDays());
			Assert.False(info.TidesCurrentModuleAssociated);

			// With no serial at all, every licence check fails.
			SaveLicence(licence, null, null, null);
			info = ReadLicence(licence);
			Assert.False(info.SerialValid || info.ActivationValid || info.IsDemo);
		}
	}
}
