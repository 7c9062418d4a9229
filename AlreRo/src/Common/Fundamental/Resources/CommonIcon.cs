namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// The icons the option and toolbar windows share. The code names it only in obfuscation
	/// hints ([UsesType]); the icons themselves come through IconManager and ResourceManager.
	/// </summary>
	public sealed class CommonIcon
	{
		private CommonIcon()
		{
		}
	}
}
