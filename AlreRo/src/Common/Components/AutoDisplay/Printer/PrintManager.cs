using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Components.AutoDisplay.Properties;

namespace AlreRo.Common.Components.AutoDisplay.Printer
{
	using Printer = AlreRo.Common.Fundamental.Utility.IO.Printer;

	/// <summary>
	/// Prints objects (the NavManager's selection) as a report: for each object its name and the
	/// property lines the properties display shows, flowing over as many pages as they need.
	/// </summary>
	public sealed class PrintManager
	{
		private PrintManager()
		{
		}

		/// <summary>Prints the object's report after the print dialog; true when it printed.</summary>
		public static bool Print(Printer printer, object obj)
		{
			return Print(printer, new object[] { obj });
		}

		/// <summary>Prints the objects' report after the print dialog; true when it printed.</summary>
		public static bool Print(Printer printer, object[] objects)
		{
			return printer.Print(new ObjectReport(objects), NewDocument()) == DialogResult.OK;
		}

		/// <summary>Shows the objects' report in the print preview.</summary>
		public static void PrintPreview(Printer printer, object[] objects)
		{
			printer.PrintPreview(new ObjectReport(objects), NewDocument());
		}

		private static PrintDocument NewDocument()
		{
			PrintDocument document = new PrintDocument();
			document.DocumentName = "Argus Document";
			return document;
		}

		/// <summary>Draws the report's lines page after page.</summary>
		private class ObjectReport : IPrintHandler
		{
			private string[] mLines;
			private int mNextLine;

			public ObjectReport(object[] objects)
			{
				using (RichTextObjectDisplay display = new RichTextObjectDisplay(null, objects))
					mLines = display.Lines;
			}

			public void BeginPrinting(object sender, PrintEventArgs e)
			{
				mNextLine = 0;
			}

			public void PrintPageEventHandler(object sender, PrintPageEventArgs e)
			{
				using (Font font = new Font(FontFamily.GenericSansSerif, 10))
				{
					float lineHeight = font.GetHeight(e.Graphics);
					float y = e.MarginBounds.Top;
					while (mNextLine < mLines.Length && (y + lineHeight <= e.MarginBounds.Bottom || y == e.MarginBounds.Top))
					{
						e.Graphics.DrawString(mLines[mNextLine], font, Brushes.Black, e.MarginBounds.Left, y);
						y += lineHeight;
						mNextLine++;
					}
				}
				e.HasMorePages = mNextLine < mLines.Length;
			}

			public void EndPrinting(object sender, PrintEventArgs e)
			{
			}
		}
	}
}
