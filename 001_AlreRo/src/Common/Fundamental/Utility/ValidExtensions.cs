using System;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The file types the program imports, as open-file dialog filters.
	/// </summary>
	public sealed class ValidExtensions
	{
		private ValidExtensions()
		{
		}

		/// <summary>The object files the FileImporter reads (.nso, .gpx).</summary>
		public static string ObjectFilterString
		{
			get { return "Object files (*.nso, *.gpx)|*.nso;*.gpx|AlreRo Object (*.nso)|*.nso|GPX Object (*.gpx)|*.gpx|All files (*.*)|*.*"; }
		}
	}
}
