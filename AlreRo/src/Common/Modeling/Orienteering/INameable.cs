using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// An object with a name the user gave it.
	/// </summary>
	public interface INameable
	{
		string Name { get; }
	}
}
