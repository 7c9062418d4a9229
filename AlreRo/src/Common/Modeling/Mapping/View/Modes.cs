using System;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// What a chart view's clicks do: nothing special (idle), drag the chart (pan), or give the
	/// points of an object being created (create mode, while a manager or drag tool is active).
	/// </summary>
	public enum Modes
	{
		Idle,
		Pan,
		Create
	}
}
