/*
 * Reads layout XML files into a Form through Layout.Load and reaches the LayoutParser type by
 * reflection to write, verify and read them. FakeChart is registered under the binder name that
 * the header's custom item uses, so a layout's chart cell has something to create. The constructor
 * opens three databases in a temporary folder, initialises program state from the primary one,
 * registers colours and general options, and adds the binders of both assemblies; Dispose closes
 * the databases and removes the folder. The tests cover a round trip through Write and Read, a
 * file failing the schema, an outside schema that must not be fetched, and how fixed, percent and
 * fill widths share a row.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Application.Layouts.Cells;
using AlreRo.Application.Layouts.Panels;
using AlreRo.Common.Fundamental.Foundation;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// Ties the binder name to the static Create property, with Dispose as the destroy member.
	/// </summary>
	[AlreRo.Common.Fundamental.Binders.CustomBinder("Custom.Views.Primary", Create = "Create", Destroy = "Dispose")]
	public class FakeChart : UserControl { public static FakeChart Create { get { return new FakeChart(); } } }

	/// <summary>
	/// Layout files: read into cells and items, written back, checked against Layout.xsd; cells
	/// sized by their fixed, percent and fill dimensions.
	/// </summary>
	public class LayoutTests : IDisposable
	{
		static readonly Type P = typeof(Layout).Assembly.GetType("AlreRo.Application.Layouts.LayoutParser");
		/// <summary>
		/// Invokes the first public method of LayoutParser with the given name and argument count
		/// as a static call (null target); if none fits, it throws with the method name as message.
		/// </summary>
		static object Call(string m, params object[] a) { foreach (var mi in P.GetMethods()) if (mi.Name == m && mi.GetParameters().Length == a.Length) return mi.Invoke(null, a); throw new Exception(m); }
		private readonly string mDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		private readonly AlreRo.Common.Fundamental.Database.DatabaseManager mDatabases;

		public LayoutTests()
		{
			Directory.CreateDirectory(mDir);
			AlreRo.Common.Fundamental.Database.Formatter.Binder.Product = "Argus";
			AlreRo.Common.Fundamental.Database.Formatter.Binder.Version = new Version(3, 3, 0, 758);
			mDatabases = new AlreRo.Common.Fundamental.Database.DatabaseManager(Path.Combine(mDir, "Argus.nsd"), Path.Combine(mDir, "Charts.nsd"), Path.Combine(mDir, "Tracks.nsd"));
			mDatabases.Open();
			AlreRo.Common.Fundamental.Utility.ProgramState ps = AlreRo.Common.Fundamental.Utility.ProgramState.Initialize(mDatabases.Primary);
			ComponentToolbox.RegisterComponent("ProgramColors", AlreRo.Common.Fundamental.Resources.ProgramColors.OnLoad(ps));
			ComponentToolbox.RegisterComponent("GeneralOptions", AlreRo.Common.Fundamental.Utility.Option.Load(ps));
			// Both assemblies are read so that FakeChart's binder is found alongside the
			// application's own.
			AlreRo.Common.Fundamental.Binders.Binder.AddBinders(new[] { typeof(Layout).Assembly, typeof(LayoutTests).Assembly });
		}

		public void Dispose()
		{
			mDatabases.Close();
			// With KEEP set the folder is kept and its path printed, so the written files can be
			// inspected.
			if (Environment.GetEnvironmentVariable("KEEP") == null) Directory.Delete(mDir, true); else Console.WriteLine("DIR " + mDir);
		}

		private string WriteFile(string name, string xml)
		{
			string path = Path.Combine(mDir, name);
			File.WriteAllText(path, xml);
			return path;
		}

		/// <summary>
		/// Opens layout and mainForm without closing them; each test appends a body and the closing
		/// tags. Its mainForm background is White, the colour Read hands back below.
		/// </summary>
		private const string Header = "<?xml version=\"1.0\" encoding=\"utf-8\"?><layout xmlns=\"http://tempuri.org/Layout.xsd\"><items><custom name=\"Chart\" binder=\"Custom.Views.Primary\" selectorTitle=\"Chart\" selectable=\"true\" /></items><mainForm forecolor=\"Black\" backcolor=\"White\">";

		[Fact]
		public void LayoutFile_IsReadIntoCells_WrittenBack_AndReadAgain()
		{
			// A row spaced 4, holding a fixed 100-wide cell and a "2*" column that splits into a
			// 25% cell and a fill cell with the chart.
			string file = WriteFile("Two.nsl", Header +
				"<row name=\"main\" spacing=\"4\"><empty name=\"left\" width=\"100\" height=\"*\" selector=\"true\" />" +
				"<column name=\"right\" width=\"2*\" backcolor=\"Navy\"><empty name=\"top\" height=\"25%\" /><custom name=\"chart\" item=\"Chart\" height=\"*\" /></column></row></mainForm></layout>");
			using (Form form = new Form())
			{
				Layout layout;
				using (Stream stream = File.OpenRead(file))
					layout = Layout.Load(null, form, stream, "Two", true);
				Assert.NotNull(layout);

				string copy = Path.Combine(mDir, "Copy.nsl");
				// The layout just loaded is written to a copy, which must pass the schema before
				// it is read again.
				Call("Write", copy, layout);
				using (Stream stream = File.OpenRead(copy))
					Assert.True((bool)Call("Verify", stream, false, false));

				Hashtable items = new Hashtable();
				Color back, fore;
				CellBase root;
				using (Stream stream = File.OpenRead(copy))
				{ object[] a = { stream, layout, true, items, null, null }; root = (CellBase)P.GetMethod("Read").Invoke(null, a); back = (Color)a[4]; fore = (Color)a[5]; }
				Row row = Assert.IsType<Row>(root);
				Assert.Equal(Color.White, back);
				// The parsing rule: "4" becomes Fixed 4, "2*" becomes Fill 2 and "25%" becomes
				// Percent 25.
				Assert.Equal(new Dimension(4f, Dimension.SizeStyle.Fixed), row.Spacing);
				CellBase left = ((CellPanel)row.Controls[0]).Cell;
				Assert.Equal(new Dimension(100f, Dimension.SizeStyle.Fixed), left.Width);
				// The right column is taken as the row's last control, not as index 1.
				Column right = Assert.IsType<Column>(((CellPanel)row.Controls[row.Count - 1]).Cell);
				Assert.Equal(new Dimension(2f, Dimension.SizeStyle.Fill), right.Width);
				Assert.Equal(Color.Navy, right.BackColor);
				Assert.Equal(new Dimension(25f, Dimension.SizeStyle.Percent), ((CellPanel)right.Controls[0]).Cell.Height);
			}
		}

		[Fact]
		public void LayoutFile_FailingTheSchema_IsRefused()
		{
			// An element the schema does not allow makes Verify return false instead of throwing.
			string file = WriteFile("Bad.nsl", Header + "<row name=\"main\"><table name=\"x\" /></row></mainForm></layout>");
			using (Stream stream = File.OpenRead(file))
				Assert.False((bool)Call("Verify", stream, false, false));
		}

		/// <summary>A layout naming an outside schema is checked without fetching it: the reader has no resolver.</summary>
		[Fact]
		public void LayoutFile_WhatItRefersToOutsideIsNotFetched()
		{
			// Port 0 lets the system pick a free port; any connection to it means the schema was
			// fetched.
			TcpListener server = new TcpListener(IPAddress.Loopback, 0);
			server.Start();
			bool fetched = false;
			// Stopping the listener ends the pending accept with ObjectDisposedException, which is
			// swallowed so that fetched stays false.
			server.BeginAcceptSocket(delegate(IAsyncResult r) { try { server.EndAcceptSocket(r).Close(); fetched = true; } catch (ObjectDisposedException) { } }, null);
			string outside = " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"urn:other http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/other.xsd\">";
			// The Replace puts the xsi attributes into the layout start tag, pairing urn:other
			// with a schema at the local listener.
			string file = WriteFile("Outside.nsl", Header.Replace("Layout.xsd\">", "Layout.xsd\"" + outside) + "<row name=\"main\" /></mainForm></layout>");
			using (Stream stream = File.OpenRead(file))
				Call("Verify", stream, false, false);
			server.Stop();
			Assert.False(fetched);
		}

		[Fact]
		public void Cells_AreSizedFixedThenPercentThenFill()
		{
			string file = WriteFile("Sizes.nsl", Header +
				"<row name=\"main\"><empty name=\"a\" width=\"100\" height=\"*\" /><empty name=\"b\" width=\"25%\" height=\"*\" />" +
				"<empty name=\"c\" width=\"*\" height=\"*\" /><empty name=\"d\" width=\"3*\" height=\"*\" /></row></mainForm></layout>");
			using (Form form = new Form())
			{
				// The row gets 900 px to share out and 300 px of height.
				form.ClientSize = new Size(900, 300);
				Layout layout;
				using (Stream stream = File.OpenRead(file))
					layout = Layout.Load(null, form, stream, "Sizes", false);
				form.PerformLayout();
				// The row is the first control inside the form's first control.
				Control row = form.Controls[0].Controls[0];
				row.PerformLayout();
				int[] widths = new int[4];
				for (int i = 0; i < 4; i++)
					widths[i] = row.Controls[i].Width;
				// Fixed first (100 + the 3 px of "3*"); 25 % of the 797 px left; the rest split evenly
				// over the fills, each fill on top of its own pixels.
				Assert.Equal(new[] { 100, 199, 299, 302 }, widths);
				// A "*" height fills the whole 300 px client height.
				Assert.Equal(300, row.Controls[0].Height);
			}
		}
	}
}
