namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Hands a start-up message to the splash screen on its dispatcher.
	/// </summary>
	public delegate void UpdateSplashScreenDelegate(string message);
}
