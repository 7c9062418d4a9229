/*
 * Lists a marker manager's objects through a ViewableFolder, builds list rows from them and
 * deletes through the folder, all over a temporary database; a second test draws a route
 * thumbnail. The first test asks ColumnHeaders for a mark's columns. It fills each cell from
 * whichever column interfaces that column implements, then checks that the rows follow later
 * changes to the marks and that deleting moves only the unlocked mark into the registered trash
 * bin. ListFolder gives a row only the list's column collection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using AlreRo.Application.Dialogs.NavManager;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Objects.TrashBin;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Modeling.Orienteering;
using GlacialComponents.Controls.GlacialListView;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The NavManager's browsing: a folder over a manager lists its objects in the columns the
	/// NavManager picks for them, rows follow the objects, selection and delete go through the list.
	/// </summary>
	public class NavManagerTests
	{
		[Fact]
		public void MarkerFolder_ListsTheMarks_RowsFollowThem_AndDeleteSparesLockedOnes()
		{
			// The directory is wiped first so both databases start empty and the marks' names and
			// order are the same on every run.
			string dir = Path.Combine(Path.GetTempPath(), "AlreRo-NavManagerTests");
			if (Directory.Exists(dir))
				Directory.Delete(dir, true);
			IDatabase db = new Database(Path.Combine(dir, "Argus.nsd"), Database.SerializationMode.Binary, false);
			ProgramState ps = ProgramState.Initialize(new Database(Path.Combine(dir, "State.nsd"), Database.SerializationMode.Binary, false));
			NumberServer numbers = new NumberServer(db);
			MarkerManager markers = new MarkerManager(db, numbers);
			TrashBin trash = new TrashBin(null);
			// The components go into the process-wide ComponentToolbox under fixed names before
			// any mark exists, so a lookup by these names finds this test's instances.
			ComponentToolbox.RegisterComponent("TrashBin", trash);
			ComponentToolbox.RegisterComponent("MarkerManager", markers);
			ComponentToolbox.RegisterComponent("IconManager", new IconManager("AlreRo.Products.MapCruiser.Resource.ob"));
			ComponentToolbox.RegisterComponent("UnitSystem", UnitSystem.Load(ps));
			Marker alpha = (Marker)markers.CreateAndAddProjectedShape();
			alpha.Name = "Alpha";
			alpha.Coordinate = new Coordinate(47.6, -122.3);
			Marker bravo = (Marker)markers.CreateAndAddProjectedShape();
			bravo.Name = "Bravo";
			bravo.Coordinate = new Coordinate(47.7, -122.4);
			// Bravo is locked so the delete at the end has one object to spare and one to take.
			bravo.IsLocked = true;

			// The folder lists the manager's marks; the columns are those of a mark.
			ViewableFolder folder = new ViewableFolder(markers);
			// The items follow the manager's order, Alpha then Bravo, in the order they were
			// created.
			ArrayList items = folder.ItemList;
			Assert.Equal(new[] { "Alpha", "Bravo" }, new[] { ((ObjectBinItem)items[0]).ViewableName, ((ObjectBinItem)items[1]).ViewableName });
			// The columns are picked from the first item, a mark; chart, fish and ship columns
			// must not be among them.
			GLVColumn[] columns = new ColumnHeaders().GetColumns((ObjectBinItem)items[0]);
			Assert.IsType<VisibleImageColHeader>(columns[0]);
			Assert.IsType<LockUnlockImageColHeader>(columns[1]);
			Assert.IsType<NameColHeader>(columns[2]);
			Assert.DoesNotContain(columns, c => c is ChartFilenameColHeader || c is FishSpeciesColHeader || c is ShipLengthColHeader);

			// Rows as FolderView makes them: each column fills its cell; a row follows its mark.
			AlreRo.Application.Dialogs.NavManager.ListView list = new AlreRo.Application.Dialogs.NavManager.ListView();
			list.Columns.AddRange(columns);
			foreach (ObjectBinItem item in items)
			{
				// Each row wraps its item and a ListFolder over this list, through which the row
				// reaches the column collection.
				NSGLVItem row = new NSGLVItem(item, new ListFolder(list));
				foreach (GLVColumn column in columns)
				{
					GLVSubItem cell = new GLVSubItem();
					// A column can implement both the text and the image interface, so each check
					// fills its own part of the same cell.
					if (column is IColumnableText)
						cell.Text = ((IColumnableText)column).GetText(item);
					if (column is IColumnableImage)
						cell.ImageIndex = ((IColumnableImage)column).GetImageIndex(item);
					row.SubItems.Add(cell);
				}
				// The checks after the marks change depend on this call having been made once the
				// cells exist.
				row.AddModified();
				list.Items.Add(row);
			}
			Assert.Equal("Alpha", list.Items[0].SubItems[2].Text);
			// Column 1 is the lock image: -1 for unlocked Alpha and a real index for locked Bravo.
			Assert.Equal(-1, list.Items[0].SubItems[1].ImageIndex);
			Assert.NotEqual(-1, list.Items[1].SubItems[1].ImageIndex);
			alpha.IsLocked = true;
			alpha.IsVisible = false;
			alpha.Name = "Alpha 2";
			// Once Alpha is locked, its lock cell matches Bravo's; hiding it clears its visibility
			// image to -1.
			Assert.Equal(list.Items[1].SubItems[1].ImageIndex, list.Items[0].SubItems[1].ImageIndex);
			Assert.Equal(-1, list.Items[0].SubItems[0].ImageIndex);
			Assert.Equal("Alpha 2", list.Items[0].SubItems[2].Text);

			// The selected row gives its object; deleting through the folder spares locked marks.
			alpha.IsLocked = false;
			list.Items[0].Selected = true;
			ObjectBinItem[] selected = list.GetSelectedObjects();
			Assert.Same(alpha, Assert.Single(selected).ViewableObject);
			// Both items are passed; locked Bravo stays in the folder, and Alpha leaves it for the
			// trash bin.
			folder.Delete(new[] { selected[0], (ObjectBinItem)items[1] });
			Assert.Same(bravo, ((ObjectBinItem)Assert.Single(folder.ItemList)).ViewableObject);
			Assert.Contains(trash.ItemList.ToArray(), o => ((ObjectBinItem)o).ViewableObject == alpha);
		}

		[Fact]
		public void Thumbnail_DrawsTheShapeFittedAndLabelled()
		{
			// A two-point leg running south-west to north-east.
			Route route = new Route();
			route.Name = "Home run";
			route.Add(new Coordinate(47.0, -123.0));
			route.Add(new Coordinate(48.0, -122.0));
			using (ProjectedShapePreview preview = new ProjectedShapePreview(null))
			{
				// The bitmap comes back 20 pixels taller than the requested 100 by 100, the extra
				// height being the last argument.
				Bitmap bitmap = ThumbnailCache.GenerateThumbnail(new ObjectBinItem(route, null), new Size(100, 100), preview, 20);
				Assert.Equal(new Size(100, 120), bitmap.Size);
				// The leg runs corner to corner of the margin box through the middle.
				Color middle = bitmap.GetPixel(50, 50);
				Assert.True(middle.B > 100 && middle.R < 100, middle.ToString());
				// A pixel away from the leg keeps the white background.
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(80, 20).ToArgb());
			}
		}

		/// <summary>The folder view a row reports to (FolderView's part: its columns).</summary>
		private class ListFolder : IFolderView
		{
			private GlacialListView mList;

			public ListFolder(GlacialListView list)
			{
				mList = list;
			}

			public GLVColumnCollection ColumnList
			{
				get { return mList.Columns; }
			}

			/// <summary>
			/// Only ColumnList carries data; the item list and the delete members answer null,
			/// false or nothing, because this test deletes through ViewableFolder.
			/// </summary>
			public ArrayList ItemList
			{
				get { return null; }
			}

			public void Delete(ObjectBinItem[] items)
			{
			}

			public bool Delete(ObjectBinItem item, bool confirm)
			{
				return false;
			}

			public bool Delete(AlreRo.Common.Fundamental.Viewable.INavManagerObject obj, string path, bool confirm)
			{
				return false;
			}
		}
	}
}
