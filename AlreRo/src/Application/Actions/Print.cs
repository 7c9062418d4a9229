/*
 * Prints on Ctrl+P through the Printer component. When the event carries parameters, each one is
 * handed to PrintManager.Print in turn and no dialog is shown. Otherwise the chart printer dialog
 * opens for the primary view, modal over the active window, and is disposed afterwards. Both paths
 * report true.
 */
using System;
using System.Windows.Forms;
using AlreRo.Application.Dialogs.Printing;
using AlreRo.Application.Layouts;
using AlreRo.Common.Components.AutoDisplay.Printer;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.Print")]
	public class Print : Common.Fundamental.Actions.Action
	{
		public Print() : base("Action.Print")
		{
			base.Shortcut = Shortcut.CtrlP;
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			Printer printer = (Printer)ComponentToolbox.GetComponent("Printer");
			if (e != null && e.Parameters != null && e.Parameters.Length > 0)
			{
				bool flag = false;
				object[] parameters = e.Parameters;
				foreach (object myFormat in parameters)
				{
					flag = PrintManager.Print(printer, myFormat);
				}
			}
			else
			{
				ChartPrinterForm chartPrinterForm = new ChartPrinterForm(ActionHelpers.PrimaryView, printer);
				try
				{
					chartPrinterForm.ShowDialog(LayoutManager.ActiveLayoutManager.Active.Form);
				}
				finally
				{
					((IDisposable)chartPrinterForm).Dispose();
				}
			}
			return true;
		}
	}
}
