using System;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// Which way is up in a view: true north; the vessel's course; its heading; or the program's
	/// choice (heading up with a heading source, course up otherwise). Stored as its number in
	/// the profile.
	/// </summary>
	public enum RotationMode
	{
		TrueNorthUp,
		CourseUp,
		HeadingUp,
		AutoRotation
	}
}
