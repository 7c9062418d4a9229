using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// A tide station as a tide dialog shows it: its name and position.
	/// </summary>
	public interface ITideInfo
	{
		string Name { get; }
		Coordinate Position { get; }
	}

	/// <summary>
	/// The view state of a view on a module's own data source (ZenriTix MaxPro), which knows its
	/// tide stations.
	/// </summary>
	public interface IModuleViewState
	{
		/// <summary>The tide station of the id; null when the source has none.</summary>
		ITideInfo GetTideInfo(Guid id);

		/// <summary>The tide station nearest the view; null when none.</summary>
		ITideInfo GetNearestTideStation();
	}
}
