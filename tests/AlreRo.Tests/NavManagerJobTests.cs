using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Common.Components.AutoDisplay.Printer;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.Mapping.Chart;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Objects.TrashBin;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using Xunit;
using FolderView = AlreRo.Application.Dialogs.NavManager.FolderView;
using SearchControl = AlreRo.Application.Dialogs.NavManager.SearchControl;
using ShipLengthColHeader = AlreRo.Application.Dialogs.NavManager.ShipLengthColHeader;

namespace AlreRo.Tests
{
	/// <summary>
	/// The NavManager's jobs with the managers registered as StartupManager registers them: folders
	/// of a manager, its explorer tree, printing the selection; and the chart cache the chart
	/// printer loads its chart through. (NavManagerControl can't load on Mono: it has a field of a
	/// WPF type, EnterTextControl.)
	/// </summary>
	public class NavManagerJobTests : StartFixture
	{
		private MarkerManager Markers { get { return (MarkerManager)ComponentToolbox.GetComponent("MarkerManager"); } }

		private Marker Mark(string name, string path)
		{
			Marker mark = (Marker)Markers.CreateAndAddProjectedShape();
			mark.Name = name;
			mark.Path = path;
			return mark;
		}

		private static string[] Names(ViewableFolder folder) { return folder.ObjectList.Cast<INavManagerObject>().Select(o => o.ViewableName).ToArray(); }

		[Fact]
		public void Folders_MakeMoveCopy_AndDeletingOneSendsItsUnlockedObjectsToTheTrash()
		{
			TrashBin trash = (TrashBin)ComponentToolbox.GetComponent("TrashBin");
			Marker alpha = Mark("Alpha", "Mark\\Harbours\\;Mark\\Fuel\\"), bravo = Mark("Bravo", null), charlie = Mark("Charlie", null);
			bravo.IsLocked = true;
			ViewableFolder root = Markers.ViewableFolders;
			// Sub-folders (from the paths, sorted) first, then the objects in the folder; one object in two folders.
			Assert.Equal(new[] { "Fuel", "Harbours", "Bravo", "Charlie" }, Names(root));
			Assert.Equal(new[] { "Alpha" }, Names(root.GetPath("Mark\\Fuel")));
			Assert.Throws<ArgumentException>(() => root.CreateFolder("a/b"));
			ViewableFolder trips = root.CreateFolder(" Trips ");
			Assert.Equal("Mark\\Trips\\", trips.Path);

			root.MoveTo(bravo, trips);
			root.CopyTo(charlie, trips);
			root.MoveTo(root.GetPath("Mark\\Harbours\\"), trips);
			Assert.Equal("Mark\\Trips\\", bravo.Path);
			Assert.Equal("Mark\\;Mark\\Trips\\", charlie.Path);
			Assert.Equal("Mark\\Trips\\Harbours\\;Mark\\Fuel\\", alpha.Path);
			Assert.Equal(new[] { "Fuel", "Trips", "Charlie" }, Names(root));
			Assert.Equal(new[] { "Harbours", "Bravo", "Charlie" }, Names(trips));

			// Deleting the folder deletes what it holds (the locked mark stays), into the trash bin.
			Assert.True(root.Delete(trips, trips.Path, false));
			Assert.Same(bravo, Assert.Single(Markers.Cast<object>()));
			Assert.Equal(new[] { "Trips" }, Names(root));
			Assert.Equal(new[] { "Bravo" }, Names(trips));
			Assert.Equal(new object[] { alpha, charlie }, trash.ItemList.Cast<ObjectBinItem>().Select(i => i.ViewableObject).ToArray());
			trash.Empty();
			Assert.Empty(trash.ItemList);
		}

		[Fact]
		public void Explorer_ShowsANodePerManagerWithItsSubFolders_AndSelectingOneListsThatFolder()
		{
			Marker alpha = Mark("Alpha", "Mark\\Harbours\\Inner\\");
			Mark("Bravo", null);
			NavManagerStandIn nav = new NavManagerStandIn();
			Explorer explorer = new Explorer(new object[] { Markers, ComponentToolbox.GetComponent("RouteManager"), ComponentToolbox.GetComponent("TrashBin") }, null, nav);
			explorer.TreeViewControl.CreateControl();
			TreeNodeCollection nodes = explorer.TreeViewControl.Nodes;
			Assert.Equal(new[] { "Marks", "Routes", "Trash Bin" }, nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
			TreeNode harbours = Assert.Single(nodes[0].Nodes.Cast<TreeNode>());
			Assert.Equal("Inner", Assert.Single(harbours.Nodes.Cast<TreeNode>()).Text);

			Assert.True(explorer.MoveToNode(alpha));
			Assert.Same(harbours.Nodes[0], nav.ViewableTreeNode);
			ObjectBinItem item = (ObjectBinItem)Assert.Single(((IFolderView)nav.ViewableTreeNode.Object).ItemList);
			Assert.Same(alpha, item.ViewableObject);
		}

		/// <summary>F2 edits a sub-folder's name (not a manager's); the new name moves its objects to the new path.</summary>
		[Fact]
		public void Explorer_RenamingAFolderMovesItsObjectsToTheNewPath()
		{
			Marker alpha = Mark("Alpha", "Mark\\Harbours\\Inner\\;Mark\\Fuel\\");
			Explorer explorer = new Explorer(new object[] { Markers }, null, new NavManagerStandIn());
			explorer.TreeViewControl.CreateControl();
			TreeNode root = explorer.TreeViewControl.Nodes[0], harbours = root.Nodes[1];
			root.BeginEdit();
			Assert.False(root.IsEditing);
			harbours.BeginEdit();
			Assert.True(harbours.IsEditing);
			// The name typed, as the tree hands it on when the edit ends.
			typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(explorer.TreeViewControl, new object[] { new NodeLabelEditEventArgs(harbours, "Ports") });
			Assert.Equal("Mark\\Ports\\Inner\\;Mark\\Fuel\\", alpha.Path);
			explorer.RefreshAll();
			Assert.Equal(new[] { "Fuel", "Ports" }, explorer.TreeViewControl.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
		}

		/// <summary>The NavManager's search lists the registered managers (the DockManager only comes with the docking module).</summary>
		[Fact]
		public void Search_ListsTheRegisteredManagers()
		{
			SearchControl search = new SearchControl(new FolderView(null));
			ComboBox lookIn = search.Controls.OfType<ComboBox>().Single();
			Assert.Equal("ALL", lookIn.Items[0].ToString());
			Assert.Contains("Tracks", lookIn.Items.Cast<object>().Select(i => i.ToString().Trim()));
		}

		/// <summary>A track the TrackManager makes is a TrackInfo: the NavManager's track columns show its boat.</summary>
		[Fact]
		public void TrackColumns_ShowTheBoatOfATrackTheTrackManagerMade()
		{
			TrackManager tracks = ComponentToolbox.Lookup<TrackManager>();
			Trajectory track = (Trajectory)tracks.CreateAndAddProjectedShape();
			ObjectBinItem item = (ObjectBinItem)Assert.Single(tracks.ViewableFolders.ItemList);
			Assert.Equal("N/A", new ShipLengthColHeader().GetText(item));
			track.Shape = new GPSShape();
			Assert.Equal(ComponentToolbox.Lookup<UnitSystem>().FormatObject(new BoatLength(10)), new ShipLengthColHeader().GetText(item));
		}

		[Fact]
		public void Print_WritesTheObjectsReportOverAsManyPagesAsItNeeds()
		{
			// PrintManager.Print hands its report to Printer.Print, whose print dialog is modal, and
			// Mono's print controllers want an installed printer: the report's pages are drawn here
			// as a PrintController asks for them, on 850x1100 pages with 1 inch margins.
			Type report = typeof(PrintManager).GetNestedType("ObjectReport", BindingFlags.NonPublic);
			Func<object[], IPrintHandler> newReport = objects => (IPrintHandler)Activator.CreateInstance(report, new object[] { objects });
			Func<IPrintHandler, Bitmap[]> print = handler =>
			{
				List<Bitmap> pages = new List<Bitmap>();
				handler.BeginPrinting(null, new PrintEventArgs());
				PrintPageEventArgs page;
				do
				{
					Bitmap bitmap = new Bitmap(850, 1100);
					using (Graphics g = Graphics.FromImage(bitmap))
					{
						g.Clear(Color.White);
						page = new PrintPageEventArgs(g, new Rectangle(100, 100, 650, 900), new Rectangle(0, 0, 850, 1100), null);
						handler.PrintPageEventHandler(null, page);
					}
					pages.Add(bitmap);
				} while (page.HasMorePages);
				return pages.ToArray();
			};
			Func<Bitmap, int, int, bool> ink = (bitmap, top, bottom) => Enumerable.Range(top, bottom - top).Any(y => Enumerable.Range(100, 650).Any(x => bitmap.GetPixel(x, y).R < 128));
			Bitmap only = Assert.Single(print(newReport(new object[] { Mark("Alpha", null) })));
			Assert.True(ink(only, 100, 120) && !ink(only, 0, 100) && !ink(only, 1000, 1100));
			IPrintHandler eightMarks = newReport(Enumerable.Range(0, 8).Select(i => (object)Mark("Mark " + i, null)).ToArray());
			Bitmap[] eight = print(eightMarks);
			Assert.True(eight.Length > 2, eight.Length.ToString());
			// Full pages run to the bottom margin and no further; the report begins again on each run.
			Assert.True(ink(eight[0], 970, 1000) && !ink(eight[0], 1000, 1100) && ink(eight[eight.Length - 1], 100, 120));
			Assert.Equal(eight.Length, print(eightMarks).Length);
		}

		[Fact]
		public void ChartCache_LoadsAPictureOnce_SharesItAndFreesItAfterTheLastRelease()
		{
			string file = Path.Combine(mDir, "chart.png");
			using (Bitmap picture = new Bitmap(40, 30))
			{
				using (Graphics g = Graphics.FromImage(picture))
					g.Clear(Color.Red);
				picture.Save(file, ImageFormat.Png);
			}
			ChartInfo info = new ChartInfo(file);
			ChartCache.Status status;
			IRasterChart first = ChartCache.Load("form 1", info, out status, true);
			Assert.Equal(ChartCache.Status.Loaded, status);
			Assert.Same(first, ChartCache.Load("form 2", info, out status, false));
			ChartCache.Release("form 1", info);
			using (Bitmap target = new Bitmap(10, 10))
			{
				Assert.True(first.Draw(target, new Rectangle(0, 0, 20, 20), new Rectangle(0, 0, 10, 10)));
				Assert.Equal(Color.Red.ToArgb(), target.GetPixel(5, 5).ToArgb());
				ChartCache.Release("form 2", info);
				Assert.False(first.Draw(target, new Rectangle(0, 0, 20, 20), new Rectangle(0, 0, 10, 10)));
			}

			Assert.Null(ChartCache.Load("form 1", new ChartInfo(Path.Combine(mDir, "none.png")), out status, true));
			Assert.Equal(ChartCache.Status.NotFound, status);
			File.WriteAllText(Path.Combine(mDir, "text.png"), "no picture");
			Assert.Null(ChartCache.Load("form 1", new ChartInfo(Path.Combine(mDir, "text.png")), out status, true));
			Assert.Equal(ChartCache.Status.Failed, status);
		}

		/// <summary>The NavManager as the explorer reports to it: the node it shows.</summary>
		private class NavManagerStandIn : INavManagerControl
		{
			public ViewableTreeNode ViewableTreeNode { get; set; }
			public void RefreshFolderView() { }
			public void KeyUp(Keys keys) { }
		}

		/// <summary>A chart list entry: the picture file it names.</summary>
		private class ChartInfo : IRasterChartInfo
		{
			public ChartInfo(string file) { FullFilename = file; }
			public string FullFilename { get; private set; }
			public string Filename { get { return Path.GetFileName(FullFilename); } }
			public int OriginalScale { get { return 0; } }
			public object ChartFormat { get { return null; } }
			public bool ShowInRepository { get { return true; } }
			public Size Size { get { return new Size(40, 30); } }
			public Bitmap Thumbnail(IMapView view) { return null; }
			public void GenerateThumbnail(IMapView view) { }
			public void IncrementVersion() { }
		}
	}
}
