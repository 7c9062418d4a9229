/*
 * Four concrete editors share one base panel and differ only in the manager they add to, the
 * number of positions allowed and the event they raise. Create_Click passes the two text boxes to
 * Create. Create parses every line, checks the count and finds the manager before it makes a
 * shape, so any error leaves no shape behind. The error text is shown under the button, and only
 * on success is OnCreated called, which each subclass turns into its own event.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls.NavManager
{
	/// <summary>
	/// One parameterless event type per editor, raised with no data after a successful Create from
	/// the button.
	/// </summary>
	public delegate void MarkerCreatedEvent();
	public delegate void RouteCreatedEvent();
	public delegate void ZoneCreatedEvent();
	public delegate void DockCreatedEvent();

	/// <summary>
	/// The NavManager's panel for making an object by hand: a name and its positions, one
	/// "latitude, longitude" a line (47° 36.2' N, 122° 20.5' W). Create checks the positions
	/// first, then adds the object to its manager (named by the manager when no name is given).
	/// </summary>
	public abstract class ManualObjectEditor : UserControl
	{
		#region Fields
		private string mManagerName;
		private int mMinimumPoints;
		private int mMaximumPoints;
		private TextBox mName = new TextBox();
		private TextBox mPositions = new TextBox();
		private TextBlock mMessage = new TextBlock();
		#endregion

		protected ManualObjectEditor(string title, string managerName, int minimumPoints, int maximumPoints)
		{
			mManagerName = managerName;
			mMinimumPoints = minimumPoints;
			mMaximumPoints = maximumPoints;
			Width = 360;
			Height = 320;

			StackPanel panel = new StackPanel();
			panel.Margin = new Thickness(8);
			panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold });
			panel.Children.Add(new TextBlock { Text = "Name:" });
			panel.Children.Add(mName);
			// Only an editor allowing a single position, the marker, gets the singular label and a
			// one-line-high box.
			panel.Children.Add(new TextBlock { Text = maximumPoints == 1 ? "Position (latitude, longitude):" : "Positions (latitude, longitude), one a line:" });
			mPositions.AcceptsReturn = true;
			mPositions.Height = maximumPoints == 1 ? 24 : 150;
			mPositions.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			panel.Children.Add(mPositions);
			Button create = new Button { Content = "Create", Width = 80, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Left };
			create.Click += new RoutedEventHandler(Create_Click);
			panel.Children.Add(create);
			mMessage.TextWrapping = TextWrapping.Wrap;
			panel.Children.Add(mMessage);
			Content = panel;
		}

		/// <summary>Raised after the object was added.</summary>
		protected abstract void OnCreated();

		/// <summary>
		/// Reads the positions and adds the object; null on success, else what is wrong.
		/// </summary>
		public string Create(string name, string positions)
		{
			ArrayList points = new ArrayList();
			// Splitting on either CR or LF with empty entries removed handles both kinds of line
			// end, and a null text gives no points.
			foreach (string line in (positions ?? "").Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
			{
				// Lines holding only spaces survive the split, so they are skipped here rather
				// than parsed.
				if (line.Trim().Length == 0)
					continue;
				// Parsing stops at the first bad line, which is reported trimmed. Only
				// FormatException is turned into a message.
				try
				{
					points.Add(Coordinate.Parse(line));
				}
				catch (FormatException)
				{
					return "Not a position: " + line.Trim();
				}
			}
			// With the subclass bounds, the route gets "Give at least 2 positions." for 1
			// position, and the dock gets "Give 2 position(s)." for 1 or 3.
			if (points.Count < mMinimumPoints || points.Count > mMaximumPoints)
				return mMinimumPoints == mMaximumPoints ? "Give " + mMinimumPoints + " position(s)." : "Give at least " + mMinimumPoints + " positions.";
			// A missing component and one that is not a ProjectedShapeManager both give "No
			// <manager name>.".
			ProjectedShapeManager manager = ComponentToolbox.GetComponent(mManagerName) as ProjectedShapeManager;
			if (manager == null)
				return "No " + mManagerName + ".";
			// The shape is created only after all checks pass, then named and filled point by
			// point in the order typed.
			ProjectedShape shape = manager.CreateAndAddProjectedShape();
			if (name != null && name.Trim().Length > 0)
				shape.Name = name.Trim();
			foreach (Coordinate point in points)
				shape.Add(point);
			return null;
		}

		private void Create_Click(object sender, RoutedEventArgs e)
		{
			// Create is public and raises no event itself; only this handler calls OnCreated. An
			// empty message clears an earlier error.
			string error = Create(mName.Text, mPositions.Text);
			mMessage.Text = error ?? "";
			if (error == null)
				OnCreated();
		}
	}

	public class ManualMarkerEditor : ManualObjectEditor
	{
		public event MarkerCreatedEvent MarkerCreated;

		/// <summary>
		/// Exactly one position.
		/// </summary>
		public ManualMarkerEditor()
			: base("New Mark", "MarkerManager", 1, 1)
		{
		}

		protected override void OnCreated()
		{
			if (MarkerCreated != null)
				MarkerCreated();
		}
	}

	public class ManualRouteEditor : ManualObjectEditor
	{
		public event RouteCreatedEvent RouteCreated;

		/// <summary>
		/// Two or more positions, with Int32.MaxValue as the only upper bound.
		/// </summary>
		public ManualRouteEditor()
			: base("New Route", "RouteManager", 2, Int32.MaxValue)
		{
		}

		protected override void OnCreated()
		{
			if (RouteCreated != null)
				RouteCreated();
		}
	}

	public class ManualZoneEditor : ManualObjectEditor
	{
		public event ZoneCreatedEvent ZoneCreated;

		/// <summary>
		/// Three or more positions.
		/// </summary>
		public ManualZoneEditor()
			: base("New Zone", "ZoneManager", 3, Int32.MaxValue)
		{
		}

		protected override void OnCreated()
		{
			if (ZoneCreated != null)
				ZoneCreated();
		}
	}

	/// <summary>A dock is given by its two ends.</summary>
	public class ManualDockEditor : ManualObjectEditor
	{
		public event DockCreatedEvent DockCreated;

		/// <summary>
		/// Exactly two positions, one for each end.
		/// </summary>
		public ManualDockEditor()
			: base("New Dock", "DockManager", 2, 2)
		{
		}

		protected override void OnCreated()
		{
			if (DockCreated != null)
				DockCreated();
		}
	}
}
