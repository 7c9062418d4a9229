namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// A device manager that listens on a port: its name, whether its port is open and whether data
	/// came in within its time-out period (the status bar's device buttons show these).
	/// </summary>
	public interface ITransportLayerListenerManager
	{
		string Name { get; }
		bool IsConnected { get; }
		bool DataReceivedWithinTimeOutPeriod { get; }
	}
}
