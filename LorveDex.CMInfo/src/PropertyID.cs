/*
 * Selects which picture view property get_Property and set_Property address.
 */
namespace LorveDex.CMInfo
{
	public enum PropertyID:int
	{
		PicFileName = 1,
		ZoomPercent = 2,
		Bitmap = 3
	}
}
