using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Components.AutoDisplay
{
	/// <summary>
	/// The property control of a colour: shows the colour; a click picks another in the colour
	/// dialog. The dialog's custom colours are shared by every ColorControl and kept with the
	/// program state (OnLoad at the start).
	/// </summary>
	public class ColorControl : Control
	{
		#region Fields
		private const string StateName = "ColorControl.CustomColors";
		private static ProgramState mProgramState;
		private static int[] mCustomColors = new int[0];
		private Color mValue = Color.Black;
		#endregion

		/// <summary>Raised after the user picked another colour.</summary>
		public event EventHandler ValueChanged;

		#region Properties
		public Color Value
		{
			get { return mValue; }
			set { mValue = value; Invalidate(); }
		}
		#endregion

		#region Methods
		/// <summary>Restores the colour dialog's custom colours.</summary>
		public static void OnLoad(ProgramState ps)
		{
			mProgramState = ps;
			if (ps.Contains(StateName))
				mCustomColors = (int[])ps[StateName];
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			using (Brush brush = new SolidBrush(mValue))
				e.Graphics.FillRectangle(brush, ClientRectangle);
			ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			base.OnPaint(e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = mValue;
				dialog.FullOpen = true;
				dialog.CustomColors = mCustomColors;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				mCustomColors = dialog.CustomColors;
				if (mProgramState != null)
					mProgramState[StateName] = mCustomColors;
				Value = dialog.Color;
				if (ValueChanged != null)
					ValueChanged(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
