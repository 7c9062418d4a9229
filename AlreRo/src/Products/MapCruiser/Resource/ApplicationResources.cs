namespace AlreRo.Products.MapCruiser.Resource
{
	/// <summary>
	/// Marks the assembly holding the program's art (bitmaps, icons, cursors under
	/// AlreRo.Products.MapCruiser.Resource.*): StartupManager hands its assembly to the
	/// ResourceManager and the database's type binder.
	/// </summary>
	public sealed class ApplicationResources
	{
		private ApplicationResources()
		{
		}
	}
}
