using System;

namespace AlreRo.Common.Fundamental.Viewable
{
	/// <summary>
	/// Gives the index of a named icon in the small icon list (the NavManager's image list).
	/// </summary>
	public interface IIconManager
	{
		int GetSmallIconIndex(string name);
	}
}
