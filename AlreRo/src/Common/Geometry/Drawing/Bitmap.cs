using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Geometry.Drawing
{
	/// <summary>
	/// The colour mode the program's bitmaps are loaded in.
	/// </summary>
	public sealed class Bitmap
	{
		private Bitmap()
		{
		}

		/// <summary>
		/// Puts the registered resource manager in the general options' colour mode (the one saved
		/// last), so the art loaded from here on is dimmed as the mode asks; later changes of the
		/// mode reach it through the options' ColorModeChanged handlers.
		/// </summary>
		public static void InitializeColorModeMonitor()
		{
			Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
			ResourceManager resources = ComponentToolbox.GetComponent("ResourceManager") as ResourceManager;
			if (options != null && resources != null)
				resources.ColorMode = options.ApplicationColorMode;
		}
	}
}
