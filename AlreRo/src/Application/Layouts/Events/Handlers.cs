/*
 * Declares the delegate types for panel events; each passes the CellPanel that raised the event
 * and, except DefaultHandler, the matching Windows Forms event args.
 */
using System.Windows.Forms;
using AlreRo.Application.Layouts.Panels;

namespace AlreRo.Application.Layouts.Events
{
    public delegate void PropertyHandler(CellPanel panel, PropertyEventArgs args);
    public delegate void DragHandler    (CellPanel panel, DragEventArgs     args);
    public delegate void PaintHandler   (CellPanel panel, PaintEventArgs    args);
    public delegate void MouseHandler   (CellPanel panel, MouseEventArgs    args);
    public delegate void DefaultHandler (CellPanel panel);
}
