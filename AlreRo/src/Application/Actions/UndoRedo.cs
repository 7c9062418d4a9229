using AlreRo.Common.Fundamental.Binders;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Edit > Undo. No edit of the program records an undo step, so there is never anything to
	/// undo: the entry stays disabled.
	/// </summary>
	[ActionBinder("Action.Undo")]
	public class Undo : Action
	{
		public Undo()
			: base("Action.Undo")
		{
			Enabled = false;
		}

		/// <summary>The menu text.</summary>
		public override string ToString()
		{
			return "&Undo";
		}
	}

	/// <summary>
	/// Edit > Redo. Like Undo, there is never a step to redo: the entry stays disabled.
	/// </summary>
	[ActionBinder("Action.Redo")]
	public class Redo : Action
	{
		public Redo()
			: base("Action.Redo")
		{
			Enabled = false;
		}

		/// <summary>The menu text.</summary>
		public override string ToString()
		{
			return "&Redo";
		}
	}
}
