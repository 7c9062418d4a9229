using System;

namespace AlreRo.Common.Fundamental.Database
{
	/// <summary>
	/// An object kept in a database. Its version goes up with every change, so a caller can
	/// tell whether an edit changed it.
	/// </summary>
	public interface IStorable
	{
		long Version { get; }
	}
}
