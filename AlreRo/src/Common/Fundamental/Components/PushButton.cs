using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// A bitmap button that is clicked (OK, Cancel, the toolbar buttons): an image and/or a
	/// caption, a border of its own colour always or while hovered, and a dialog result it gives
	/// its form when clicked (so it can be a form's AcceptButton or CancelButton).
	/// </summary>
	public class PushButton : BitmapButton, IButtonControl
	{
		#region Fields
		private string mCaption = "";
		private bool mAlwaysDrawBorder;
		private bool mDrawBorderOnHover;
		private Color mBorderColor = Color.Black;
		private Size mImageSize = new Size(-1, -1);
		private DialogResult mDialogResult = DialogResult.None;
		#endregion

		#region Properties
		/// <summary>The text drawn in the middle of the button.</summary>
		public string Caption
		{
			get { return mCaption; }
			set { mCaption = value == null ? "" : value; Invalidate(); }
		}

		public bool AlwaysDrawBorder
		{
			get { return mAlwaysDrawBorder; }
			set { mAlwaysDrawBorder = value; Invalidate(); }
		}

		public bool DrawBorderOnHover
		{
			get { return mDrawBorderOnHover; }
			set { mDrawBorderOnHover = value; Invalidate(); }
		}

		public Color BorderColor
		{
			get { return mBorderColor; }
			set { mBorderColor = value; Invalidate(); }
		}

		/// <summary>The size the image is drawn at; (-1, -1) is the image's own size.</summary>
		public Size ImageSize
		{
			get { return mImageSize; }
			set { mImageSize = value; Invalidate(); }
		}

		public DialogResult DialogResult
		{
			get { return mDialogResult; }
			set { mDialogResult = value; }
		}
		#endregion

		/// <summary>
		/// The button's image on a background of that colour; the button takes the image's size
		/// and shows it centred.
		/// </summary>
		public void SetImages(Bitmap image, Color backColor)
		{
			BackColor = backColor;
			UpImage = image;
			CenterImage = true;
			if (image != null)
				Size = new Size(image.Width + 4, image.Height + 4);
		}

		#region IButtonControl
		public void NotifyDefault(bool value)
		{
		}

		public void PerformClick()
		{
			if (Enabled)
				OnClick(EventArgs.Empty);
		}
		#endregion

		protected override void OnClick(EventArgs e)
		{
			Form form = FindForm();
			if (form != null && mDialogResult != DialogResult.None)
				form.DialogResult = mDialogResult;
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (mCaption.Length > 0)
				TextRenderer.DrawText(e.Graphics, mCaption, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
			if (mAlwaysDrawBorder || (mDrawBorderOnHover && State == ButtonState.Hover))
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, mBorderColor, ButtonBorderStyle.Solid);
		}
	}
}
