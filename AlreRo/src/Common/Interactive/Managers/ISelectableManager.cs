using System;
using AlreRo.Common.Modeling.Managers;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>Raised by a manager after its selection changed.</summary>
	public delegate void SelectedHandler(ISelectableManager manager);

	/// <summary>
	/// A manager whose objects the user selects on the chart or in the NavManager.
	/// </summary>
	public interface ISelectableManager
	{
		/// <summary>The name of the manager's kind of object (Route, Mark …).</summary>
		string Name { get; }

		/// <summary>The manager's selected objects.</summary>
		ISelectable[] SelectedObjectList { get; }

		event SelectedHandler SelectedEvent;
	}
}
