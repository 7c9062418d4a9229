using System;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// Whether a view state's chart picture is current or is drawn again at the next draw (saved
	/// states of older versions name it ViewCanvas+BufferMode).
	/// </summary>
	[Serializable]
	public enum BufferMode
	{
		Current = 0,
		Update = 1
	}
}
