using System;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.CPA.ARPA
{
	/// <summary>
	/// The ARPA radar's options: the port it reports on (kept in the profile's ARPA settings).
	/// </summary>
	[Serializable]
	public class ARPAOptions
	{
		#region Fields
		private SerialOptions mSerialPortOptions = new SerialOptions();
		#endregion

		public SerialOptions SerialPortOptions
		{
			get { return mSerialPortOptions; }
		}
	}
}
