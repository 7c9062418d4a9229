using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	/// <summary>Base action that deals with watching for selection changes</summary>
	public abstract class EditAction : Common.Fundamental.Actions.Action
	{
		/// <summary>Constructs a new instance of EditAction</summary>
		public EditAction(string name) : base(name)
		{
			// Subscribing in the constructor makes ViewManager's object manager keep a reference
			// to this action, so it stays reachable for as long as that manager lives.
			ViewManager view = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
			view.ObjectManager.SelectionChanged += new EventHandler(Instance_SelectionChanged);
		}

		///<summary>Destructor for this Action</summary>
		~EditAction()
		{
			// A new delegate to the same method and target equals the one added, so this removal
			// matches it. It runs on the finalizer thread.
			ViewManager view = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
			view.ObjectManager.SelectionChanged -= new EventHandler(Instance_SelectionChanged);
		}

		/// <summary>Determines if the action is enabled.</summary>
		public override bool Enabled
		{
			get
			{
				ViewManager view = (ViewManager) ComponentToolbox.GetComponent("ViewManager");
				// Editing is enabled only while at least one object is selected; a count of zero
				// disables the action.
				return view.ObjectManager.SelectedCount > 0;
			}
		}

		private void Instance_SelectionChanged(object sender, EventArgs e)
		{
			// Raising the property change on each selection change lets bound UI read Enabled
			// again.
			OnPropertyChanged();
		}
	}
}
