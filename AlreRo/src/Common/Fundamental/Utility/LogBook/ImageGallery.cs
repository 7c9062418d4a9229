using System;
using System.Collections;

namespace AlreRo.Common.Fundamental.Utility.LogBook
{
	/// <summary>
	/// A picture kept with an object's log book: its file and caption. Kept so galleries saved by
	/// older versions still load.
	/// </summary>
	[Serializable]
	public class ImageEntry
	{
		#region Fields
		private string mFileName;
		private string mCaption;
		#endregion

		public ImageEntry(string fileName, string caption)
		{
			mFileName = fileName;
			mCaption = caption;
		}
	}

	/// <summary>
	/// The pictures of an object's log book (ImageEntry items).
	/// </summary>
	[Serializable]
	public class ImageGallery : CollectionBase
	{
	}
}
