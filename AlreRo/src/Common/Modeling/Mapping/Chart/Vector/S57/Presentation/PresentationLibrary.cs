using System;

namespace AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation
{
	/// <summary>
	/// The S-52 presentation library's terms that the S-57 options use.
	/// </summary>
	public sealed class PresentationLibrary
	{
		/// <summary>
		/// The IMO display categories: each wider one shows the objects of the narrower ones too.
		/// </summary>
		public enum DisplayCategory
		{
			Base,
			Standard,
			All
		}

		private PresentationLibrary()
		{
		}
	}
}
