using System;

namespace AlreRo.Common.Interactive.Importer
{
	/// <summary>
	/// What shows an import's progress (a wizard page, the import progress dialog): the importer
	/// reports the current file's progress, a status text and each file's outcome.
	/// </summary>
	public interface IProgressable
	{
		/// <summary>Progress of the current file, 0–100.</summary>
		void UpdateProgress(int progress);

		void UpdateStatusMessage(string message);

		/// <summary>The outcome of one file: its name and whether it was imported.</summary>
		void AddMessage(string message, bool pass);
	}
}
