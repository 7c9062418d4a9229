using System;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// An old AIS message kept only so that data saved with it still loads.
	/// </summary>
	[Serializable]
	public class LockOrderMessage
	{
	}
}
