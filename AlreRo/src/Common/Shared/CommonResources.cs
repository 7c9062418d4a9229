namespace AlreRo.Common.Shared
{
	/// <summary>
	/// Marks the assembly holding the framework's shared art (AlreRo.Resources.*): StartupManager
	/// hands its assembly to the ResourceManager and the database's type binder.
	/// </summary>
	public sealed class CommonResources
	{
		private CommonResources()
		{
		}
	}
}
