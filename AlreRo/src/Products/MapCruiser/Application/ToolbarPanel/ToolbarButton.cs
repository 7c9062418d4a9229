using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Products.MapCruiser.Application.ToolbarPanel
{
	/// <summary>
	/// A button of the main toolbar: the action Binder finds by its name, the tooltip text and the
	/// bitmap button that shows it. The button is enabled while the action is.
	/// </summary>
	public abstract class ToolbarButton
	{
		#region Fields
		private string mActionName;
		private string mDescription;
		private string mImageName;
		private Image mUpImage;
		private BitmapButton mBaseButton;
		private IAction mAction;
		#endregion

		protected ToolbarButton(string actionName, string description, string imageName)
		{
			mActionName = actionName;
			mDescription = description;
			mImageName = imageName;
		}

		#region Properties
		/// <summary>The name of the button's action, or null (separator).</summary>
		public string ActionName
		{
			get { return mActionName; }
		}

		/// <summary>The tooltip text.</summary>
		public string Description
		{
			get { return mDescription; }
		}

		/// <summary>The button's picture, loaded through the registered ResourceManager.</summary>
		public Image UpImage
		{
			get
			{
				if (mUpImage == null && mImageName != null)
				{
					ResourceManager rm = ComponentToolbox.GetComponent("ResourceManager") as ResourceManager;
					if (rm != null)
						mUpImage = rm.LoadBitmap(mImageName);
				}
				return mUpImage;
			}
		}

		/// <summary>The control that shows the button (created on first use), or null.</summary>
		public BitmapButton BaseButton
		{
			get
			{
				if (mBaseButton == null && mActionName != null)
				{
					mBaseButton = CreateButton();
					mBaseButton.UpImage = UpImage;
					mBaseButton.CenterImage = true;
					mBaseButton.Click += new EventHandler(ToolbarItem_Click);
					Update();
				}
				return mBaseButton;
			}
		}

		/// <summary>True while the button's action is on.</summary>
		public bool IsChecked
		{
			get { return Action != null && Action.On; }
		}

		/// <summary>The action Binder finds by the name, looked up on first use.</summary>
		protected IAction Action
		{
			get
			{
				if (mAction == null && mActionName != null)
				{
					mAction = Binder.GetAction(mActionName);
					if (mAction != null)
						mAction.PropertyChanged += new EventHandler(Action_PropertyChanged);
				}
				return mAction;
			}
		}
		#endregion

		protected virtual BitmapButton CreateButton()
		{
			return new BitmapButton();
		}

		/// <summary>Brings the shown button in line with the action.</summary>
		protected virtual void Update()
		{
			if (mBaseButton != null)
				mBaseButton.Enabled = Action != null && Action.Enabled;
		}

		/// <summary>Runs the button's action.</summary>
		public void ToolbarItem_Click(object sender, EventArgs e)
		{
			if (Action != null)
				Action.Execute(mBaseButton, ActionEventArgs.Empty);
			Update();
		}

		private void Action_PropertyChanged(object sender, EventArgs e)
		{
			Update();
		}
	}

	/// <summary>A toolbar button that runs its action on each click.</summary>
	public class PushToolbarButton : ToolbarButton
	{
		public PushToolbarButton(string actionName, string description, string imageName)
			: base(actionName, description, imageName)
		{
		}
	}

	/// <summary>A toolbar button that shows whether its action is on.</summary>
	public class ToggleToolbarButton : ToolbarButton
	{
		public ToggleToolbarButton(string actionName, string description, string imageName)
			: base(actionName, description, imageName)
		{
		}

		protected override BitmapButton CreateButton()
		{
			return new ToggleButton();
		}

		protected override void Update()
		{
			base.Update();
			ToggleButton button = BaseButton as ToggleButton;
			if (button != null)
				button.IsOn = IsChecked;
		}
	}

	/// <summary>A gap between groups of toolbar buttons.</summary>
	public class Separator : ToolbarButton
	{
		public Separator()
			: base(null, null, null)
		{
		}
	}
}
