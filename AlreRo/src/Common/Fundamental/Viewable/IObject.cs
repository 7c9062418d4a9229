using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Viewable
{
	/// <summary>
	/// A navigation object of a manager as the NavManager's columns show it: name, description,
	/// date and lock.
	/// </summary>
	public interface IObject : INavManagerObject
	{
		string Name { get; }

		string Description { get; }

		/// <summary>When the object was made.</summary>
		DateTime Date { get; }

		bool IsLocked { get; set; }

		/// <summary>The manager that holds the object (null when none does).</summary>
		IManager Manager { get; }
	}
}
