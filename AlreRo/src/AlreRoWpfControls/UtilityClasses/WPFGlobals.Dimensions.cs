using System;
using System.Windows;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.AlreRoWpfControls.UtilityClasses
{
	/// <summary>
	/// Where each window was and how big (WPF windows and WinForms forms alike): kept in the
	/// program state under "Dimensions." and the window's name (its type's when unnamed), so a
	/// window opens again as the user left it.
	/// </summary>
	public static partial class WPFGlobals
	{
		private static string DimensionsKey(string name, Type type)
		{
			return "Dimensions." + (name != null && name.Length > 0 ? name : type.Name);
		}

		private static double[] LoadDimensions(string key)
		{
			ProgramState ps = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
			double[] dimensions = ps == null ? null : ps[key] as double[];
			return dimensions != null && dimensions.Length == 4 && dimensions[2] > 0 && dimensions[3] > 0 ? dimensions : null;
		}

		private static void SaveDimensions(string key, double left, double top, double width, double height)
		{
			ProgramState ps = ComponentToolbox.GetComponent("ProgramState") as ProgramState;
			if (ps != null && width > 0 && height > 0)
				ps[key] = new double[] { left, top, width, height };
		}

		/// <summary>Puts the window where it was saved (when it was).</summary>
		public static void LoadDimensions(Window window)
		{
			double[] d = LoadDimensions(DimensionsKey(window.Name, window.GetType()));
			if (d == null)
				return;
			window.WindowStartupLocation = WindowStartupLocation.Manual;
			window.Left = d[0];
			window.Top = d[1];
			window.Width = d[2];
			window.Height = d[3];
		}

		/// <summary>Keeps where the window is and its size.</summary>
		public static void SaveDimensions(Window window)
		{
			SaveDimensions(DimensionsKey(window.Name, window.GetType()), window.Left, window.Top, window.ActualWidth, window.ActualHeight);
		}

		/// <summary>Puts the form where it was saved (when it was).</summary>
		public static void LoadDimensions(System.Windows.Forms.Form form)
		{
			double[] d = LoadDimensions(DimensionsKey(form.Name, form.GetType()));
			if (d == null)
				return;
			form.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			form.Bounds = new System.Drawing.Rectangle((int)d[0], (int)d[1], (int)d[2], (int)d[3]);
		}

		/// <summary>Keeps where the form is and its size (as it is when not minimized or maximized).</summary>
		public static void SaveDimensions(System.Windows.Forms.Form form)
		{
			System.Drawing.Rectangle bounds = form.WindowState == System.Windows.Forms.FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			SaveDimensions(DimensionsKey(form.Name, form.GetType()), bounds.Left, bounds.Top, bounds.Width, bounds.Height);
		}
	}
}
