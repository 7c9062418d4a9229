using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// Loads the program's art (bitmaps, icons, cursors, fonts) from the resources embedded in the
	/// registered assemblies. A name is looked for under each search prefix in turn ("buttons.x.bmp"
	/// under "AlreRo.Products.MapCruiser.Resource" is "AlreRo.Products.MapCruiser.Resource.buttons.x.bmp");
	/// with SearchIfNotFound set, any resource whose name ends with it is taken. Bitmaps follow the
	/// colour mode: dimmed at dusk and darker at night, as the lists and panels of the program are.
	/// </summary>
	public class ResourceManager
	{
		#region Fields
		private string[] mExtensions;
		private ArrayList mPrefixes = new ArrayList();
		private ArrayList mAssemblies = new ArrayList();
		private bool mSearchIfNotFound;
		private ApplicationColorMode mColorMode = ApplicationColorMode.Normal;
		#endregion

		/// <summary>
		/// Raised when the colour mode changes, so art is loaded again.
		/// </summary>
		public event EventHandler ColorModeChanged;

		/// <summary>
		/// extensions: the file types the manager serves (".bmp", ".ico" …).
		/// </summary>
		public ResourceManager(string[] extensions)
		{
			mExtensions = extensions;
		}

		#region Properties
		public bool SearchIfNotFound
		{
			get { return mSearchIfNotFound; }
			set { mSearchIfNotFound = value; }
		}

		public ApplicationColorMode ColorMode
		{
			get { return mColorMode; }
			set
			{
				if (mColorMode == value)
					return;
				mColorMode = value;
				OnColorModeChanged();
			}
		}
		#endregion

		public void AddSearchPrefix(string prefix)
		{
			if (!mPrefixes.Contains(prefix))
				mPrefixes.Add(prefix);
		}

		public void AddAssembly(Assembly assembly)
		{
			if (!mAssemblies.Contains(assembly))
				mAssemblies.Add(assembly);
		}

		public void OnColorModeChanged()
		{
			if (ColorModeChanged != null)
				ColorModeChanged(this, EventArgs.Empty);
		}

		#region Loading
		public Bitmap LoadBitmap(string name)
		{
			return LoadBitmap(name, false);
		}

		/// <summary>
		/// The bitmap of that name, in the current colour mode unless ignoreColorMode; null when
		/// there is none.
		/// </summary>
		public Bitmap LoadBitmap(string name, bool ignoreColorMode)
		{
			Stream stream = GetStream(name, true);
			if (stream == null)
				return null;
			Bitmap bitmap;
			using (stream)
			using (Image image = Image.FromStream(stream))
				bitmap = new Bitmap(image);
			if (!ignoreColorMode && mColorMode != ApplicationColorMode.Normal)
				Dim(bitmap, mColorMode == ApplicationColorMode.Night ? 60 : 150);
			return bitmap;
		}

		public Bitmap LoadImage(string name)
		{
			return LoadBitmap(name, false);
		}

		public Icon LoadIcon(string name)
		{
			Stream stream = GetStream(name, true);
			if (stream == null)
				return null;
			using (stream)
				return new Icon(stream);
		}

		/// <summary>
		/// The embedded resource of that name; null (and logged when logMissing) when there is
		/// none.
		/// </summary>
		public Stream GetStream(string name, bool logMissing)
		{
			foreach (string candidate in Candidates(name))
			{
				Stream stream = Find(candidate);
				if (stream != null)
					return stream;
			}
			if (logMissing)
				ErrorLog.Add("ResourceManager", "Resource not found: " + name);
			return null;
		}

		/// <summary>
		/// A name without one of the served extensions is tried with each of them.
		/// </summary>
		private string[] Candidates(string name)
		{
			foreach (string extension in mExtensions)
			{
				if (name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
					return new string[] { name };
			}
			string[] candidates = new string[mExtensions.Length + 1];
			candidates[0] = name;
			for (int i = 0; i < mExtensions.Length; i++)
				candidates[i + 1] = name + mExtensions[i];
			return candidates;
		}

		private Stream Find(string name)
		{
			foreach (Assembly assembly in mAssemblies)
			{
				foreach (string prefix in mPrefixes)
				{
					Stream stream = assembly.GetManifestResourceStream(prefix + "." + name);
					if (stream != null)
						return stream;
				}
			}
			if (mSearchIfNotFound)
			{
				foreach (Assembly assembly in mAssemblies)
				{
					foreach (string resource in assembly.GetManifestResourceNames())
					{
						if (resource.EndsWith("." + name, StringComparison.OrdinalIgnoreCase) || resource == name)
							return assembly.GetManifestResourceStream(resource);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Lays black of the given alpha over the bitmap, keeping its transparent pixels.
		/// </summary>
		private static void Dim(Bitmap bitmap, int alpha)
		{
			float keep = 1f - alpha / 255f;
			ColorMatrix matrix = new ColorMatrix();
			matrix.Matrix00 = keep;
			matrix.Matrix11 = keep;
			matrix.Matrix22 = keep;
			using (ImageAttributes attributes = new ImageAttributes())
			using (Bitmap copy = new Bitmap(bitmap))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				attributes.SetColorMatrix(matrix);
				graphics.Clear(Color.Transparent);
				graphics.DrawImage(copy, new Rectangle(0, 0, bitmap.Width, bitmap.Height), 0, 0, copy.Width, copy.Height, GraphicsUnit.Pixel, attributes);
			}
		}
		#endregion
	}
}
