using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// Thrown when the screen shows fewer colours than the day, dusk and night modes need
	/// (16 bits a pixel); StartupManager stops with ErrorCodes.UnsupportedColorDepthDetected.
	/// </summary>
	public class ColorDepthException : AlreRoException
	{
		public ColorDepthException(int bitsPerPixel)
			: base("The screen shows " + bitsPerPixel + " bits a pixel; at least 16 are needed.")
		{
		}
	}
}
