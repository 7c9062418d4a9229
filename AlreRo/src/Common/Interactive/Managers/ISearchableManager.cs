using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// A manager the NavManager's search looks in ("Look in" lists it by its PluralName).
	/// </summary>
	public interface ISearchableManager : IFilterable, IManager
	{
		/// <summary>Managers searched along with this one (e.g. a track's labels); null when none.</summary>
		ISearchableManager[] SubManagers { get; }
	}
}
