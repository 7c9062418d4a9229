using System;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// An object drawn on the charts that the user can show or hide.
	/// </summary>
	public interface IDrawable
	{
		bool IsVisible { get; set; }
	}
}
