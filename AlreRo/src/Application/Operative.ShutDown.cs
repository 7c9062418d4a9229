using System;
using System.Threading;

using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application
{
	/// <summary>
	/// The main window's closing half: the layout manager's Exit (its last window closed) ends the
	/// program here — the auto-save stops, everything is saved once more, the chart engine and the
	/// databases are closed and the error log written.
	/// </summary>
	public sealed partial class Operative
	{
		#region Shut Down
		/// <summary>Saves and closes everything, then ends the program's message loop.</summary>
		public void ShutDown(object sender, EventArgs e)
		{
			ApplicationManager.ShuttingDown = true;

			// The auto-save is stopped between two saves (its save holds the same lock).
			CriticalSection.Enter(mLockObject, "Operative.ShutDown");
			try
			{
				if (mSaveThread != null && mSaveThread.IsAlive)
					mSaveThread.Abort();
				mSaveThread = null;
			}
			finally
			{
				CriticalSection.Exit(mLockObject);
			}

			// The layout list and the window's layout (the next start's default) go with the state.
			mLayoutManager.OnClose(mProgramState);
			Save("Operative.ShutDown");

			try
			{
				CloseZenriTix();
			}
			catch (DllNotFoundException ex)
			{
				// No chart engine library where the program runs (Mono): nothing to close.
				ErrorLog.Add(ex, "Operative.ShutDown");
			}

			mDatabaseManager.Close();
			ErrorLog.Close();
			System.Windows.Forms.Application.Exit();
		}
		#endregion
	}
}
