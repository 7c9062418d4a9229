using System;

namespace AlreRo.Products.MapCruiser.Application.ToolbarPanel
{
	/// <summary>A place on the main toolbar, showing one button.</summary>
	public class ToolbarItem
	{
		private ToolbarButton mCurrentButton;

		public ToolbarItem(ToolbarButton button)
		{
			mCurrentButton = button;
		}

		/// <summary>Raised when the item shows another button.</summary>
		public event EventHandler CurrentButtonChanged;

		/// <summary>The button the item shows.</summary>
		public ToolbarButton CurrentButton
		{
			get { return mCurrentButton; }
			set
			{
				mCurrentButton = value;
				if (CurrentButtonChanged != null)
					CurrentButtonChanged(this, EventArgs.Empty);
			}
		}
	}

	/// <summary>
	/// A place on the toolbar for a group of buttons (the display categories): it shows one of
	/// them, and a right click picks another from the group.
	/// </summary>
	public class MultiToolbarItem : ToolbarItem
	{
		private ToolbarButton[] mButtons;

		public MultiToolbarItem(ToolbarButton[] buttons)
			: base(buttons[0])
		{
			mButtons = buttons;
		}

		public ToolbarButton[] Buttons
		{
			get { return mButtons; }
		}
	}
}
