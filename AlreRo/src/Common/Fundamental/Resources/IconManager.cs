using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// The object icons (16 and 32 pixels) shown by the NavManager, the icon picker and the object
	/// lists, in two image lists with one index per icon name. Icons load on first use from the
	/// resource manager, under the icon folders given at construction.
	/// </summary>
	public class IconManager : AlreRo.Common.Fundamental.Viewable.IIconManager
	{
		#region Fields
		private static IconManager mInstance;

		private string[] mPrefixes;
		private ImageList mSmallIconList = new ImageList();
		private ImageList mLargeIconList = new ImageList();
		private Hashtable mIndices = new Hashtable();
		#endregion

		public IconManager(params string[] prefixes)
		{
			mPrefixes = prefixes;
			mSmallIconList.ImageSize = new Size(16, 16);
			mSmallIconList.ColorDepth = ColorDepth.Depth32Bit;
			mLargeIconList.ImageSize = new Size(32, 32);
			mLargeIconList.ColorDepth = ColorDepth.Depth32Bit;
			mInstance = this;
		}

		#region Properties
		public static IconManager Instance
		{
			get { return mInstance; }
		}

		public ImageList SmallIconList
		{
			get { return mSmallIconList; }
		}

		public ImageList LargeIconList
		{
			get { return mLargeIconList; }
		}
		#endregion

		/// <summary>
		/// Loads the icons in use again, in the current colour mode; their indices stay.
		/// </summary>
		public void Initialize()
		{
			foreach (DictionaryEntry entry in mIndices)
			{
				Bitmap bitmap = LoadArt((string)entry.Key);
				if (bitmap == null)
					continue;
				mSmallIconList.Images[(int)entry.Value] = bitmap;
				mLargeIconList.Images[(int)entry.Value] = bitmap;
			}
		}

		/// <summary>
		/// The index of the named icon in both lists; loaded on first use, a blank icon when
		/// there is no art of that name.
		/// </summary>
		public int GetSmallIconIndex(string name)
		{
			object index = mIndices[name];
			if (index != null)
				return (int)index;

			Bitmap bitmap = LoadArt(name);
			mSmallIconList.Images.Add(name, bitmap == null ? new Bitmap(16, 16) : bitmap);
			mLargeIconList.Images.Add(name, bitmap == null ? new Bitmap(32, 32) : bitmap);
			int result = mSmallIconList.Images.Count - 1;
			mIndices[name] = result;
			return result;
		}

		/// <summary>
		/// The tool tip of the icon: its name without the size and folder parts, words spaced.
		/// </summary>
		public string GetSmallToolTip(string name)
		{
			string[] parts = name.Split('_');
			List<string> words = new List<string>();
			foreach (string part in parts)
			{
				int number;
				if (part.Length > 0 && part != "mc" && part != "ob" && !int.TryParse(part, out number))
					words.Add(char.ToUpper(part[0]) + part.Substring(1));
			}
			return string.Join(" ", words.ToArray());
		}

		/// <summary>
		/// A list of the small icons of the names, in their order.
		/// </summary>
		public ImageList GetIcons(IList names)
		{
			ImageList list = new ImageList();
			list.ImageSize = mSmallIconList.ImageSize;
			list.ColorDepth = mSmallIconList.ColorDepth;
			foreach (string name in names)
				list.Images.Add(mSmallIconList.Images[GetSmallIconIndex(name)]);
			return list;
		}

		private Bitmap LoadArt(string name)
		{
			ResourceManager rm = ComponentToolbox.GetComponent("ResourceManager") as ResourceManager;
			if (rm == null)
				return null;
			foreach (string prefix in mPrefixes)
			{
				rm.AddSearchPrefix(prefix);
			}
			return rm.LoadBitmap(name);
		}
	}
}
