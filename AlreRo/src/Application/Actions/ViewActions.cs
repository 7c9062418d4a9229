/*
 * Map view commands: showing hidden charts or objects, zooming, adding attachments, queuing
 * objects for export, jumping to a NavManager folder and redrawing. Many look up shared components
 * by name through ComponentToolbox, or take the MapManager and focused view from ActionHelpers,
 * then call into them. ActionEventArgs.Parameters carries the target objects. Several commands
 * throw ArgumentException on missing or wrong parameters rather than returning false. ZoomToArea
 * computes a latitude/longitude bounding box, and ZoomToAreaSmooth reuses that logic, changing
 * only the SmoothZooming flag it reads.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Viewable;

using AlreRo.Common.Interactive.ExportBin;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Viewable;

using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Common.Modeling.Managers;

using AlreRo.Application.Layouts;
using System.Collections;

namespace AlreRo.Application.Actions
{
	#region View Actions

    /// <summary>
    /// Shows all charts in a map view. By default that is the focused view, but a MapView passed as
    /// the first parameter takes precedence.
    /// </summary>
    [ActionBinder("Action.ShowHiddenChartsInView")]
    public class ShowHiddenChartsInView : Common.Fundamental.Actions.Action
    {
        public ShowHiddenChartsInView()
            : base("Action.ShowHiddenChartsInView")
        {
           
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            MapManager mapMan = ActionHelpers.MapManager;
            IMapView mapView = ActionHelpers.FocusedView;
            if (e.Parameters != null && e.Parameters.Length > 0)
            {
                // A first parameter that is not a MapView is ignored, and the focused view is
                // kept.
                Common.Interactive.Mapping.View.MapView mapv = e.Parameters[0] as Common.Interactive.Mapping.View.MapView;
                if (mapv != null)
                {
                    mapView = mapv;
                }
            }
            
            mapMan.ShowAllChartsInView(mapView);
            
            return true;
        }
    }

	/// <summary>
	/// Enabled is true only when the focused view holds at least one ISelectable that is not
	/// visible. Execute opens a modeless selector listing the hidden objects.
	/// </summary>
	[ActionBinder("Action.ShowAllInView")]
	public class ShowAllInView : Common.Fundamental.Actions.Action
	{

		public ShowAllInView()
            : base("Action.ShowAllInView")
		{
		}

		public override bool Enabled
		{
			get
			{
				ViewManager mgr = ComponentToolbox.GetComponent("ViewManager") as ViewManager;


				// Enabled scans the focused view each time it is queried. For objects [visible,
				// hidden] it returns true at the second item. When every object is visible or none
				// is ISelectable, it returns false.
				ArrayList objsInView = mgr.ObjectManager.GetObjectsInView(Actions.ActionHelpers.FocusedView.ViewState, true);



				if (objsInView == null)
					return false;

				for (int i = 0; i < objsInView.Count; i++)
				{
					ISelectable obj = objsInView[i] as ISelectable;

					if (obj != null && !obj.IsVisible)
					{
						return true;
					}
				}
				return false;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{

            Option opt = ComponentToolbox.GetComponent("GeneralOptions") as Option;

            // Only one selector is opened at a time: nothing happens while
            // ObjectSelector.WindowIsOpen is true, and the GeneralOptions component must also be
            // present.
            if (opt != null && AlreRoWpfControls.WPFControls.ObjectSelector.ObjectSelector.WindowIsOpen == false)
            {
                ViewManager mgr = ComponentToolbox.GetComponent("ViewManager") as ViewManager;

                List<ProjectedShape> objsInViewAvailableToShow = new List<ProjectedShape>();

                if (mgr != null)
                {
                    ArrayList objsInView = mgr.ObjectManager.GetObjectsInView(
                        Actions.ActionHelpers.FocusedView.ViewState, true);

                    foreach (object item in objsInView)
                    {
                        // Each item is cast directly to ProjectedShape, so the list must hold only
                        // projected shapes. A null item passes the cast and is skipped.
                        ProjectedShape proj = (ProjectedShape)item;
                        if (proj != null)
                            if (proj.IsVisible == false &&
                                ! (proj is Common.Interactive.Objects.TrackInfo) )
                            {
                                // Hidden TrackInfo objects and hidden markers flagged IsWheelover
                                // are left out of the list.
                                Marker mark = proj as Marker;
                                if (mark != null && mark.IsWheelover)
                                    continue;
                                objsInViewAvailableToShow.Add(proj);
                            }
                    }
                }

                if (objsInViewAvailableToShow != null)
                {
                    if (objsInViewAvailableToShow.Count > 0)
                    {
                        AlreRoWpfControls.WPFControls.ObjectSelector.ObjectSelector objectSelector = new AlreRoWpfControls.WPFControls.ObjectSelector.ObjectSelector(objsInViewAvailableToShow);

                        // Lets this WPF window, shown modelessly from a WinForms application,
                        // receive keyboard input.
                        System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(objectSelector);

                        System.Windows.Interop.WindowInteropHelper Info_windowHelper =
                            new System.Windows.Interop.WindowInteropHelper(objectSelector);
                        try
                        {
                            // Owning the selector by the first open WinForms form keeps it above
                            // that form. If no form is open, the error is logged and the window is
                            // still shown without an owner.
                            Info_windowHelper.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
                        }
                        catch (System.Exception exc)
                        {
                            ErrorLog.Add(exc, "Error setting parent window of rtInfo.");
                        }

                        objectSelector.Show();
                    }
                }
            }

			return true;
		}

	}


    /// <summary>
    /// Declares no Execute of its own. Its static Zoom applies the given scale to the focused
    /// view's ViewState.
    /// </summary>
    [ActionBinder("Action.Zoom")]
    public class ZoomAction : Common.Fundamental.Actions.Action
    {
        public ZoomAction()
            : base("Action.Zoom")
        {
        }

        public static void Zoom(double scale)
        {
            ActionHelpers.FocusedView.ViewState.Zoom(scale);
        }
    }

    /// <summary>
    /// Resets the focused view to 100% scale through ViewManager.Scale100. The ViewManager cast is
    /// not null-checked.
    /// </summary>
    [ActionBinder("Action.Zoom100Percent")]
    public class Zoom100Percent : Common.Fundamental.Actions.Action
    {
        public Zoom100Percent()
            : base("Action.Zoom100Percent")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            ViewManager mgr = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
            mgr.Scale100(Actions.ActionHelpers.FocusedView);

            return true;
        }
    }

    /// <summary>
    /// Zooms to the bounding box of the coordinates in a ZoomAreaArgs. It returns false when the
    /// args are of another type or hold no coordinates.
    /// </summary>
    [ActionBinder("Action.ZoomToArea")]
    public class ZoomToArea : Common.Fundamental.Actions.Action
    {
        public ZoomToArea()
            : base("Action.ZoomToArea")
        {
        }

        /// <summary>
        /// Lets subclasses register under their own action name while reusing this Execute.
        /// </summary>
        protected ZoomToArea(string name)
            : base(name)
        {
        }

        public override bool Execute(object sender, ActionEventArgs args)
        {

            ZoomAreaArgs e = args as ZoomAreaArgs;

            if (e == null || e.Coords == null || e.Coords.Length == 0)
                return false;

            // Minimums start at MaxValue and maximums at MinValue, so the first non-null
            // coordinate sets all four bounds. Null coordinates are skipped.
            double minLat = double.MaxValue, maxLat = double.MinValue;
            double minLon = double.MaxValue, maxLon = double.MinValue;

            foreach (Common.Modeling.Orienteering.ICoordinate n in e.Coords)
            {
                if (!Object.ReferenceEquals(n, null))
                {
                    minLat = Math.Min(n.LatitudeD, minLat);
                    maxLat = Math.Max(n.LatitudeD, maxLat);
                    minLon = Math.Min(n.LongitudeD, minLon);
                    maxLon = Math.Max(n.LongitudeD, maxLon);
                }
            }

            // make sure minLat and minLong do not equal maxLat and maxLong, 
            // which causes a div by zero error
            if (minLat == maxLat && minLon == maxLon)
            {
				// A single point, or all-identical coordinates, cannot form a box. For example,
				// (10, 20) twice gives min equal to max, so the view jumps to (10, 20) instead.
				Coordinate coord = new Coordinate(new Latitude.Degree(minLat), new Longitude.Degree(minLon));

                ViewManager mgr = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
				mgr.JumpToLocation(coord);
			}
			else
			{
				// The upper-left corner takes the largest latitude and smallest longitude. For
				// coordinates (10, 20) and (12, 25) it is (12, 20), and the lower-right is (10,
				// 25).
				Coordinate upperLeft = new Coordinate(new Latitude.Degree(maxLat), new Longitude.Degree(minLon));
				Coordinate lowerRight = new Coordinate(new Latitude.Degree(minLat), new Longitude.Degree(maxLon));

				ViewManager mgr = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
                mgr.ZoomToArea(upperLeft, lowerRight, e.Offset, e.Type, this.SmoothZooming);
            }

            return true;
        }

        /// <summary>
        /// Passed to ViewManager.ZoomToArea; false here, overridden to true by ZoomToAreaSmooth.
        /// </summary>
        protected virtual bool SmoothZooming
        {
            get { return false; }
        }
    }

    [ActionBinder("Action.ZoomToAreaSmooth")]
    public class ZoomToAreaSmooth : ZoomToArea
    {
        public ZoomToAreaSmooth()
            : base("Action.ZoomToAreaSmooth")
        {
        }

        protected override bool SmoothZooming
        {
            get { return true; }
        }
    }

	/// <summary>
	/// Declares only the binding and constructor; Execute is inherited from the base Action.
	/// </summary>
	[ActionBinder("Action.GotoObject")]
	public class GotoObject : Common.Fundamental.Actions.Action
	{
		public GotoObject()
            : base("Action.GotoObject")
		{
		}
	}


    #endregion View Actions

	#region Add Attachments

	[ActionBinder("Action.AddAttachment")]
	public class AddAttachment : Common.Fundamental.Actions.Action
	{
		public AddAttachment()
            : base("Action.AddAttachment")
		{
		}

		/// <summary>
		/// Shows a multi-select file dialog and appends the chosen paths to the item's Attachments.
		/// It returns true only when the user clicks OK and at least one file is chosen.
		/// </summary>
		public static bool AddAttachments(IAttachable attachable)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Multiselect = true;
			openFileDialog.ValidateNames = true;

			if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string[] fileNames = openFileDialog.FileNames;

				if (fileNames != null && fileNames.Length > 0)
				{
					attachable.Attachments.AddRange(fileNames);
					return true;
				}

				return false;
			}

			return false;
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// Missing parameters throw. More than one parameter, or a single one that is not
			// IAttachable, shows a message box and returns false.
			if (e == null || e.Parameters == null || e.Parameters.Length == 0)
				throw new ArgumentException("Invalid parameters to AddAttachment", "e");

			if (e.Parameters.Length == 1)
			{
				object o = e.Parameters[0];

				IAttachable attachable = o as IAttachable;
				if (attachable == null)
				{
					System.Windows.Forms.DialogResult dr = MessageBox.Show("Attachments cannot be added to this item!");
					return false;
				}

                // Execute returns true once the target is attachable, even if the user cancels the
                // file dialog.
                bool result = AddAttachments(attachable);

				return true;
			}

			else
			{
				System.Windows.Forms.DialogResult dr = MessageBox.Show("You can only add attachments to one item at a time!");

				return false;
			}
		}
	}

	#endregion Add Attachments

	#region Add To Export Bin

	[ActionBinder("Action.AddToExportBin")]
	public class AddToExportBin : Common.Fundamental.Actions.Action
	{


        public AddToExportBin()
            : base("Action.AddToExportBin")
        {
        }


		/// <summary>
		/// Adds every parameter to the ExportBin component under its DefaultPath and owning
		/// manager. It returns false when there are no parameters.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			if (e != null)
			{
				if (e.Parameters != null && e.Parameters.Length > 0)
				{
					ExportBin bin = ComponentToolbox.GetComponent("ExportBin") as ExportBin;

					for (int i = 0, count = e.Parameters.Length; i < count; i++)
					{
						INavManagerObject obj = e.Parameters[i] as INavManagerObject;

						IManager objectManager = null;
						if (obj != null)
						{
							IObject o = obj as IObject;
							if (o != null)
							{
								objectManager = o.Manager;
							}
						}

						// A parameter that is not an INavManagerObject, is not an IObject, or has
						// no Manager throws. Objects earlier in the array stay in the bin.
						if (obj == null || objectManager == null)
						{
							throw new ArgumentException("Object cannot be exported", "obj");
						}

						bin.Add(obj, obj.DefaultPath, objectManager);
					}

					return true;
				}
			}

			return false;
		}
	}
	#endregion Add to Export Bin

	#region Go to Folder

	[ActionBinder("Action.GotoNavManagerFolder")]
	public class GotoNavManagerFolder : Common.Fundamental.Actions.Action
	{
		public GotoNavManagerFolder()
            : base("Action.GotoNavManagerFolder")
		{
		}

		/// <summary>
		/// Requires exactly one non-null parameter, otherwise it throws. The NavManager is shown
		/// only when MoveToNode finds the node, but Execute returns true either way.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{

			bool arg = false;
			object o = null;

			if (e != null)
			{
				if (e.Parameters != null && e.Parameters.Length == 1)
				{
					arg = true;

					o = e.Parameters[0];
				}
			}

			if (!arg)
			{
				throw new ArgumentException("Wrong number of arguments in GotoNavManagerFolder", "e.Parameters");
			}

			if (o == null)
			{
				throw new ArgumentException("Parameter cannot be null", "e.Parameters[0]");
			}

            if (Dialogs.NavManager.NavManagerControl.Instance.Explorer.MoveToNode(o))
            {
                ApplicationManager.ShowNavManager();
            }

            return true;
		}
	}

	#endregion Go to Folder

    #region Redraw views.
    [ActionBinder("Action.Redraw")]
    public class RedrawAction : Common.Fundamental.Actions.Action
    {
        public RedrawAction()
            : base("Action.Redraw")
        {
        }

        /// <summary>
        /// Forces a redraw through ViewManager.Redraw(true). The direct cast throws if the
        /// registered component is not a ViewManager.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            Object obj = ComponentToolbox.GetComponent("ViewManager");
            ViewManager mgr = (ViewManager)obj;
            mgr.Redraw(true);
            return true;
        }


    }
    #endregion
}
