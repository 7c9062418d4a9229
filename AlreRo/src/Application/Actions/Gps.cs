namespace AlreRo.Application.Actions
{
    using System;
    using AlreRo.Common.Fundamental.Actions;
    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Fundamental.Components;
    using AlreRo.Common.Fundamental.Utility;
    using AlreRo.Common.Interactive.GPS;
    using AlreRo.Common.Interactive.Navigation;
    using AlreRo.Common.Modeling.Orienteering;
    using AlreRo.Common.Fundamental.Foundation;
    using Action = AlreRo.Common.Fundamental.Actions.Action;
    using Track = AlreRo.Common.Modeling.Orienteering.Trajectory;

    /// <summary>
    /// Action to request route information from the GPS
    /// </summary>
    [ActionBinder("Action.GPSRequestRoutes")]
    public class GPSRequestRoutes : GPSRequest
    {
        /// <summary>
        /// Constructor for the GPSRequestRoutes
        /// </summary>
        public GPSRequestRoutes()
            : base("Action.GPSRequestRoutes", ProtocolCapabilites.Routes)
        {
        }
    }

    /// <summary>
    /// Action to request track information from the GPS
    /// </summary>
    [ActionBinder("Action.GPSRequestTracks")]
    public class GPSRequestTracks : GPSRequest
    {
        /// <summary>
        /// Constructor for the GPSRequestTracks
        /// </summary>
        public GPSRequestTracks()
            : base("Action.GPSRequestTracks", ProtocolCapabilites.Tracks)
        {
        }
    }

    /// <summary>
    /// Action to request marker information from the GPS
    /// </summary>
    [ActionBinder("Action.GPSRequestMarkers")]
    public class GPSRequestMarkers : GPSRequest
    {
        /// <summary>
        /// Constructor for the GPSRequestMarkers
        /// </summary>
        public GPSRequestMarkers()
            : base("Action.GPSRequestMarkers", ProtocolCapabilites.Markers)
        {
        }
    }

    /// <summary>
    /// Base abstract class for the request for GPS data
    /// </summary>
    public abstract class GPSRequest : Action
    {
        private Type mType;
        private ProtocolCapabilites mCapabilities;

        /// <summary>
        /// Generic constructor for the GPS Request Action
        /// </summary>
        /// <param name="name">Action Name</param>
        /// <param name="cap">GPS Protocol Capabilities</param>
        public GPSRequest(string name, ProtocolCapabilites cap)
            : base(name)
        {
            // The GPS manager is assumed registered before any request action is built. Connect,
            // disconnect and protocol changes all refresh Enabled.
            GPSManager gpsManager = ((GPSManager)ComponentToolbox.GetComponent("GPSManager"));
            gpsManager.Listener.Connected += Listener_ConnectedChanged;
            gpsManager.Listener.Disconnected += Listener_ConnectedChanged;
            gpsManager.ProtocolChange += Listener_ConnectedChanged;
            mCapabilities = cap;

            // Only single Markers, Routes or Tracks values map to a data type. Combined flags or
            // any other value throw.
            switch (cap)
            {
                case ProtocolCapabilites.Markers:
                    mType = typeof(Marker);
                    break;

                case ProtocolCapabilites.Routes:
                    mType = typeof(Route);
                    break;

                case ProtocolCapabilites.Tracks:
                    mType = typeof(Track);
                    break;

                default:
                    throw new ArgumentException("Invalid ProtocolCapability", "cap");
            }
        }

        /// <summary>
        /// Generic Destructor
        /// </summary>
        ~GPSRequest()
        {
            // The unhooking in the finalizer depends on the GPS manager still being obtainable
            // from the toolbox at that time.
            GPSManager gpsManager = ((GPSManager)ComponentToolbox.GetComponent("GPSManager"));
            gpsManager.Listener.Connected -= Listener_ConnectedChanged;
            gpsManager.Listener.Disconnected -= Listener_ConnectedChanged;
            gpsManager.ProtocolChange -= Listener_ConnectedChanged;
        }

        /// <summary>
        /// Fire Handler for the Property Changes
        /// </summary>
        private void Listener_ConnectedChanged()
        {
            this.OnPropertyChanged();
        }

        /// <summary>
        /// Check for the protocol capabilities
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Enabled needs every bit of this action's capability in the current protocol; for
                // example, a protocol with Routes alone disables Markers.
                return (((GPSManager)ComponentToolbox.GetComponent("GPSManager")).Protocol.ProtocolCapabilites & mCapabilities) == mCapabilities;
            }
        }

        /// <summary>
        /// Execute the GPS request
        /// </summary>
        /// <param name="sender">Selected object of the constructed action</param>
        /// <param name="e">Event Args data regarding the event</param>
        /// <returns>If the constructed action was successful</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ((GPSManager)ComponentToolbox.GetComponent("GPSManager")).Request(mType);
            // The request is sent before the base Execute, so the value returned is the base
            // result and not the result of the request.
            return base.Execute(sender, e);
        }
    }
}
