// Stand-in for the chart engine's LorveDex.UserInterface type library (the appearance interfaces
// its diagram controls share: palette, colours, fonts, size and settings), which ships with the
// engine and no registry serves. Only the members the tidal and stream diagrams (012) call.
using System.Runtime.InteropServices;

namespace LorveDex.UserInterface
{
	/// <summary>
	/// Indexes into a control's colour palette.
	/// </summary>
	public enum ZenriTixPaletteIndexes
	{
		/// <summary>
		/// The number of colours a palette holds.
		/// </summary>
		NUM_PALETTE_INDEXES = 20
	}

	/// <summary>
	/// Identifies one appearance setting of a control.
	/// </summary>
	public enum AppearanceID
	{
	}

	/// <summary>
	/// Palette, colours, fonts and minimum size of a control. Each method returns an HRESULT.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IAppearanceAX
	{
		/// <summary>
		/// Colours packed as 0x00BBGGRR, NUM_PALETTE_INDEXES of them.
		/// </summary>
		int put_Palette(uint[] argnPalette);

		int SetBackForeColor(ZenriTixPaletteIndexes nBackColorPaletteIndex, ZenriTixPaletteIndexes nForeColorPaletteIndex);

		/// <summary>
		/// Three OLE fonts (stdole.IFontDisp): large, medium, small.
		/// </summary>
		int put_Font(object FontLarge, object FontMedium, object FontSmall);

		int MinimumSize(out int nSizeX, out int nSizeY);
	}

	/// <summary>
	/// Appearance settings of a control, read and written by AppearanceID.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IAppearanceAX3
	{
		int put_Setting(AppearanceID eAppearanceID, ref object objValue);

		int get_Setting(AppearanceID eAppearanceID, out object objValue);
	}
}
