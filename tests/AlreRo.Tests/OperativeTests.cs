using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Objects.TrashBin;
using AlreRo.Common.Interactive.PieMenus;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The chart's mouse and keys as Operative routes them: releases to the ObjectManager (or the
	/// open pie menu), keys to the shortcut map first, then to the ObjectManager.
	/// </summary>
	public class OperativeTests
	{
		[Fact]
		public void ChartInput_SelectsByClick_PieMenuAndShortcutRunActions_EscapeEndsCreate()
		{
			string dir = Path.Combine(Path.GetTempPath(), "AlreRo-OperativeTests");
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			IDatabase db = new Database(Path.Combine(dir, "Argus.nsd"), Database.SerializationMode.Binary, false);
			ViewManager views = new ViewManager(new MapManager());
			MapView primary = new MapView(true, views) { Size = new Size(400, 300) };
			MapView secondary = new MapView(false, views);
			views.SetMapViews(primary, secondary);
			ObjectManager om = new ObjectManager(views, primary, secondary);
			views.ObjectManager = om;
			primary.ViewState.CenterCoordinate = new Coordinate(47.6, -122.3);
			MarkerManager markers = new MarkerManager(db, new NumberServer(db));
			PieMenuManager pie = new PieMenuManager(views);
			om.Add(markers);
			om.Add(pie);
			ComponentToolbox.RegisterComponent("ViewManager", views);
			ComponentToolbox.RegisterComponent("TrashBin", new TrashBin(views));
			Binder.AddBinders(new[] { typeof(ViewManager).Assembly });
			Rectangle region = new Rectangle(0, 0, 400, 300);

			// A mark placed by a click in create mode (its release selects it); a left release off
			// it clears the selection, on it (within a few pixels) selects it again.
			markers.Create();
			Assert.Equal(Cursors.Cross, om.GetActiveCursor());
			Assert.True(om.MouseDown(primary, new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0)));
			Marker mark = markers[markers.Count - 1];
			Assert.True(om.MouseUp(primary, new MouseEventArgs(MouseButtons.Left, 1, 200, 150, 0), ref region));
			Assert.True(mark.IsSelected);
			Assert.True(om.MouseUp(primary, new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0), ref region));
			Assert.False(mark.IsSelected);
			om.MouseMove(primary, new MouseEventArgs(MouseButtons.None, 0, 203, 148, 0), ref region);
			Assert.True(om.GetHitDetect(primary));
			Assert.True(om.MouseUp(primary, new MouseEventArgs(MouseButtons.Left, 1, 203, 148, 0), ref region));
			Assert.True(mark.IsSelected);
			om.DeselectAll();

			// Right release on the mark: the objects' pie menu; a release on its third slice
			// (Delete, 144° clockwise from the top) deletes the mark to the trash bin.
			Assert.True(om.MouseUp(primary, new MouseEventArgs(MouseButtons.Right, 1, 200, 150, 0), ref region));
			Assert.True(pie.IsVisible && mark.IsSelected);
			Assert.True(pie.MouseUp(primary, primary, new MouseEventArgs(MouseButtons.Left, 1, 229, 190, 0), ref region));
			Assert.False(pie.IsVisible);
			Assert.DoesNotContain(mark, om.Objects.ToArray());

			// Escape ends create mode (the unplaced mark is dropped); Del runs Action.Delete.
			int count = markers.Count;
			markers.Create();
			Assert.Null(new ShortcutKeysMap(null, new[] { "Action.Delete" }).GetAction(Keys.Escape));
			Assert.True(om.OnKeyDown(primary, primary, new KeyEventArgs(Keys.Escape)));
			Assert.False(markers.IsCreateMode);
			Assert.Equal(count, markers.Count);
			Marker other = (Marker)markers.CreateAndAddProjectedShape();
			other.Add(new Coordinate(47.6, -122.3));
			other.IsSelected = true;
			Assert.True(new ShortcutKeysMap(null, new[] { "Action.Delete" }).Execute(Keys.Delete));
			Assert.Equal(count, markers.Count);
		}
	}
}
