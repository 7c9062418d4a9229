using System;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Utility.SerialComm;

namespace AlreRo.Common.Interactive.DepthFinder
{
	/// <summary>
	/// The depth sounder: listens on its port for the depth (DPT: below the transducer with the
	/// transducer's offset; DBT: below the transducer, to which the options' transducer depth is
	/// added; DBS: below the surface). Each new depth raises DepthChanged.
	/// </summary>
	public class DepthFinderManager : TimeOutManager
	{
		#region Events
		public event EventHandler DepthChanged;
		#endregion

		#region Fields
		private DepthFinderOptions mOptions = new DepthFinderOptions();
		private Length mDepth;
		#endregion

		#region Properties
		public override string Name
		{
			get { return "Depth Sounder"; }
		}

		protected override SerialOptions PortOptions
		{
			get { return mOptions; }
		}

		public DepthFinderOptions Options
		{
			get { return mOptions; }
			set
			{
				mOptions = value;
				Listener.Options = value;
			}
		}

		/// <summary>The depth below the surface; null until given.</summary>
		public Length Depth
		{
			get { return mDepth; }
		}
		#endregion

		#region Methods
		public override bool Handles(string type)
		{
			return Array.IndexOf(new string[] { "DPT", "DBT", "DBS" }, type) >= 0;
		}

		protected override void ProcessSentence(NMEASentence s)
		{
			double metres;
			switch (s.Type)
			{
				case "DPT":
					// A positive offset is the transducer's depth below the surface; a negative one
					// the distance to the keel, which doesn't give the depth below the surface.
					double offset = s.GetDouble(1);
					metres = s.GetDouble(0) + (Double.IsNaN(offset) || offset < 0 ? mOptions.TransducerDepth.ToMeter() : offset);
					break;
				case "DBT":
					metres = s.GetDouble(2) + mOptions.TransducerDepth.ToMeter();
					break;
				case "DBS":
					metres = s.GetDouble(2);
					break;
				default:
					return;
			}
			if (Double.IsNaN(metres))
				return;
			mDepth = new Length.Meter(metres);
			if (DepthChanged != null)
				DepthChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
