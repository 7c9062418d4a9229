using System;

namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// The former base of the serial port classes (SerialListener does their work now). Saved
	/// serial settings bind through its assembly, so it stays.
	/// </summary>
	[Serializable]
	public abstract class CommBase
	{
	}
}
