using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Common.Interactive.Dialogs
{
	/// <summary>
	/// The buttons of a dialog's toolbar, in the order appended, with separators between groups,
	/// and the toolbar that shows them.
	/// </summary>
	public class ToolbarButtons
	{
		#region Fields
		private const int SeparatorWidth = 8;
		private Toolbar mToolbar = new Toolbar();
		private ArrayList mButtons = new ArrayList();
		#endregion

		public ToolbarButtons()
		{
			mToolbar.Dock = DockStyle.Left;
			mToolbar.Height = mToolbar.ItemHeight + 2 * mToolbar.VerticalBorderSpacing;
		}

		#region Properties
		public Toolbar Toolbar
		{
			get { return mToolbar; }
		}

		/// <summary>The buttons appended (no separators).</summary>
		public Control[] Buttons
		{
			get { return (Control[])mButtons.ToArray(typeof(Control)); }
		}
		#endregion

		public void AppendButton(Control button)
		{
			mButtons.Add(button);
			Add(button);
		}

		/// <summary>A gap between two groups of buttons.</summary>
		public void AppendSeperator()
		{
			Label separator = new Label();
			separator.Width = SeparatorWidth;
			Add(separator);
		}

		private void Add(Control control)
		{
			mToolbar.Controls.Add(control);
			mToolbar.ItemCount++;
			int width = mToolbar.HorizontalBorderSpacing;
			foreach (Control c in mToolbar.Controls)
				width += Math.Min(c.Width, mToolbar.ItemWidth) + mToolbar.ItemSpacing;
			mToolbar.Width = width;
		}

		/// <summary>
		/// A toolbar button from the resource images name + "up" (.bmp), else name (.bmp), on the
		/// form colour, bordered while hovered.
		/// </summary>
		public static PushButton MakeButton(string name)
		{
			ResourceManager rm = (ResourceManager)ComponentToolbox.GetComponent("ResourceManager");
			Bitmap image = rm != null ? rm.LoadBitmap(name + "up.bmp") : null;
			if (image == null && rm != null)
				image = rm.LoadBitmap(name + ".bmp");
			PushButton button = new PushButton();
			button.SetImages(image, ProjectAppearance.FormBackColor);
			button.DrawBorderOnHover = true;
			return button;
		}
	}
}
