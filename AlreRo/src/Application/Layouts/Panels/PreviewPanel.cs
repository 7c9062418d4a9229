/*
 * A cell-bound panel that accepts dropped data and otherwise paints and handles clicks exactly as
 * CellPanel does.
 */
using System;
using System.Windows.Forms;

using AlreRo.Application.Layouts.Cells;

namespace AlreRo.Application.Layouts.Panels
{
    public class PreviewPanel : CellPanel
    {
        internal PreviewPanel(CellBase cell)
            : base(cell)
        {
            // Makes the panel a drop target; this class overrides no drag events itself.
            this.AllowDrop = true;
        }
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
        }
    }
}
