/*
 * Zooms the focused chart to the selected AIS ship's meeting place and later moves that view back.
 * Static fields hold one pending trip, shared by all instances. With MeetingKeyOperation.CLICK,
 * one press goes out and the next one returns, and a new AIS selection drops the return point.
 * Otherwise Execute goes out once and ignores later calls until ReturnFromMeetingPoint runs.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ZoomToMeetingPoint")]
  public class ShowMeetingPoint : Common.Fundamental.Actions.Action
  {
    public ShowMeetingPoint() : base("Action.ZoomToMeetingPoint")
    {
      Shortcut = (Shortcut)(Keys.Alt | Keys.M);
    }

    /// <summary>
    /// These hold the follow mode, the view and its centre, captured just before zooming out; the
    /// return trip restores them.
    /// </summary>
    private static FollowMode mFollowStatus;
    private static IMapView mMeetingChartView = null;
    private static Coordinate mReturnCoord = null;
    /// <summary>
    /// False only while a CLICK-mode trip is pending, which marks the next press as a return.
    /// </summary>
    private static bool mGoToMeetingPlace = true;
    /// <summary>
    /// While true, Execute does nothing and still returns true.
    /// </summary>
    private static bool mIsHoldingKey = false;

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      if (!mIsHoldingKey)
      {
        AISManager ais = ComponentToolbox.GetComponent("AISManager")
          as AISManager;
        ShipInfo shipInfo = ais.SelectedShip;
        if (shipInfo == null)
        {
          return false;
        }

        Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
        IMapView chartView = ViewManager.Instance.FocusedView;

        MeetingPlace meetingPlace = shipInfo.MeetingPlace;
        if (meetingPlace == null || meetingPlace.Position == null)
        {
          return false;
        }

        // The ship and position checks come first, so a return press with no selected ship or no
        // meeting position returns false and leaves the trip pending.
        if (option.MPKeyOperation == MeetingKeyOperation.CLICK &&
            !mGoToMeetingPlace)
        {
          mGoToMeetingPlace = true;
          bool ret = ReturnFromMeetingPoint(sender, e);
          // Follow mode was already restored on the moved view; this also sets it on whatever view
          // is focused now.
          ViewManager.Instance.FocusedView.ViewState.FollowMode = mFollowStatus;
          return true;
        }
        mFollowStatus = chartView.ViewState.FollowMode;
        mMeetingChartView = chartView;
        mReturnCoord = chartView.ViewState.CenterCoordinate;
        IAction zoomToArea = Binder.GetAction("Action.ZoomToAreaSmooth");
        ZoomAreaArgs args = new ZoomAreaArgs(
          new Common.Modeling.Orienteering.ICoordinate[] { meetingPlace.Position }, 0,
          ZoomAreaArgs.OffsetType.SIDE);
        zoomToArea.Execute(this, args);

        if (option.MPKeyOperation == MeetingKeyOperation.CLICK)
        {
          mGoToMeetingPlace = false;
          // One subscription is added per outbound trip and removed again in
          // ResetReturnInformation.
          ais.SelectionChanged += new EventHandler(AisInfoManager_SelectionChanged);

          ViewManager.Instance.FocusedView.ViewState.FollowMode = FollowMode.None;
        }
        else 
        {
          mIsHoldingKey = true;
        }
      }

      return true;
    }

    #endregion

    /// <summary>
    /// Returns false with nothing changed when no trip is pending. The view returns even when
    /// the ship was deselected or lost its meeting position meanwhile.
    /// </summary>
    public static bool ReturnFromMeetingPoint(object sender, ActionEventArgs e)
    {
      if (mReturnCoord != null)
      {
        IAction zoomToArea = Binder.GetAction("Action.ZoomToAreaSmooth");
        ICoordinate[] coords = new ICoordinate[1] { mReturnCoord };

        IMapView currentChartView = Common.Interactive.Mapping.ViewManager.Instance.FocusedView;

        // Focus moves to the zoomed view so the focused-view calls below act on it, then goes back
        // to the view that was focused before.
        Common.Interactive.Mapping.ViewManager.Instance.OnFocusViewChanged(mMeetingChartView);

        ZoomAreaArgs args = new ZoomAreaArgs(coords, 0, ZoomAreaArgs.OffsetType.SIDE);
        zoomToArea.Execute(sender, args);

        Common.Interactive.Mapping.ViewManager.Instance.FocusedView.ViewState.FollowMode = mFollowStatus;
        Common.Interactive.Mapping.ViewManager.Instance.OnFocusViewChanged(currentChartView);
        ResetReturnInformation();

        return true;
      }

      return false;
    }

    /// <summary>
    /// Only the pending markers are cleared; the saved follow mode and view keep their values.
    /// </summary>
    private static void ResetReturnInformation()
    {
      mGoToMeetingPlace = true;
      mReturnCoord = null;

      Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;

      if (option.MPKeyOperation == MeetingKeyOperation.CLICK)
      {
        AISManager ais = ComponentToolbox.GetComponent("AISManager")
          as AISManager;
        // A new delegate for the same static method equals the one added, so this removes that
        // subscription.
        ais.SelectionChanged -= new EventHandler(AisInfoManager_SelectionChanged);
      }
      else
      {
        mIsHoldingKey = false;
      }
    }

    private static void AisInfoManager_SelectionChanged(object sender, EventArgs e)
    {
      Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;

      if (option.MPKeyOperation == MeetingKeyOperation.CLICK)
      {
        // The view is not moved, so the next press zooms to the newly selected ship's meeting
        // place.
        ResetReturnInformation();
      }
    }
  }
}
