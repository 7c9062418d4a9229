/*
 * Groups the menu actions for visibility toggles and shoal data. ViewAction holds one
 * IViewableManager given at construction, shows its IsVisible as the checked state and flips it on
 * Execute. The small subclasses only choose which manager to use: a singleton instance or one
 * found through ComponentToolbox. Other actions import a GML shoal file, show the last shoal
 * update per sector, start a shoal download, and toggle the toolbar of the active layout manager.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Utility;
	using AlreRo.Common.Fundamental.Utility.Units;
	using AlreRo.Common.Interactive.Compass;
	using AlreRo.Common.Interactive.Mapping;
	using AlreRo.Common.Interactive.Mapping.Scale;
	using AlreRo.Common.Interactive.Navigation;
	using AlreRo.Common.Interactive.Managers;
	using AlreRo.Common.Interactive.Objects;
	using AlreRo.Common.Interactive.Shoals;
	using AlreRo.Common.Modeling.Mapping.View;
	using AlreRo.Application.Layouts;
	using System.Windows.Forms;
	using AlreRo.Common.Fundamental.Foundation;

	/// <summary>
	/// ViewAction is an abstract class for viewable managers to inherit from
	/// </summary>
	public abstract class ViewAction : AlreRo.Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// Bound once in the constructor, so a manager found through ComponentToolbox.Lookup is the
		/// one registered when the action is created. On and Execute always act on that instance.
		/// </summary>
		private IViewableManager mManager;

		public ViewAction(string actionName, IViewableManager manager)
			: base(actionName)
		{
			mManager = manager;
		}

		public override bool On
		{
			get
			{
				return mManager.IsVisible;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// Inverts visibility instead of setting it, so the outcome depends on the state at the
			// moment Execute runs; it always reports success.
			mManager.IsVisible = !mManager.IsVisible;
			return true;
		}
	}

	[ActionBinderAttribute("Action.ViewRadarRing")]
	public class ViewRadarRing : ViewAction
	{
		public ViewRadarRing()
			: base("Action.ViewRadarRing", RadarDisplay.Instance)
		{
		}
	}


	[ActionBinderAttribute("Action.ViewShoals")]
	public class ViewShoals : ViewAction
	{
		public ViewShoals()
			: base("Action.ViewShoals", ShoalManager.Instance)
		{
		}

	}

	/// <summary>
	/// Summary description for ImportShoalAction.
	/// </summary>
	[ActionBinderAttribute("Action.ImportShoals")]
	public class ImportShoals : AlreRo.Common.Fundamental.Actions.Action
	{
		public ImportShoals()
			: base("Action.ImportShoals")
		{
		}

		/// <summary>
		/// Overrides the enabled so the action always looks enabled.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				// True regardless of state, so the import stays available at all times.
				return true;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
			open.Filter = "GML|*.gml";
			// Cancelling the dialog imports nothing but still returns true.
			if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				string file = open.FileName;
				ShoalManager.Instance.ImportShoalFile(file);
			}
			return true;
		}
	}

	[ActionBinderAttribute("Action.ViewShoalInfo")]
	public class ShowShoalInfo : AlreRo.Common.Fundamental.Actions.Action
	{
		public ShowShoalInfo()
			: base("Action.ViewShoalInfo")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{

			// The three sector times are read from ShoalManager and formatted by the registered
			// UnitSystem before being joined into one message.
			DateTime d1 = ShoalManager.Instance.QuebecToLesEscouminsLastUpdate;
			DateTime d2 = ShoalManager.Instance.TroisRiveresToQuebecLastUpdate;
			DateTime d3 = ShoalManager.Instance.MontrealToTroisRiveresLastUpdate;

			string fstr = "Sector 1: " + ComponentToolbox.Lookup<UnitSystem>().FormatDateTime(d1);
			string f2str = "\r\n\r\nSector 2: " + ComponentToolbox.Lookup<UnitSystem>().FormatDateTime(d2);
			string f3str = "\r\n\r\nSector 3: " + ComponentToolbox.Lookup<UnitSystem>().FormatDateTime(d3);


			System.Windows.Forms.MessageBox.Show(fstr + f2str + f3str, "Last Shoals Update");

			return true;
		}
	}

	/// <summary>
	/// UpdateShoals
	/// 
	/// Force a download of the latest shoal files.
	/// </summary>
	[ActionBinderAttribute("Action.UpdateShoals", Create="Instance")]    
	public class UpdateShoals : AlreRo.Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// Backing field for Instance, created on first access and reused afterwards.
		/// </summary>
		private static UpdateShoals mInstance;
		/// <summary>
		/// Constructor Declaration
		/// </summary>
		public UpdateShoals()
			: base("Action.UpdateShoals")
		{
			// do nothing explicit
		}
		/// <summary>
		/// Execute Action
		/// Perform procedures necessary to enact this action
		/// </summary>
		/// <param name="sender">originating object of event</param>
		/// <param name="e">any arguments associated with event</param>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			ShoalManager sm = ShoalManager.Instance;

			// Starts the download on the shared ShoalManager and returns true whatever happens
			// there.
			sm.DownloadShoalFiles();
			return true;
		}

		public static UpdateShoals Instance
		{
			get
			{
				if (null == mInstance)
				{
					mInstance = new UpdateShoals();
				}
				return mInstance;
			}
		}

	}


	/// <summary>
	/// Summary description for ViewScaleAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewScale")]
	public class ViewScale : ViewAction
	{
		public ViewScale()
			: base("Action.ViewScale", ScaleBar.Instance)
		{
		}
	}

	[ActionBinderAttribute("Action.ViewToolbar")]
	public class ViewToolbar : AlreRo.Common.Fundamental.Actions.Action
	{
		public ViewToolbar()
			: base("Action.ViewToolbar")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// Toolbar visibility lives on the active layout manager, so both the toggle and On
			// refer to whichever layout is active when they are called.
			LayoutManager.ActiveLayoutManager.ToolbarVisible = !LayoutManager.ActiveLayoutManager.ToolbarVisible;
			return true;
		}

		public override bool On
		{
			get
			{
				return LayoutManager.ActiveLayoutManager.ToolbarVisible;
			}
		}
	}

	/// <summary>
	/// Summary description for CompassRoseAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewCompassRose")]
	public class ViewCompassRose : ViewAction
	{
		public ViewCompassRose()
			: base("Action.ViewCompassRose", CompassRose.Instance)
		{
		}
	}

	/// <summary>
	/// Summary description for RouteDisplayAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewRoutes")]
	public class ViewRoutes : ViewAction
	{
		/// <summary>
		/// The route manager is looked up while this action is constructed, as in the other
		/// Lookup-based subclasses below.
		/// </summary>
		public ViewRoutes()
			: base("Action.ViewRoutes", ComponentToolbox.Lookup<RouteManager>())
		{
		}

	}

	/// <summary>
	/// Summary description for MarkerDisplayAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewMarkers")]
	public class ViewMarkers : ViewAction
	{
		public ViewMarkers()
			: base("Action.ViewMarkers", ComponentToolbox.Lookup<MarkerManager>())
		{
		}

	}

	/// <summary>
	/// Summary description for ZoneDisplayAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewZones")]
	public class ViewZones : ViewAction
	{
		public ViewZones()
			: base("Action.ViewZones", ComponentToolbox.Lookup<ZoneManager>())
		{
		}

	}

	/// <summary>
	/// Summary description for TrajectoryDisplayAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewTrajectories")]
	public class ViewTrajectories : ViewAction
	{
		public ViewTrajectories()
			: base("Action.ViewTrajectories", ComponentToolbox.Lookup<TrackManager>())
		{
		}

	}

	/// <summary>
	/// Summary description for PhotoLocationDisplayAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewPhotos")]
	public class ViewPhotos : ViewAction
	{
		public ViewPhotos()
			: base("Action.ViewPhotos", ComponentToolbox.Lookup<PhotoLocationManager>())
		{
		}

		public override bool Enabled
		{
			get
			{
				// Enabled follows the view manager's PrimaryInOtherDataSource flag, not the photo
				// manager's own state; ViewMarinas uses the same rule.
				return ComponentToolbox.Lookup<ViewManager>().PrimaryInOtherDataSource;
			}
		}

	}

	/// <summary>
	/// Summary description for MarinaLocationDisplayAction.
	/// </summary>
	[ActionBinderAttribute("Action.ViewMarinas")]
	public class ViewMarinas : ViewAction
	{
		public ViewMarinas()
			: base("Action.ViewMarinas", ComponentToolbox.Lookup<MarinaLocationManager>())
		{
		}

		public override bool Enabled
		{
			get
			{
				return ComponentToolbox.Lookup<ViewManager>().PrimaryInOtherDataSource;
			}
		}
	}
}
