using System;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.PieMenus
{
	/// <summary>
	/// The chart's context menus: a right click (ObjectManager.MouseUp) opens the pie menu for
	/// the object under it, or the chart's; the next release on a slice runs its action at the
	/// click's point (ActionEventArgs X/Y, the menu's parameters, by default the view) and closes the menu.
	/// </summary>
	public class PieMenuManager
	{
		#region Fields
		private ViewManager mViewManager;
		private ArrayList mMenus = new ArrayList();
		private PieMenu mShown;
		private object mTarget;
		private IMapView mView;
		private Control mSurface;
		private Point mCenter;
		private int mRadius = 80;
		#endregion

		/// <summary>The built-in menus: a route's, any other object's and the chart's.</summary>
		public PieMenuManager(ViewManager viewManager)
		{
			mViewManager = viewManager;
			mMenus.Add(new PieMenu(typeof(Route), "Action.ActivateRoute", "Action.Properties", "Action.Hide", "Action.Delete"));
			mMenus.Add(new PieMenu(typeof(ProjectedShape), "Action.Properties", "Action.Hide", "Action.Delete", "Action.LockAllSelected", "Action.UnlockAllSelected"));
			mMenus.Add(new PieMenu(null, "Action.AddMark", "Action.ZoomIn", "Action.MoveBoatHere", "Action.ZoomOut"));
		}

		#region Properties
		/// <summary>Whether a pie menu is open.</summary>
		public bool IsVisible
		{
			get { return mShown != null; }
		}

		/// <summary>The menu's radius in pixels (kept with the program state).</summary>
		public int Radius
		{
			get { return mRadius; }
		}
		#endregion

		#region Methods
		/// <summary>Restores the menu's radius.</summary>
		public void OnLoad(ProgramState ps)
		{
			if (ps.Contains("PieMenuManager.Radius"))
				mRadius = (int)ps["PieMenuManager.Radius"];
		}

		/// <summary>A module's menu; it is asked before the built-in ones.</summary>
		public void AddModulePieMenus(PieMenu menu)
		{
			if (menu != null && !mMenus.Contains(menu))
				mMenus.Insert(0, menu);
		}

		/// <summary>Opens the menu for the target (null: the chart) at the point; false when none is for it.</summary>
		public bool Show(IMapView view, Point point, object target)
		{
			Close();
			foreach (PieMenu menu in mMenus)
			{
				if (!menu.IsFor(target))
					continue;
				mShown = menu;
				mTarget = target;
				mView = view;
				mCenter = point;
				mSurface = view.ViewState.ScreenSurface != null ? view.ViewState.ScreenSurface : view.ToControl();
				if (mSurface != null)
				{
					mSurface.Paint += new PaintEventHandler(Surface_Paint);
					mSurface.Invalidate();
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// A release while the menu is open: the slice under it runs its action (when enabled);
		/// the menu closes either way. True: the view needs a redraw.
		/// </summary>
		public bool MouseUp(IMapView view, Control surface, MouseEventArgs e, ref Rectangle viewRegion)
		{
			if (mShown == null)
				return false;
			PieMenu menu = mShown;
			object target = mTarget;
			IMapView menuView = mView;
			Point center = mCenter;
			int item = menu.GetItemAt(e.X - center.X, e.Y - center.Y, mRadius / 4f);
			Close();
			if (item >= 0 && (e.X - center.X) * (e.X - center.X) + (e.Y - center.Y) * (e.Y - center.Y) <= mRadius * mRadius)
			{
				IAction action = Binder.GetAction((string)menu.Items[item]);
				if (action != null && action.Enabled)
					action.Execute(this, new ActionEventArgs(center.X, center.Y, menu.GetParameters(target, menuView)));
			}
			return true;
		}

		private void Close()
		{
			if (mSurface != null)
			{
				mSurface.Paint -= new PaintEventHandler(Surface_Paint);
				mSurface.Invalidate();
			}
			mShown = null;
			mTarget = null;
			mView = null;
			mSurface = null;
		}

		/// <summary>The action's name as a label: "Action.AddMark" → "Add Mark".</summary>
		private static string Label(string name)
		{
			int dot = name.LastIndexOf('.');
			return Regex.Replace(name.Substring(dot + 1), "([a-z])([A-Z])", "$1 $2");
		}

		private void Surface_Paint(object sender, PaintEventArgs e)
		{
			PieMenu menu = mShown;
			if (menu == null || menu.Items.Count == 0)
				return;
			Graphics g = e.Graphics;
			Rectangle pie = new Rectangle(mCenter.X - mRadius, mCenter.Y - mRadius, 2 * mRadius, 2 * mRadius);
			float sweep = 360f / menu.Items.Count;
			using (Brush back = new SolidBrush(Color.FromArgb(220, Color.WhiteSmoke)))
			using (Brush disabled = new SolidBrush(Color.FromArgb(220, Color.Gainsboro)))
			using (Pen edge = new Pen(Color.DimGray))
			using (Font font = new Font(FontFamily.GenericSansSerif, 8f))
			using (StringFormat centred = new StringFormat())
			{
				centred.Alignment = StringAlignment.Center;
				centred.LineAlignment = StringAlignment.Center;
				for (int i = 0; i < menu.Items.Count; i++)
				{
					string name = (string)menu.Items[i];
					IAction action = Binder.GetAction(name);
					// Slice i is centred on i * sweep clockwise from the top (-90° in GDI+).
					float start = -90f + i * sweep - sweep / 2;
					g.FillPie(action != null && action.Enabled ? back : disabled, pie, start, sweep);
					g.DrawPie(edge, pie, start, sweep);
					double middle = (i * sweep) * Math.PI / 180;
					PointF text = new PointF(mCenter.X + (float)(Math.Sin(middle) * mRadius * 0.62),
						mCenter.Y - (float)(Math.Cos(middle) * mRadius * 0.62));
					g.DrawString(Label(name), font, Brushes.Black, text, centred);
				}
				g.FillEllipse(Brushes.White, mCenter.X - mRadius / 4, mCenter.Y - mRadius / 4, mRadius / 2, mRadius / 2);
				g.DrawEllipse(edge, mCenter.X - mRadius / 4, mCenter.Y - mRadius / 4, mRadius / 2, mRadius / 2);
			}
		}
		#endregion
	}
}
