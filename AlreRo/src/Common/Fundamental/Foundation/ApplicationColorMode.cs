using System;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// The program's colour mode, chosen from the Day, Dusk and Night menu items: Normal for day,
	/// Night for dusk (dimmed) and Night_2 for night (dark).
	/// </summary>
	public enum ApplicationColorMode
	{
		Normal = 0,
		Night = 1,
		Night_2 = 2
	}
}
