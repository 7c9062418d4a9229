using System;
using AlreRo.AlreRoWpfControls.WPFControls.PMPTable.Views;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The planned meeting place window of Action.ShowPMPWindow: the meeting places while the
	/// meeting-place mode is on. Window is the one open (the action opens and closes it); closing
	/// it with its own close button turns the mode off through the action.
	/// </summary>
	public class PlannedMeetingPlace : PMPTableView
	{
		#region Data Area
		private static PlannedMeetingPlace mWindow;
		#endregion

		public PlannedMeetingPlace()
		{
			Title = "Planned Meeting Place";
			Closed += new EventHandler(PlannedMeetingPlace_Closed);
		}

		/// <summary>The window open, if any.</summary>
		public static PlannedMeetingPlace Window
		{
			get { return mWindow; }
			set { mWindow = value; }
		}

		/// <summary>
		/// Closed by the user while the mode is on: forgets the window, then tells the action
		/// ("true") to end the mode. The action ends the mode before it closes the window itself.
		/// </summary>
		private void PlannedMeetingPlace_Closed(object sender, EventArgs e)
		{
			MeetingPlaceManager manager = ComponentToolbox.GetComponent("MeetingPlaceManager") as MeetingPlaceManager;
			if (mWindow != this || manager == null || !manager.IsMovableMeetingPlace)
				return;
			mWindow = null;
			IAction action = Binder.GetAction("Action.ShowPMPWindow");
			if (action != null)
				action.Execute(this, new ActionEventArgs(new object[] { "true" }));
		}
	}
}
