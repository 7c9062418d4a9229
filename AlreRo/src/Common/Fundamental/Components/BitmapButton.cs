using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// A flat button drawn from bitmaps: the image of its current state, centred or stretched,
	/// greyed out while disabled.
	/// </summary>
	public class BitmapButton : Control
	{
		/// <summary>The mouse state of the button.</summary>
		public enum ButtonState
		{
			Normal,
			Hover,
			Down
		}

		#region Fields
		private Image mUpImage;
		private bool mCenterImage;
		private ButtonState mButtonState = ButtonState.Normal;
		#endregion

		public BitmapButton()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			BackColor = Color.Transparent;
			Size = new Size(24, 24);
		}

		#region Properties
		/// <summary>The image shown while the button is not pressed.</summary>
		public Image UpImage
		{
			get { return mUpImage; }
			set { mUpImage = value; Invalidate(); }
		}

		/// <summary>True draws the image at its own size in the middle; false stretches it.</summary>
		public bool CenterImage
		{
			get { return mCenterImage; }
			set { mCenterImage = value; Invalidate(); }
		}

		public ButtonState State
		{
			get { return mButtonState; }
			set { SetButtonState(value); }
		}

		/// <summary>The image drawn now; subclasses choose it from their own state.</summary>
		protected virtual Image CurrentImage
		{
			get { return mUpImage; }
		}
		#endregion

		#region Mouse
		private void SetButtonState(ButtonState state)
		{
			mButtonState = state;
			Invalidate();
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			SetButtonState(ButtonState.Hover);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			SetButtonState(ButtonState.Normal);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
				SetButtonState(ButtonState.Down);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			SetButtonState(ClientRectangle.Contains(e.Location) ? ButtonState.Hover : ButtonState.Normal);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			Invalidate();
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Image image = CurrentImage;
			if (image == null)
				return;
			Rectangle dest = ClientRectangle;
			if (mCenterImage)
				dest = new Rectangle((Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
			if (mButtonState == ButtonState.Down)
				dest.Offset(1, 1);
			if (Enabled)
				e.Graphics.DrawImage(image, dest);
			else
				ControlPaint.DrawImageDisabled(e.Graphics, image, dest.X, dest.Y, BackColor);
			if (mButtonState == ButtonState.Hover && Enabled)
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
		}
	}
}
