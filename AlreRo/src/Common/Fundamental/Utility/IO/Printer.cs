using System;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Utility.IO
{
	/// <summary>
	/// What draws the pages of a print run: the printer hands it the document's events.
	/// </summary>
	public interface IPrintHandler
	{
		void BeginPrinting(object sender, PrintEventArgs e);

		/// <summary>Draws one page and says whether more follow.</summary>
		void PrintPageEventHandler(object sender, PrintPageEventArgs e);

		void EndPrinting(object sender, PrintEventArgs e);
	}

	/// <summary>
	/// The program's printer (registered as "Printer"): prints a document whose pages a handler
	/// draws, after the print dialog, shows it in the print preview, or edits its page setup.
	/// </summary>
	public class Printer
	{
		/// <summary>
		/// Shows the print dialog over the handler (when it is a window) and, on OK, prints the
		/// document with the handler drawing its pages; the dialog's result.
		/// </summary>
		public DialogResult Print(IPrintHandler handler, PrintDocument document)
		{
			DialogResult result;
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = document;
				dialog.UseEXDialog = true;
				result = dialog.ShowDialog(handler as IWin32Window);
			}
			if (result == DialogResult.OK)
				Run(handler, document, delegate { document.Print(); });
			return result;
		}

		/// <summary>Shows the document, its pages drawn by the handler, in the print preview.</summary>
		public DialogResult PrintPreview(IPrintHandler handler, PrintDocument document)
		{
			DialogResult result = DialogResult.None;
			Run(handler, document, delegate
			{
				using (PrintPreviewDialog dialog = new PrintPreviewDialog())
				{
					dialog.Document = document;
					result = dialog.ShowDialog(handler as IWin32Window);
				}
			});
			return result;
		}

		/// <summary>Lets the user set the document's paper, orientation and margins; true on OK.</summary>
		public bool PageSetup(IWin32Window owner, PrintDocument document)
		{
			using (PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.Document = document;
				return dialog.ShowDialog(owner) == DialogResult.OK;
			}
		}

		/// <summary>Runs the job with the handler drawing the document's pages.</summary>
		private static void Run(IPrintHandler handler, PrintDocument document, MethodInvoker job)
		{
			PrintEventHandler begin = new PrintEventHandler(handler.BeginPrinting);
			PrintPageEventHandler page = new PrintPageEventHandler(handler.PrintPageEventHandler);
			PrintEventHandler end = new PrintEventHandler(handler.EndPrinting);
			document.BeginPrint += begin;
			document.PrintPage += page;
			document.EndPrint += end;
			try
			{
				job();
			}
			finally
			{
				document.BeginPrint -= begin;
				document.PrintPage -= page;
				document.EndPrint -= end;
			}
		}
	}
}
