using System;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>Raised by a manager after its objects were shown or hidden.</summary>
	public delegate void VisibleHandler(IViewableManager manager);

	/// <summary>Raised by a manager after one of its objects changed.</summary>
	public delegate void ModifiedHandler(object sender, EventArgs e);

	/// <summary>
	/// A manager whose objects are shown on the charts as one layer, which the user shows or
	/// hides as a whole.
	/// </summary>
	public interface IViewableManager
	{
		bool IsVisible { get; set; }

		event VisibleHandler VisibleEvent;
	}
}
