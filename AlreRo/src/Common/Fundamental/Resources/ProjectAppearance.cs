using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Resources
{
	/// <summary>
	/// The look of the program's forms and controls in the current colour mode: colours dimmed for
	/// dusk and night, the program icon, and buttons drawn with the program's button bitmaps.
	/// StartupManager gives it the bitmaps and icon at start and again on every colour-mode change.
	/// </summary>
	public sealed class ProjectAppearance
	{
		#region Types
		/// <summary>
		/// What FormatControl sets on the controls.
		/// </summary>
		[Flags]
		public enum FormatOptions
		{
			BackColor = 1,
			ForeColor = 2,
			Font = 4,
			TextBackColor = 8
		}
		#endregion

		#region Fields
		private const FormatOptions DEFAULT_OPTIONS = FormatOptions.BackColor | FormatOptions.ForeColor | FormatOptions.Font;

		private static Bitmap mButtonUp;
		private static Bitmap mButtonDown;
		private static Bitmap mButtonHover;
		private static Bitmap mButtonDisabled;
		private static Icon mProgramIcon;
		private static ConditionalWeakTable<Button, object> mSkinnedButtons = new ConditionalWeakTable<Button, object>();
		#endregion

		private ProjectAppearance()
		{
		}

		/// <summary>
		/// Takes the button bitmaps (up, down, under the mouse, disabled) and the program icon of
		/// the current colour mode.
		/// </summary>
		public static void Initialize(Bitmap buttonUp, Bitmap buttonDown, Bitmap buttonHover, Bitmap buttonDisabled, Icon icon)
		{
			mButtonUp = buttonUp;
			mButtonDown = buttonDown;
			mButtonHover = buttonHover;
			mButtonDisabled = buttonDisabled;
			mProgramIcon = icon;
		}

		#region Properties
		public static Icon ProgramIcon
		{
			get { return mProgramIcon; }
		}

		public static Color FormBackColor
		{
			get { return AdjustColor(SystemColors.Control, false); }
		}

		public static Color ControlBackColor
		{
			get { return AdjustColor(SystemColors.ControlLight, false); }
		}

		private static ApplicationColorMode ColorMode
		{
			get
			{
				ResourceManager rm = ComponentToolbox.GetComponent("ResourceManager") as ResourceManager;
				return rm == null ? ApplicationColorMode.Normal : rm.ColorMode;
			}
		}
		#endregion

		#region Colours
		/// <summary>
		/// The colour as the current mode shows it: unchanged by day; at dusk and night darker,
		/// backgrounds more than text and lines (foreground), and at night towards red.
		/// </summary>
		public static Color AdjustColor(Color color, bool foreground)
		{
			switch (ColorMode)
			{
				case ApplicationColorMode.Night:
					return Scale(color, foreground ? 0.7 : 0.35, 1.0);
				case ApplicationColorMode.Night_2:
					return Scale(color, foreground ? 0.5 : 0.12, foreground ? 0.3 : 1.0);
				default:
					return color;
			}
		}

		/// <summary>
		/// The alpha of a highlight laid over the view: lighter at dusk and night, so it doesn't
		/// glare.
		/// </summary>
		public static int AdjustAlpha(int alpha)
		{
			switch (ColorMode)
			{
				case ApplicationColorMode.Night:
					return alpha * 3 / 5;
				case ApplicationColorMode.Night_2:
					return alpha * 2 / 5;
				default:
					return alpha;
			}
		}

		/// <summary>
		/// Scales the colour's brightness; greenAndBlue scales green and blue once more (red shift).
		/// </summary>
		private static Color Scale(Color color, double factor, double greenAndBlue)
		{
			return Color.FromArgb(color.A, (int)(color.R * factor), (int)(color.G * factor * greenAndBlue),
				(int)(color.B * factor * greenAndBlue));
		}
		#endregion

		#region Formatting
		/// <summary>
		/// Colours the form and its controls for the current mode and gives it the program icon.
		/// </summary>
		public static void FormatForm(Form form)
		{
			if (mProgramIcon != null)
				form.Icon = mProgramIcon;
			FormatControl(form);
			form.BackColor = FormBackColor;
		}

		/// <summary>
		/// Colours the control and all controls within it; buttons get the program's bitmaps.
		/// </summary>
		public static void FormatControl(Control control)
		{
			Format(control, DEFAULT_OPTIONS);
			foreach (Control child in control.Controls)
				FormatControl(child);
		}

		/// <summary>
		/// Sets what the options name on the control and on the given controls (not on others
		/// within it).
		/// </summary>
		public static void FormatControl(Control control, FormatOptions options, Control[] controls)
		{
			Format(control, options);
			foreach (Control child in controls)
				Format(child, options);
		}

		private static void Format(Control control, FormatOptions options)
		{
			if ((options & FormatOptions.BackColor) != 0)
				control.BackColor = ControlBackColor;
			if ((options & FormatOptions.TextBackColor) != 0)
				control.BackColor = AdjustColor(SystemColors.Window, false);
			if ((options & FormatOptions.ForeColor) != 0)
				control.ForeColor = AdjustColor(SystemColors.ControlText, true);
			if ((options & FormatOptions.Font) != 0)
				control.Font = Control.DefaultFont;
			Button button = control as Button;
			if (button != null && mButtonUp != null)
				Skin(button);
		}

		/// <summary>
		/// Draws the button with the bitmap of its state; its handlers are attached once.
		/// </summary>
		private static void Skin(Button button)
		{
			button.FlatStyle = FlatStyle.Flat;
			button.FlatAppearance.BorderSize = 0;
			button.BackgroundImageLayout = ImageLayout.Stretch;
			button.BackgroundImage = button.Enabled ? mButtonUp : mButtonDisabled;
			object unused;
			if (mSkinnedButtons.TryGetValue(button, out unused))
				return;
			mSkinnedButtons.Add(button, null);
			button.MouseEnter += delegate { if (button.Enabled) button.BackgroundImage = mButtonHover; };
			button.MouseLeave += delegate { if (button.Enabled) button.BackgroundImage = mButtonUp; };
			button.MouseDown += delegate { if (button.Enabled) button.BackgroundImage = mButtonDown; };
			button.MouseUp += delegate { if (button.Enabled) button.BackgroundImage = mButtonHover; };
			button.EnabledChanged += delegate { button.BackgroundImage = button.Enabled ? mButtonUp : mButtonDisabled; };
		}
		#endregion
	}
}
