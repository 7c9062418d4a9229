using System;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// The splash screen's former home among the components; the start shows WPFSplash now. The
	/// formatter registers the components' assembly through this type.
	/// </summary>
	public sealed class Splash
	{
		private Splash()
		{
		}
	}
}
