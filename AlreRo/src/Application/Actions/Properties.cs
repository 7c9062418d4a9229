/*
 * Opens property displays for map objects. Execute takes the tab and the view from
 * PropertyDialogArgs when it gets them, else it uses the General tab and the primary view. It then
 * hands the parameters to ShowPropertyWindow. That method sends a corridor, or a waypoint that
 * belongs to one, to a separate WPF dialog; everything else is gathered into one object list and
 * shown through the "Dialogs.PropertyDisplay" dialog.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms.Integration;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.AlreRoWpfControls.WPFControls;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.Properties")]
	public class Properties : EditAction
	{
		public Properties() : base("Action.Properties")
		{
		}
		/// <summary>
		/// Entry point for callers outside the action, using the primary view and the General tab.
		/// </summary>
		public static void ShowPropertyWindow(object[] args)
		{
			Properties.ShowPropertyWindow(ActionHelpers.PrimaryView, args, PropertyDisplayParams.TabPageID.General);
		}
		public static void ShowPropertyWindow(IMapView view, object[] args, PropertyDisplayParams.TabPageID id)
		{
			// Only the first argument is checked for corridor routing; a corridor later in the
			// array goes to the general display with the rest.
			if (args != null && args.Length > 0 && args[0] is Corridor)
			{
				ShowCorridorProperties(args[0] as Corridor);
				return;
			}
			Waypoint waypoint;
			// The first argument must be a Coordinate that is also a Waypoint whose ParentShape is
			// a Corridor. Any other Coordinate falls through to the general display.
			if (args != null && args.Length > 0 && args[0] is Coordinate)
			{
				waypoint = (args[0] as Waypoint);
				if (waypoint != null && waypoint.ParentShape != null && waypoint.ParentShape is Corridor)
				{
					ShowCorridorProperties(waypoint.ParentShape as Corridor);
					return;
				}
			}
			ArrayList arrayList = new ArrayList();
			bool flag = args != null && args.Length > 0;
			if (flag)
			{
				object[] array = args;
				// Selection managers are expanded into their selected objects, and a null or empty
				// selection adds nothing; any other argument is added as it is. For example, a
				// manager with two selected objects plus one waypoint gives a list of three.
				foreach (object obj in array)
				{
					ISelectableManager selectableManager = obj as ISelectableManager;
					if (selectableManager != null)
					{
						object[] selectedObjectList = selectableManager.SelectedObjectList;
						if (selectedObjectList != null && selectedObjectList.Length > 0)
						{
							arrayList.AddRange(selectedObjectList);
						}
					}
					else
					{
						arrayList.Add(obj);
					}
				}
			}
			// There are three outcomes. Collected objects are shown. With no arguments at all, the
			// ViewManager's current selection is used. When arguments were given but expanded to
			// nothing, the list stays null.
			object[] array2 = null;
			if (arrayList.Count > 0)
			{
				array2 = new object[arrayList.Count];
				arrayList.CopyTo(array2);
			}
			else if (!flag)
			{
				array2 = ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.SelectedObjectList;
			}
			PropertyDisplayParams arg = new PropertyDisplayParams(view, array2, id);
			ApplicationManager.ShowDialog("Dialogs.PropertyDisplay", arg);
		}
		/// <summary>
		/// The corridor dialog (a WPF window); kept apart so that the property display opens where
		/// WPF can't be loaded.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static void ShowCorridorProperties(Corridor corridor)
		{
			CautionaryCorridorProperties corridorProperties = new CautionaryCorridorProperties(corridor);
			// Lets keyboard input reach this WPF window while it runs inside the Windows Forms
			// application.
			ElementHost.EnableModelessKeyboardInterop(corridorProperties);
			corridorProperties.ShowDialog();
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			PropertyDisplayParams.TabPageID id = PropertyDisplayParams.TabPageID.General;
			PropertyDialogArgs propertyDialogArgs = e as PropertyDialogArgs;
			IMapView view = ActionHelpers.PrimaryView;
			if (propertyDialogArgs != null)
			{
				id = propertyDialogArgs.ID;
				view = (propertyDialogArgs.MapView as MapView);
			}
			Properties.ShowPropertyWindow(view, e.Parameters, id);
			return true;
		}
	}
}
