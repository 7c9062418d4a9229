using System;
using System.Collections;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Collections.Filters
{
	/// <summary>
	/// A domain filter whose values have pictures (a mark's symbol), shown as a list of icons.
	/// </summary>
	public class ImageDomainFilter : DomainFilter
	{
		#region Fields
		private ImageList mImages;
		private ArrayList mImageIndices = new ArrayList();
		#endregion

		/// <summary>The values' pictures are in the image list.</summary>
		public ImageDomainFilter(string name, string property, ImageList images)
			: base(name, property)
		{
			mImages = images;
		}

		public ImageList Images
		{
			get { return mImages; }
		}

		/// <summary>Adds a value with its picture (the index in Images) unless the domain has it.</summary>
		public int Add(string text, object value, int imageIndex)
		{
			int index = Add(text, value);
			if (index == mImageIndices.Count)
				mImageIndices.Add(imageIndex);
			return index;
		}

		public int GetImageIndex(int index)
		{
			return index < mImageIndices.Count ? (int)mImageIndices[index] : -1;
		}
	}
}
