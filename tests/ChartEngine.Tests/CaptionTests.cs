/*
 * Checks the captions ZenriTixUtils builds for chart objects and attributes against a small
 * TestDatabase, including the fallbacks when a name, dataset or database is missing.
 */
using LorveDex.GeoDatabase;
using LorveDex.Utils;
using Xunit;

public class CaptionTests
{
	[Fact]
	public void ObjectCaptionIsItsClassNameOrElseItsCode()
	{
		ChartEngine.GeoDatabase db = TestDatabase.Create();
		IGeoDataSet ds = new ChartEngine.GeoDataSet(db);

		Assert.Equal("Buoy, lateral", ZenriTixUtils.GetTitle(new ChartEngine.GeoObject(ds, TestDatabase.BOYLAT)));
		// Class code 99 has no class in the database, so the code itself becomes the caption.
		Assert.Equal("99", ZenriTixUtils.GetTitle(new ChartEngine.GeoObject(ds, 99)));
		Assert.Null(ZenriTixUtils.GetTitle((IGeoObject)null));
		// Without a dataset the error itself becomes the caption.
		Assert.StartsWith("Object reference not set", ZenriTixUtils.GetTitle(new ChartEngine.GeoObject(null, TestDatabase.BOYLAT)));
	}

	[Fact]
	public void AttributeCaptionsAreItsNameAndItsValueNames()
	{
		ChartEngine.GeoDatabase db = TestDatabase.Create();
		IGeoAttribute colour = new ChartEngine.GeoAttribute(TestDatabase.COLOUR);

		Assert.Equal("Colour", ZenriTixUtils.GetTitle(colour, db));
		// Without a database the attribute's code is returned as text, and a value name is null.
		Assert.Equal("75", ZenriTixUtils.GetTitle(colour, null));
		Assert.Equal("12", ZenriTixUtils.GetTitle(new ChartEngine.GeoAttribute(12), db));
		Assert.Equal("red", ZenriTixUtils.GetAttributeValueName(3, colour, db));
		Assert.Null(ZenriTixUtils.GetAttributeValueName(3, colour, null));
	}
}
