using System;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// An object that tells when it changes (the NavManager's rows update on it).
	/// </summary>
	public interface IModified
	{
		event EventHandler ModifiedEvent;
	}
}
