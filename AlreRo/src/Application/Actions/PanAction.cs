/*
 * Defines keyboard pan actions. Each subclass fixes a step of 30 along one axis, together with a
 * binding name and a shortcut key. Execute hands that offset to the focused view's Pan. The file
 * also binds a zoom-box start action to the ZoomBoxManager instance.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping.Zoom;

namespace AlreRo.Application.Actions
{
    public class Pan : AlreRo.Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// Horizontal and vertical offsets; a negative mDX moves left and a negative mDY moves up.
        /// </summary>
        private int mDX;
        private int mDY;

        public Pan(int dx, int dy, string name, Keys shortcut)
            : base(name)
        {
            mDX = dx;
            mDY = dy;
            // Keys is set after base(name) runs, so the shortcut comes from the subclass.
            Keys = shortcut;
        }

        #region Overrides
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ActionHelpers.FocusedView.Pan(mDX, mDY);
            // Always reports success.
            return true;
        }
        #endregion

    }

    [ActionBinder("Action.Keys.PanLeft")]
    public class PanLeft : Pan
    {
        public PanLeft() : base(-30, 0, "Action.Keys.PanLeft", Keys.Left) { }
    }

    [ActionBinder("Action.Keys.PanRight")]
    public class PanRight : Pan
    {
        public PanRight() : base(30, 0, "Action.Keys.PanRight", Keys.Right) { }
    }

    [ActionBinder("Action.Keys.PanUp")]
    public class PanUp : Pan
    {
        public PanUp() : base(0, -30, "Action.Keys.PanUp", Keys.Up) { }
    }

    [ActionBinder("Action.Keys.PanDown")]
    public class PanDown : Pan
    {
        public PanDown() : base(0, 30, "Action.Keys.PanDown", Keys.Down) { }
    }
    
    [ActionBinder("Action.ZoomBox.Start")]
    public class ZoomBoxStart : ManagerAction
    {
        /// <summary>
        /// Unlike the pan actions, this one hands its work to the shared ZoomBoxManager instance.
        /// </summary>
        public ZoomBoxStart() : base("Action.ZoomBox.Start", ZoomBoxManager.Instance) { }
    }
}
