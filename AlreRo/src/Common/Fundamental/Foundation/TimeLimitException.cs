using System;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// Thrown by TimeLimits when the trial records can't be trusted: a time file missing,
	/// unreadable or changed, or the computer's date set back before the last use.
	/// StartupManager counts the program as expired then.
	/// </summary>
	public class TimeLimitException : AlreRoException
	{
		public TimeLimitException(string message) : base(message)
		{
		}

		public TimeLimitException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
