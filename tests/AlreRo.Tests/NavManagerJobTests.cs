using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlreRo.Common.Components.AutoDisplay.Printer;
using AlreRo.Common.Fundamental.Actions;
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
using NavManagerControl = AlreRo.Application.Dialogs.NavManager.NavManagerControl;
using SearchControl = AlreRo.Application.Dialogs.NavManager.SearchControl;
using ShipLengthColHeader = AlreRo.Application.Dialogs.NavManager.ShipLengthColHeader;

namespace AlreRo.Tests
{
	/// <summary>
	/// The NavManager's jobs with the managers registered as StartupManager registers them: folders
	/// of a manager, its explorer tree, printing the selection; and the chart cache the chart
	/// printer loads its chart through.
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

		/// <summary>
		/// The NavManager window (NavManager...): a node a manager with its sub-folders; selecting
		/// one lists that folder; F2 renames a sub-folder (not a manager), moving its objects to the
		/// new path; the search lists the objects whose name or description fits; Add To Export Bin
		/// with nothing selected adds nothing; a backup collects the objects without the docking module.
		/// </summary>
		[Fact]
		public void NavManagerWindow_ListsAFolder_RenamesItWithF2_AndSearches()
		{
			Marker alpha = Mark("Alpha", "Mark\\Harbours\\Inner\\;Mark\\Fuel\\");
			Mark("Bravo", null);
			Mark("Charlie", null).Description = "Bravo's mooring";
			Run("Action.NavManager.Show", ActionEventArgs.Empty, form =>
			{
				NavManagerControl nav = AllControls(form).OfType<NavManagerControl>().First();
				TreeView tree = nav.Explorer.TreeViewControl;
				TreeNode marks = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Marks");
				Assert.Contains("Trash Bin", tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
				Assert.Equal(new[] { "Fuel", "Harbours" }, marks.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
				TreeNode inner = marks.Nodes[1].Nodes[0];
				tree.SelectedNode = inner;
				FolderView list = AllControls(nav).OfType<FolderView>().First();
				Assert.Same(alpha, ((ObjectBinItem)Assert.Single(list.FolderViewList.ItemList)).ViewableObject);

				MethodInfo keyUp = typeof(TreeView).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
				tree.SelectedNode = marks;
				keyUp.Invoke(tree, new object[] { new KeyEventArgs(Keys.F2) });
				Assert.False(marks.IsEditing);
				TreeNode harbours = marks.Nodes[1];
				tree.SelectedNode = harbours;
				keyUp.Invoke(tree, new object[] { new KeyEventArgs(Keys.F2) });
				Assert.True(harbours.IsEditing);
				// The name typed, as the tree hands it on when the edit ends.
				typeof(TreeView).GetMethod("OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { new NodeLabelEditEventArgs(harbours, "Ports") });
				Assert.Equal("Mark\\Ports\\Inner\\;Mark\\Fuel\\", alpha.Path);
				Assert.Equal(new[] { "Fuel", "Ports" }, tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Marks").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

				nav.SwitchToSearch();
				// Delete in the list before the search has listed anything.
				typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { new KeyEventArgs(Keys.Delete) });
				TextBox text = AllControls(nav).OfType<SearchControl>().First().Controls.OfType<TextBox>().Single();
				text.Text = "brav";
				typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(text, new object[] { new KeyEventArgs(Keys.Enter) });
				Assert.Equal(new[] { "Bravo", "Charlie" }, list.FolderViewList.ItemList.Cast<ObjectBinItem>().Select(i => ((INavManagerObject)i.ViewableObject).ViewableName).ToArray());

				list.Focus();
				Control toExportBin = (Control)typeof(NavManagerControl).GetField("mExportToCartBtn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(nav);
				typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toExportBin, new object[] { EventArgs.Empty });
				Assert.Empty(((ObjectBin)ComponentToolbox.GetComponent("ExportBin")).ItemList);

				// The backup's collecting step, with no docking module (so no DockManager).
				object user = Enum.Parse(typeof(NavManagerControl).Assembly.GetType("AlreRo.Application.Dialogs.NavManager.BackupType"), "User");
				typeof(NavManagerControl).GetMethod("workerThread_CollectObjects", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(nav, new object[] { null, new DoWorkEventArgs(user) });
				Assert.Contains(alpha, ((ArrayList)typeof(NavManagerControl).GetField("exportList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(nav)).Cast<object>());
				form.Close();
			});
		}

		/// <summary>Properties on a selected mark opens its properties window, where it is renamed.</summary>
		[Fact]
		public void Properties_OpenOnTheSelectedMark_AndRenameIt()
		{
			// The marks are among the chart's objects, as Operative adds them.
			mViews.ObjectManager.Add(Markers);
			Marker alpha = Mark("Alpha", null);
			alpha.IsSelected = true;
			Run("Action.Properties", ActionEventArgs.Empty, form =>
			{
				PropertyGrid grid = AllControls(form).OfType<PropertyGrid>().First();
				Assert.Same(alpha, grid.SelectedObject);
				GridItem root = grid.SelectedGridItem;
				while (root.Parent != null)
					root = root.Parent;
				GridItem name = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(i => i.Label == "Name");
				Assert.Equal("Alpha", name.Value);
				name.PropertyDescriptor.SetValue(grid.SelectedObject, "Harbour mark");
				form.Close();
			});
			Assert.Equal("Harbour mark", alpha.Name);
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
