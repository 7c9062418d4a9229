/*
 * Narrows CellPanel so that Cell returns the Cells.Cell given to the constructor, by casting the
 * base field.
 */
using System.Drawing;
using System.Windows.Forms;
using Graphics = System.Drawing.Graphics;

using AlreRo.Application.Layouts.Events;

namespace AlreRo.Application.Layouts.Panels
{
	internal class CustomPanel : CellPanel
	{
		internal CustomPanel(Cells.Cell cell) : base (cell)
		{}

		#region Properties

		public new Cells.Cell Cell
		{
			get { return (Cells.Cell) base.Cell; }
		}

		#endregion
	}
}
