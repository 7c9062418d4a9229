/*
 * These classes make WinForms menu items mirror an IAction: its text, enabled state and check
 * mark, and they run the action when clicked. When a menu opens, the base class passes its own
 * action to each child's virtual Update. IXLATORMenuItem also refreshes children that were built
 * with the update-on-parent-popup flag. Subclasses override Update to choose what is shown: on/off
 * text, a check mark, the action's string form, or whether the focused map view's scale matches a
 * fixed value.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Application
{
	public abstract class IXLATORActionMenuItem : MenuItem
	{
		protected IAction mAction;

		public IXLATORActionMenuItem(IAction action, string text)
			: base(text)
		{
			mAction = action;
			// Each popup hands this item's action, not each child's own, to every child's Update.
			Popup += new EventHandler(IXLATORActionMenuItem_Popup);

			if (action != null)
			{
				if (action.ShowShortcut)
				{
					ShowShortcut = true;
					// The shortcut is copied only when the action asks for it; a null action
					// leaves the menu default.
					Shortcut = action.Shortcut;
				}
			}
		}

		/// <summary>
		/// This constructor does not subscribe to Popup, so children are not refreshed by the base
		/// popup handler.
		/// </summary>
		public IXLATORActionMenuItem(string text)
			: base(text)
		{
		}

		protected virtual void Update(IAction action)
		{
		}

		private void IXLATORActionMenuItem_Popup(object sender, EventArgs e)
		{
			// Every child must derive from IXLATORActionMenuItem, or this cast throws.
			foreach (IXLATORActionMenuItem item in MenuItems)
				item.Update(mAction);
		}
	}

	public class IXLATORMenuItem : IXLATORActionMenuItem
	{
		private string mOnText;
		private string mOffText;
		private bool mUpdateOnParentPopUp;

		public IXLATORMenuItem(string text) 
			: base(text) 
		{
			// Text-only items act as containers and refresh only children flagged with
			// mUpdateOnParentPopUp.
			Popup += new EventHandler(IXLATORMenuItem_Popup);
			mOffText = text;
			mOnText = text;
		}

		public IXLATORMenuItem(IAction action, string text) 
			: this(action, text, false) 
		{ 
			mOffText = text;
			mOnText = text;
		}

		public IXLATORMenuItem(IAction action, string text, bool updateOnParentPopUp)
			: base(action, text)
		{
			mOffText = text;
			mOnText = text;
			// AddAction calls the most derived Update override here, before that subclass's
			// constructor body runs, so the item shows the action's state at once.
			AddAction(action);
			mUpdateOnParentPopUp = updateOnParentPopUp;
		}

		public IXLATORMenuItem(IAction action, string onText, string offText)
			: base(action, offText)
		{
			mOnText = onText;
			mOffText = offText;
			AddAction(action);
		}

		protected virtual void AddAction(IAction action)
		{
			Update(action);

			if (action != null)
			{
				// Later property changes re-run Update; a null action gets no click handler.
				action.PropertyChanged += new EventHandler(action_PropertyChanged);
				Click += new EventHandler(IXLATORMenuItem_Click);
			}
		}

		void IXLATORMenuItem_Popup(object sender, EventArgs e)
		{
			foreach (MenuItem item in MenuItems)
			{
				IXLATORMenuItem nsItem = item as IXLATORMenuItem;

				if (nsItem != null && nsItem.mUpdateOnParentPopUp)
				{
					// Toggle items get a full refresh, including the check mark; other items only
					// sync Enabled and keep their text.
					IXLATORToggleMenuItem nsToggleItem = item as IXLATORToggleMenuItem;

					if (nsToggleItem != null)
						nsToggleItem.Update(nsItem.mAction);

					else if (nsItem.mAction != null)
						nsItem.Enabled = nsItem.mAction.Enabled;
				}
			}
		}

		private void RemoveAction(IAction action)
		{
			// A new delegate for the same target and method matches the earlier subscription, so
			// this removes it.
			action.PropertyChanged -= new EventHandler(action_PropertyChanged);
			Click -= new EventHandler(IXLATORMenuItem_Click);
		}

		void IXLATORMenuItem_Click(object sender, EventArgs e)
		{
			if (mAction != null)
				mAction.Execute(this, ActionEventArgs.Empty);
		}

		void action_PropertyChanged(object sender, EventArgs e)
		{
			// If the sender is not an IAction, Update gets null and the item is disabled.
			IAction action = sender as IAction;
			Update(action);
		}

		protected override void Update(IAction action)
		{
			if (action != null)
			{
				if (action.On)
					Text = mOnText;
				else
					Text = mOffText;

				Enabled = action.Enabled;
			}
			else
			{
				Text = mOffText;
				Enabled = false;
			}
		}
	}

	public class IXLATORToggleMenuItem : IXLATORMenuItem
	{
		public IXLATORToggleMenuItem(IAction action, string text, bool updateOnParentPopup)
			: base(action, text, updateOnParentPopup) { }

		public IXLATORToggleMenuItem(IAction action, string text) : 
			base(action, text) { }

		protected override void Update(IAction action)
		{
			if (action != null)
			{
				Checked = action.On;
				Enabled = action.Enabled;
			}
			else
			{
				Checked = false;
				Enabled = false;
			}
		}
	}

	public class ChartScaleMenuItem : IXLATORToggleMenuItem
	{
		private double mScale;

		/// <summary>
		/// With a null action no click handler is attached. The parent popup drives Update. For
		/// example, 25000 gives "1 : 25,000" under a culture that uses commas to group digits.
		/// </summary>
		public ChartScaleMenuItem(double scale) : base(null, "1 : " + scale.ToString("N0"), true)
		{
			mScale = scale;
		}

		/// <summary>
		/// The override does not call base, so the Click event is not raised.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			MapView mapView = (MapView)Binder.ExecuteAction("Action.GetFocusedView");
			mapView.ViewState.Scale = mScale;
			mapView.ViewState.Redraw(true);
		}

		protected override void Update(IAction action)
		{
			MapView mapView = (MapView)Binder.ExecuteAction("Action.GetFocusedView");
			// The scale is rounded before the comparison: 24999.6 becomes 25000 and checks the
			// 25000 item, while 24999.4 becomes 24999 and does not.
			int displayScale = (int)Math.Round(mapView.ViewState.Scale);
			Checked = (displayScale == mScale);
			Enabled = true;
		}
	}

	public class IXLATORTextMenuItem : IXLATORMenuItem
	{
		public IXLATORTextMenuItem(IAction action, string text, bool updateOnParentPopup)
			: base(action, text, updateOnParentPopup) { }

		public IXLATORTextMenuItem(IAction action, string text) :
			base(action, text) { }

		protected override void Update(IAction action)
		{
			if (action != null)
			{
				// The action's string form becomes the label, replacing the on and off texts.
				Text = action.ToString();
				Enabled = action.Enabled;
			}
			else
				base.Update(action);
		}
	}
}
