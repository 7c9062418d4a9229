/*
 * A panel that clears ControlStyles.Selectable at construction, so it does not take focus itself
 * by selection; its focus handling otherwise just defers to the base Panel.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Dialogs.NavManager
{
    class ToolbarPanel : Panel
    {
        public ToolbarPanel()
        {
            bool b = CanFocus;
            // With Selectable cleared, CanSelect is false and tab navigation passes over this
            // panel.
            SetStyle(ControlStyles.Selectable, false);
            bool c = CanFocus;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }
    }
}
