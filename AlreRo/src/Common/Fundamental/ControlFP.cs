using System;
using System.Runtime.InteropServices;

namespace AlreRo.Common.Fundamental
{
	/// <summary>
	/// Restores the floating-point unit's default control word. The chart engine's controls
	/// leave it changed, which shows as wrong ("blue") numbers in the program's own arithmetic
	/// afterwards; the program calls controlFP after creating them. Only Windows' C runtime
	/// holds _controlfp; elsewhere no engine changes the control word and there is nothing to
	/// restore.
	/// </summary>
	public sealed class ControlFP
	{
		#region Fields
		private const uint _CW_DEFAULT = 0x0009001F;
		private const uint _MCW_ALL = 0x000B001F;
		#endregion

		private ControlFP()
		{
		}

		[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern uint _controlfp(uint newControl, uint mask);

		public static void controlFP()
		{
			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
				_controlfp(_CW_DEFAULT, _MCW_ALL);
		}
	}
}
