using System;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>The main toolbar's drawing tools, with the object managers loaded as Operative loads them.</summary>
	public class ToolbarTests : StartFixture
	{
		private readonly MapView mChart;

		public ToolbarTests()
		{
			mChart = (MapView)mViews.PrimaryView;
			mChart.Size = new Size(400, 300);
			mChart.ViewState.CenterCoordinate = new Coordinate(47.6, -122.3);
			foreach (string name in new[] { "LineAnnotationManager", "TextAnnotationManager", "CircleAnnotationManager", "ZoneManager", "RouteManager", "CorridorManager", "MarkerManager" })
			{
				ProjectedShapeManager manager = (ProjectedShapeManager)ComponentToolbox.GetComponent(name);
				manager.OnLoad(mState);
				mViews.ObjectManager.Add(manager);
			}
			mViews.ObjectManager.Add(SelectBoxManager.Instance);
		}

		/// <summary>Clicks the toolbar's button of the action.</summary>
		private static void Press(string action)
		{
			ToolbarButton button = Array.Find(BCToolbar.MainToolbar.Items, item => item.CurrentButton.ActionName == action).CurrentButton;
			button.ToolbarItem_Click(button.BaseButton, EventArgs.Empty);
		}

		/// <summary>Left clicks on the chart, handed to the ObjectManager as Operative does.</summary>
		private void Click(params int[] xy)
		{
			for (int i = 0; i < xy.Length; i += 2)
				mViews.ObjectManager.MouseDown(mChart, new MouseEventArgs(MouseButtons.Left, 1, xy[i], xy[i + 1], 0));
		}

		private static ProjectedShapeManager Manager(string name)
		{
			return (ProjectedShapeManager)ComponentToolbox.GetComponent(name);
		}

		/// <summary>
		/// Each drawing tool's button, then clicks on the chart (and its button again for the
		/// open-ended ones), makes one object of its kind with the points clicked; the anchor drops
		/// at the vessel; the select box selects what the dragged box holds.
		/// </summary>
		[Fact]
		public void DrawingToolButtons_ThenClicksOnTheChart_MakeTheirObjects()
		{
			var tools = new[] {
				Tuple.Create("Action.Marker.Create", "MarkerManager", new[] { 20, 30 }, false),
				Tuple.Create("Action.Route.Create", "RouteManager", new[] { 100, 100, 200, 150 }, true),
				Tuple.Create("Action.Zone.Create", "ZoneManager", new[] { 10, 10, 50, 10, 50, 50 }, true),
				Tuple.Create("Action.CorridorCreate", "CorridorManager", new[] { 300, 100, 300, 200 }, true),
				Tuple.Create("Action.TextAnnotation.Create", "TextAnnotationManager", new[] { 60, 60 }, false),
				Tuple.Create("Action.CircleAnnotation.Create", "CircleAnnotationManager", new[] { 150, 250, 170, 250 }, false),
				Tuple.Create("Action.LineAnnotation.Create", "LineAnnotationManager", new[] { 250, 250, 350, 280 }, false) };
			foreach (var tool in tools)
			{
				ProjectedShapeManager manager = Manager(tool.Item2);
				int count = manager.Count;
				Press(tool.Item1);
				Click(tool.Item3);
				if (tool.Item4)
					Press(tool.Item1);
				Assert.False(manager.IsCreateMode);
				Assert.Equal(count + 1, manager.Count);
				ProjectedShape shape = manager[count];
				Assert.Equal(tool.Item3.Length / 2, shape.Count);
				Coordinate last = new Coordinate(tool.Item3[tool.Item3.Length - 2], tool.Item3[tool.Item3.Length - 1], mChart.ViewState);
				Assert.Equal(last.LatitudeD, shape[shape.Count - 1].LatitudeD, 9);
			}

			ComponentToolbox.Lookup<NavigationControllerManager>().RealTimeNavigationController.SetPosition(new Coordinate(47.5, -122.4));
			MarkerManager markers = ComponentToolbox.Lookup<MarkerManager>();
			Press("Action.Anchor.Create");
			Marker anchor = markers[markers.Count - 1];
			Assert.Equal(2, markers.Count);
			Assert.Equal(AlarmTrigger.Exit, anchor.Trigger);

			mViews.ObjectManager.DeselectAll();
			Press("Action.SelectBox.Start");
			MouseDragManager.Active.MouseDown(mChart, new Point(10, 20));   // as the chart view hands a drag tool the mouse
			MouseDragManager.Active.MouseUp(mChart, new Point(30, 40));
			Assert.Equal(new object[] { markers[0] }, mViews.ObjectManager.SelectedObjects.ToArray());
		}
	}
}
