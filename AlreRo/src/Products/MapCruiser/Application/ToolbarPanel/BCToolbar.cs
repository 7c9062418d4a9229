using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Products.MapCruiser.Application.ToolbarPanel
{
	/// <summary>
	/// The main toolbar: a row of items, each showing a toolbar button bound to an action. Its
	/// order is kept as a customize string (the action names, "-" for a separator) that the
	/// profile saves and loads; items that don't fit the width are hidden. A layout's "Toolbar"
	/// item (binder Custom.Toolbar) holds the registered "MainToolbar".
	/// </summary>
	[CustomBinder("Custom.Toolbar", Create = "MainToolbar", Destroy = null)]
	public class BCToolbar : UserControl
	{
		#region Fields
		private const string SEPARATOR = "-";
		private const int SEPARATOR_WIDTH = 10;
		private const string STATE_KEY = "BCToolbar.CustomizeString";

		private static ToolbarButton[] mAllButtons;
		private static string[] mDisplayCategories = new string[] {
			"Action.DisplayCategory.ImoStandardDisplay", "Action.DisplayCategory.Base", "Action.DisplayCategory.Standard",
			"Action.DisplayCategory.All", "Action.DisplayCategory.Preferences" };

		private ToolbarItem[] mItems = new ToolbarItem[0];
		private string mCustomizeString;
		private int mItemWidth = 36;
		private int mItemHeight = 36;
		private ToolTip mToolTip = new ToolTip();
		private ProgramState mState;
		#endregion

		public BCToolbar()
		{
			Height = mItemHeight + 4;
			ReorderCustomize();
		}

		/// <summary>The main toolbar StartupManager registers.</summary>
		public static BCToolbar MainToolbar
		{
			get { return ComponentToolbox.GetComponent("MainToolbar") as BCToolbar; }
		}

		#region Buttons
		/// <summary>
		/// Every button the toolbar offers, in the default order; the five display categories
		/// share one item.
		/// </summary>
		public static ToolbarButton[] AllButtons
		{
			get
			{
				if (mAllButtons == null)
				{
					mAllButtons = new ToolbarButton[] {
						new PushToolbarButton("Action.QuickStart.Show", "QuickStart", "bc_toolbar.bc_toolbar_32_quickstart.png"),
						new PushToolbarButton("Action.ZoomIn", "Zoom In", "bc_toolbar.bc_toolbar_32_zoom_in.png"),
						new PushToolbarButton("Action.ZoomOut", "Zoom Out", "bc_toolbar.bc_toolbar_32_zoom_out.png"),
						new PushToolbarButton("Action.ZoomBox.Start", "Zoom To Area", "bc_toolbar.bc_toolbar_32_zoom_box.png"),
						new PushToolbarButton("Action.GoToBoat", "Go To My Vessel", "bc_toolbar.bc_toolbar_32_goto_boat.png"),
						new PushToolbarButton("Action.FollowMode.Button", "Follow Mode", "bc_toolbar.bc_toolbar_32_follow_mode.png"),
						new ToggleToolbarButton("Action.GPSTracking", "Record Track", "bc_toolbar.bc_toolbar_32_tracking.png"),
						new PushToolbarButton("Action.ManOverboard", "Man Overboard", "bc_toolbar.bc_toolbar_32_mob.png"),
						new PushToolbarButton(mDisplayCategories[0], "Standard Display (IMO)", "bc_toolbar.bc_toolbar_32_strict_imo_standard.png"),
						new PushToolbarButton(mDisplayCategories[1], "Display Base (customizable)", "bc_toolbar.bc_toolbar_32_display_base.png"),
						new PushToolbarButton(mDisplayCategories[2], "Standard Display (customizable)", "bc_toolbar.bc_toolbar_32_standard_display.png"),
						new PushToolbarButton(mDisplayCategories[3], "All Other Information (customizable)", "bc_toolbar.bc_toolbar_32_all_other.png"),
						new PushToolbarButton(mDisplayCategories[4], "Display Category Preferences", "bc_toolbar.bc_toolbar_32_display_category_preferences.png"),
						new PushToolbarButton("Action.Marker.Create", "Create Mark", "bc_toolbar.bc_toolbar_32_marker.png"),
						new PushToolbarButton("Action.Route.Create", "Create Route", "bc_toolbar.bc_toolbar_32_route.png"),
						new PushToolbarButton("Action.Zone.Create", "Create Zone", "bc_toolbar.bc_toolbar_32_zone.png"),
						new PushToolbarButton("Action.CorridorCreate", "Create Corridor", "bc_toolbar.bc_toolbar_32_corridor.png"),
						new PushToolbarButton("Action.TextAnnotation.Create", "Create Text", "bc_toolbar.bc_toolbar_32_text.png"),
						new PushToolbarButton("Action.CircleAnnotation.Create", "Create Circle", "bc_toolbar.bc_toolbar_32_circle.png"),
						new PushToolbarButton("Action.LineAnnotation.Create", "Create Line", "bc_toolbar.bc_toolbar_32_line.png"),
						new PushToolbarButton("Action.Anchor.Create", "Drop Anchor", "bc_toolbar.bc_toolbar_32_anchor.png"),
						new PushToolbarButton("Action.SelectBox.Start", "Select In Area", "bc_toolbar.bc_toolbar_32_select_box.png"),
						new ToggleToolbarButton("Action.ShowChartUpdaterChartOutlines", "Chart Outlines", "bc_toolbar.bc_toolbar_32_chart_outlines.png"),
						new PushToolbarButton("Action.Print", "Print", "bc_toolbar.bc_toolbar_32_print.png"),
					};
				}
				return mAllButtons;
			}
		}

		private static ToolbarButton FindButton(string actionName)
		{
			foreach (ToolbarButton button in AllButtons)
				if (button.ActionName == actionName)
					return button;
			return null;
		}

		/// <summary>The shown button of the first item bound to the action, or null.</summary>
		public Control GetToolbarButtonByAction(string actionName)
		{
			foreach (ToolbarItem item in mItems)
				if (item.CurrentButton.ActionName == actionName)
					return item.CurrentButton.BaseButton;
			return null;
		}
		#endregion

		#region Items
		/// <summary>The toolbar's items in order; setting them rebuilds the toolbar.</summary>
		public ToolbarItem[] Items
		{
			get { return mItems; }
			set
			{
				foreach (ToolbarItem item in mItems)
					item.CurrentButtonChanged -= new EventHandler(Item_CurrentButtonChanged);
				mItems = value;
				ArrayList names = new ArrayList();
				foreach (ToolbarItem item in mItems)
				{
					item.CurrentButtonChanged += new EventHandler(Item_CurrentButtonChanged);
					names.Add(item.CurrentButton.ActionName == null ? SEPARATOR : item.CurrentButton.ActionName);
				}
				mCustomizeString = String.Join(";", (string[])names.ToArray(typeof(string)));
				if (mState != null)
					mState[STATE_KEY] = mCustomizeString;
				BuildControls();
			}
		}

		public int ItemWidth
		{
			get { return mItemWidth; }
		}

		public int ItemHeight
		{
			get { return mItemHeight; }
		}

		/// <summary>
		/// The toolbar's order: action names separated by ";", "-" for a separator. Applied by
		/// ReorderCustomize.
		/// </summary>
		public string CustomizeString
		{
			get { return mCustomizeString; }
			set { mCustomizeString = value; }
		}

		/// <summary>
		/// Builds the items from CustomizeString (the default order when it is empty); names of
		/// unknown buttons are left out.
		/// </summary>
		public void ReorderCustomize()
		{
			ArrayList items = new ArrayList();
			if (String.IsNullOrEmpty(mCustomizeString))
			{
				foreach (ToolbarButton button in AllButtons)
				{
					if (button.ActionName == mDisplayCategories[0] || button.ActionName == "Action.ZoomIn" || button.ActionName == "Action.GoToBoat"
						|| button.ActionName == "Action.GPSTracking" || button.ActionName == "Action.Marker.Create" || button.ActionName == "Action.Print")
						items.Add(new ToolbarItem(new Separator()));
					if (Array.IndexOf(mDisplayCategories, button.ActionName) <= 0)
						items.Add(NewItem(button));
				}
			}
			else
			{
				foreach (string name in mCustomizeString.Split(';'))
				{
					if (name == SEPARATOR)
						items.Add(new ToolbarItem(new Separator()));
					else if (FindButton(name) != null)
						items.Add(NewItem(FindButton(name)));
				}
			}
			Items = (ToolbarItem[])items.ToArray(typeof(ToolbarItem));
		}

		/// <summary>An item for the button: a display category brings its whole group.</summary>
		private static ToolbarItem NewItem(ToolbarButton button)
		{
			if (Array.IndexOf(mDisplayCategories, button.ActionName) < 0)
				return new ToolbarItem(button);
			ToolbarButton[] group = new ToolbarButton[mDisplayCategories.Length];
			for (int i = 0; i < group.Length; i++)
				group[i] = FindButton(mDisplayCategories[i]);
			MultiToolbarItem item = new MultiToolbarItem(group);
			item.CurrentButton = button;
			return item;
		}
		#endregion

		#region State
		/// <summary>
		/// Takes the order saved in the program state, if any; from now on each new order is kept
		/// there too.
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			string order = ps[STATE_KEY] as string;
			mState = ps;
			if (order != null)
			{
				mCustomizeString = order;
				ReorderCustomize();
			}
		}
		#endregion

		#region Layout
		private void BuildControls()
		{
			SuspendLayout();
			Controls.Clear();
			foreach (ToolbarItem item in mItems)
			{
				BitmapButton button = item.CurrentButton.BaseButton;
				if (button == null)
					continue;
				button.Size = new Size(mItemWidth, mItemHeight);
				mToolTip.SetToolTip(button, item.CurrentButton.Description);
				MultiToolbarItem multi = item as MultiToolbarItem;
				button.ContextMenu = multi == null ? null : GroupMenu(multi);
				Controls.Add(button);
			}
			ResumeLayout(false);
			ResizeCollapsable();
		}

		/// <summary>The right-click menu of a group: picking a button shows and runs it.</summary>
		private static ContextMenu GroupMenu(MultiToolbarItem item)
		{
			ContextMenu menu = new ContextMenu();
			foreach (ToolbarButton groupButton in item.Buttons)
			{
				ToolbarButton button = groupButton;
				menu.MenuItems.Add(button.Description, delegate(object sender, EventArgs e)
				{
					item.CurrentButton = button;
					button.ToolbarItem_Click(sender, e);
				});
			}
			return menu;
		}

		private void Item_CurrentButtonChanged(object sender, EventArgs e)
		{
			Items = mItems;
		}

		/// <summary>
		/// Places the items left to right; those that no longer fit the width are hidden.
		/// </summary>
		public void ResizeCollapsable()
		{
			int x = 2;
			foreach (ToolbarItem item in mItems)
			{
				BitmapButton button = item.CurrentButton.BaseButton;
				if (button == null)
				{
					x += SEPARATOR_WIDTH;
					continue;
				}
				button.Location = new Point(x, 2);
				button.Visible = x + mItemWidth <= Width || Width == 0;
				x += mItemWidth;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			ResizeCollapsable();
		}
		#endregion
	}
}
