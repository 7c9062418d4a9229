using System;

namespace AlreRo.Common.Modeling.Managers
{
	/// <summary>
	/// An object on the chart the user can select, hide and lock.
	/// </summary>
	public interface ISelectable
	{
		string Name { get; set; }
		bool IsSelected { get; set; }
		bool IsVisible { get; set; }
		bool IsLocked { get; set; }

		/// <summary>Raised after the object changed.</summary>
		event EventHandler ModifiedEvent;
	}
}
