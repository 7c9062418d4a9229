using System;

namespace AlreRo.Common.Fundamental.Foundation
{
	/// <summary>
	/// Base of the program's own exceptions, so callers can tell them from the runtime's.
	/// </summary>
	public class AlreRoException : Exception
	{
		public AlreRoException(string message) : base(message)
		{
		}

		public AlreRoException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
