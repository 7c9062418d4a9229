using System;
using System.Windows.Forms.Integration;
using AlreRo.AlreRoWpfControls.WPFControls;

namespace AlreRo.AlreRoWpfControls.WPFControlWrappers
{
	/// <summary>
	/// The layout cell of the ETA manager: one shared ETAManager, hosted here until
	/// Action.ETAManager moves it into a window of its own (a WPF element has one parent), and
	/// hosted here again when that window closes.
	/// </summary>
	public class ETAManagerWrapper : ElementHost
	{
		#region Data Area
		private static ETAManagerWrapper mInstance;
		private ETAManager mManager = new ETAManager();
		#endregion

		private ETAManagerWrapper()
		{
			Child = mManager;
		}

		#region Properties
		public static ETAManagerWrapper Instance
		{
			get
			{
				if (mInstance == null)
					mInstance = new ETAManagerWrapper();
				return mInstance;
			}
		}

		public ETAManager ETAManagerInstance
		{
			get { return mManager; }
		}
		#endregion

		#region Methods
		/// <summary>Hosts the ETA manager in this cell again.</summary>
		public void ConnectToElementHost()
		{
			Child = mManager;
		}

		/// <summary>Frees the ETA manager from this cell so a window can show it.</summary>
		public void DisconnectFromElementHost()
		{
			Child = null;
		}
		#endregion
	}
}
