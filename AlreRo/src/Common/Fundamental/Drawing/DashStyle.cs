namespace AlreRo.Common.Fundamental.Drawing
{
	/// <summary>
	/// The line style of a drawn line (the cross-track lines'); the numbers are those of
	/// System.Drawing.Drawing2D.DashStyle, so a pen takes it by a cast.
	/// </summary>
	public enum DashStyle
	{
		Solid = (int)System.Drawing.Drawing2D.DashStyle.Solid,
		Dash = (int)System.Drawing.Drawing2D.DashStyle.Dash,
		Dot = (int)System.Drawing.Drawing2D.DashStyle.Dot,
		DashDot = (int)System.Drawing.Drawing2D.DashStyle.DashDot,
		DashDotDot = (int)System.Drawing.Drawing2D.DashStyle.DashDotDot
	}
}
