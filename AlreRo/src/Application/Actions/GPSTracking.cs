namespace AlreRo.Application.Actions
{
    using System.Windows.Forms;
    using AlreRo.Common.Fundamental.Actions;
    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Fundamental.Components;
    using AlreRo.Common.Fundamental.Foundation;
    using AlreRo.Common.Interactive.Managers;
    using AlreRo.Common.Interactive.Navigation;
    using AlreRo.Common.Fundamental.Utility;

    /// <summary>
    /// Action to toggle the recording of the track
    /// </summary>
    [ActionBinder("Action.GPSTracking")]
    public class GPSTracking : MapModeChangedAction 
    {
        /// <summary>
        /// Constructor for GPS Tracking
        /// </summary>
        public GPSTracking()
            : base("Action.GPSTracking")
        {
            // Ctrl+R toggles track recording.
            this.Shortcut = Shortcut.CtrlR;
            NavigationControllerManager navManager = (NavigationControllerManager)
                ComponentToolbox.GetComponent("NavigationControllerManager");
            // The handler keeps the toggle's On state in step with recording started or stopped
            // elsewhere.
            navManager.Recorder.RecordingChanged += new System.EventHandler(Instance_RecordingChanged);
        }

        /// <summary>
        /// Finalizer for GPS Tracking
        /// </summary>
        ~GPSTracking()
        {
            NavigationControllerManager navManager = (NavigationControllerManager)
                ComponentToolbox.GetComponent("NavigationControllerManager");
            // A new delegate over the same method and target still removes the earlier
            // subscription, because delegates compare equal by target and method.
            navManager.Recorder.RecordingChanged -= new System.EventHandler(Instance_RecordingChanged);
        }

        /// <summary>
        /// Execute for the Tracking mode
        /// </summary>
        /// <param name="sender">Selected Item</param>
        /// <param name="e">Empty Data</param>
        /// <returns>Always true</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            NavigationControllerManager navManager = (NavigationControllerManager)
                ComponentToolbox.GetComponent("NavigationControllerManager");
            // The new state is read back from the recorder, so the button shows what the recorder
            // accepted rather than the requested value.
            bool newState = !navManager.Recorder.IsRecording;
            navManager.Recorder.IsRecording = newState;

            // Only ToggleButton senders are updated directly; other bound controls rely on
            // RecordingChanged.
            ToggleButton toggleButton = sender as ToggleButton;
            if (toggleButton != null)
            {
                toggleButton.IsOn = navManager.Recorder.IsRecording;
            }

            return true;
        }

        /// <summary>
        /// Is the tracking on
        /// </summary>
        public override bool On
        {
            // On reads IsRecording from the manager, while Execute toggles Recorder.IsRecording.
            get { return ((NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager")).IsRecording; }
        }

        /// <summary>
        /// Is the action enabled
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
        private void Instance_RecordingChanged(object sender, System.EventArgs e)
        {
            this.OnPropertyChanged();
        }
    }
}
