namespace AlreRo.Application.Actions
{
    using System;
    using System.Windows.Forms;
    using AlreRo.Common.Fundamental.Actions;
    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Fundamental.Components;
    using AlreRo.Common.Fundamental.Foundation;
    using AlreRo.Common.Fundamental.Utility;
    using AlreRo.Common.Interactive.Managers;
    using AlreRo.Common.Interactive.Mapping.View;
    using AlreRo.Common.Modeling.Mapping;
    using AlreRo.Common.Modeling.Mapping.View;
    using Action = AlreRo.Common.Fundamental.Actions.Action;

    /// <summary>
    /// Action to toggle on and off the GPS primary positioning source
    /// </summary>
    [ActionBinder("Action.PrimaryGPS")]
    public class PrimaryGPS : Action
    {
        /// <summary>
        /// Constructor for the primary GPS action
        /// </summary>
        public PrimaryGPS()
            : base("Action.PrimaryGPS")
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDeviceChanged += Instance_PrimaryPositioningDeviceChanged;
        }

        /// <summary>
        /// Finalizer for primary GPS
        /// </summary>
        ~PrimaryGPS()
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDeviceChanged -= Instance_PrimaryPositioningDeviceChanged;
        }

        /// <summary>
        /// Action Execute command for the GPS Toggle
        /// </summary>
        /// <param name="sender">Instance of Action sender</param>
        /// <param name="e">Data for generic Action invokes</param>
        /// <returns>Boolean</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDevice = Option.PositioningDevice.GPS;
            // Execution only sets GPS as the source and never switches it off. The option's change
            // event then updates On for both source actions.
            return true;
        }

        /// <summary>
        /// Is the Action fired to turn GPS on
        /// </summary>
        public override bool On
        {
            // On reads the shared option, so the GPS and AIS actions stay mutually exclusive.
            get { return ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDevice == Option.PositioningDevice.GPS; }
        }

        /// <summary>
        /// Helper method for the primary GPS
        /// </summary>
        /// <param name="sender">Selected Item</param>
        /// <param name="e">Empty Data</param>
        private void Instance_PrimaryPositioningDeviceChanged(object sender, EventArgs e)
        {
            // Raising the property change lets bound controls redraw their checked state when the
            // source is changed elsewhere.
            this.OnPropertyChanged();
        }
    }

    /// <summary>
    /// Action to toggle on and off for the AIS primary positioning source
    /// </summary>
    [ActionBinder("Action.PrimaryAIS")]
    public class PrimaryAIS : Action
    {
        /// <summary>
        /// Constructor for the primary AIS Action
        /// </summary>
        public PrimaryAIS()
            : base("Action.PrimaryAIS")
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDeviceChanged += Instance_PrimaryPositioningDeviceChanged;
        }

        /// <summary>
        /// Finalizer for primary AIS Action
        /// </summary>
        ~PrimaryAIS()
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDeviceChanged -= Instance_PrimaryPositioningDeviceChanged;
        }

        /// <summary>
        /// Action Execute command for the AIS Toggle
        /// </summary>
        /// <param name="sender">Instance of Action sender</param>
        /// <param name="e">Data for generic Action invokes</param>
        /// <returns>Boolean</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDevice = Option.PositioningDevice.AIS;
            // Selecting AIS replaces GPS as the primary source; the option holds a single device.
            return true;
        }

        /// <summary>
        /// Is the Action fired to turn AIS on
        /// </summary>
        public override bool On
        {
            // On is true only while AIS is the selected device.
            get { return ((Option)ComponentToolbox.GetComponent("GeneralOptions")).PrimaryPositioningDevice == Option.PositioningDevice.AIS; }
        }

        /// <summary>
        /// Helper method for the primary AIS
        /// </summary>
        /// <param name="sender">Selected Item</param>
        /// <param name="e">Empty Data</param>
        private void Instance_PrimaryPositioningDeviceChanged(object sender, EventArgs e)
        {
            // Raising the property change keeps this toggle in step with the GPS toggle through
            // the same event.
            this.OnPropertyChanged();
        }
    }
}
