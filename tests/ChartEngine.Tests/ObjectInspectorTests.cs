using System.Reflection;
using System.Windows.Forms;
using LorveDex.CMInfo;
using Xunit;

public class ObjectInspectorTests
{
	[Fact]
	public void HOCode2NameNamesTheHydrographicOffice()
	{
		AxXObjectInspector ax = new AxXObjectInspector();
		Assert.Throws<AxHost.InvalidActiveXStateException>(() => { string s; ax.HOCode2Name(540, out s); });

		// The control can't be hosted on Mono, so the engine's stand-in takes the place the
		// control's interface would have after AttachInterfaces.
		ChartEngine.ObjectInspector inspector = new ChartEngine.ObjectInspector();
		inspector.AddHO(540, "Test Hydrographic Office", "THO");
		typeof(AxXObjectInspector).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ax, inspector);

		string name, abbreviation;
		ax.HOCode2Name(540, out name);
		Assert.Equal("Test Hydrographic Office", name);
		ax.HOCode2Name(540, out name, out abbreviation);
		Assert.Equal("THO", abbreviation);
	}
}
