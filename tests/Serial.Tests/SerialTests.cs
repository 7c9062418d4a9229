/*
 * Serials are built by V3SerialInterface or V3SerialGenerator, then decoded field by field,
 * checked against expected products, versions and types, and tied to machine-bound activation
 * codes. Bad input mostly comes back as a sentinel value ("", -1, '0', 0, null or false) rather
 * than an exception; bulk generation with an inverted range is the one case shown to throw. The
 * custom-data converter lists turn short key:value text into bytes and back, accepting only text
 * that reads back unchanged.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using V3SerialLibrary;
using WebsiteSerialLibrary;
using WebsiteSerialLibrary.CustomData;
using Xunit;

namespace Serial.Tests
{
	/// <summary>
	/// Serials, activation codes, machine ID, encryption, custom data and conversions (008 and 009).
	/// </summary>
	public class SerialTests
	{
		private static string NavCruiserSerial(int user)
		{
			// Fixes every field except the user, so two calls give serials that differ only in the
			// user number.
			return V3SerialInterface.GenerateSerial("BP", "CDT", "3.0", 'F', user, "", 25, 5);
		}

		[Fact]
		public void GenerateSerial_AllThreeForms_BadInputGivesEmpty()
		{
			string fromChars = NavCruiserSerial(42);
			// The enum overload takes a four-part version but gives the same serial, so only major
			// and minor are encoded.
			string fromEnums = V3SerialInterface.GenerateSerial(ProductCode.BP, "CDT", "3.0.1.7", ProductType.Full, 42, "", 25, 5);
			V3SerialInfo info = new V3SerialInfo(ProductCode.BP, "CDT", ProductType.Full, 3, 0, 42, 42, "", 25, 5, 5, "x.sql");
			string fromInfo = V3SerialInterface.GenerateSerial(info, 25, 5);

			Assert.Matches("^[2-9A-HJ-NP-Z]{25}$", fromChars);
			Assert.Equal(fromChars, fromEnums);
			Assert.Equal(fromChars, fromInfo);
			// Each bad input gives an empty string rather than an exception.
			Assert.Equal("", V3SerialInterface.GenerateSerial("XX", "CDT", "3.0", 'F', 42, "", 25, 5));	// unknown product
			Assert.Equal("", V3SerialInterface.GenerateSerial("BP", "CDT", "3", 'F', 42, "", 25, 5));	// version without minor
			Assert.Equal("", V3SerialInterface.GenerateSerial("BP", "CDT", "3.0", 'Q', 42, "", 25, 5));	// unknown type
			Assert.Equal("", V3SerialInterface.GenerateSerial(ProductCode.BP, "CDT", "3.0", ProductType.Module, 42, "", 25, 5));	// type not encodable
			// 262144 is 2^18.
			Assert.Equal("", V3SerialInterface.GenerateSerial("BP", "CDT", "3.0", 'F', 262144, "", 25, 5));	// user above the maximum
			// A length of zero also gives an empty serial.
			Assert.Equal("", V3SerialInterface.GenerateSerial(info, 0, 5));
		}

		[Fact]
		public void GenerateBulk_WritesOneVerifiedSerialPerUser()
		{
			string dir = Path.Combine(Path.GetTempPath(), "bulk-" + Guid.NewGuid().ToString("N"));
			try
			{
				// The folder is never created here, so GenerateBulk must create it to write
				// bulk.sql.
				V3SerialInfo info = new V3SerialInfo(ProductCode.BC, "CD", ProductType.Full, 3, 0, 1, 12, "", 25, 5, 5, Path.Combine(dir, "bulk.sql"));
				V3SerialGenerator.GenerateBulk(info);

				// Only the insert lines count; any other lines in the script are ignored.
				string[] inserts = File.ReadAllLines(Path.Combine(dir, "bulk.sql")).Where(l => l.StartsWith("insert into v3serials")).ToArray();
				Assert.Equal(12, inserts.Length);
				for (int i = 0; i < inserts.Length; i++)
				{
					// Takes the first double-quoted value after "values(", which is the serial.
					string serial = Regex.Match(inserts[i], "values\\(\"([^\"]+)\"").Groups[1].Value;
					// Bulk output is dashed into five groups of five.
					Assert.Matches("^(\\w{5}-){4}\\w{5}$", serial);
					// Users run from LowRange to HighRange in order: line i holds user i + 1.
					Assert.Equal(i + 1, V3SerialInterface.ExtractUser(serial));
					Assert.EndsWith(",36,58921, \"CD\",0,1,\"BoatCruiser Pro 3.0\");", inserts[i]);
				}

				info.LowRange = 5;
				info.HighRange = 4;
				// A low range above the high range throws instead of writing nothing.
				Assert.Throws<Exception>(() => V3SerialGenerator.GenerateBulk(info));
			}
			finally
			{
				Directory.Delete(dir, true);
			}
		}

		[Fact]
		public void DecodeSerial_ExtractsEveryField()
		{
			string serial = V3SerialInterface.GenerateSerial("NT", "CDGM", "3.2", 'T', 70000, "T3", 25, 5);
			// Splits the 25 characters into five dashed groups of five; the decoder accepts the
			// dashed form as well as the plain one.
			string dashed = string.Join("-", Enumerable.Range(0, 5).Select(i => serial.Substring(i * 5, 5)));

			string code, modules, version, custom, name;
			char type;
			int user;
			Assert.True(V3SerialInterface.DecodeSerial(dashed, out code, out modules, out version, out type, out user, out custom));
			Assert.Equal(new object[] { "NT", "CDGM", "3.2", 'T', 70000, "T3" }, new object[] { code, modules, version, type, user, custom });
			Assert.True(V3SerialInterface.DecodeSerial(serial, out name, out modules, out version));
			Assert.Equal("NavTester3", name);

			Assert.Equal("NT", V3SerialInterface.ExtractProductCodeString(serial));
			Assert.Equal("NavTester3", V3SerialInterface.ExtractProductName(serial));
			Assert.Equal("CDGM", V3SerialInterface.ExtractModules(serial));
			// Each module letter becomes its own ProductCode, in serial order.
			Assert.Equal(new[] { ProductCode.C, ProductCode.D, ProductCode.G, ProductCode.M }, V3SerialInterface.ExtractModuleCodes(serial));
			Assert.Equal("3.2", V3SerialInterface.ExtractVersion(serial));
			Assert.Equal('T', V3SerialInterface.ExtractType(serial));
			Assert.Equal((int)TrialLength.TWO_MONTH, V3SerialInterface.ExtractTrialPeriodLength(serial));
			Assert.Equal(70000, V3SerialInterface.ExtractUser(serial));
			Assert.Equal("T3", V3SerialInterface.ExtractCustom(serial));
		}

		[Fact]
		public void DecodeSerial_RefusesMalformedOrAlteredSerials()
		{
			string serial = NavCruiserSerial(42);
			// Picks a replacement that always differs from the original character, so exactly one
			// character changes.
			char swapped = serial[3] == 'A' ? 'B' : 'A';
			string altered = serial.Substring(0, 3) + swapped + serial.Substring(4);

			// A serial that is too short, one with a single altered character, and one of the
			// right length and alphabet that was never generated.
			foreach (string bad in new[] { "ABCDEFGHJK", altered, "AAAAAAAAAAAAAAAAAAAAAAAAA" })
			{
				Assert.Equal("", V3SerialInterface.ExtractProductCodeString(bad));
				Assert.Equal(-1, V3SerialInterface.ExtractUser(bad));
				// Failures give "", -1, '0' and 0 rather than exceptions.
				Assert.Equal('0', V3SerialInterface.ExtractType(bad));
				Assert.Equal(0, V3SerialInterface.ExtractTrialPeriodLength(bad));
			}
			// A full licence, not a trial, has trial length 0.
			Assert.Equal(0, V3SerialInterface.ExtractTrialPeriodLength(serial));	// not a trial
		}

		[Fact]
		public void DecodeSerial_UnknownProductCodeGivesEmptyName()
		{
			// The generator accepts a product code that has no product name; decoding it succeeds
			// but gives an empty name.
			string serial = V3SerialGenerator.GenerateSerial("AB", "C", 3, 0, 'F', 1, "", 25, 5);
			string name, modules, version;
			Assert.True(V3SerialInterface.DecodeSerial(serial, out name, out modules, out version));
			Assert.Equal("", name);
			Assert.Equal("", V3SerialInterface.ExtractProductName(serial));
		}

		[Fact]
		public void ValidateSerial_AgainstProductModulesVersionAndType()
		{
			string serial = NavCruiserSerial(42);
			int user;
			string custom;

			// Version 3.5 passes against a 3.0 serial, so only the major version is compared here.
			Assert.True(V3SerialInterface.SerialValid(serial, "BP", "CDT", "3.5", 'F', 42, ""));
			// The product-name overloads take the product's full name and a four-part version.
			Assert.True(V3SerialInterface.SerialValid(serial, "NavCruiser3Pro", "CDT", "3.0.0.0"));
			Assert.True(V3SerialInterface.SerialValid(serial, "NavCruiser3Pro"));
			Assert.True(V3SerialInterface.SerialMatchesProduct(serial, "BP"));
			Assert.True(V3SerialInterface.CanInstallProduct("NavCruiser3Pro", serial, "CDT", "3.1"));
			Assert.True(V3SerialGenerator.VerifySerial(serial, "BP", "CDT", "3.0", 'F', out user, out custom));
			Assert.Equal(42, user);

			Assert.False(V3SerialInterface.SerialValid(serial, "BP", "CDT", "4.0", 'F', 42, ""));	// other major version
			// Modules must match in the order they were encoded.
			Assert.False(V3SerialInterface.SerialValid(serial, "BP", "DCT", "3.0", 'F', 42, ""));	// modules in another order
			Assert.False(V3SerialInterface.SerialValid(serial, "BP", "CDT", "3.0", 'D', 42, ""));	// other type
			Assert.False(V3SerialInterface.SerialValid(serial, "BoatCruiser3"));
			Assert.False(V3SerialInterface.SerialMatchesProduct(serial, "BC"));
			Assert.False(V3SerialInterface.SerialMatchesProduct(serial, "BPX"));
			Assert.False(V3SerialInterface.CanInstallProduct("NoSuchProduct", serial, "CDT", "3.0"));
			Assert.False(V3SerialInterface.CanInstallProduct("NavCruiser3Pro", serial, "CDT", "4.0"));
			Assert.False(V3SerialInterface.CanInstallProduct("NavCruiser3Pro", serial, null, "3.0"));
			// VerifySerial requires the exact version, whereas SerialValid accepted 3.5.
			Assert.False(V3SerialGenerator.VerifySerial(serial, "BP", "CDT", "3.1", 'F', out user, out custom));	// exact version
		}

		[Fact]
		public void ActivationCode_GeneratedAndCheckedForSerialAndMachine()
		{
			string serial = NavCruiserSerial(42);
			string code = V3SerialInterface.GenerateActivationCode(serial, "ABCDEFGH");

			// Eight characters from the serial alphabet.
			Assert.Matches("^[2-9A-HJ-NP-Z]{8}$", code);
			Assert.True(V3SerialInterface.ActivationCodeValid(serial, "ABCDEFGH", code));
			Assert.False(V3SerialInterface.ActivationCodeValid(serial, "ABCDEFGJ", code));	// other machine
			Assert.False(V3SerialInterface.ActivationCodeValid(NavCruiserSerial(43), "ABCDEFGH", code));	// other serial
			// The overloads without a machine ID use this machine's ID on both sides.
			Assert.True(V3SerialInterface.ActivationCodeValid(serial, V3SerialInterface.GenerateActivationCode(serial)));	// this machine
			// An empty machine ID gives null rather than a code.
			Assert.Null(V3SerialInterface.GenerateActivationCode(serial, ""));
			Assert.False(V3SerialInterface.ActivationCodeValid(serial, "ABCDEFGH", null));
		}

		[Fact]
		public void ComputerID_IsStableForThisMachine()
		{
			string id = V3SerialInterface.GetComputerID();
			// Eight characters from the base-32 alphabet A–Z and 2–7, the same value
			// Hardware.GetComputerID returns.
			Assert.Matches("^[A-Z2-7]{8}$", id);
			Assert.Equal(id, Hardware.GetComputerID());
		}

		[Fact]
		public void EncryptAndDecryptStrings()
		{
			string secret = V3SerialInterface.EncryptString("Valid");
			Assert.NotEqual("Valid", secret);
			Assert.Equal("Valid", V3SerialInterface.DecryptString(secret));
			Assert.Equal("S63AB", Encryption.Decrypt(Encryption.Encrypt("S63AB", "KEYKEY"), "KEYKEY"));
			// The same text under another key encrypts differently.
			Assert.NotEqual(Encryption.Encrypt("S63AB", "KEYKEY"), Encryption.Encrypt("S63AB", "OTHER"));
		}

		[Fact]
		public void CustomData_EncodesAndDecodes()
		{
			DataConverterList serialList = DataConverterList.GetInstance();
			string data = "P:BP3.0F,T:2,HID:123456";
			Assert.Equal(data, serialList.BytesToString(serialList.StringToBytes(data)));
			// A space is accepted as a separator as well as a comma; StringToObjects then gives
			// one converter object per field, in order.
			Assert.True(serialList.ValidString("P:NT3.1T T:14"));
			Assert.Equal(new[] { typeof(AdditionalProductType), typeof(TrialLengthType) }, serialList.StringToObjects("P:NT3.1T,T:14").Select(o => o.GetType()));

			DataConverterList activationList = ActivationDataConverterList.Instance;
			// The activation list has its own instance and round-trips its own fields.
			Assert.Equal("T:14,P:SC3.0B", activationList.BytesToString(activationList.StringToBytes("T:14,P:SC3.0B")));
		}

		[Fact]
		public void CustomData_ResellerAndExpiryDecode_AndDecodingLeavesTheBytes()
		{
			DataConverterList list = DataConverterList.GetInstance();
			Assert.True(list.ValidString("R:ACME,E:20301231,T:2"));
			byte[] bytes = list.StringToBytes("E:20301231,R:ACME");
			Assert.Equal("E:20301231,R:ACME", list.BytesToString(bytes));
			// Decoding the same bytes twice gives the same text, so BytesToString leaves the array
			// unchanged.
			Assert.Equal("E:20301231,R:ACME", list.BytesToString(bytes));
		}

		[Fact]
		public void CustomData_RefusesUnknownOrNonCanonicalText()
		{
			DataConverterList list = DataConverterList.GetInstance();
			// Only canonical text is valid: T:02 would read back as T:2.
			Assert.False(list.ValidString("T:02"));	// reads back as T:2
			Assert.False(list.ValidString("X:1"));
			Assert.False(list.ValidString("P:BP3.16F"));	// minor above 15
			// An unknown key makes StringToBytes return null.
			Assert.Null(list.StringToBytes("T:2,Q:1"));
		}

		[Fact]
		public void Conversions_NamesCodesAndTypes()
		{
			Assert.Equal(ProductCode.BP, Conversions.GetProductCodeFromName(ProductInfoConstants.NAVCRUISERPRO_NAME));
			Assert.Equal(ProductCode.NONE, Conversions.GetProductCodeFromName("Argus"));
			Assert.Equal("Meridian", Conversions.GetProductNameFromCode(ProductCode.MR));
			Assert.Null(Conversions.GetProductNameFromCode(ProductCode.NONE));
			Assert.Equal("R", Conversions.GetProductCodeString(ProductInfoConstants.ROT_NAME));
			Assert.Equal(ProductCode.SC, Conversions.GetProductCodeFromCodeString("SC"));
			// Code strings are matched with case: "sc" is not SC.
			Assert.Equal(ProductCode.NONE, Conversions.GetProductCodeFromCodeString("sc"));
			Assert.Equal("WeatherAddOn", Conversions.GetProductNameFromCodeString("G"));
			Assert.Equal(ProductType.Beta, Conversions.GetProductTypeFromTypeChar('B'));
			Assert.Equal(ProductType.Error, Conversions.GetProductTypeFromTypeChar('X'));
			Assert.Equal('A', Conversions.GetProductTypeChar(ProductType.Activation));
			Assert.Equal('-', Conversions.GetProductTypeChar(ProductType.Error));
			Assert.Equal(180, Conversions.GetTrialPeriodLengthInDays(TrialLength.SIX_MONTH));

			DateTime date = new DateTime(2011, 3, 4, 17, 5, 6);
			// Dates are written month first, then day and year, with a 24-hour time.
			Assert.Equal("03/04/2011 17:05:06", Conversions.DateToString(date));
			Assert.Equal(date, Conversions.StringToDate("03/04/2011 17:05:06"));
			// Any other format gives DateTime.MinValue instead of throwing.
			Assert.Equal(DateTime.MinValue, Conversions.StringToDate("2011-03-04"));
		}
	}
}
