/*
 * Hosts a single cell in a double-buffered, user-painted panel that repaints on resize. It raises
 * ItemDrag on the first mouse move after a button press. It hands layout to its cell before laying
 * out its own children.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Application.Layouts.Events;
using AlreRo.Application.Layouts.Items;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using Graphics = System.Drawing.Graphics;

namespace AlreRo.Application.Layouts.Panels
{
	public class CellPanel : Panel
	{
		public readonly Cells.CellBase Cell;
		public bool mDragFlag;

		internal CellPanel(Cells.CellBase cell)
		{
			Cell = cell;
			// Cell is assigned before this check, but a null argument still throws before any
			// control style is set.
			if (cell == null)
				throw new ArgumentNullException ("cell");
			SetStyle (ControlStyles.DoubleBuffer, true);
			SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			SetStyle (ControlStyles.UserPaint, true);
			SetStyle (ControlStyles.ResizeRedraw, true);
		}

		#region Color

		public virtual void UpdateColors()
		{
			BackColor	= ((ProgramColors) ComponentToolbox.GetComponent ("ProgramColors")).BackColor;
			ForeColor	= ((ProgramColors) ComponentToolbox.GetComponent ("ProgramColors")).ForeColor;
			Invalidate ();
		}

		#endregion

		#region Drag Notice ;-)

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Pressing arms the flag; the first move after that clears it, so ItemDrag fires at
			// most once per press. Leaving the panel or releasing the button disarms it without
			// firing.
			mDragFlag = true;
			base.OnMouseDown (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (mDragFlag)
			{
				mDragFlag = false;
				if (ItemDrag != null)
					ItemDrag (this);
			}
			base.OnMouseMove (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			mDragFlag = false;
			base.OnMouseLeave (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			mDragFlag = false;
			base.OnMouseUp (e);
		}

		public event DefaultHandler ItemDrag;

		#endregion

		#region Layout

		protected override void OnLayout(LayoutEventArgs levent)
		{
			Cell.OnLayout ();
			// Cell.OnLayout runs on every layout pass, but the base layout only runs when both
			// sides exceed 30 pixels; child controls are resumed either way.
			if ((Height > 30) && (Width > 30))
				base.OnLayout (levent);
			for (int i=0; i<Controls.Count; i++)
				Controls[i].ResumeLayout ();
		}

		#endregion
	}
}
