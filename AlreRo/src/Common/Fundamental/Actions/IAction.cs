using System;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Actions
{
	/// <summary>
	/// A command of the program: menus, toolbar buttons, keys and code run it through Binder by
	/// its name, and follow its Enabled and On states through PropertyChanged.
	/// </summary>
	public interface IAction
	{
		/// <summary>
		/// Runs the command; returns true when it did its work.
		/// </summary>
		bool Execute(object sender, ActionEventArgs e);

		/// <summary>
		/// Whether the command can run now.
		/// </summary>
		bool Enabled { get; }

		/// <summary>
		/// Whether a toggle command is on (menus check it or show its "on" text).
		/// </summary>
		bool On { get; }

		/// <summary>
		/// The key that runs the command.
		/// </summary>
		Shortcut Shortcut { get; }

		/// <summary>
		/// Whether menus show the shortcut beside the command.
		/// </summary>
		bool ShowShortcut { get; }

		/// <summary>
		/// Raised when Enabled, On or the text of the command may have changed.
		/// </summary>
		event EventHandler PropertyChanged;
	}
}
