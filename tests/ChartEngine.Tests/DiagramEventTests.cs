using LorveDex.LorroRa;
using Xunit;

public class DiagramEventTests
{
	[Fact]
	public void MouseActionTimeComesBackToTheMinute()
	{
		// 01:01 as the diagrams send it (1.01666... hours), through each wrapper's event relay.
		double lfHours = 1 + 1 / 60.0;

		_ICMCLTidalDiagramEvents_MouseActionEvent tidal = null;
		AxZenriTixTidalDiagram axTidal = new AxZenriTixTidalDiagram();
		axTidal.MouseAction += (sender, e) => tidal = e;
		new AxZenriTixTidalDiagramEventMulticaster(axTidal).MouseAction(2024, 5, 1, lfHours, 2.5);
		Assert.Equal(new[] { 1, 1 }, new[] { tidal.Hours, tidal.Minutes });

		_ICMCLStreamDiagramEvents_MouseActionEvent stream = null;
		AxZenriTixStreamDiagram axStream = new AxZenriTixStreamDiagram();
		axStream.MouseAction += (sender, e) => stream = e;
		new AxZenriTixStreamDiagramEventMulticaster(axStream).MouseAction(2024, 5, 1, 23 + 59 / 60.0 + 30 / 3600.0, 1.2, 45, 1);
		// Seconds are dropped, not rounded into the minute.
		Assert.Equal(new[] { 23, 59 }, new[] { stream.Hours, stream.Minutes });
	}
}
