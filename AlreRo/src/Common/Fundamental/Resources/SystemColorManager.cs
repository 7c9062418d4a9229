using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// Darkens Windows' own colours (window, menu, button, caption, highlight) with the program's
	/// dusk and night modes, so dialogs and menus the program doesn't draw follow the mode too.
	/// The colours found at start are saved and put back at exit. Only Windows has a system
	/// colour table; elsewhere the colours are left as they are.
	/// </summary>
	public class SystemColorManager
	{
		#region Fields
		/// <summary>
		/// The system colour elements the mode changes (COLOR_* indices) and whether each is a
		/// text colour (foreground).
		/// </summary>
		private static readonly int[] mElements = { 0, 2, 3, 4, 5, 7, 8, 9, 13, 14, 15, 16, 18, 20 };
		private static readonly bool[] mForeground = { false, false, false, false, false, true, true, true, false, true, false, false, true, false };

		private int[] mSavedColors;
		#endregion

		#region Win32
		[DllImport("user32.dll")]
		private static extern int GetSysColor(int index);

		[DllImport("user32.dll")]
		private static extern bool SetSysColors(int count, int[] elements, int[] rgbColors);
		#endregion

		/// <summary>
		/// Throws ColorDepthException when the screen has fewer than 16 bits a pixel.
		/// </summary>
		public SystemColorManager()
		{
			int bitsPerPixel = Screen.PrimaryScreen.BitsPerPixel;
			if (bitsPerPixel > 0 && bitsPerPixel < 16)
				throw new ColorDepthException(bitsPerPixel);
		}

		private static bool HasSystemColors
		{
			get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
		}

		/// <summary>
		/// Keeps the system colours as they are now.
		/// </summary>
		public void SaveSystemColors()
		{
			if (!HasSystemColors)
				return;
			mSavedColors = new int[mElements.Length];
			for (int i = 0; i < mElements.Length; i++)
				mSavedColors[i] = GetSysColor(mElements[i]);
		}

		/// <summary>
		/// Puts back the colours SaveSystemColors kept.
		/// </summary>
		public void RestoreSystemColors()
		{
			if (!HasSystemColors || mSavedColors == null)
				return;
			SetSysColors(mElements.Length, mElements, mSavedColors);
		}

		/// <summary>
		/// Sets the saved colours as the mode shows them (ProjectAppearance.AdjustColor); day
		/// mode restores them.
		/// </summary>
		public void ApplyColorSettings(ApplicationColorMode mode)
		{
			if (!HasSystemColors || mSavedColors == null)
				return;
			if (mode == ApplicationColorMode.Normal)
			{
				RestoreSystemColors();
				return;
			}
			int[] colors = new int[mElements.Length];
			for (int i = 0; i < mElements.Length; i++)
			{
				Color color = ProjectAppearance.AdjustColor(ColorTranslator.FromWin32(mSavedColors[i]), mForeground[i]);
				colors[i] = ColorTranslator.ToWin32(color);
			}
			SetSysColors(mElements.Length, mElements, colors);
		}
	}
}
