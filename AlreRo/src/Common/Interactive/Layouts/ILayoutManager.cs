using System;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Common.Interactive.Layouts
{
	/// <summary>
	/// The manager of the program's main windows and their layouts, as the rest of the
	/// framework sees it: its saved state, its windows as a whole and the request to exit.
	/// </summary>
	public interface ILayoutManager
	{
		/// <summary>Raised when the last window closes or the user exits.</summary>
		event EventHandler Exit;

		bool ToolbarVisible { get; set; }

		int WindowCount { get; }

		void OnLoad(ProgramState ps);

		void OnClose(ProgramState ps);

		void HideAll();

		void ShowAll();

		void CloseAll();

		void UpdateColors();
	}
}
