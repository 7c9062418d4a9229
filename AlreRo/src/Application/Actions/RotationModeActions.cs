using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Mapping.View;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	/// <summary>
	/// Sets which way is up in the focused view (View > Rotation Mode); the view turns at once and
	/// with each new position. Checked while the focused view has the action's mode.
	/// </summary>
	public abstract class RotationModeAction : Action
	{
		public RotationModeAction(string name)
			: base(name)
		{
			ViewManager viewManager = ViewManager.Instance;
			if (viewManager != null)
				viewManager.RotationModeChanged += new EventHandler(ViewManager_RotationModeChanged);
		}

		/// <summary>The mode the action sets.</summary>
		public abstract RotationMode Mode { get; }

		/// <summary>The focused view's rotation mode.</summary>
		protected static RotationMode CurrentMode
		{
			get { return ViewManager.Instance.GetRotationMode(ViewManager.Instance.FocusedView); }
		}

		public override bool On
		{
			get { return CurrentMode == Mode; }
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			SetMode(Mode);
			return true;
		}

		/// <summary>Gives the focused view the mode and tells it in the message strip.</summary>
		protected static void SetMode(RotationMode mode)
		{
			ViewManager.Instance.SetRotationMode(ViewManager.Instance.FocusedView, mode);
			NavigationControllerManager navManager = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navManager != null && !ApplicationManager.StartingUp)
			{
				string[] names = { "North Up", "Course Up", "Heading Up", "Auto" };
				navManager.StartDisplayMessageText("Rotation mode: " + names[(int)mode]);
			}
		}

		private void ViewManager_RotationModeChanged(object sender, EventArgs e)
		{
			OnPropertyChanged();
		}
	}

	[ActionBinder("Action.TrueNorthUp")]
	public class TrueNorthUp : RotationModeAction
	{
		public TrueNorthUp()
			: base("Action.TrueNorthUp")
		{
		}

		public override RotationMode Mode
		{
			get { return RotationMode.TrueNorthUp; }
		}
	}

	[ActionBinder("Action.CourseUp")]
	public class CourseUp : RotationModeAction
	{
		public CourseUp()
			: base("Action.CourseUp")
		{
		}

		public override RotationMode Mode
		{
			get { return RotationMode.CourseUp; }
		}
	}

	[ActionBinder("Action.HeadingUp")]
	public class HeadingUp : RotationModeAction
	{
		public HeadingUp()
			: base("Action.HeadingUp")
		{
		}

		public override RotationMode Mode
		{
			get { return RotationMode.HeadingUp; }
		}
	}

	/// <summary>
	/// Alt+R: steps the focused view's rotation mode North Up, Course Up, Heading Up and back to
	/// North Up (Auto goes to North Up).
	/// </summary>
	[ActionBinder("Action.RotationToggle")]
	public class RotationToggle : RotationModeAction
	{
		public RotationToggle()
			: base("Action.RotationToggle")
		{
			this.Keys = System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.R;
		}

		/// <summary>The mode the next step gives.</summary>
		public override RotationMode Mode
		{
			get
			{
				switch (CurrentMode)
				{
					case RotationMode.TrueNorthUp:
						return RotationMode.CourseUp;
					case RotationMode.CourseUp:
						return RotationMode.HeadingUp;
					default:
						return RotationMode.TrueNorthUp;
				}
			}
		}

		public override bool On
		{
			get { return CurrentMode != RotationMode.TrueNorthUp; }
		}
	}
}
