namespace AlreRo.Application
{
	/// <summary>
	/// The outcome of StartupManager.Initialize; EntryPoint ends the process with it when the
	/// start fails (the trial timer ends an expired trial with 7).
	/// </summary>
	public enum ErrorCodes
	{
		OK = 0,
		DatabaseInitializationError = 1,
		SecurityExpired = 2,
		UnsupportedColorDepthDetected = 3,
		NavLAYOUTSOpenError = 4
	}
}
