namespace AlreRo.Application.Actions
{
	using System;

	using Xenocode.Client.Attributes.AssemblyLevel;

	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Common.Fundamental.Binders;
	

    using AlreRo.Application.Profiles;

	


	/// <summary>
	/// Invokes the Dash
	/// </summary>
	[UsesType(typeof(ActionBinderAttribute))]
	[UsesType(typeof(ProfileAndLayoutLauncher))]
	
    
	[ActionBinder("Action.ShowOptions.Recording")]
	public class ShowRecordingOptions  : AlreRo.Common.Fundamental.Actions.Action
	{
		/// <summary>
		/// Initializes a new instance of this control
		/// </summary>
		public ShowRecordingOptions()
			: base("Action.ShowOptions.Recording")
		{
        }

        /// <summary>
        /// Executes this action
        /// </summary>
        /// <param name="sender">Sender of the action</param>
        /// <param name="e">Action event arguments</param>
        /// <returns>True if successful, false otherwise</returns>
        public override bool Execute(object sender, ActionEventArgs e)
		{
            // Opens the profile manager on the page titled "Recording Options"; the launcher's
            // result is this action's result.
            return ProfileAndLayoutLauncher.LaunchProfileManager("Recording Options");
		}
	}
}
