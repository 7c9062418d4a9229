using System;

namespace AlreRo.Components.QuickStart.Wizards
{
	/// <summary>
	/// A wizard page that shows an import run's progress; the importer gets it as its caller.
	/// </summary>
	public interface IWizardProgress
	{
	}
}
