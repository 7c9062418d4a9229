using System;
using System.Windows;
using System.Windows.Interop;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.UtilityClasses
{
	/// <summary>
	/// What the WPF windows share: making the program's (WinForms) main window their owner, so
	/// they stay on top of it and close with it.
	/// </summary>
	public static partial class WPFGlobals
	{
		/// <summary>
		/// Makes the program's active window the owner of the WPF window.
		/// </summary>
		public static void ReparentWindow(Window window)
		{
			System.Windows.Forms.Form owner = ApplicationManager.ActiveForm;
			if (owner == null || owner.IsDisposed)
				return;
			new WindowInteropHelper(window).Owner = owner.Handle;
		}

		/// <summary>
		/// Makes the program's active window the owner of the WPF window and shows it (not modal).
		/// </summary>
		public static void ReparentAndShowWindow(Window window)
		{
			ReparentWindow(window);
			window.Show();
			window.Activate();
		}
	}
}
