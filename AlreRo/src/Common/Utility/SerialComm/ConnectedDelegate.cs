namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// Raised by a listener when its port was opened or closed.
	/// </summary>
	public delegate void ConnectedDelegate();

	/// <summary>
	/// Raised by a listener for each line (one NMEA sentence) read from its port.
	/// </summary>
	public delegate void LineReceivedDelegate(string line);
}
