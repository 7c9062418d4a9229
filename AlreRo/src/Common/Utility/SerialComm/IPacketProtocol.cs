namespace AlreRo.Common.Utility.SerialComm
{
	/// <summary>
	/// A protocol that talks in binary packets rather than lines: the listener hands it the bytes read.
	/// </summary>
	public interface IPacketProtocol
	{
		void Receive(byte[] data, int count);
	}
}
