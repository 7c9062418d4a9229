using System;
using System.Windows.Forms;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>
	/// A read-only summary of an object's properties, the AutoDisplay counterpart of
	/// PropertyControlsDisplay. The formatter registers the AutoDisplay assembly through it.
	/// </summary>
	public class SummaryDisplay : UserControl
	{
	}
}
