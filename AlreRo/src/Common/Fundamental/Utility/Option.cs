using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The general options ("GeneralOptions" in the ComponentToolbox): colour mode, tablet mode,
	/// text cell units, start-up pages and the primary positioning device. Kept in the program
	/// state; the profiles set them from profiles.xml.
	/// </summary>
	[Serializable]
	public partial class Option
	{
		#region Types
		/// <summary>
		/// The device whose position is the own ship's.
		/// </summary>
		public enum PositioningDevice
		{
			GPS,
			AIS
		}
		#endregion

		#region Fields
		private const string STATE_NAME = "GeneralOptions";

		private ApplicationColorMode mApplicationColorMode = ApplicationColorMode.Normal;
		private bool mTabletMode;
		private bool mShowTextCellUnits = true;
		private bool mShowXtd = true;
		private bool mShowWizardonStartup = true;
		private bool mShowOnboardOnStartup;
		private PositioningDevice mPrimaryPositioningDevice = PositioningDevice.GPS;
		#endregion

		#region Events
		/// <summary>
		/// Raised when the colour mode changed (and by OnColorModeChanged when the colours did).
		/// </summary>
		[field: NonSerialized]
		public event EventHandler ColorModeChanged;

		[field: NonSerialized]
		public event EventHandler PrimaryPositioningDeviceChanged;
		#endregion

		#region Properties
		public ApplicationColorMode ApplicationColorMode
		{
			get { return mApplicationColorMode; }
			set
			{
				if (mApplicationColorMode == value)
					return;
				mApplicationColorMode = value;
				OnColorModeChanged();
			}
		}

		/// <summary>
		/// Larger buttons and selectors for touch screens.
		/// </summary>
		public bool TabletMode
		{
			get { return mTabletMode; }
			set { mTabletMode = value; }
		}

		/// <summary>
		/// Whether text cells show the unit after the value.
		/// </summary>
		public bool ShowTextCellUnits
		{
			get { return mShowTextCellUnits; }
			set { mShowTextCellUnits = value; }
		}

		/// <summary>
		/// Whether the cross-track distance lines of the active route are drawn.
		/// </summary>
		public bool ShowXtd
		{
			get { return mShowXtd; }
			set { mShowXtd = value; }
		}

		public bool ShowWizardonStartup
		{
			get { return mShowWizardonStartup; }
			set { mShowWizardonStartup = value; }
		}

		public bool ShowOnboardOnStartup
		{
			get { return mShowOnboardOnStartup; }
			set { mShowOnboardOnStartup = value; }
		}

		public PositioningDevice PrimaryPositioningDevice
		{
			get { return mPrimaryPositioningDevice; }
			set
			{
				if (mPrimaryPositioningDevice == value)
					return;
				mPrimaryPositioningDevice = value;
				if (PrimaryPositioningDeviceChanged != null)
					PrimaryPositioningDeviceChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		/// <summary>
		/// The options kept in the program state, or new defaults kept there.
		/// </summary>
		public static Option Load(ProgramState ps)
		{
			Option option = ps[STATE_NAME] as Option;
			if (option == null)
			{
				option = new Option();
				ps[STATE_NAME] = option;
			}
			return option;
		}

		/// <summary>
		/// Sets the colour mode from a name: Day, Dusk or Night (the menu's names), or the mode's
		/// own name or number. An unknown name leaves the mode as it is.
		/// </summary>
		public void SetApplicationColorMode(string mode)
		{
			switch (mode.Trim().ToLowerInvariant())
			{
				case "day":
				case "normal":
				case "0":
					ApplicationColorMode = ApplicationColorMode.Normal;
					break;
				case "dusk":
				case "1":
					ApplicationColorMode = ApplicationColorMode.Night;
					break;
				case "night":
				case "night_2":
				case "2":
					ApplicationColorMode = ApplicationColorMode.Night_2;
					break;
			}
		}

		public void OnColorModeChanged()
		{
			if (ColorModeChanged != null)
				ColorModeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises the change events once, so every listener takes up options that were set
		/// without them (after a profile was loaded).
		/// </summary>
		public void InvokeChangedEvents()
		{
			OnColorModeChanged();
			if (PrimaryPositioningDeviceChanged != null)
				PrimaryPositioningDeviceChanged(this, EventArgs.Empty);
			OnFontChanged();
			if (BiDirectionalDistanceToolsChanged != null)
				BiDirectionalDistanceToolsChanged(this, EventArgs.Empty);
		}
	}
}
