using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Modules.DockingAddOn
{
	/// <summary>
	/// A dock: the face of a berth (a line of two positions) the vessel's docking points are measured
	/// against.
	/// </summary>
	[Serializable]
	public class Dock : ProjectedShape
	{
	}
}
