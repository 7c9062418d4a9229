/*
 * Forwards the _IVisUpdatesXEvents callbacks to the AxVisUpdatesX parent: each callback wraps its
 * arguments in an event-args object and has the parent raise the matching event, with the parent
 * as sender.
 */
namespace LorveDex.UpdateAdmin
{
    using System;

    public class AxVisUpdatesXEventMulticaster : _IVisUpdatesXEvents
    {
        private AxVisUpdatesX parent;

        public AxVisUpdatesXEventMulticaster(AxVisUpdatesX parent)
        {
            this.parent = parent;
        }

        public virtual void SelChanged()
        {
            EventArgs e = new EventArgs();
            this.parent.RaiseOnSelChanged(this.parent, e);
        }

        public virtual void GoToFrame(string guidDS, string guidOB, int xSW, int ySW, int xNE, int yNE)
        {
            // The six callback arguments are passed in their received order into a single args
            // object for handlers.
            _IVisUpdatesXEvents_GoToFrameEvent e = new _IVisUpdatesXEvents_GoToFrameEvent(guidDS, guidOB, xSW, ySW, xNE, yNE);
            this.parent.RaiseOnGoToFrame(this.parent, e);
        }
    }
}
