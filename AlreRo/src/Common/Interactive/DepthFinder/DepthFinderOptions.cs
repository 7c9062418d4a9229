using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.DepthFinder
{
	/// <summary>
	/// The depth sounder's port and the transducer's depth below the waterline, added to the measured depth.
	/// </summary>
	[Serializable]
	public class DepthFinderOptions : SerialOptions
	{
		#region Fields
		private Length mTransducerDepth = Length.CreateDefault(0);
		#endregion

		#region Properties
		public Length TransducerDepth
		{
			get { return mTransducerDepth; }
			set { mTransducerDepth = value; }
		}
		#endregion
	}
}
