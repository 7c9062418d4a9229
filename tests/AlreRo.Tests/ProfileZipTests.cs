/*
 * Looks up the zip-export action by name, once the constructor has registered the binders from the
 * program's assembly. It then checks that the action writes a zip beside the first file it is
 * given, and that the zip holds each of the given files.
 */
using System.IO;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace AlreRo.Tests
{
	public class ProfileZipTests
	{
		public ProfileZipTests()
		{
			// As BinaryFormatterTypeBindings does at start: the program's assembly gives the binders.
			Binder.AddBinders(new[] { typeof(Action).Assembly });
		}

		[Fact]
		public void ExportFullProfileToZip_PutsEveryFileInAZipBesideTheFirst()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string profiles = Path.Combine(dir, "profiles.xml");
			string layout = Path.Combine(dir, "Planning.nsl");
			File.WriteAllText(profiles, "<ProfileData />");
			File.WriteAllText(layout, "<layout />");

			IAction export = Binder.GetAction("Action.ExportFullProfileToZip");
			// With profiles.xml listed first, the test expects profiles.zip in the same folder,
			// with two entries found under their bare file names.
			Assert.True(export.Execute(new[] { profiles, layout }, ActionEventArgs.Empty));

			using (ZipFile zip = new ZipFile(Path.Combine(dir, "profiles.zip")))
			{
				Assert.Equal(2, (int)zip.Count);
				using (StreamReader reader = new StreamReader(zip.GetInputStream(zip.GetEntry("Planning.nsl"))))
					Assert.Equal("<layout />", reader.ReadToEnd());
			}
			Directory.Delete(dir, true);
		}
	}
}
