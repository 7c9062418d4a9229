using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Common.Interactive.Dialogs.LayoutTools
{
	/// <summary>
	/// Fits a designer-made table of controls (rows by their Top, columns by their Left) to the
	/// text they show: text controls grow to their preferred width and the columns to their right
	/// move along so that nothing overlaps.
	/// </summary>
	public sealed class FormLayoutTable
	{
		private FormLayoutTable()
		{
		}

		/// <summary>
		/// Lays out the container's visible controls and returns the size the container needs
		/// to show them all.
		/// </summary>
		public static Size ResizeAndAdjust(Control container, FormLayoutOptions options)
		{
			ArrayList controls = new ArrayList();
			ArrayList lefts = new ArrayList();
			foreach (Control control in container.Controls)
			{
				if (!control.Visible)
					continue;
				controls.Add(control);
				if (!lefts.Contains(control.Left))
					lefts.Add(control.Left);
			}
			lefts.Sort();

			// Widths first, from the controls' original places.
			Hashtable widths = new Hashtable();
			foreach (Control control in controls)
			{
				int width = control.Width;
				if (control is ButtonBase || control is Label)
					width = Math.Max(width, control.GetPreferredSize(Size.Empty).Width);
				widths[control] = width;
			}

			// Each column moves at least as far as the one before it, and far enough to clear
			// the controls left of it in the same row.
			int[] shifts = new int[lefts.Count];
			for (int column = 0; column < lefts.Count; column++)
			{
				int left = (int)lefts[column];
				int shift = column > 0 ? shifts[column - 1] : 0;
				foreach (Control control in controls)
				{
					if (control.Left != left)
						continue;
					foreach (Control other in controls)
					{
						if (other.Top != control.Top || other.Left >= left)
							continue;
						int otherRight = other.Left + shifts[lefts.IndexOf(other.Left)] + (int)widths[other];
						shift = Math.Max(shift, otherRight + options.Spacing - left);
					}
				}
				shifts[column] = shift;
			}

			Size size = Size.Empty;
			foreach (Control control in controls)
			{
				int left = control.Left + shifts[lefts.IndexOf(control.Left)];
				control.SetBounds(left, control.Top, (int)widths[control], control.Height);
				size.Width = Math.Max(size.Width, control.Right + options.Margin);
				size.Height = Math.Max(size.Height, control.Bottom + options.Margin);
			}
			return size;
		}
	}
}
