/*
 * Passes mouse, drag, paint and property events for a cell panel along a chain of handlers. Each
 * instance holds an optional next handler, and each virtual method hands the same panel and event
 * arguments to it, or does nothing when none is set. A subclass overrides only the events it cares
 * about; calling the base method keeps the event moving down the chain, and leaving it out stops
 * the event there.
 */
using AlreRo.Application.Layouts.Panels;
using System.Windows.Forms;

namespace AlreRo.Application.Layouts.Events
{
    public abstract class EventDelegator
    {
        /// <summary>
        /// Next link in the chain, or null for the last link. Because it is readonly and must
        /// already exist when this instance is built, the chain cannot loop back on itself.
        /// </summary>
        private readonly EventDelegator mDelegate;

        /// <summary>
        /// Pass null to make this the last link; new A(new B(null)) sends each event to A first,
        /// then to B if A's override calls base.
        /// </summary>
        public EventDelegator(EventDelegator del)
        {
            mDelegate = del;
        }

        protected virtual void OnClick(CellPanel panel)
        {
            // With no next link, the event ends here and is dropped.
            if (mDelegate != null)
            {
                mDelegate.OnClick(panel);
            }
        }

        protected virtual void OnDoubleClick(CellPanel panel)
        {
            if (mDelegate != null)
            {
                mDelegate.OnDoubleClick(panel);
            }
        }

        protected virtual void OnMouseUp(CellPanel panel, MouseEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseUp(panel, args);
            }
        }

        protected virtual void OnMouseDown(CellPanel panel, MouseEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseDown(panel, args);
            }
        }

        protected virtual void OnMouseMove(CellPanel panel, MouseEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseMove(panel, args);
            }
        }

        protected virtual void OnMouseWheel(CellPanel panel, MouseEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseWheel(panel, args);
            }
        }

        protected virtual void OnMouseLeave(CellPanel panel)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseLeave(panel);
            }
        }

        protected virtual void OnMouseEnter(CellPanel panel)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseEnter(panel);
            }
        }

        protected virtual void OnMouseHover(CellPanel panel)
        {
            if (mDelegate != null)
            {
                mDelegate.OnMouseHover(panel);
            }
        }

        protected virtual void OnDragDrop(CellPanel panel, DragEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnDragDrop(panel, args);
            }
        }

        protected virtual void OnDragOver(CellPanel panel, DragEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnDragOver(panel, args);
            }
        }

        protected virtual void OnDragEnter(CellPanel panel, DragEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnDragEnter(panel, args);
            }
        }

        protected virtual void OnDragLeave(CellPanel panel)
        {
            if (mDelegate != null)
            {
                mDelegate.OnDragLeave(panel);
            }
        }

        protected virtual void OnItemDrag(CellPanel panel)
        {
            if (mDelegate != null)
            {
                mDelegate.OnItemDrag(panel);
            }
        }

        /// <summary>
        /// All links draw with the same PaintEventArgs, so an override that draws before calling
        /// base lets later links paint over its output.
        /// </summary>
        protected virtual void OnPaint(CellPanel panel, PaintEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnPaint(panel, args);
            }
        }

        protected virtual void OnPropertyChanged(CellPanel panel, PropertyEventArgs args)
        {
            if (mDelegate != null)
            {
                mDelegate.OnPropertyChanged(panel, args);
            }
        }
    }
}
