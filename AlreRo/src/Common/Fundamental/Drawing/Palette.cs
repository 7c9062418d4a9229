using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Drawing
{
	/// <summary>
	/// A colour by its red, green and blue parts (saved by older versions as
	/// Graphics.Drawing.RGB).
	/// </summary>
	[Serializable]
	public class RGB
	{
		#region Fields
		private byte mRed;
		private byte mGreen;
		private byte mBlue;
		#endregion

		public RGB(byte red, byte green, byte blue)
		{
			mRed = red;
			mGreen = green;
			mBlue = blue;
		}
	}

	/// <summary>
	/// A list of RGB colours (saved by older versions as Graphics.Drawing.Palette).
	/// </summary>
	[Serializable]
	public class Palette : CollectionBase
	{
	}
}
