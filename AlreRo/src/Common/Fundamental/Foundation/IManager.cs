namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// A manager of one kind of the program's objects (the built-in object managers and those
	/// that add-on modules bring). Managers with no name are default selectable objects.
	/// </summary>
	public interface IManager
	{
		/// <summary>The name of the manager's kind of object, or null.</summary>
		string Name { get; }

		/// <summary>The name in the plural (lists, the cloud account's folders).</summary>
		string PluralName { get; }
	}
}
