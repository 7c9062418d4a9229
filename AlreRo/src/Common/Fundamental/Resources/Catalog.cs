using System;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// The catalog of the program's translated texts. The program ships in English only, so a
	/// text is its own translation.
	/// </summary>
	public sealed class Catalog
	{
		private Catalog()
		{
		}

		/// <summary>The text in the program's language.</summary>
		public static string GetString(string text)
		{
			return text;
		}
	}
}
