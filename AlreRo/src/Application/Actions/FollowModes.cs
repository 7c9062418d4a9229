namespace AlreRo.Application.Actions
{
    using System;
    using System.Windows.Forms;
    using AlreRo.Common.Fundamental.Actions;
    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Fundamental.Foundation;
    using AlreRo.Common.Interactive.Managers;
    using AlreRo.Common.Interactive.Mapping;
    using AlreRo.Common.Interactive.Mapping.View;
    using AlreRo.Common.Interactive.Navigation;
    using AlreRo.Common.Modeling.Mapping.View;
    using AlreRo.Common.Modeling.Orienteering;
    using ChartViewOptions = AlreRo.Common.Interactive.Mapping.View.ChartViewOptions;
    using Route = AlreRo.Common.Modeling.Orienteering.Route;
    using ApplicationManager = AlreRo.Common.Fundamental.Foundation.ApplicationManager;

    /// <summary>
    /// <para>
    /// 	Abstract class of the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
    /// </para>
    /// </summary>
    public abstract class FollowModeAction : MapModeChangedAction
    {
        /// <summary>
        /// Action for the construction of the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/> type
        /// </summary>
        /// <param name="name">Name of the Action</param>
        public FollowModeAction(string name)
            : base(name)
        {
            // Both views are hooked so the On state refreshes whichever view changes follow mode,
            // not only the focused one.
            ActionHelpers.PrimaryView.ViewState.FollowModeChanged += ViewState_FollowModeChanged;
            ActionHelpers.SecondaryView.ViewState.FollowModeChanged += ViewState_FollowModeChanged;
        }

        /// <summary>
        /// Finalizer for the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/> Action
        /// </summary>
        ~FollowModeAction()
        {
            // Unhooking here runs only when the finalizer runs, so the handlers keep this action
            // reachable from both view states until then.
            ActionHelpers.PrimaryView.ViewState.FollowModeChanged -= ViewState_FollowModeChanged;
            ActionHelpers.SecondaryView.ViewState.FollowModeChanged -= ViewState_FollowModeChanged;
        }
        
        /// <summary>
        /// Abstract property for the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/> type
        /// </summary>
        public abstract FollowMode Mode { get; }

        /// <summary>
        /// The Execute for this Action
        /// </summary>
        /// <param name="sender">Selected target of the Instance</param>
        /// <param name="e">Generic data regarding the event</param>
        /// <returns>Always true</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Get the current view
            IViewState state = this.State;
            // The manager is cast without a null check; the Point and Ellipse branches below
            // dereference it.
            NavigationControllerManager navManager =
                (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");

            // Center clears any stored point, so PointF.Empty marks that no screen fraction is in
            // use.
            if (this.Mode == FollowMode.Center)
            {
                state.FollowModePointPosition = System.Drawing.PointF.Empty;
            }

            // Point stores the current position as a fraction of the view size. For example, X 300
            // on a width of 600 gives 0.5, so the follow point sits at the middle horizontally.
            if (this.Mode == FollowMode.Point)
            {
                double lon = state.ToScreenPoint(navManager.Position).X;
                double lat = state.ToScreenPoint(navManager.Position).Y;
                float x = (float)(lon / state.Width);
                float y = (float)(lat / state.Height);
                state.FollowModePointPosition = new System.Drawing.PointF(x, y);
            }
            // Ellipse keeps a clone of the current step, so later changes to the navigation step
            // do not move the stored follow step.
            if (this.Mode == FollowMode.Ellipse)
            {
                state.FollowStep = (navManager.CurrentStep).Clone() as Step;
            }
            // The mode is set after the point or step is stored, so anything reacting to
            // FollowModeChanged already sees the new values.
            state.FollowMode = this.Mode;
            this.DisplayFollowModeOnScreen();

            return true;
        }

        /// <summary>
        /// Shows the focused view's follow mode in the message strip; it does nothing if either
        /// manager or the focused view is null.
        /// </summary>
        protected void DisplayFollowModeOnScreen()
        {
            ViewManager viewManager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
            NavigationControllerManager navManager =
                (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");

            if ((navManager != null) && (viewManager != null))
            {
                if (viewManager.FocusedView != null)
                {
                    string modeDescription = string.Empty;

                    // A mode without a case leaves the description empty, and the message then
                    // reads "Follow mode: " with nothing after it.
                    switch (viewManager.FocusedView.ViewState.FollowMode)
                    {
                        case FollowMode.Center:
                            modeDescription = "Center";
                            break;
                        case FollowMode.Ellipse:
                            modeDescription = "Ellipse";
                            break;
                        case FollowMode.Point:
                            modeDescription = "Point";
                            break;
                        case FollowMode.Screen:
                            modeDescription = "Screen";
                            break;
                        case FollowMode.None:
                            modeDescription = "Off";
                            break;
                    }
                    // No message is shown during startup, even when actions run while settings are
                    // being restored.
                    if (!ApplicationManager.StartingUp)
                    {
                        string messageStrip = "Follow mode: " + modeDescription;
                        navManager.StartDisplayMessageText(messageStrip);
                    }
                }
            }
        }

        /// <summary>
        /// Momentum state of whether the action has been executed
        /// Turn off when execution of action is opposite the action path
        /// Turn on when execution of action is in the path directions
        /// </summary>
        public override bool On
        {
            // On compares against the focused view, so a mode that is active only in the other
            // view shows as off.
            get { return this.State.FollowMode == this.Mode; }
        }

        /// <summary>
        /// Boolean for whether the Action is enabled
        /// </summary>
        public override bool Enabled
        {
            get { return true; }
        }

        /// <summary>
        /// Helper method for the firing of the changed Property
        /// </summary>
        /// <param name="sender">Selected target of the Instance</param>
        /// <param name="e">Empty data</param>
        private void ViewState_FollowModeChanged(object sender, EventArgs e)
        {
            // Raising the property change makes bound buttons read On again after any view changes
            // follow mode.
            this.OnPropertyChanged();
        }
        /// <summary>
        /// Primary/Secondary ViewState property
        /// </summary>
        public virtual ViewState State
        {
            // The default target is the focused view. The button subclasses override this to pick
            // a view by preference and follow type.
            get { return (ViewState)ActionHelpers.FocusedView.ViewState; }
        }

        /// <summary>
        /// Get the view state for the approproate view and type of follow mode.
        /// </summary>
        /// <remarks>
        /// 	<para>
        /// 	If the following criteria is not met, returned states are preferred in the following order:
        /// 	<list type="number">
        /// 	<item><see cref="FollowMode.None"/> State</item>
        /// 	<item>Attached State</item>
        /// 	</list>
        /// </para>
        /// </remarks>
        /// <param name="view">Preferred following view type</param>
        /// <param name="type">Preferred following data type</param>
        /// <returns>View state with matched criteria</returns>
        protected ViewState GetState(ChartViewOptions.FollowView view, FollowType type)
        {
            // view0 is the preferred view and view1 is the other one, whichever of primary and
            // secondary was asked for.
            ViewState view0 = null;
            ViewState view1 = null;

            if (view == ChartViewOptions.FollowView.Primary)
            {
                view0 = ActionHelpers.PrimaryView.ViewState as ViewState;
                view1 = ActionHelpers.SecondaryView.ViewState as ViewState;
            }
            else
            {
                view1 = ActionHelpers.PrimaryView.ViewState as ViewState;
                view0 = ActionHelpers.SecondaryView.ViewState as ViewState;
            }

            // A view counts only when its map view has a parent, which means it is being shown.
            // Both view states are assumed non-null here.
            if (view0.MapView.Parent != null)
            {
                // First choice: a shown view already following with the requested type, so
                // toggling acts on the view that is following.
                if (view0.FollowMode != FollowMode.None)
                {
                    if (view0.FollowType == type)
                    {
                        return view0;
                    }
                }
            }
            if ((view1.MapView.Parent != null) && (view1.FollowMode != FollowMode.None))
            {
                if (view1.FollowType == type)
                {
                    return view1;
                }
            }

            // Next choice: a shown view that is not following, so starting a follow does not take
            // over a view busy with another type.
            if (view0.MapView.Parent != null)
            {
                if (view0.FollowMode == FollowMode.None)
                {
                    return view0;
                }
            }
            if (view1.MapView.Parent != null)
            {
                if (view1.FollowMode == FollowMode.None)
                {
                    return view1;
                }
            }

            // Last choices: any shown view, preferred view first, and then the primary view even
            // when it is hidden.
            if (view0.MapView.Parent != null)
            {
                return view0;
            }
            if (view1.MapView.Parent != null)
            {
                return view1;
            }
            return ActionHelpers.PrimaryView.ViewState as ViewState;
        }
    }
    /// <summary>
    /// Action to call the Center follow mode
    /// </summary>
    [ActionBinder("Action.FollowMode.Center")]
    public class FollowMode_Center : FollowModeAction
    {
        /// <summary>
        /// Constructor for the Center model action
        /// </summary>
        public FollowMode_Center()
            : base("Action.FollowMode.Center")
        {
        }

        /// <summary>
        /// Primary method for this action to change the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            get { return FollowMode.Center; }
        }
    }
    /// <summary>
    /// Action to call the Screen follow mode
    /// </summary>
    [ActionBinder("Action.FollowMode.Screen")]
    public class FollowMode_Screen : FollowModeAction
    {
        /// <summary>
        /// Constructor for the Screen model action
        /// </summary>
        public FollowMode_Screen()
            : base("Action.FollowMode.Screen")
        {
        }

        /// <summary>
        /// Primary method for this action to change the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            get { return FollowMode.Screen; }
        }
    }

    /// <summary>
    /// Action to call the Point follow mode
    /// </summary>
    [ActionBinder("Action.FollowMode.Point")]
    public class FollowMode_Point : FollowModeAction
    {
        /// <summary>
        /// Constructor for the Point model action
        /// </summary>
        public FollowMode_Point()
            : base("Action.FollowMode.Point")
        {
        }

        /// <summary>
        /// Primary method for this action to change the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            get { return FollowMode.Point; }
        }
    }

    /// <summary>
    /// Action to call the Ellipse follow mode
    /// </summary>
    [ActionBinder("Action.FollowMode.Ellipse")]
    public class FollowMode_Ellipse : FollowModeAction
    {
        /// <summary>
        /// Constructor for the Ellipse model action
        /// </summary>
        public FollowMode_Ellipse()
            : base("Action.FollowMode.Ellipse")
        {
        }

        /// <summary>
        /// Primary method for this action to change the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            get { return FollowMode.Ellipse; }
        }
    }

    /// <summary>
    /// Action to cycle through the <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
    /// </summary>
    [ActionBinder("Action.FollowMode.Next")]
    public class FollowModeNext : FollowModeAction
    {
        /// <summary>
        /// Constructor for the Next action
        /// </summary>
        public FollowModeNext()
            : base("Action.FollowMode.Next")
        {
            // Alt+O steps through the follow modes.
            this.Shortcut = (Shortcut)(Keys.Alt | Keys.O);
        }

        /// <summary>
        /// Primary method for this action to get the current <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            // Mode reports the focused view's current mode; Execute is overridden, so the base
            // Execute never applies it.
            get { return this.State.FollowMode; }
        }

        /// <summary>
        /// Retrieve the next <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/> in the chain
        /// </summary>
        private FollowMode NextFollowMode
        {
            // The cycle is Point, Center, Ellipse, Screen, None and back to Point. An unlisted
            // mode maps to itself.
            get
            {
                switch (this.State.FollowMode)
                {
                    case FollowMode.Point:
                        return FollowMode.Center;
                    case FollowMode.Center:
                        return FollowMode.Ellipse;
                    case FollowMode.Ellipse:
                        return FollowMode.Screen;
                    case FollowMode.Screen:
                        return FollowMode.None;
                    case FollowMode.None:
                        return FollowMode.Point;
                }
                return this.State.FollowMode;
            }
        }

        /// <summary>
        /// Execute for this override
        /// </summary>
        /// <param name="sender">selected target</param>
        /// <param name="e">Event data</param>
        /// <returns>success</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            IAction action = null;
            switch (this.NextFollowMode)
            {
                case FollowMode.Center:
                    action = Binder.GetAction("Action.FollowMode.Center");
                    break;
                case FollowMode.Ellipse:
                    action = Binder.GetAction("Action.FollowMode.Ellipse");
                   break;
                case FollowMode.Point:
                    action = Binder.GetAction("Action.FollowMode.Point");
                    break;
                case FollowMode.Screen:
                    action = Binder.GetAction("Action.FollowMode.Screen");
                    break;
                case FollowMode.None:
                    // None goes through the Button action, which switches following off only when
                    // a follow is active with FollowType None. Otherwise it restores the previous
                    // mode.
                    action = Binder.GetAction("Action.FollowMode.Button");
                    break;
            }

            if (action != null)
            {
                action.Execute(sender, e);
            }
            return true;
        }
    }

    /// <summary>
    /// Action to toggle between the last <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/> and <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode.None"/>
    /// </summary>
    [ActionBinder("Action.FollowMode.Button")]
    public class FollowModeButton : FollowModeAction
    {
        /// <summary>
        /// Constructor for the Button model action
        /// </summary>
        public FollowModeButton()
            : base("Action.FollowMode.Button")
        {
        }

        /// <summary>
        /// Primary method for this action to get the previous saved <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            get { return ViewOptions.PreviousFollowMode; }
        }

        /// <summary>
        /// Execute for this override
        /// </summary>
        /// <param name="sender">selected target</param>
        /// <param name="e">Event data</param>
        /// <returns>success</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ViewState state = this.State;
            // The state is set up for plain following when nothing is followed or when the view
            // follows another type such as AIS. Otherwise following is switched off.
            if (state.FollowMode == FollowMode.None || state.FollowType != FollowType.None)
            {
                // The stored step and type are cleared before the mode is set, so
                // FollowModeChanged handlers never see a leftover AIS type or ellipse step.
                state.FollowStep = null;
                state.FollowType = FollowType.None;
                state.FollowMode = this.Mode;
            }
            else
            {
                state.FollowMode = FollowMode.None;
            }
            this.DisplayFollowModeOnScreen();
            return true;
        }

        /// <summary>
        /// Momentum state of whether the action has been executed
        /// </summary>
        public override bool On
        {
            get
            {
                ViewState state = this.State;
                // On is true only for plain following, so the AIS button and this button are never
                // both lit for the same view.
                return (state.FollowMode != FollowMode.None && state.FollowType == FollowType.None);
            }
        }

        /// <summary>
        /// Override for the state this action
        /// </summary>
        public override ViewState State
        {
            // The view comes from the navigation follow view in the chart options, preferring a
            // view that already follows with type None.
            get { return this.GetState(ViewManager.Instance.ChartViewOptions.DefaultNavigationFollowView, FollowType.None); }
        }
    }

    /// <summary>
    /// Action to toggle between the last <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/> and <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode.None"/>
    /// </summary>
    [ActionBinder("Action.FollowMode.AISButton")]
    public class FollowModeAISButton : FollowModeAction
    {

        /// <summary>
        /// Constructor for the AISButton model action
        /// </summary>
        public FollowModeAISButton()
            : base("Action.FollowMode.AISButton")
        {
            // When the secondary view is shown or hidden, GetState can pick a different view, so
            // On is re-evaluated.
            ActionHelpers.SecondaryView.ParentChanged += new EventHandler(SecondaryView_ParentChanged);
        }

        /// <summary>
        /// Primary method for this action to get the previous saved <see cref="AlreRo.Common.Interactive.Mapping.View.FollowMode"/>
        /// </summary>
        public override FollowMode Mode
        {
            get { return ViewOptions.PreviousFollowMode; }
        }

        /// <summary>
        /// Execute for this override
        /// </summary>
        /// <param name="sender">selected target</param>
        /// <param name="e">Event data</param>
        /// <returns>success</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ViewState state = this.State;
            // This mirrors the Button action with FollowType AIS. Unlike Button, no follow-mode
            // message is shown.
            if (state.FollowMode == FollowMode.None || state.FollowType != FollowType.AIS)
            {
                state.FollowStep = null;
                state.FollowType = FollowType.AIS;
                state.FollowMode = this.Mode;
            }
            else
            {
                state.FollowMode = FollowMode.None;
            }
            return true;
        }

        /// <summary>
        /// Momentum state of whether the action has been executed
        /// </summary>
        public override bool On
        {
            get
            {
                ViewState state = this.State;
                return (state.FollowMode != FollowMode.None && state.FollowType == FollowType.AIS);
            }
        }

        /// <summary>
        /// Override for the state this action
        /// </summary>
        public override ViewState State
        {
            // The view comes from the AIS follow view option in the chart options, preferring a
            // view that is already following AIS.
            get { return this.GetState(ViewManager.Instance.ChartViewOptions.DefaultAISFollowView, FollowType.AIS); }
        }


        /// <summary>
        /// Helper method for the firing of the changed Property
        /// </summary>
        /// <param name="sender">Selected target of the Instance</param>
        /// <param name="e">Empty data</param>
        private void SecondaryView_ParentChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged();
        }
    }
}
