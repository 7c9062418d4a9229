using System;
using System.Collections;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Managers
{
	/// <summary>
	/// Hands imported objects to the managers of their kind, asking before an object replaces one
	/// of the same name.
	/// </summary>
	public class ProjectedShapeImporter
	{
		#region Fields
		/// <summary>The registered manager of each kind of object.</summary>
		private static readonly string[,] mManagerNames = new string[,] {
			{ typeof(Marker).FullName, "MarkerManager" },
			{ typeof(Route).FullName, "RouteManager" },
			{ typeof(Zone).FullName, "ZoneManager" },
			{ typeof(Corridor).FullName, "CorridorManager" },
			{ typeof(Trajectory).FullName, "TrackManager" },
			{ typeof(AlreRo.Common.Interactive.Objects.TrackInfo).FullName, "TrackManager" },
			{ typeof(TextAnnotation).FullName, "TextAnnotationManager" },
			{ typeof(LineAnnotation).FullName, "LineAnnotationManager" },
			{ typeof(CircleAnnotation).FullName, "CircleAnnotationManager" },
			{ typeof(AlreRo.Modules.DockingAddOn.Dock).FullName, "DockManager" } };
		#endregion

		private ProjectedShapeImporter()
		{
		}

		/// <summary>The registered manager that keeps objects of the shape's kind, or null.</summary>
		public static ProjectedShapeManager GetManager(ProjectedShape shape)
		{
			for (int i = 0; i < mManagerNames.GetLength(0); i++)
				if (mManagerNames[i, 0] == shape.GetType().FullName)
					return ComponentToolbox.GetComponent(mManagerNames[i, 1]) as ProjectedShapeManager;
			return null;
		}

		/// <summary>
		/// Adds the shape to its manager. An object of the same name already there is replaced
		/// when the user agrees (or agreed for all); otherwise the shape is left out.
		/// False when no manager takes the shape or it was left out.
		/// </summary>
		public static bool Import(ProjectedShape shape, ref bool applyToAll, ref bool replace)
		{
			ProjectedShapeManager manager = GetManager(shape);
			if (manager == null)
				return false;
			ProjectedShape existing = null;
			for (int i = 0; i < manager.Count && existing == null; i++)
				if (manager[i].Name == shape.Name)
					existing = manager[i];
			if (existing != null)
			{
				if (!applyToAll)
					replace = CheckForReplace(manager.Name, shape.Name, true, ref applyToAll, existing, shape);
				if (!replace)
					return false;
				manager.Delete(existing);
			}
			shape.IsSelected = false;
			manager.Add(shape);
			return true;
		}

		/// <summary>
		/// Asks whether the incoming object replaces the one of the same name. With
		/// showApplyToAll the user is also asked whether the answer holds for the rest
		/// (applyToAll set to true).
		/// </summary>
		public static bool CheckForReplace(string kind, string name, bool showApplyToAll, ref bool applyToAll, ProjectedShape existing, ProjectedShape incoming)
		{
			bool replace = MessageBox.Show("A " + kind.ToLower() + " named \"" + name + "\" already exists. Replace it?",
				"Import", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			if (showApplyToAll)
			{
				applyToAll = MessageBox.Show("Give the same answer for the other " + kind.ToLower() + "s of the same name?",
					"Import", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			}
			return replace;
		}
	}
}
