using System;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// A NavManager object that is a folder of other objects (double-clicked, it opens).
	/// </summary>
	public interface IFolder
	{
		/// <summary>The folder itself, as the list of its objects.</summary>
		ViewableFolder ViewableFolders { get; }
	}
}
