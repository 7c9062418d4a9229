using System;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>Whether a manager entered or left its create mode.</summary>
	public enum CreateMode
	{
		Created,
		Ended
	}

	public delegate void ModeHandler(ICreateableManager manager, CreateMode createMode);

	/// <summary>
	/// A manager the user creates objects with on the chart: while in create mode the mouse on the
	/// chart makes its objects.
	/// </summary>
	public interface ICreateableManager
	{
		bool IsCreateMode { get; }

		/// <summary>Enters create mode; gives back the cursor the chart shows meanwhile.</summary>
		object Create();

		/// <summary>Leaves create mode.</summary>
		void EndCreate();

		event ModeHandler CreatedEvent;
		event ModeHandler EndedEvent;
	}
}
