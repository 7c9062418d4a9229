/*
 * Defines zoom actions that pass a fixed factor to the focused view's ViewState.ZoomByFactor when
 * executed. Each zoom-out class passes the negated factor of its zoom-in twin: one step (±1), two
 * steps (±2), ten steps (±10, Page Up/Page Down), and ±1.25 for the keypad plus and minus. ZoomIn,
 * ZoomOut, ZoomIn2 and ZoomOut2 carry no binder attribute. The bound subclasses supply their names
 * and shortcuts, and the two-step ones add Shift to the plus or minus key.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Application.Actions
{
    public class Zoom : AlreRo.Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// The default of 1 is always overwritten by the constructor.
        /// </summary>
        private double mFactor = 1;

        /// <summary>
        /// The parameter order here is factor, shortcut, name, while the one- and two-step
        /// subclasses take name, shortcut.
        /// </summary>
        public Zoom(double factor, Keys shortcut, string name)
            : base(name)
        {
            mFactor = factor;
            Keys = shortcut;
        }

        #region Overrides
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ActionHelpers.FocusedView.ViewState.ZoomByFactor(mFactor);
            // Always reports success.
            return true;
        }
        #endregion
    }

    #region One step
    public class ZoomIn : Zoom
    {
        public ZoomIn(string name, Keys shortcut) : base(1, shortcut, name) { }
    }

    public class ZoomOut : Zoom
    {
        public ZoomOut(string name, Keys shortcut) : base(-1, shortcut, name) { }
    }
    #endregion

    #region Two Step
    public class ZoomIn2 : Zoom
    {
        public ZoomIn2(string name, Keys shortcut) : base(2, shortcut, name) { }
    }

    public class ZoomOut2 : Zoom
    {
        public ZoomOut2(string name, Keys shortcut) : base(-2, shortcut, name) { }
    }
    #endregion

    #region Ten Step
    [ActionBinder("Action.Keys.ZoomIn10")]
    public class ZoomIn10 : Zoom
    {
        public ZoomIn10() : base(10, Keys.Prior, "Action.Keys.ZoomIn10") { }
    }

    [ActionBinder("Action.Keys.ZoomOut10")]
    public class ZoomOut10 : Zoom
    {
        public ZoomOut10() : base(-10, Keys.Next, "Action.Keys.ZoomOut10") { }
    }
    #endregion

    #region Plus and minus
    [ActionBinder("Action.ZoomIn")]
    public class ZoomInAdd : Zoom
    {
        /// <summary>
        /// The keypad plus uses 1.25, whereas the main-keyboard plus (ZoomInOem) goes through
        /// ZoomIn with a factor of 1.
        /// </summary>
        public ZoomInAdd() : base(1.25, Keys.Add, "Action.ZoomIn") { }
    }

    [ActionBinder("Action.ZoomOut")]
    public class ZoomOutMinus : Zoom
    {
        public ZoomOutMinus() : base(-1.25, Keys.Subtract, "Action.ZoomOut") { }
    }

    [ActionBinder("Action.Keys.ZoomInOem")]
    public class ZoomInOem : ZoomIn
    {
        public ZoomInOem() : base("Action.Keys.ZoomInOem", Keys.Oemplus) { }
    }

    [ActionBinder("Action.Keys.ZoomOutOem")]
    public class ZoomOutOem : ZoomOut
    {
        public ZoomOutOem() : base("Action.Keys.ZoomOutOem", Keys.OemMinus) { }
    }
    #endregion

    #region Shift
    [ActionBinder("Action.Keys.ZoomIn2")]
    public class ZoomIn2Add : ZoomIn2
    {
        /// <summary>
        /// The shortcut combines the Shift modifier flag with the key code in one Keys value.
        /// </summary>
        public ZoomIn2Add() : base("Action.Keys.ZoomIn2", Keys.Shift | Keys.Add) { }
    }

    [ActionBinder("Action.Keys.ZoomOut2")]
    public class ZoomOut2Minus : ZoomOut2
    {
        public ZoomOut2Minus() : base("Action.Keys.ZoomOut2", Keys.Shift | Keys.Subtract) { }
    }

    [ActionBinder("Action.Keys.ZoomIn2Oem")]
    public class ZoomIn2Oem : ZoomIn2
    {
        public ZoomIn2Oem() : base("Action.Keys.ZoomIn2Oem", Keys.Shift | Keys.Oemplus) { }
    }

    [ActionBinder("Action.Keys.ZoomOut2Oem")]
    public class ZoomOut2Oem : ZoomOut2
    {
        public ZoomOut2Oem() : base("Action.Keys.ZoomOut2Oem", Keys.Shift | Keys.OemMinus) { }
    }
    #endregion
}
